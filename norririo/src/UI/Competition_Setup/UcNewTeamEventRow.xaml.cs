/*
 * A single input row for adding team events to the current competition. As the user types a code,
 * key-up looks for a team event template in the static JSON store, first an exact match and then a
 * prefix match. A match is stored in Jevent, and the code box is completed with the untyped tail
 * selected. The Add button or Return builds a competition Event, from the template or from the
 * typed code and name. It applies the competition defaults, links the selected classes, clears
 * Jevent and raises RowSaved with the new event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Controls;
using TextBox = System.Windows.Controls.TextBox;
using Class = norririo.competition.Class;

namespace norririo.UI.Competition_Setup
{
    /// <summary>
    /// Interaction logic for UcNewTeamEventRow.xaml
    /// </summary>
    public partial class ucNewTeamEventRow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the matched JSON template; null means the event is built from the typed code and
        /// name.
        /// </summary>
        public static readonly DependencyProperty JeventProperty =
            DependencyProperty.Register("Jevent", typeof(norririo.jsondata.Event), typeof(ucNewTeamEventRow), new PropertyMetadata(null));

        /// <summary>
        /// Raised once per successful GenerateNewEvent, with the newly built competition event as
        /// its argument.
        /// </summary>
        public event EventHandler<norririo.competition.Event> RowSaved;

        public ucNewTeamEventRow()
        {
            var app = (App)Application.Current;
            InitializeComponent();
        }

        public norririo.jsondata.Event Jevent
        {
            get { return (norririo.jsondata.Event) GetValue(JeventProperty); }
            set { SetValue(JeventProperty, value); }
        }

        private void GenerateNewEvent()
        {
            // Both fields are required even when a template matched; otherwise a localized message
            // is shown and nothing is built.
            if (String.IsNullOrEmpty(cb_Code.Text))
            {
                MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_code_entered"));
                return;
            }
            if (String.IsNullOrEmpty(txt_Name.Text))
            {
                MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_name_entered"));
                return;
            }
            App app = Application.Current as App;
            if (app == null)
                return;

            norririo.competition.Event evt = new norririo.competition.Event(app.CurrentCompetition.Serie);
            norririo.jsondata.Event jevnt = Jevent;
            // With a template, its data is copied into evt and the typed text is ignored; without
            // one, a typed code "bc" is stored as "BC".
            if (jevnt != null)
                jevnt.Copy(evt);
            else
            {
                evt.Short = cb_Code.Text.ToUpperInvariant();
                evt.Name = txt_Name.Text;
            }

            evt.Competition = app.CurrentCompetition;
            evt.UpdateNavigation();
            evt.BreakToAwardCeremony = app.CurrentCompetition.BreakToAwardCeremony;
            evt.SetDefaultLanes();
            evt.SetCallroomTime();
            evt.SetIntermediateDefininitions();
            evt.PointtableId = "1";
            // A default round is created only when the copy produced none, and after that the
            // competition regenerates its single rounds.
            if (evt.Rounds.Count == 0)
            {
                evt.CreateDefaultRound();
                app.CurrentCompetition.GenerateSingleRounds();
            }
            evt.SetDefaultTeamDefinitions();


            // Navigation is updated a second time, after the rounds and team definitions have been
            // set up.
            evt.UpdateNavigation();
            if (mscb_Classes.SelectedItems.Count > 0)
            {
                // Selected items that are not a Class are skipped; each Class gets an
                // EventsClasses link filled from the JSON store, and the team parameters are then
                // set from it.
                foreach (var ec in mscb_Classes.SelectedItems)
                {
                    var @class = ec as Class;
                    if (@class != null)
                    {
                        EventsClasses evc = new EventsClasses(evt.Serie);
                        evc.Competition = evt.Competition;
                        evc.Event = evt;
                        evc.Class = @class;
                        norririo.competition.StaticJsonStore.JEventsClasses.Copy(evc);
                        norririo.competition.StaticJsonStore.JEventsClasses.SetOfficial(evc);
                        evc.UpdateNavigation();
                        evt.SetTeamParameters(evc);
                    }
                }
            }

            // Clearing the template and refocusing the code box readies the row for the next entry
            // before listeners are told.
            SetValue(JeventProperty, null);
            cb_Code.Focus();
            RowSaved?.Invoke(this, evt);
        }

        private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
        { }


        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEvent();
        }

        private void gd_Events_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return with either field empty is left unhandled so the key passes on;
                // GenerateNewEvent repeats these checks for the Add button path.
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

                if (!(Application.Current is App app))
                    return;

                GenerateNewEvent();
                e.Handled = true;
            }
        }

        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Return and Tab are commit or navigation keys, so they must not trigger
            // autocompletion.
            if (e.Key == Key.Return || e.Key == Key.Tab)
                return;
            int pos = cb_Code.CaretIndex;
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // The text is read before Jevent is cleared and written back afterwards, so the
                // user's text stays even if clearing the template changes the box.
                string txt = cb_Code.Text;
                SetValue(JeventProperty, null);
                cb_Code.SetCurrentValue(TextBox.TextProperty, txt);
                cb_Code.CaretIndex = pos;
                cb_Code.Select(pos, cb_Code.Text.Length - pos);
                return;
            }
            try
            {
                // The comparison ignores case through ToLower, and an exact code match wins before
                // any prefix match.
                var search = cb_Code.Text.ToLower();
                var comp = StaticJsonStore.JEvents.TeamEventsWithoutKiLa.FirstOrDefault(je => je.Shortname.ToLower() == search);

                if (comp != null)
                {
                    SetValue(JeventProperty, comp);
                    cb_Code.SetCurrentValue(TextBox.TextProperty, comp.Shortname);
                    cb_Code.CaretIndex = pos;
                    cb_Code.Select(pos, cb_Code.Text.Length - pos);
                    return;
                }

                // Example: typing "a" with templates "AX" (Order 1) and "ABC" (Order 2) gives
                // "AX", caret 1 and "X" selected; an empty search matches the first template by
                // Order.
                comp = StaticJsonStore.JEvents.TeamEventsWithoutKiLa.OrderBy(se => se.Order).FirstOrDefault(je => je.Shortname.ToLower().StartsWith(search));
                if (comp != null)
                {
                    SetValue(JeventProperty, comp);
                    cb_Code.SetCurrentValue(TextBox.TextProperty, comp.Shortname);
                }
                else
                    SetValue(JeventProperty, null);

                // Without a match Jevent is null and the text stays as typed, so the selection
                // from caret to end is usually empty.
                cb_Code.CaretIndex = pos;
                cb_Code.Select(pos, cb_Code.Text.Length - pos);
            }
            catch (Exception exc)
            {
                // Failures are logged as errors to the global log and not rethrown, so typing goes
                // on.
                GlobalListener.Instance.NotifyGlobalLog(this, exc.ToString(), GlobalLogLevel.Error);
            }
        }
    }
}
