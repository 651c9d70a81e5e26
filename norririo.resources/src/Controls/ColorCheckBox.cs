/*
 * Adds a Checkbrush brush property to CheckBox, with a null default and no change callback. The
 * class applies it nowhere itself, so it has an effect only where a style or template binds to it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace norririo.resources.Controls
{
    /// <summary>
    /// changes the color of the check to the Checkbrush-Brush
    /// </summary>
    public class ColorCheckBox : CheckBox
    {

        public static readonly DependencyProperty CheckbrushProperty =
           DependencyProperty.Register("Checkbrush", typeof(Brush), typeof(ColorCheckBox),
                new PropertyMetadata(null));

        public Brush Checkbrush
        {
            get { return (Brush)GetValue(CheckbrushProperty); }
            set { SetValue(CheckbrushProperty, value); }
        }

        public ColorCheckBox()
        {
        }
    }
}
