using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace norririo.resources
{
    /// <summary>
    /// Simple button with image only.
    /// </summary>
    public class ImageButton : Button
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

        #region Text dependency property

        // Text dependency property
        /// <summary>Text.</summary>
        public string Text
        {
            // Text defaults to an empty string rather than null, unless a caller sets null.
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...

        /// <summary>
        /// Text property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ImageButton), new UIPropertyMetadata(""));

        #endregion // Text dependency property

        #region Image dependency property

        // Image dependency property
        /// <summary>Image.</summary>
        public System.Windows.Media.ImageSource ImgSrc
        {
            get { return (System.Windows.Media.ImageSource)this.GetValue(ImgSrcProperty); }
            set { this.SetValue(ImgSrcProperty, value); }
        }

        /// <summary>
        /// ImgSrc and HoverImgSrc default to null. Drawing them, and switching to the hover image,
        /// is left to the control template.
        /// </summary>
        public static readonly DependencyProperty ImgSrcProperty =
            DependencyProperty.Register("ImgSrc", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata(null));

        /// <summary>
        /// This is registered on ImageButton, so it is separate from the property of the same name
        /// on DropdownImageButton.
        /// </summary>
        public static readonly DependencyProperty HoverImgSrcProperty =
            DependencyProperty.Register("HoverImgSrc", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));

        #endregion // Image dependency property
    }
}
