/*
 * Lets the user review one round's qualification marks and settle ties by random draw.
 * RoundEntries is built from the round before the XAML loads, so bindings find it filled. The draw
 * handles only the tied q-group with the largest Roundrank: a computed number of its entries get
 * qD at random and the rest get v+, all marked as overridden. Save writes pending database changes
 * through the application's IDatabaseHost, then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Entries
{
    /// <summary>
    /// Interaction logic for wdQualificationOverview.xaml
    /// </summary>
    public partial class wdQualificationOverview : Window
    {
        public static readonly DependencyProperty RoundProperty =
          DependencyProperty.Register("Round", typeof(Round), typeof(wdQualificationOverview),
          new PropertyMetadata(null));

        public Round Round
        {
            get { return (Round)this.GetValue(RoundProperty); }
            set { this.SetValue(RoundProperty, value); }
        }

        public static readonly DependencyProperty RoundEntriesProperty =
          DependencyProperty.Register("RoundEntries", typeof(ObservableList<SingleEntry>), typeof(wdQualificationOverview),
          new PropertyMetadata(null));

        public ObservableList<SingleEntry> RoundEntries
        {
            get { return (ObservableList<SingleEntry>)this.GetValue(RoundEntriesProperty); }
            set { this.SetValue(RoundEntriesProperty, value); }
        }

        private readonly IDatabaseHost DatabaseHost;


        public wdQualificationOverview(Round ri)
        {
            this.Round = ri;
            DatabaseHost = Application.Current  as IDatabaseHost;
            // Wildcard entries come first, then the single entry returned by
            // GetSingleRanking(true) is appended; ri must not be null.
            this.RoundEntries = new ObservableList<SingleEntry>(ri.SingleEntries.Where(r => r.Wildcard));
            this.RoundEntries.Add(ri.GetSingleRanking(true));
            InitializeComponent();
        }

        /// <summary>
        /// Static, so all windows of this type draw from one generator.
        /// </summary>
        private static Random rnd = new Random();

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            DatabaseHost?.DataBase?.SaveChanges(true, false);
            this.Close();
        }

        private void tb_Qualification_KeyUp(object sender, KeyEventArgs e)
        {
            // Return moves focus to the next control downward, so qualifications can be typed one
            // after another.
            if (e.Key == Key.Return)
            {
                if (sender is ClickSelectTextBox cs)
                    cs.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            }
        }

        private void btn_DoDraw_Click(object sender, RoutedEventArgs e)
        {
            // check if there are enough v+ for the next round
            Round ro = Round;
            // Matching is case-insensitive and by substring, so any mark containing q counts;
            // groups with only one entry are dropped, and the largest Roundrank comes first.
            List<IGrouping<int?, SingleEntry>> groupsNeedingDraw = ro.RealCompetingSingleEntries
                .Where(se => se.Qualification.ToLower().Contains("q"))
                .Where(er => er.HeatGroup != null && er.Roundrank != null)
                .GroupBy(er => er.Roundrank) // for example, double QB1
                .Where(g => g.Count() > 1) // make sure to not execute any other lines if there was no double q
                .OrderByDescending(g => g.Key).ToList();
            if (groupsNeedingDraw == null || groupsNeedingDraw.Count == 0)
                return;

            // probably there is only one group needing the draw...
            int v_needed = 0;
            var double_q_group = groupsNeedingDraw.FirstOrDefault();
            if (double_q_group == null)
                return;
            // Counts entries whose mark contains v, including v+, that sit at or above the tied
            // rank, meaning their Roundrank is not greater than the group's key.
            var v_group = ro.RealCompetingSingleEntries
                .Where(se => se.Qualification.ToLower().Contains("v"))
                .Where(er => er.HeatGroup != null && er.Roundrank != null)
                .Where(r => r.Roundrank <= double_q_group.Key).ToList();
            // Example: Fastest 2 and a tie at Roundrank 3 with one v entry ranked 2 give v_needed
            // 3, so the loop runs once (i = 3) and one tied entry becomes qD.
            v_needed = ro.Fastest + v_group.Count();
            List<SingleEntry> candidates = double_q_group.ToList();
            if (double_q_group.Key.HasValue)
            {
                // do a draw 
                for (int i = double_q_group.Key.Value; i <= v_needed; i++)
                {
                    // Once candidates run out, Next(0, 0) yields 0 and the check below fails, so
                    // extra iterations do nothing; if the key exceeds v_needed, the loop never
                    // runs.
                    int candidate_index = rnd.Next(0, candidates.Count);
                    if (candidates.Count() > candidate_index)
                    {
                        SingleEntry dq = candidates[candidate_index];
                        dq.QualificationObj.setQualificationHard("qD");
                        dq.QualificationObj.IsOverriden = true;
                        candidates.Remove(dq);
                    }
                }
            }
            // Entries not drawn are forced to v+, which overrides their computed qualification.
            if (candidates.Count > 0)
                foreach (var c in candidates)
                {
                    c.QualificationObj.setQualificationHard("v+");
                    c.QualificationObj.IsOverriden = true;
                }
            // Raised once after all marks have changed, so bound views refresh the qualification
            // status.
            ro.Notify("QualificationStatus");
        }
    }
}
