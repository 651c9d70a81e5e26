/*
 * Provides an entry row that creates a team evaluation for a combined event. On load, the
 * competition's cached event lists are reset and cmbMultiEvent is filled with the events a team
 * evaluation can be based on. Typing a code looks it up in the catalogue's MultiTeamEvents; a
 * prefix match with a parent also searches cmbMultiEvent for that parent. Add or Enter then builds
 * an AlternativeEvaluation from the match or the typed text, links the chosen base event and its
 * classes, clears the inputs and raises RowSaved. Jevent carries the match from the lookup to the
 * build.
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
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Competition_Setup
{
    /// <summary>
    /// Interaction logic for ucNewMultiTeamEvalRow.xaml
    /// </summary>
    public partial class ucNewMultiTeamEvalRow
    {
        /// <summary>
        /// Holds the catalogue team event found by the code lookup; null means the typed code and
        /// name are used.
        /// </summary>
        public static readonly DependencyProperty JeventProperty = DependencyProperty.Register(
            "Jevent", typeof(norririo.jsondata.Event), typeof(ucNewMultiTeamEvalRow));

        public ucNewMultiTeamEvalRow()
        {
            InitializeComponent();

            // The combo starts without a selection; the Loaded handler repeats this after
            // refilling the list.
            cmbMultiEvent.SetItemNull();
        }

        public norririo.jsondata.Event Jevent
        {
            get { return (norririo.jsondata.Event)GetValue(JeventProperty); }
            set { SetValue(JeventProperty, value); }
        }

        /// <summary>
        /// Carries the built evaluation to subscribers.
        /// </summary>
        public event EventHandler<AlternativeEvaluation> RowSaved;

        /// <summary>
        /// Offers the combined events of the current competition; the cached lists are reset first
        /// so events added since are listed. The row starts without a selection.
        /// </summary>
        private void UcNewMultiTeamEvalRow_OnLoaded(object sender, RoutedEventArgs e)
        {
            var comp = (Application.Current as App)?.CurrentCompetition;
            if (comp == null) return;
            comp.MultiEvents = null;
            comp.MultiEventsWithoutKiLa = null;
            comp.PossibleMultiTeamEventBaseEvents = null;
            cmbMultiEvent.BaseItemsSource = comp.PossibleMultiTeamEventBaseEvents;
            cmbMultiEvent.SetItemNull();
        }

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

            // Every evaluation built here is a team event competition tied to the current
            // competition.
            var team = new AlternativeEvaluation(app.CurrentCompetition.Serie);
            team.Competition = app.CurrentCompetition;
            team.Type = EvaluationType.Team_Event_Competition;

            // The key is reset to the default of EvaluationKeyType.
            team.Key = default(EvaluationKeyType);

            // Without a catalogue match, the typed code and name are copied onto the
            // evaluation.
            if (Jevent != null)
            {
                team.Code = Jevent.Shortname;
                team.Name = Jevent.Longname;
                team.Order = Jevent.Order;

                // The member count comes from the catalogue's RelayMembers when it is positive and
                // falls back to 3 otherwise, e.g. RelayMembers 0 gives 3; typed entries keep the
                // constructor's value.
                if (team.Members == 0 && Jevent.RelayMembers > 0)
                {
                    team.Members = Jevent.RelayMembers;
                }
                else if (team.Members == 0)
                {
                    team.Members = 3;
                }
            }
            else
            {
                team.Code = cb_Code.Text;
                team.Name = txt_Name.Text;
            }


            team.UpdateNavigation();

            // The chosen base event is added once to Events, and each of its classes once to
            // Classes, because AddIfNotExists skips duplicates; the combo's items are cast to
            // competition.Event.
            if (cmbMultiEvent.SelectedItem != null)
            {
                var evt = (competition.Event)cmbMultiEvent.SelectedItem;

                team.Events.AddIfNotExists(evt);
                foreach (var c in evt.Classes)
                {
                    team.Classes.AddIfNotExists(c);
                }
            }

            team.UpdateNavigation();

            // The combo, the code box and Jevent are all reset before RowSaved fires, and focus
            // then returns to the code box.
            cmbMultiEvent.SearchText = "";
            cmbMultiEvent.SetItemNull();

            cb_Code.Text = "";
            SetValue(JeventProperty, null);
            cb_Code.Text = "";

            if (RowSaved != null)
            {
                RowSaved.Invoke(this, team);
            }
            cb_Code.Focus();
        }


        #region events

        private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
        {
        }


        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEvent();
        }

        /// <summary>
        /// Enter with an empty code or name is left unhandled and shows no message; Handled is set
        /// only after an evaluation was built.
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
        /// Works like the combined-event lookup but searches MultiTeamEvents; Return and Tab are
        /// ignored, and Delete or Backspace drops the match while keeping the typed text.
        /// </summary>
        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                return;
            }

            var ci = cb_Code.CaretIndex;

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

                // An exact case-insensitive code match is taken first; otherwise the first entry
                // by Order whose code starts with the text is taken, and no match sets Jevent to
                // null.
                var fod = StaticJsonStore.JEvents.MultiTeamEvents.FirstOrDefault(je =>
                    je.Shortname.ToLower() == search);
                if (fod != null)
                {
                    SetValue(JeventProperty, fod);
                    cb_Code.SetCurrentValue(TextBox.TextProperty, fod.Shortname);
                    cb_Code.CaretIndex = ci;
                    cb_Code.Select(ci, cb_Code.Text.Length - ci);
                    return;
                }

                fod = StaticJsonStore.JEvents.MultiTeamEvents.OrderBy(se => se.Order).FirstOrDefault(je =>
                    je.Shortname.ToLower().StartsWith(search));
                SetValue(JeventProperty, fod);
                if (fod != null)
                {
                    cb_Code.SetCurrentValue(TextBox.TextProperty, fod.Shortname);

                    // Only the prefix branch follows ParentId: the parent is found in MultiEvents
                    // by BradaTroId, and its code is pushed into the combo search, so the base
                    // event is preselected through ProcessSearch.
                    if (!String.IsNullOrEmpty(fod.ParentId))
                    {
                        var pfod = StaticJsonStore.JEvents.MultiEvents.FirstOrDefault(je => je.BradaTroId == fod.ParentId);
                        cmbMultiEvent.SearchText = pfod.Shortname;
                        cmbMultiEvent.ProcessSearch();
                    }
                }

                // Selecting from the caret to the end highlights the autocompleted suffix, so the
                // next keystroke replaces it.
                cb_Code.CaretIndex = ci;
                cb_Code.Select(ci, cb_Code.Text.Length - ci);
            }
            catch (Exception ex)
            {
                // Lookup exceptions are logged through GlobalListener instead of propagating.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        #endregion


    }
}
