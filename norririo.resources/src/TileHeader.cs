/*
 * Declares a ContentControl subclass for a tile header whose only members are dependency
 * properties. They cover the header text, font size, horizontal alignment, padding, a title, an
 * image source and one slot for extra content. Each CLR property simply wraps GetValue and
 * SetValue on its registered field, so values can come from bindings, styles or XAML. The class
 * itself has no drawing or layout code; an applied template decides how these values appear.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace norririo.resources
{
    public class TileHeader : ContentControl
    {
        #region Dependency properties
        /// <summary>
        /// Registers a new "Padding" owned by TileHeader; the field and the property below hide
        /// Control.Padding, so code that sets TileHeader.Padding writes this separate value.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
            "Padding", typeof(Thickness), typeof(TileHeader), new PropertyMetadata(default(Thickness)));

        /// <summary>
        /// The header text defaults to null.
        /// </summary>
        public static readonly DependencyProperty HeaderContentProperty = DependencyProperty.Register(
            "HeaderContent", typeof(string), typeof(TileHeader), new PropertyMetadata(null));

        /// <summary>
        /// Typed as object, so it can take any content, and it defaults to null.
        /// </summary>
        public static readonly DependencyProperty AdditionalContentProperty = DependencyProperty.Register(
            "AdditionalContent", typeof(object), typeof(TileHeader), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 0 and is independent of the inherited FontSize.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty = DependencyProperty.Register(
            "HeaderFontSize", typeof(double), typeof(TileHeader), new PropertyMetadata(default(double)));

        /// <summary>
        /// Defaults to Left when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty HeaderHorizontalAlignmentProperty = DependencyProperty.Register(
            "HeaderHorizontalAlignment", typeof(HorizontalAlignment), typeof(TileHeader), new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// The name given to each Register call must match its wrapper property's name so that XAML
        /// can resolve it.
        /// </summary>
        public HorizontalAlignment HeaderHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(HeaderHorizontalAlignmentProperty); }
            set { SetValue(HeaderHorizontalAlignmentProperty, value); }
        }

        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        public object AdditionalContent
        {
            get { return GetValue(AdditionalContentProperty); }
            set { SetValue(AdditionalContentProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public string HeaderContent
        {
            get { return (string)GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(TileHeader), new PropertyMetadata(null));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Holds an ImageSource and defaults to null, meaning no image.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(ImageSource), typeof(TileHeader), new PropertyMetadata(null));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        #endregion
    }
}
