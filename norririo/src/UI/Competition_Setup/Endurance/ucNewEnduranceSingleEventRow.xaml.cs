/*
 * Creates a new endurance event from a JSON event definition. Typing in cb_Code matches the
 * store's endurance definitions by short name, exact first and then by prefix in Order. The hit
 * goes into Jevent and its short name into the box. The add button or Return in the grid runs
 * GenerateNewEvent, which checks the definition, code and name, builds the event for the current
 * competition and fills in defaults. It links each class picked in mscb_Classes, regenerates short
 * IDs, clears Jevent and raises RowSaved with the new event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.torrazo;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using Event = norririo.competition.Event;
using Class = norririo.competition.Class;

namespace norririo.UI.Competition_Setup.Endurance
{
    public partial class ucNewEnduranceSingleEventRow : UserControl
    {
        /// <summary>
        /// Has no change callback. Null means no matching definition, and GenerateNewEvent then
        /// refuses to create anything.
        /// </summary>
        public static readonly DependencyProperty JeventProperty = DependencyProperty.Register("Jevent",
            typeof(norririo.jsondata.Event), typeof(ucNewEnduranceSingleEventRow), new PropertyMetadata(null));

        public ucNewEnduranceSingleEventRow()
        {
            var app = (App)Application.Current;

            InitializeComponent();
        }

        public norririo.jsondata.Event Jevent
        {
            get { return (norririo.jsondata.Event)GetValue(JeventProperty); }
            set { SetValue(JeventProperty, value); }
        }

        /// <summary>
        /// Raised only at the end of a completed creation, with the new event as its argument.
        /// </summary>
        public event EventHandler<Event> RowSaved;

        private void GenerateNewEvent()
        {
            var jEvent = Jevent;
            if (jEvent == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_definition_found"));
                return;
            }

            // Code and name must both be non-empty. Each missing piece shows its own message, and
            // nothing is created.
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
                return;

            // The event is created in the current competition's series and filled from the
            // definition before Competition is set. Navigation is updated only after that link
            // exists.
            var newEvent = new Event(app.CurrentCompetition.Serie);
            jEvent.Copy(newEvent);

            newEvent.Competition = app.CurrentCompetition;
            newEvent.UpdateNavigation();

            newEvent.BreakToAwardCeremony = app.CurrentCompetition.BreakToAwardCeremony;
            newEvent.SetDefaultLanes();
            newEvent.SetCallroomTime();
            newEvent.SetIntermediateDefininitions();

            // exception: when there are no rounds existing, we have to create a default round
            // this is basically needed for straesslauf
            if (newEvent.Rounds.Count == 0)
            {
                newEvent.CreateDefaultRound();
                app.CurrentCompetition.GenerateSingleRounds();
            }
            newEvent.UpdateNavigation();

            // Mode endurance
            newEvent.SetMode = SetMode.Mass;

            // Assigned after Copy and the defaults, so Mass overrides whatever set mode those
            // steps gave.
            if (mscb_Classes.SelectedItems.Count > 0)
            {
                foreach (var selcls in mscb_Classes.SelectedItems)
                {
                    // create this dataccess
                    var tcls = selcls as Class;
                    // Selected items that are not Class are skipped. Each class link gets its
                    // definition values and official flag from the JSON store before its
                    // navigation is wired.
                    if (tcls != null)
                    {
                        var newEvcls = new EventsClasses(newEvent.Serie);
                        newEvcls.Competition = newEvent.Competition;
                        newEvcls.Event = newEvent;
                        newEvcls.Class = tcls;

                        StaticJsonStore.JEventsClasses.Copy(newEvcls);
                        StaticJsonStore.JEventsClasses.SetOfficial(newEvcls);

                        newEvcls.UpdateNavigation();
                    }
                }
            }
            //Autokurzbezeichnungen für die Läufe aktualisieren/vergeben
            app?.CurrentCompetition.Serie.GenerateAllShortIDs(app.ClientShortNumber);

            // reset controls to initial stage
            SetValue(JeventProperty, null);
            // Only Jevent is reset here. The code and name text stay, and focus returns to the
            // code box for the next entry.
            cb_Code.Focus();
            newEvent.Notify("FirstRound");

            if (RowSaved != null)
                RowSaved(this, newEvent);
        }

        private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEvent();
        }

        private void gd_Events_KeyDown(object sender, KeyEventArgs e)
        {
            // Return with an empty code or name stays unhandled. Otherwise it runs generation and
            // is marked handled even when generation stops early, for example when no definition
            // is set.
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
                    return;

                // there's no number, but name in there, start generation
                GenerateNewEvent();

                e.Handled = true;

                return;
            }
        }

        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Return and Tab are skipped so that confirming or leaving the box does not rerun the
            // lookup.
            if (e.Key == Key.Return || e.Key == Key.Tab)
                return;

            var caretIndex = cb_Code.CaretIndex;

            // The typed text is saved and written back after Jevent is cleared, so the box keeps
            // what the user typed. The tail from the caret is then highlighted.
            if (e.Key == Key.Delete || (e.Key == Key.Back))
            {
                // clear valued if something has been deleted
                var s = cb_Code.Text;
                SetValue(JeventProperty, null);
                cb_Code.SetCurrentValue(TextBox.TextProperty, s);
                cb_Code.CaretIndex = caretIndex;
                cb_Code.Select(caretIndex, cb_Code.Text.Length - caretIndex);
                return;
            }

            try
            {
                // The search is lowered, so matching ignores case.
                var search = cb_Code.Text.ToLower();

                // start with exact hit first
                var item =
                    StaticJsonStore.JEvents.EnduranceEvents.FirstOrDefault(je => je.Shortname.ToLower() == search);
                // An exact hit rewrites the box with the definition's own casing. Example: typing
                // "abc" for a short name "ABC" shows "ABC".
                if (item != null)
                {
                    SetValue(JeventProperty, item);
                    cb_Code.SetCurrentValue(TextBox.TextProperty, item.Shortname);
                    cb_Code.CaretIndex = caretIndex;
                    cb_Code.Select(caretIndex, cb_Code.Text.Length - caretIndex);
                    return;
                }
                // then, go for beginning
                item =
                    StaticJsonStore.JEvents.EnduranceEvents.OrderBy(se => se.Order).FirstOrDefault(je =>
                        je.Shortname.ToLower().StartsWith(search));

                SetValue(JeventProperty, item);
                if (item != null)
                {
                    cb_Code.SetCurrentValue(TextBox.TextProperty, item.Shortname);
                }
                // The caret is put back and the completed tail highlighted. Example: typing "1"
                // when the suggestion is "100" selects "00".
                cb_Code.CaretIndex = caretIndex;
                cb_Code.Select(caretIndex, cb_Code.Text.Length - caretIndex);
            }
            catch (System.Exception exception)
            {
                // Lookup errors are logged instead of thrown, so typing continues.
                GlobalListener.Instance.NotifyGlobalLog(this, exception.ToString(), GlobalLogLevel.Error);
            }
        }
    }
}
