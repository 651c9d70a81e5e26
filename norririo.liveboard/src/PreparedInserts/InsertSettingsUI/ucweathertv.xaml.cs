/*
 * Code-behind for the settings panel of a WeatherTV insert. It exposes the edited object through
 * the Insert dependency property and overrides FocusNameInput so callers can jump straight to the
 * name box.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucWeatherTV.xaml
    /// </summary>
    public partial class ucWeatherTV : PreparedInsertUserControl
    {
        /// <summary>
        /// The registered type makes SetValue reject anything but a WeatherTV or null, so the
        /// getter's cast holds.
        /// </summary>
        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(WeatherTV), typeof(ucWeatherTV), new PropertyMetadata(null));

        public WeatherTV Insert
        {
            get { return (WeatherTV)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        public ucWeatherTV()
        {
            InitializeComponent();
        }

        public override void FocusNameInput()
        {
            // The text is selected before the box takes focus, so typing overwrites the current
            // name.
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
