/*
 * Edits the colour of a FontInfo with a colour picker. When the FontInfo dependency property
 * changes, its colour is pushed into the picker. When the picker's colour changes, the selected
 * brush is written back into that same FontInfo object, so the two stay in step both ways.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.Printing.Pdos.ColorFont
{
    /// <summary>
    /// Interaction logic for ucSmallFontSelector.xaml
    /// </summary>
    public partial class ucSmallFontSelector : UserControl
    {
        public ucSmallFontSelector()
        {
            InitializeComponent();

        }

        public static readonly DependencyProperty FontInfoProperty =
            DependencyProperty.Register("FontInfo",
                typeof(global::ColorFont.FontInfo), typeof(ucSmallFontSelector),
                new PropertyMetadata(FontInfoChanged));

        public global::ColorFont.FontInfo FontInfo
        {
            get { return (global::ColorFont.FontInfo)GetValue(FontInfoProperty); }
            set { SetValue(FontInfoProperty, value); }
        }

        static void FontInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucSmallFontSelector sfs = (ucSmallFontSelector)d;

            // A null FontInfo leaves the picker's current colour as it is.
            if (sfs.FontInfo == null) return;
            sfs.colorPicker.SelectedColor = sfs.FontInfo.Color;
        }

        private void ColorPicker_OnColorChanged(object sender, RoutedEventArgs e)
        {
            // Changes the existing FontInfo in place rather than assigning a new one, so
            // FontInfoChanged is not raised again.
            FontInfo.BrushColor = colorPicker.SelectedColor.Brush;
        }
    }
}
