/*
 * Hosts the execution screen, which is built around an execution grid that holds the current round
 * item and heat group, plus buttons for late submissions, official timestamps, qualification
 * settings, printing, certificates and pool merging. Most handlers read the grid's current round
 * item, change the round, and then push round data to the network so connected clients stay in
 * step. When a round reaches the finished state, the round-state handler checks for missing wind
 * readings, builds record strings, and carries each entry's best mark and a possibly improved
 * season best into the next round. Unloading the control saves the database.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.UI.Execution
{
    /// <summary>
    /// Interaktionslogik für ucExecution.xaml
    /// </summary>
    public partial class ucExecution : ucNorririoBase
    {

        public ucExecution()
        {
            InitializeComponent();
        }

        private void btn_LateSubmit_Click(object sender, RoutedEventArgs e)
        {
            // Late submission needs a heat group. Without one the user gets a message, worded for
            // heats when the event is a run and for groups otherwise.
            if (Executiongrid.CurrentHeatGroup == null)
            {
                var wtext = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:executionGrid_no_group");
                // The null-conditional chain guards against a missing round item, round or event
                // before the event type is read.
                if ( Executiongrid?.CurrentRoundItem?.Round?.Event != null && Executiongrid.CurrentRoundItem.Round.Event.Type.isRun())
                {

                    wtext = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:executionGrid_no_heat");
                }

                MessageBox.Show(wtext);
                return;
            }

            var latesubmit = new wdLatesubmit(Executiongrid.CurrentHeatGroup, false);
            // The main window owns the dialog, so the modal late-submit window stays on top of it.
            latesubmit.Owner = Application.Current.MainWindow;
            
            latesubmit.ShowDialog();
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Preselects the first event when the event combo box has items but none is chosen, so
            // an event is selected once the control loads.
            if (ucerss.cmbEvent.SelectedItem == null && ucerss.cmbEvent.Items.Count > 0)
            {
                ucerss.cmbEvent.SelectedItem = ucerss.cmbEvent.Items[0];
            }
        }

        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // Saves pending database changes each time the control is unloaded.
            DatabaseHost.DataBase.SaveChanges(true, false);
        }


        private async void OfficialTime_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Forces the binding to write the typed text to its source before the round data is
            // built, so the network copy holds the edited official time.
            var be = tb?.GetBindingExpression(TextBox.TextProperty);
            be?.UpdateSource();
            // ConfigureAwait(false) lets the continuation leave the UI thread. Nothing UI-related
            // follows this await.
            await NetworkApp.SendDataAsync(Executiongrid.CurrentRoundItem.Round.GetRoundDataForNetwork(null, Executiongrid.CurrentRoundItem.Timeslot, Executiongrid.CurrentRoundItem.Squad)).ConfigureAwait(false);
        }

        private async void btn_SetOfficialTimestamp_Click(object sender, RoutedEventArgs e)
        {
            // The official time is stamped with the local clock even when the round is null. Only
            // the send of round data for the current timeslot and squad depends on the round.
            Executiongrid.CurrentRoundItem.OfficialTimestamp = DateTime.Now;
            Round round = Executiongrid.CurrentRoundItem.Round;
            if (round != null)
            {
                await NetworkApp.SendDataAsync(round.GetRoundDataForNetwork(null, Executiongrid.CurrentRoundItem.Timeslot, Executiongrid.CurrentRoundItem.Squad)).ConfigureAwait(false);
            }
        }

        private async void btn_Qualification_Click(object sender, RoutedEventArgs e)
        {
            if (Executiongrid.CurrentRoundItem.Round != null)
            {
                // The settings dialog works on the round directly. After it closes, the round is
                // recalculated, the grid refreshed and the round item sent, whatever way the
                // dialog was closed.
                wdRoundQualificationSettings rs = new wdRoundQualificationSettings();
                rs.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                rs.Owner = this.App.MainWindow;
                rs.Round = Executiongrid.CurrentRoundItem.Round;
                rs.ShowDialog();
                Executiongrid.CurrentRoundItem.Round.RecalcOnUpdate(false);
                // These two awaits keep the UI context, so the grid refresh runs on the UI thread.
                // Only the final send uses ConfigureAwait(false).
                await Executiongrid.doRefreshAsync(false);
                await NetworkApp.SendDataAsync(Executiongrid.CurrentRoundItem.GetDataForNetwork(null)).ConfigureAwait(false);
            }
        }


        private async void Btn_Print_OnClick(object sender, RoutedEventArgs e)
        {
            if (Executiongrid.CurrentRoundItem?.Round == null)
            {
                return;
            }
            // Only a round that is not yet finished is handled here before printing. An already
            // finished round goes straight to the print view.
            if (Executiongrid.CurrentRoundItem.State < Dradetra.Athletics.Enums.RoundState.Finished)
            {
                // The round is marked finished only when none of its heat groups has the Finished
                // state. Otherwise the state stays unchanged, but the round data is still sent
                // below.
                if (Executiongrid.CurrentRoundItem.HeatGroups.All(h => h.State != HeatgroupState.Finished))
                {
                    Executiongrid.CurrentRoundItem.State = Dradetra.Athletics.Enums.RoundState.Finished;
                    // For events measured with wind, runs need a wind value on every heat group.
                    // Horizontal jumps under detailed execution need one on each attempt that has
                    // a value.
                    if (Executiongrid.CurrentRoundItem.Round.Event.Wind)
                    {
                        if (Executiongrid.CurrentRoundItem.Round.Event.Type.isRun())
                        {
                            if (Executiongrid.CurrentRoundItem.HeatGroups.Any(h => !h.Wind.HasValue))
                            {
                                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wind_missing"));
                            }
                        }
                        else if (Executiongrid.CurrentRoundItem.Round.Event.Type == Dradetra.Athletics.Enums.EventType.HorizontalJump && Executiongrid.CurrentRoundItem.Round.Event.Competition.DetailedExecution)
                        {
                            // The flag ends the outer loop at the first entry with an attempt
                            // lacking wind, so at most one warning is shown. Attempts with Value
                            // -1 or below are skipped, while a Value of 0 is checked here. The
                            // round-state handler checks only values above 0.
                            bool hasmissing = false;
                            foreach (SingleEntry se in Executiongrid.CurrentRoundItem.HeatGroups.SelectMany(hh => hh.Entries))
                            {
                                if (hasmissing)
                                    break;
                                foreach (var r in se.InputResults)
                                {
                                    if (r.Value > -1)
                                    {
                                        if (!r.Wind.HasValue)
                                        {
                                            hasmissing = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (hasmissing)
                                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wind_missing_tech"));
                        }
                    }

                }

                // This send has no ConfigureAwait, so opening the print view afterwards still runs
                // on the UI thread.
                await NetworkApp.SendDataAsync(Executiongrid.CurrentRoundItem.GetDataForNetwork(Executiongrid.CurrentHeatGroup));
            }

            // Opens the results print for the current round item, whether or not the state was
            // changed above.
            Printing.UiPrintHelper.OpenPrint(this.App, Executiongrid.CurrentRoundItem, Printing.PrintSelection.Results);
        }

        private async void Btn_PrintCertificate_OnClick(object sender, RoutedEventArgs e)
        {
            if (Executiongrid.CurrentRoundItem?.Round == null)
            {
                return;
            }
            // The certificate switch is awaited only when the main window is known.
            if (App != null && App.wdMain != null)
            {
                await App?.wdMain?.SwitchToCertificates(Executiongrid.CurrentRoundItem.Round);
            }
        }

        /// <summary>
        /// Works on the grid's current round item rather than on the ri argument. It stops early
        /// when there is no round item or no round.
        /// </summary>
        private void Ucerss_OnRoundStateChanged(RoundItem ri)
        {
            if (Executiongrid.CurrentRoundItem == null)
            {
                return;
            }
            if (Executiongrid.CurrentRoundItem.Round == null)
            {
                return;
            }

            // Everything below runs only once the round state is Finished or later.
            if (Executiongrid.CurrentRoundItem.State >= Dradetra.Athletics.Enums.RoundState.Finished)
            {
                if (Executiongrid.CurrentRoundItem.Round.Event.Wind)
                {
                    if (Executiongrid.CurrentRoundItem.Round.Event.Type.isRun())
                    {
                        if (Executiongrid.CurrentRoundItem.HeatGroups.Any(h => !h.Wind.HasValue))
                        {
                            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wind_missing"));
                        }
                    }
                    else if (Executiongrid.CurrentRoundItem.Round.Event.Type == Dradetra.Athletics.Enums.EventType.HorizontalJump && Executiongrid.CurrentRoundItem.Round.Event.Competition.DetailedExecution)
                    {
                        // Same wind scan as in printing, except that an attempt counts only when
                        // its Value is above 0. For example, a 0 attempt without wind raises no
                        // warning here.
                        bool hasmissing = false;
                        foreach (SingleEntry se in Executiongrid.CurrentRoundItem.HeatGroups.SelectMany(hh => hh.Entries))
                        {
                            if (hasmissing)
                                break;
                            foreach (var r in se.InputResults)
                            {
                                if (r.Value > 0)
                                {
                                    if (!r.Wind.HasValue)
                                    {
                                        hasmissing = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (hasmissing)
                            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wind_missing_tech"));
                    }

                }
                // GetRecordString is called for every entry of the round. Its return value is not
                // kept here.
                foreach (SingleEntry se in Executiongrid.CurrentRoundItem.Round.SingleEntries)
                {
                    se.GetRecordString();
                }
                if (Executiongrid.CurrentRoundItem.Round.NextRound != null)
                {
                    // Übertrag des Bestwertes in die nächste Runde
                    foreach (SingleEntry se in Executiongrid.CurrentRoundItem.Round.SingleEntries)
                    {
                        // Finds the same competitor's entry in the next round. Entries with no
                        // counterpart are skipped.
                        SingleEntry rse = se.GetCorrespondingSingleEntryForRound(Executiongrid.CurrentRoundItem.Round.NextRound);
                        if (rse != null)
                        {
                            // The next-round entry value becomes this round's rounded best mark.
                            rse.EntryValue = se.Best.RoundedValue;
                            if (se.Seasonbest > 0)
                            {
                                // The entry value replaces the season best only when
                                // IsNewValueBetter returns true. A null result counts as not
                                // better. The third argument passed is whether the event is a run.
                                var newSB = ValueCompareHelper.IsNewValueBetter(se.Seasonbest, rse.EntryValue, Executiongrid.CurrentRoundItem.Round.Event.Type.isRun());
                                if (newSB.HasValue && newSB.Value)
                                {
                                    rse.Seasonbest = rse.EntryValue;

                                    // The improved season best is also written back through
                                    // UpdateSeasonBest for the entry's class and competitor.
                                    EntryHelper.UpdateSeasonBest(rse, rse.Class, rse.Competitor, rse.Seasonbest);
                                }
                            }
                        }
                    }
                    // After the carry-over, the season-best rank of each next-round entry is
                    // recomputed from base data, provided the entry list exists.
                    if (Executiongrid.CurrentRoundItem.Round.NextRound.Entries != null)
                    {
                        foreach (Entry e in Executiongrid.CurrentRoundItem.Round.NextRound.Entries)
                        {
                            e.SeasonBestRank = EntryHelper.FindSeasonBestRankFromBaseData(e, e.Class, e.Competitor);
                        }
                    }

                }
            }

        }

        private async void btn_MergePools_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation first. Any answer other than No continues.
            var ans = MessageBox.Show(
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:pool_merge_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:pool_merge_caption"),
                MessageBoxButton.YesNo);
            if (ans == MessageBoxResult.No)
                return;

            if (Executiongrid.CurrentRoundItem == null)
                return;

            if (Executiongrid.CurrentRoundItem.Round == null)
                return;

            Round targetRound = Executiongrid.CurrentRoundItem.Round;
            // The code below resumes on the UI context, so the message box and refresh that
            // follow run on the UI thread.
            bool res = await targetRound.MergePools(null);
            // The success message and network send happen only when the merge reports true. The
            // grid is refreshed either way.
            if (res)
            {
                MessageBox.Show(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:pool_merge_success"));
                // Passes null for all three arguments, unlike the other handlers, which pass the
                // current timeslot and squad.
                await this.App.SendDataAsync(targetRound.GetRoundDataForNetwork(null, null, null));
            }
            await Executiongrid.RefreshAsync(true);
        }
    }
}
