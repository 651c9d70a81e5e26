/*
 * A modal dialog that edits one interview: on load it preselects event, round, heat and entry from
 * the interview's current entry, and picking a heat or round narrows the entry choices. On
 * closing, and only when creating, it writes the chosen entry or free-text name back and either
 * updates or deletes the interview's navigations. The delete button removes the navigations and
 * detaches the closing handler so that write-back cannot undo it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für wdInterviewEditor.xaml
    /// </summary>
    public partial class wdInterviewEditor : Window
    {
        public wdInterviewEditor()
        {
            InitializeComponent();
            Loaded += WdInterviewEditor_Loaded;
            Closing += WdInterviewEditor_Closing;
        }

        public static readonly DependencyProperty InterviewProperty = DependencyProperty.Register("Interview", typeof(Communication), typeof(wdInterviewEditor), new PropertyMetadata(default(Communication)));

        public Communication Interview
        {
            get => (Communication)GetValue(InterviewProperty);
            set => SetValue(InterviewProperty, value);
        }

        public static readonly DependencyProperty IsEditModeProperty = DependencyProperty.Register("IsEditMode", typeof(bool), typeof(wdInterviewEditor), new PropertyMetadata(false));

        public bool IsEditMode
        {
            get => (bool)GetValue(IsEditModeProperty);
            set => SetValue(IsEditModeProperty, value);
        }

        public static readonly DependencyProperty SelectedEventProperty = DependencyProperty.Register("SelectedEvent", typeof(Event), typeof(wdInterviewEditor), new PropertyMetadata(default(Event)));

        public Event SelectedEvent
        {
            get => (Event)GetValue(SelectedEventProperty);
            set => SetValue(SelectedEventProperty, value);
        }

        public static readonly DependencyProperty SelectedRoundProperty = DependencyProperty.Register("SelectedRound", typeof(Round), typeof(wdInterviewEditor), new PropertyMetadata(default(Round)));

        public Round SelectedRound
        {
            get => (Round)GetValue(SelectedRoundProperty);
            set => SetValue(SelectedRoundProperty, value);
        }

        public static readonly DependencyProperty SelectedHeatGroupProperty = DependencyProperty.Register("SelectedHeatGroup", typeof(HeatGroup), typeof(wdInterviewEditor), new PropertyMetadata(default(HeatGroup)));

        public HeatGroup SelectedHeatGroup
        {
            get => (HeatGroup)GetValue(SelectedHeatGroupProperty);
            set => SetValue(SelectedHeatGroupProperty, value);
        }

        private void WdInterviewEditor_Loaded(object sender, RoutedEventArgs e)
        {
            var entry = Interview?.Entry;
            var round = entry?.Round;
            // Without an entry that has a round nothing is preselected and the entry list keeps
            // its default source.
            if (round == null) return;
            SelectedEvent = round.Event;
            SelectedRound = round;
            if (entry is SingleEntry se && se.HeatGroup != null)
                SelectedHeatGroup = se.HeatGroup;

            // A single entry in a heat offers its heat's entries; otherwise the round's entries
            // are offered, sorted by last name.
            IEnumerable<Entry> entries = (entry as SingleEntry)?.HeatGroup?.Entries ?? round.Entries;
            cb_Entries.ItemsSource = entries?.OrderBy(en => en.Competitor.Lastname).ToList();
            cb_Entries.SelectedItem = entry;
        }

        private void WdInterviewEditor_Closing(object sender, CancelEventArgs e)
        {
            // In edit mode nothing is written back on close.
            if (!IsEditMode)
            {
                if (cb_Entries.SelectedItem is SingleEntry se)
                {
                    Interview.SingleEntry = se;
                    // The competition follows the picked entry through its round and event.
                    Interview.Competition = se.Round.Event.Competition;
                }
                else if (cb_Entries.SelectedItem is MultiEntry me)
                {
                    Interview.MultiEntry = me;
                    Interview.Competition = me.Round.Event.Competition;
                }
                else
                {
                    // No selection, for example after the clear button, removes both entry links.
                    Interview.SingleEntry = null;
                    Interview.MultiEntry = null;
                }

                if (Interview.Entry != null)
                {
                    // An entry takes precedence, so any free-text name is dropped.
                    Interview.FreeTextName = null;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(Interview.FreeTextName) && Interview.Competition == null)
                        Interview.Competition = Interview.Serie?.CurrentCompetition;
                }

                // && binds tighter than ||: with no entry and no name, or with blank content, the
                // interview's navigations are deleted; an entry with empty content is deleted too.
                if (Interview.Entry == null && string.IsNullOrWhiteSpace(Interview.FreeTextName) || string.IsNullOrWhiteSpace(Interview.Content))
                    Interview.DeleteNavigations();
                else Interview.UpdateNavigation();
            }
        }

        private void btn_SaveAndClose(object sender, RoutedEventArgs e)
        {
            // Only closes; the Closing handler performs the write-back.
            Close();
        }

        private void Cb_RoundHeats_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Heats.SelectedItem is HeatGroup hg)
            {
                // When creating, entries that already have an interview are left out so each entry
                // gets at most one; editing lists them all.
                if (!IsEditMode)
                    cb_Entries.ItemsSource = hg.Entries.Where(en => en.Interview == null).OrderBy(en => en.Competitor.Lastname);
                else cb_Entries.ItemsSource = hg.Entries.OrderBy(en => en.Competitor.Lastname);
            }
            else
            {
                if (cb_Rounds.SelectedItem is Round rd)
                {
                    // With no heat chosen, a round without heat groups but with entries lists its
                    // entries; otherwise the list stays as it was.
                    if (!rd.HeatGroups.Any() && rd.Entries != null && rd.Entries.Any())
                    {
                        cb_Entries.ItemsSource = rd.Entries.OrderBy(en => en.Competitor.Lastname);
                    }
                }
            }
        }

        private void btn_ClearEntry_Click(object sender, RoutedEventArgs e)
        {
            cb_Entries.SelectedItem = null;
        }

        private void btn_DeleteClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("norririo.resources:ui:really_delete_interview".GetLocalizedValue<string>(), "norririo.resources:ui:really_delete_text".GetLocalizedValue<string>(),
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Interview.DeleteNavigations();
                // Detached first so closing does not run the write-back, which could call
                // UpdateNavigation right after DeleteNavigations.
                Closing -= WdInterviewEditor_Closing;
                Close();
            }
        }
    }
}
