using System.Windows;
using System.Windows.Controls;

namespace norririo.resources.Controls
{
    /// <summary>
    /// Adds only a Watermark string, null by default. Showing it is left to the control's style or
    /// template, which must also handle a null watermark.
    /// </summary>
    public class NorririoWatermarkComboBox : ComboBox
    {
        #region Watermark

        //Using a DependencyProperty as the backing store for Watermark.
        //This enables animation, styling, binding, etc…

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(string), typeof(NorririoWatermarkComboBox), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the <see cref="System.String" />/ used as the watermark for this control.
        /// </summary>
        /// <remarks>Gets or sets a object, which represents the actual watermark of the control.</remarks>
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        #endregion
    }
}
