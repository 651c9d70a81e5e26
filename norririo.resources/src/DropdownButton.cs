/*
 * Toggle button that opens a popup taken from its template, plus a variant that adds normal and
 * hover images and an arrow that can be hidden. PopupContent, ImgSrc, HoverImgSrc and
 * ArrowVisibility are dependency properties, so styles and templates can bind to them. The
 * template has to contain a Popup named PART_Popup, because OnApplyTemplate looks it up by that
 * name and sets its placement.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace norririo.resources
{
    /// <summary>
    /// Placement is set every time a template is applied, so a replaced template also gets the
    /// custom position.
    /// </summary>
    public class DropdownButton : ToggleButton
    {
        #region Popup Content Property
        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        /// <summary>
        /// The default is null.
        /// </summary>
        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(object), typeof(DropdownButton), new PropertyMetadata(null));
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Retrieve popup from template.
            var popup = (Popup)this.Template.FindName("PART_Popup", this);

            // Setup the popup to be placed relative to the button, below it and right-aligned.
            popup.Placement = PlacementMode.Custom;
            // Offsets are relative to the button. For a 100×30 button and a 160-wide popup the
            // point is (−60, 30), so the right edges line up and the popup's top sits on the
            // button's bottom edge.
            popup.CustomPopupPlacementCallback += (popupSize, targetSize, offset) => new[] { new CustomPopupPlacement() { Point = new Point(targetSize.Width - popupSize.Width, targetSize.Height) } };
        }
    }

    /// <summary>
    /// Inherits the popup placement from DropdownButton and only adds image and arrow properties.
    /// </summary>
    public class DropdownImageButton : DropdownButton
    {
        #region Hover Image dependency property

        // Hover Image dependency property
        /// <summary>Hover Image.</summary>
        public System.Windows.Media.ImageSource HoverImgSrc
        {
            get { return (System.Windows.Media.ImageSource)this.GetValue(HoverImgSrcProperty); }
            set { this.SetValue(HoverImgSrcProperty, value); }
        }

        #endregion // Hover Image dependency property

        #region Image dependency property

        // Image dependency property
        /// <summary>Image.</summary>
        public System.Windows.Media.ImageSource ImgSrc
        {
            get { return (System.Windows.Media.ImageSource)this.GetValue(ImgSrcProperty); }
            set { this.SetValue(ImgSrcProperty, value); }
        }

        /// <summary>
        /// Both image properties default to null.
        /// </summary>
        public static readonly DependencyProperty ImgSrcProperty =
            DependencyProperty.Register("ImgSrc", typeof(ImageSource), typeof(DropdownImageButton), new UIPropertyMetadata(null));

        public static readonly DependencyProperty HoverImgSrcProperty =
            DependencyProperty.Register("HoverImgSrc", typeof(ImageSource), typeof(DropdownImageButton), new PropertyMetadata(null));

        #endregion // Image dependency property

        #region Arrow Visibility

        public Visibility ArrowVisibility
        {
            get { return (Visibility)GetValue(ArrowVisibilityProperty); }
            set { SetValue(ArrowVisibilityProperty, value); }
        }

        /// <summary>
        /// The default is Visible.
        /// </summary>
        public static readonly DependencyProperty ArrowVisibilityProperty =
            DependencyProperty.Register("ArrowVisibility", typeof(Visibility), typeof(DropdownImageButton), new PropertyMetadata(Visibility.Visible));
        #endregion // Arrow Visibility
    }
}
