/*
 * Dialog for the settings of one endurance event, which the constructor stores in the Event
 * dependency property. The intermediate-times button opens a modal definition dialog for the same
 * event. After that dialog closes, it has every heat group of every round create its intermediate
 * time values. Save-and-close only closes the window.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using norririo.competition;
using norririo.resources;

namespace norririo.UI
{
    /// <summary>
    ///     Interaction logic for wdEnduranceEventSettings.xaml
    /// </summary>
    public partial class wdEnduranceEventSettings : Window
    {
        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register("Event", typeof (Event), typeof (wdEnduranceEventSettings));

        public wdEnduranceEventSettings(Event ev)
        {
            InitializeComponent();
            // Set through SetValue so XAML bindings to Event see the event passed in.
            SetValue(EventProperty, ev);

            Closing += wdEventSettings_Closing;
        }

        public Event Event
        {
            get { return (Event) GetValue(EventProperty); }
        
            set { SetValue(EventProperty, value); }
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Attached in the constructor but currently does nothing, so closing is never cancelled.
        /// </summary>
        private void wdEventSettings_Closing(object sender, CancelEventArgs e)
        {
        }

        private void IntermediateTimes_OnClick(object sender, RoutedEventArgs e)
        {
            var ev = this.Event;
            wdIntermediateTimesDefinition dlg = new wdIntermediateTimesDefinition()
            {
                Owner = Application.Current.MainWindow,
                Event = ev
            };
            // ShowDialog blocks, so the loop below runs only after the definition dialog closes,
            // whatever its result.
            dlg.ShowDialog();

            foreach (var g in ev.Rounds.SelectMany(r => r.HeatGroups))
            {
                g.CreateIntermediateTimeValues();
            }
        }
    }
}
