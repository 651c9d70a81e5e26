/*
 * A dialog window for the settings of one Event, which is passed to the constructor and exposed
 * through a dependency property for the window's controls.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition;

namespace norririo.UI.Competition_Setup.KiLa
{
    /// <summary>
    /// Interaction logic for wdKiLaSingleEventSettings.xaml
    /// </summary>
    public partial class wdKiLaSingleEventSettings : Window
    {
        public wdKiLaSingleEventSettings(Event ev)
        {
            InitializeComponent();
            // The Event is set only after the XAML components are built; a null ev leaves the
            // property at its null default.
            SetValue(EventProperty, ev);
        }

        public static readonly DependencyProperty
            EventProperty = DependencyProperty.Register("Event", typeof(Event), typeof(wdKiLaSingleEventSettings), new PropertyMetadata(null));

        public Event Event
        {
            get { return (Event)GetValue(EventProperty); }
            set { SetValue(EventProperty, value); }
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window is the only step this handler takes.
            Close();
        }
    }
}
