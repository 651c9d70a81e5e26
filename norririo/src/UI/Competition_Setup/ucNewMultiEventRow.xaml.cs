/*
 * Provides an entry row that creates a new combined event. As the user types, the code is matched
 * against the catalogue's MultiEvents and the match is held in Jevent. The Add button or Enter
 * then calls GenerateNewEvent, which builds a competition.Event from either that catalogue entry
 * or the typed code and name. It fills in defaults, links each selected class, clears the row and
 * raises RowSaved with the finished event. Jevent is the only state shared between the lookup and
 * the build.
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
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Competition_Setup
{
    /// <summary>
    /// Interaction logic for ucNewMultiEventRow.xaml
    /// </summary>
    public partial class ucNewMultiEventRow
    {
        /// <summary>
        /// Holds the catalogue entry found by the code lookup; null means GenerateNewEvent uses the
        /// typed code and name.
        /// </summary>
        public static readonly DependencyProperty JeventProperty = DependencyProperty.Register(
            "Jevent", typeof(norririo.jsondata.Event), typeof(ucNewMultiEventRow));


        public ucNewMultiEventRow()
        {
            InitializeComponent();
        }

        public norririo.jsondata.Event Jevent
        {
            get { return (norririo.jsondata.Event)GetValue(JeventProperty); }
            set { SetValue(JeventProperty, value); }
        }

        /// <summary>
        /// Carries the finished event to subscribers; the row keeps no reference to it after
        /// raising.
        /// </summary>
        public event EventHandler<competition.Event> RowSaved;

        /// <summary>
        /// A missing code is reported before a missing name, so only one message box appears per
        /// attempt; a failed check creates nothing.
        /// </summary>
        private void GenerateNewEvent()
        {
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

            var ev = new competition.Event(app.CurrentCompetition.Serie);

            // A catalogue match fills the event through Jevent.Copy and ignores the text boxes;
            // only the typed path upper-cases the code, e.g. "hep" becomes "HEP".
            if (Jevent != null)
            {
                Jevent.Copy(ev);
            }
            else
            {
                ev.Short = cb_Code.Text.ToUpperInvariant();
                ev.Name = txt_Name.Text;
            }

            ev.Competition = app.CurrentCompetition;
            // Navigation is refreshed once the competition is attached, and again after a default
            // round may have been created.
            ev.UpdateNavigation();

            ev.BreakToAwardCeremony = app.CurrentCompetition.BreakToAwardCeremony;
            ev.SetDefaultLanes();
            ev.SetCallroomTime();
            ev.SetIntermediateDefininitions();
            // Every event created in this row gets point table "1".
            ev.PointtableId = "1";

            // A default round is created only when the event has no rounds yet, and then single
            // rounds are generated for the whole competition.
            if (ev.Rounds.Count == 0)
            {
                ev.CreateDefaultRound();
                app.CurrentCompetition.GenerateSingleRounds();

            }
            ev.UpdateNavigation();


            // Items in the class selection that are not competition.Class are skipped; each class
            // gets its own EventsClasses link, filled from the JSON store and then passed to
            // SetMultiParameters.
            if (mscb_Classes.SelectedItems.Count > 0)
            {
                foreach (var item in mscb_Classes.SelectedItems)
                {
                    var cls = item as competition.Class;
                    if (cls != null)
                    {
                        var ec = new EventsClasses(ev.Serie)
                        {
                            Competition = ev.Competition,
                            Event = ev,
                            Class = cls
                        };
                        StaticJsonStore.JEventsClasses.Copy(ec);
                        StaticJsonStore.JEventsClasses.SetOfficial(ec);
                        ec.UpdateNavigation();
                        ev.SetMultiParameters(ec);
                    }
                }
            }

            // The catalogue match is cleared and focus returns to the code box before RowSaved
            // fires, so the row is ready for the next entry.
            SetValue(JeventProperty, null);
            cb_Code.Focus();

            RowSaved?.Invoke(this, ev);
        }



        #region events

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEvent();
        }

        /// <summary>
        /// Enter with an empty code or name leaves the key unhandled and shows no message; Handled
        /// is set only after an event was built.
        /// </summary>
        private void gd_Events_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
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
        /// Autocompletes the code on each key release; Return and Tab are ignored so leaving the
        /// box does not rewrite it.
        /// </summary>
        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                return;
            }

            var ci = cb_Code.CaretIndex;

            // Delete or Backspace drops the catalogue match; the text is saved first and written
            // back after Jevent is cleared, so the typed characters remain.
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                var tmp = cb_Code.Text;
                SetValue(JeventProperty, null);
                cb_Code.SetCurrentValue(TextBox.TextProperty, tmp);
                cb_Code.CaretIndex = ci;
                cb_Code.Select(ci, cb_Code.Text.Length - ci);
                return;
            }

            try
            {
                var search = cb_Code.Text.ToLower();

                // An exact match (case-insensitive) wins; otherwise the first entry by Order whose
                // code starts with the text is taken, and no match sets Jevent to null and leaves
                // the text as typed.
                var fod = StaticJsonStore.JEvents.MultiEvents.FirstOrDefault(je =>
                    je.Shortname.ToLower() == search);
                if (fod != null)
                {
                    SetValue(JeventProperty, fod);
                    cb_Code.SetCurrentValue(TextBox.TextProperty, fod.Shortname);
                    cb_Code.CaretIndex = ci;
                    cb_Code.Select(ci, cb_Code.Text.Length - ci);
                    return;
                }

                fod = StaticJsonStore.JEvents.MultiEvents.OrderBy(se => se.Order).FirstOrDefault(je =>
                    je.Shortname.ToLower().StartsWith(search));
                SetValue(JeventProperty, fod);
                if (fod != null)
                {
                    cb_Code.SetCurrentValue(TextBox.TextProperty, fod.Shortname);
                }

                // Selecting from the caret to the end highlights the completed part; typing "de"
                // with match "DEC" gives caret 2 and selection length 1, covering "C".
                cb_Code.CaretIndex = ci;
                cb_Code.Select(ci, cb_Code.Text.Length - ci);
            }
            catch (Exception ex)
            {
                // Lookup exceptions are logged through GlobalListener instead of propagating to
                // the UI.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        #endregion


    }
}
