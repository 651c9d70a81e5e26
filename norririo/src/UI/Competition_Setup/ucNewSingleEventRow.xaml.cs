/*
 * Provides one entry row for adding a single event to the current competition. Typing in the code
 * box looks up an event definition by short name and keeps the match in Jevent. The Add button or
 * Enter then builds a new Event from that definition. The new event is attached to the
 * competition, given its defaults, a round if it has none, and one class link per selected class.
 * Short IDs are then regenerated, the row is cleared, and RowSaved is raised.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;
using WPFLocalizeExtension.Extensions;
using JsonEvent = norririo.jsondata.Event;

namespace norririo.UI.Competition_Setup
{
    public partial class ucNewSingleEventRow : UserControl
    {
        /// <summary>
        /// Holds the definition matched by the code box, or null. It is cleared after a save and on
        /// Delete or Backspace, so GenerateNewEvent needs a fresh lookup before it will build
        /// another event.
        /// </summary>
        public static readonly DependencyProperty JeventProperty =
            DependencyProperty.Register(nameof(Jevent), typeof(JsonEvent), typeof(ucNewSingleEventRow),
                new PropertyMetadata(null));

        public ucNewSingleEventRow()
        {
            var app = (App)Application.Current;
            InitializeComponent();
        }

        public JsonEvent Jevent
        {
            get => (JsonEvent)GetValue(JeventProperty);
            set => SetValue(JeventProperty, value);
        }

        /// <summary>
        /// Raised only after a successful save. It carries the new Event and fires after Jevent has
        /// been cleared.
        /// </summary>
        public event EventHandler<Event> RowSaved;

        /// <summary>
        /// Checks run in a fixed order: definition, then code text, then name text. The first one
        /// that fails shows its localized message and stops before anything is created.
        /// </summary>
        private void GenerateNewEvent()
        {
            var newJevent = Jevent;
            if (newJevent == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_definition_found"));
                return;
            }

            if (string.IsNullOrEmpty(cb_Code.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_code_entered"));
                return;
            }

            if (string.IsNullOrEmpty(txt_Name.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_name_entered"));
                return;
            }

            var app = Application.Current as App;
            if (app == null)
            {
                return;
            }

            // The event is created on the competition's Serie and filled from the definition. The
            // competition link and the award-ceremony break are set before the default setters
            // run.
            var newEvent = new Event(app.CurrentCompetition.Serie);
            newJevent.Copy(newEvent);
            newEvent.Competition = app.CurrentCompetition;
            newEvent.UpdateNavigation();
            newEvent.BreakToAwardCeremony = app.CurrentCompetition.BreakToAwardCeremony;
            newEvent.SetDefaultLanes();
            newEvent.SetCallroomTime();
            newEvent.SetIntermediateDefininitions();
            newEvent.SetFalseStart();

            // Only when the copied definition brings no rounds is a default round created and the
            // competition's single rounds regenerated.
            if (newEvent.Rounds.Count == 0)
            {
                newEvent.CreateDefaultRound();
                app.CurrentCompetition.GenerateSingleRounds();
            }

            // Navigation is refreshed a second time so that it takes in any round added just
            // above.
            newEvent.UpdateNavigation();

            if (mscb_Classes.SelectedItems.Count > 0)
            {
                foreach (var selectedItem in mscb_Classes.SelectedItems)
                {
                    // Selected items that are not a Class are skipped without a message. Each
                    // Class gets its own EventsClasses, which is filled from the JSON store and
                    // then given its official values.
                    var cls = selectedItem as Class;
                    if (cls == null)
                    {
                        continue;
                    }

                    var eventsClass = new EventsClasses(newEvent.Serie);
                    eventsClass.Competition = newEvent.Competition;
                    eventsClass.Event = newEvent;
                    eventsClass.Class = cls;
                    StaticJsonStore.JEventsClasses.Copy(eventsClass);
                    StaticJsonStore.JEventsClasses.SetOfficial(eventsClass);
                    eventsClass.UpdateNavigation();
                }
            }

            // Runs only after every class link for the new event exists.
            newEvent.SetWindByEventClasses();

            // Short IDs are regenerated for the whole serie using the client's short number.
            app?.CurrentCompetition.Serie.GenerateAllShortIDs(app.ClientShortNumber);
            // Jevent is cleared before RowSaved fires, so pressing Enter again without a new
            // lookup shows no_definition_found instead of adding a duplicate.
            SetValue(JeventProperty, null);
            cb_Code.Focus();
            RowSaved?.Invoke(this, newEvent);
        }


        private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEvent();
        }

        /// <summary>
        /// Enter with an empty code or name shows no message and leaves Handled false, so the key
        /// keeps routing. This differs from the Add button, which reports the missing field.
        /// </summary>
        private void gd_Events_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrEmpty(cb_Code.Text))
                {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(txt_Name.Text))
                {
                    e.Handled = false;
                    return;
                }

                var app = Application.Current as App;
                if (app == null)
                {
                    return;
                }

                GenerateNewEvent();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Autocompletes the code box. Return and Tab are ignored so that confirming or leaving the
        /// box does not run the lookup again.
        /// </summary>
        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                return;
            }

            // The caret position is taken before the text is replaced. Selecting from there to the
            // end highlights the completed part, so the next keystroke overwrites it. For example,
            // typing "10" with a match "100m" leaves the caret at 2 and selects "0m".
            var selectionStart = cb_Code.CaretIndex;
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // The text is saved before Jevent is cleared and written back afterwards, so
                // dropping the definition leaves the typed text as it was.
                var curText = cb_Code.Text;
                SetValue(JeventProperty, null);
                cb_Code.SetCurrentValue(TextBox.TextProperty, curText);

                cb_Code.CaretIndex = selectionStart;
                cb_Code.Select(selectionStart, cb_Code.Text.Length - selectionStart);
                return;
            }

            try
            {
                // Matching ignores case. An exact match is tried first in collection order, then
                // the first prefix match by ascending Order.
                var search = cb_Code.Text.ToLower();
                var foundJEvent = StaticJsonStore.JEvents.SingleEventsWithoutEnduranceAndKiLa.FirstOrDefault(je =>
                    je.Shortname.ToLower() == search);

                if (foundJEvent != null)
                {
                    SetValue(JeventProperty, foundJEvent);
                    cb_Code.SetCurrentValue(TextBox.TextProperty, foundJEvent.Shortname);
                    cb_Code.CaretIndex = selectionStart;
                    cb_Code.Select(selectionStart, cb_Code.Text.Length - selectionStart);
                    return;
                }

                foundJEvent = StaticJsonStore.JEvents.SingleEventsWithoutEnduranceAndKiLa.OrderBy(se => se.Order)
                    .FirstOrDefault(je => je.Shortname.ToLower().StartsWith(search));
                // The prefix result is stored even when null, so text that matches nothing clears
                // Jevent and the typed text stays unchanged.
                SetValue(JeventProperty, foundJEvent);
                if (foundJEvent != null)
                {
                    cb_Code.SetCurrentValue(TextBox.TextProperty, foundJEvent.Shortname);
                }

                cb_Code.CaretIndex = selectionStart;
                cb_Code.Select(selectionStart, cb_Code.Text.Length - selectionStart);
            }
            catch (Exception ex)
            {
                // Exceptions are logged through GlobalListener and not rethrown.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString());
            }
        }
    }
}
