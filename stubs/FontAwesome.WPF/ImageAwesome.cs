// Stand-in for FontAwesome.WPF (not served): ImageAwesome, an Image showing Icon in Foreground,
// turning round while Spin is set; FontAwesomeIcon holds the icons the XAML names. The icon
// font is not available, so each icon is drawn from a Unicode symbol of a system font.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]
[assembly: XmlnsPrefix("http://schemas.fontawesome.io/icons/", "fa")]

namespace FontAwesome.WPF
{
    /// <summary>
    /// This stub's enum has only None and four icons. FontAwesome.WPF's enum has one member for
    /// each icon of its font.
    /// </summary>
    public enum FontAwesomeIcon
    {
        None,
        Pencil,
        Plus,
        Spinner,
        Trash,
    }

    public class ImageAwesome : Image
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon", typeof(FontAwesomeIcon), typeof(ImageAwesome), new PropertyMetadata(FontAwesomeIcon.None, OnIconChanged));

        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
            "Foreground", typeof(Brush), typeof(ImageAwesome), new PropertyMetadata(Brushes.Black, OnIconChanged));

        public static readonly DependencyProperty SpinProperty = DependencyProperty.Register(
            "Spin", typeof(bool), typeof(ImageAwesome), new PropertyMetadata(false, OnSpinChanged));

        public FontAwesomeIcon Icon
        {
            get { return (FontAwesomeIcon)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public bool Spin
        {
            get { return (bool)GetValue(SpinProperty); }
            set { SetValue(SpinProperty, value); }
        }

        private static string Symbol(FontAwesomeIcon icon)
        {
            switch (icon)
            {
                case FontAwesomeIcon.Pencil: return "\u270E";
                case FontAwesomeIcon.Plus: return "+";
                case FontAwesomeIcon.Spinner: return "\u27F3";
                case FontAwesomeIcon.Trash: return "\U0001F5D1";
                default: return null;
            }
        }

        private static void OnIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var image = (ImageAwesome)d;
            var symbol = Symbol(image.Icon);
            if (symbol == null)
            {
                image.Source = null;
                return;
            }

            // FontAwesome.WPF draws the glyph from the FontAwesome font it embeds. This stub
            // instead draws a Unicode symbol from Segoe UI Symbol at size 100, so the icons look
            // different.
            var text = new FormattedText(symbol, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI Symbol"), 100, image.Foreground);
            var drawing = new GeometryDrawing(image.Foreground, null, text.BuildGeometry(new Point()));
            drawing.Freeze();
            image.Source = new DrawingImage(drawing);
        }

        private static void OnSpinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var image = (ImageAwesome)d;
            var rotation = new RotateTransform();
            image.RenderTransformOrigin = new Point(0.5, 0.5);
            image.RenderTransform = rotation;
            if ((bool)e.NewValue)
                rotation.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever });
        }
    }
}
