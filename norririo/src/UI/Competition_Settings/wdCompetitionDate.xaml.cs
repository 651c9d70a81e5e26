/*
 * Edits a competition's start and end dates, working directly on the bound Competition. The dates
 * it holds when Competition is assigned are kept, so that a close without a dialog result can ask
 * the user and then restore them. Saving warns if any round or dated squad override falls outside
 * the new range, and the user can stop there. It then applies the dates to the rounds, saves the
 * database and notifies the network with the changed entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Annotations;

namespace norririo.UI.Competition_Settings
{
    /// <summary>
    /// Interaction logic for wdCompetitionDate.xaml
    /// </summary>
    public partial class wdCompetitionDate
    {

        #region Properties

        public static readonly DependencyProperty CompetitionProperty =
            DependencyProperty.Register("Competition", typeof(Competition), typeof(wdCompetitionDate),
                                        new FrameworkPropertyMetadata(OnCompetitionChange));

        /// <summary>
        /// Start and End as they were when Competition was assigned; they are restored on discard
        /// and passed to ApplyDatesToRounds as the old start.
        /// </summary>
        private DateTime prevStart;
        private DateTime prevEnd;

        /// <summary>
        /// The snapshot is taken on every assignment of Competition, so assigning another object
        /// replaces the values that a discard restores.
        /// </summary>
        private static void OnCompetitionChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            wdCompetitionDate dlg = d as wdCompetitionDate;
            if(dlg != null)
            {
                dlg.prevStart = dlg.Competition.Start;
                dlg.prevEnd = dlg.Competition.End;
            }

        }

        public Competition Competition
        {
            get
            {
                return (Competition)GetValue(CompetitionProperty);
            }
            set
            {
                SetValue(CompetitionProperty, value);
            }
        }

        #endregion
        
        public wdCompetitionDate()
        {
            InitializeComponent();
            Closing += WdCompetitionDate_Closing;
 }
        #region event handling

        private void WdCompetitionDate_Closing(object sender, CancelEventArgs e)
        {
            // Test ob es erst mal einen Cancel ohne etwas gibt...
            if (DialogResult.HasValue == false)
            {
                // DialogResult is null only when the window closes some way other than saving, so
                // this asks whether to drop the edits; No cancels the close and keeps the window
                // open.
                if (MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:cancel_without_change_text"),
                                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:cancel_without_change_caption"),
                                    MessageBoxButton.YesNo)
                    == MessageBoxResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // Ruecksetzen
                    Competition.Start = prevStart;
                    Competition.End = prevEnd;
                }
            }
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            if (Competition == null)
                return;

            // A round counts as outside if its own date lies before Start or after End, or if any
            // squad override that has a value and passes IsDated does; e.g. Start on day 10, End
            // on day 12 and a round on day 13 triggers the warning.
            bool anyOutsideRound = Competition.Events.SelectMany(ev => ev.Rounds).Where(r => DatesAreOutside(r.Date) || (r.RoundSquads != null && r.RoundSquads.Any(rs => { if (rs.DateOverride.HasValue) { if (CompetitionHelper.IsDated(rs.DateOverride.Value)) { return DatesAreOutside(rs.DateOverride.Value); } } return false; }))).ToList().Any();
            if (anyOutsideRound)
            {
                var result = MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:out_bound_rounds_change_text"), WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:out_bound_rounds_change_caption"), MessageBoxButton.YesNo);
                if (result == MessageBoxResult.No)
                    return;
            }

            // Set before Close so that the Closing handler sees a value and skips the discard
            // prompt.
            DialogResult = true;

            var lEntities = new List<EntityBase>{ Competition };
            // prevStart goes in as the old start; the returned entities join the competition in
            // the list that is sent to the network after the save.
            lEntities.AddRange( CompetitionHelper.ApplyDatesToRounds(Competition, prevStart));

            var app = ((App)System.Windows.Application.Current);

            // set configured day
            app.setCurrentDay();

            app.DataBase.SaveChanges(true);

            GlobalListener.Instance.NotifyNetwork("this", lEntities);

            Close();
        }


        /// <summary>
        /// Only the date parts are compared, so the time of day never moves a value outside; both
        /// bounds are inclusive.
        /// </summary>
        private bool DatesAreOutside(DateTime d)
        {
            return ((d.Date < Competition.Start.Date) || (d.Date > Competition.End.Date));
        }


        #endregion
    }
}
