/*
 * Lets the user change the number of tries of an Event's first round and keeps the counted tries
 * within the new limit. The handler acts only on user changes, not on values set by code or
 * binding. The Event comes from a dependency property, so it can be bound from outside.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Competition_Setup.KiLa
{
    /// <summary>
    /// Interaction logic for UcKiLaSingleEventSettings.xaml
    /// </summary>
    public partial class ucKiLaSingleEventSettings : ucNorririoBase
    {
        public static readonly DependencyProperty
            EventProperty = DependencyProperty.Register("Event", typeof(Event), typeof(ucKiLaSingleEventSettings), new PropertyMetadata(null));

        public Event Event
        {
            get { return (Event)GetValue(EventProperty); }
            set { SetValue(EventProperty, value); }
        }

        public ucKiLaSingleEventSettings()
        {
            InitializeComponent();
        }

        private void udLanes_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        private void cbTriesOptions_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Round round = Event?.FirstRound;
            if (round == null)
                return;
            // A closed drop-down without keyboard focus means code or a binding set the selection,
            // so the round is not changed.
            if (!cbTriesOptions.IsDropDownOpen && !cbTriesOptions.IsKeyboardFocused)
                return; // ignore the start setting of the value defined by TRIES
            var newTries = cbTriesOptions.SelectedItem;
            if (!(newTries is int ntries))
                return;
            if (ntries == round.Tries)
                return;
            round.Tries = ntries;
            if (round.CountedTries > round.Tries)
            {
                // Example: options {1,2,3}, CountedTries 3, new Tries 2; the options ≤2 sorted are
                // {1,2}, so CountedTries becomes 1, and it also becomes 1 when no option fits.
                var toTries = Event.CountedTriesOptions.Where(to => to <= round.Tries).OrderBy(to => to).ToList();
                if (toTries.Any())
                    round.CountedTries = toTries.First();
                else
                    round.CountedTries = 1;
            }
        }
    }
}
