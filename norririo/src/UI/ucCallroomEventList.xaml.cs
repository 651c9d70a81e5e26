/*
 * Shows the heats of the bound Serie as a call room list and lets the user pick, reopen, print and
 * change the state of a heat. Setting Serie builds HeatsLcv over the serie's heat groups with live
 * filtering and a four-level live sort. FilterHeatList then installs a per-item predicate that
 * reads the day combo, the relevant-only radio button, the search box and the two show flags.
 * Loading, searching and picking a day reapply it, but only while the control is visible and a
 * Serie is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MoreLinq;
using norririo.resources.Annotations;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using DataGrid = C1.WPF.DataGrid.DataGrid;

namespace norririo.UI
{
    /// <summary>
    /// Signature for OnHeatChanged; the argument is the heat group of the clicked list row.
    /// </summary>
    public delegate void CallroomEventListHeatChange(HeatGroup heat);
    /// <summary>
    /// Interaction logic for ucCallroomEventList.xaml
    /// </summary>
    public partial class ucCallroomEventList : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Null when the running application does not implement INetworkApp; the reopen and state
        /// menu handlers skip sending data in that case.
        /// </summary>
        public INetworkApp NetworkApp;
        /// <summary>
        /// This flag and ShowTechnicalHeats both default to false. The filter rejects run heats
        /// while this is false and all other heats while ShowTechnicalHeats is false, so with both
        /// false no heat is listed.
        /// </summary>
        public static readonly DependencyProperty ShowRunningHeatsProperty =
        DependencyProperty.Register
        (
        "ShowRunningHeats",
        typeof(Boolean),
        typeof(ucCallroomEventList),
        new PropertyMetadata(false));

        public static readonly DependencyProperty ShowTechnicalHeatsProperty =
            DependencyProperty.Register
            (
            "ShowTechnicalHeats",
            typeof(Boolean),
            typeof(ucCallroomEventList),
            new PropertyMetadata(false));

        public static readonly DependencyProperty AllowContextMenuProperty =
            DependencyProperty.Register
            (
            "AllowContextMenu",
            typeof(Boolean),
            typeof(ucCallroomEventList),
            new PropertyMetadata(false));

        /// <summary>
        /// Setting this property is what builds HeatsLcv; see OnSerieChanged.
        /// </summary>
        public static readonly DependencyProperty SerieProperty =
        DependencyProperty.Register
        (
        "Serie",
        typeof(Serie),
        typeof(ucCallroomEventList),
        new FrameworkPropertyMetadata(OnSerieChanged));

        /// <summary>
        /// The view the heat list works on; it is replaced on each non-null Serie change, so a
        /// filter or sort set on an older view does not carry over.
        /// </summary>
        public static readonly DependencyProperty HeatsLcvProperty =
            DependencyProperty.Register
            (
            "HeatsLcv",
            typeof(ListCollectionView),
            typeof(ucCallroomEventList),
            new PropertyMetadata(null));

        public ucCallroomEventList()
        {
            this.InitializeComponent();

            try
            {
                this.NetworkApp = Application.Current as INetworkApp;
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error creating NetworkApp in Base "
                    + ex?.ToString(), GlobalLogLevel.Error);
            }

            // Stored as a local value in the constructor; a value a host assigns in XAML is
            // applied after construction and still takes effect.
            this.AllowContextMenu = true;
        }

        public bool AllowContextMenu
        {
            get => (bool)GetValue(AllowContextMenuProperty);
            set => SetValue(AllowContextMenuProperty, value);
        }


        public bool ShowTechnicalHeats
        {
            get => (bool)GetValue(ShowTechnicalHeatsProperty);
            set => SetValue(ShowTechnicalHeatsProperty, value);
        }

        public ListCollectionView HeatsLcv
        {
            get => (ListCollectionView)GetValue(HeatsLcvProperty);
            set => SetValue(HeatsLcvProperty, value);
        }

        /// <summary>
        /// Builds a new view over Serie.HeatGroups each time a non-null Serie is set; a null Serie
        /// leaves the previous HeatsLcv in place.
        /// </summary>
        private static void OnSerieChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucCallroomEventList f)
            {
                if (f.Serie != null)
                {


                    f.HeatsLcv = new ListCollectionView(f.Serie.HeatGroups);
                    // Live filtering re-runs the predicate for a heat when one of the listed
                    // properties changes, so a heat that leaves the relevant state range drops out
                    // without a manual refresh.
                    f.HeatsLcv.IsLiveFiltering = true;
                    f.HeatsLcv.LiveFilteringProperties.Add("State");
                    f.HeatsLcv.LiveFilteringProperties.Add("RoundSquadState");
                    f.HeatsLcv.LiveFilteringProperties.Add("Round.State");

                    // Installs the predicate now; this does nothing if the control is not yet
                    // visible, and the Loaded handler installs it later.
                    f.FilterHeatList();
                    // Sort keys apply in order: call room time first, then event name with info,
                    // round name and heat name break ties, so two heats at the same time are
                    // ordered by event name. Live sorting keeps this order when any of these
                    // values change.
                    f.HeatsLcv.IsLiveSorting = true;
                    f.HeatsLcv.LiveSortingProperties.Add("CallroomTime");
                    f.HeatsLcv.SortDescriptions.Add(new System.ComponentModel.SortDescription("CallroomTime", System.ComponentModel.ListSortDirection.Ascending));

                    f.HeatsLcv.LiveSortingProperties.Add("Round.Event.NameWithInfo");
                    f.HeatsLcv.SortDescriptions.Add(new System.ComponentModel.SortDescription("Round.Event.NameWithInfo", System.ComponentModel.ListSortDirection.Ascending));

                    f.HeatsLcv.LiveSortingProperties.Add("Round.Name");
                    f.HeatsLcv.SortDescriptions.Add(new System.ComponentModel.SortDescription("Round.Name", System.ComponentModel.ListSortDirection.Ascending));
                    f.HeatsLcv.LiveSortingProperties.Add("Name");
                    f.HeatsLcv.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name", System.ComponentModel.ListSortDirection.Ascending));
                }
            }
        }

        public Serie Serie
        {
            get => (Serie)GetValue(SerieProperty);
            set => SetValue(SerieProperty, value);
        }

        public bool ShowRunningHeats
        {
            get => (bool)GetValue(ShowRunningHeatsProperty);
            set => SetValue(ShowRunningHeatsProperty, value);
        }

        public event CallroomEventListHeatChange OnHeatChanged;

        /// <summary>
        /// Reapplies the filter once the control is shown, covering a Serie that was set while it
        /// was still invisible.
        /// </summary>
        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            this.FilterHeatList();
        }

        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void UIEvent_BeginFilter(object sender, RoutedEventArgs e)
        {
            this.FilterHeatList();
        }

        /// <summary>
        /// Assigning Filter, even the same delegate again, makes the view re-evaluate every item;
        /// this is how changes to the search, day and flags take effect.
        /// </summary>
        public void FilterHeatList()

        {
            if (!this.IsVisible)
            {
                return; // do not call this when, not active
            }

            if (Serie == null)
            {
                return; // the binding is not set yet, to do not throw a new binding exeption
            }

            if (this.HeatsLcv != null)
            {
                this.HeatsLcv.Filter = this.FilterHeatList;
            }

        }

        /// <summary>
        /// Adapter for a CollectionViewSource Filter event, using the same predicate as HeatsLcv.
        /// </summary>
        private void Cvs_Filter(object sender, FilterEventArgs e)
        {
            if (this.FilterHeatList(e.Item))
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        /// <summary>
        /// Predicate for one item: rejects non-heat items, heats without a round or event,
        /// pool-merged heats, and heats excluded by the show flags, day or relevance filter, then
        /// accepts on an empty search or a text match. Any exception is logged and the item is
        /// rejected.
        /// </summary>
        private bool FilterHeatList(object obj)
        {
            try
            {
                // The search text is lowercased and compared against lowercased fields, so the
                // match ignores case.
                string STR_Search = this.stb_Search.Text.ToLower();

                if (!(obj is HeatGroup heatGroup))
                    return false;

                if (heatGroup.Round == null || heatGroup.Round.Event == null)
                    return false;
                if (heatGroup.IsPoolMerged)
                    return false;

                if (!this.ShowRunningHeats && norririo.resources.Helper.EventTypeHelper.isRun(heatGroup.Round.Event.Type))
                {
                    return false;
                }

                if (!this.ShowTechnicalHeats && !norririo.resources.Helper.EventTypeHelper.isRun(heatGroup.Round.Event.Type))
                {
                    return false;
                }

                // Only the date part of the round date is compared with the selected value, so a
                // DateTime item in the combo matches only if it has no time of day.
                if (this.cmbDays.SelectedItem != null)
                {
                    if (this.cmbDays.SelectedItem is DateTime selectedDay)
                    {
                        if (heatGroup.Round.Date.Date != selectedDay)
                        {
                            return false;
                        }
                    }
                }

                // When the relevant-only button is checked, only heats whose round squad state is
                // at least StartlistOfficial and below InProgress pass; this relies on the
                // declared order of the RoundState values.
                if (this.rb_filterrelevant.IsChecked.HasValue)
                {
                    if (this.rb_filterrelevant.IsChecked.Value)
                    {
                        if (heatGroup.RoundSquadState >= RoundState.InProgress || heatGroup.RoundSquadState < RoundState.StartlistOfficial)
                            return false;
                    }
                }

                if (string.IsNullOrEmpty(STR_Search)) // ohne Suchkriterium ist alles ok
                {
                    return true;
                }

                // A match in the heat name, the event name or the round's classes joined with
                // commas is enough. For example, the search "u18" accepts classes U16 and U18,
                // because the joined text "u16,u18" contains it.
                if ((heatGroup.Name != null && heatGroup.Name.ToLower().Contains(STR_Search))
                     || (heatGroup.Round.Event.Name != null && heatGroup.Round.Event.Name.ToLower().Contains(STR_Search))
                     || (heatGroup.Round.Classes != null && heatGroup.Round.Classes.ToDelimitedString(",").ToLower().Contains(STR_Search)))

                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error in FilterList (Eventlist):" + Environment.NewLine + ex, GlobalLogLevel.Error);
            }

            return false;
        }

        /// <summary>
        /// Steps a heat and its round squad back below Finished, then sends the round data for that
        /// heat's timeslot and squad when there is a network app.
        /// </summary>
        private async void ReopenRound_MenuClick(object sender, RoutedEventArgs e)
        {
            // try to get HeatDataContext
            if (!(((FrameworkElement)sender).DataContext is HeatGroup heatDataContext))
            {
                return; // heat could not be determined
            }

            // States below Finished are left as they are, so reopening a heat that is already
            // running changes nothing locally but still resends the data.
            if (heatDataContext.State >= HeatgroupState.Finished)
            {
                heatDataContext.State = HeatgroupState.InProgress;
            }

            if (heatDataContext.RoundSquadState >= RoundState.Finished)
            {
                heatDataContext.RoundSquadState = RoundState.InProgress;
            }

            // The data sent covers only this heat's timeslot and squad within its round.
            if (this.NetworkApp != null)
                await this.NetworkApp.SendDataAsync(heatDataContext.Round.GetRoundDataForNetwork(ts: heatDataContext.Timeslot, sq: heatDataContext.Squad)).ConfigureAwait(false);

        }

        /// <summary>
        /// Raises OnHeatChanged only when there is a subscriber and the list has a selection; the
        /// heat passed is the clicked element's data context, not SelectedItem.
        /// </summary>
        private void Lst_heatlist_OnMouseClick(object sender, MouseButtonEventArgs e)
        {
            if (this.OnHeatChanged != null)
            {
                if (this.lst_heatlist.SelectedItem == null)
                {
                    return;
                }

                if (sender is FrameworkElement fs)
                {
                    if (fs.DataContext is HeatGroup hg)
                    {
                        this.OnHeatChanged(hg);
                    }
                }
            }
        }

        private void CmbDays_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.FilterHeatList();
        }


        private void btnPrintExeclist_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // try to get HeatDataContext
                if (!(((FrameworkElement)sender).DataContext is HeatGroup heatDataContext))
                {
                    return; // Heat could not be determined
                }

                if (Application.Current is IPrintHost app)
                {
                    // Default print options; the round and squad of the heat go in as a single
                    // entry.
                    PrintOptions documentPrintOptions = new();
                    List<RoundItem> rounds = new()
                    {
                        new RoundItem()
                        {
                            Round = heatDataContext.Round,
                            Squad = heatDataContext.Squad
                        }
                    };

                    app.Printings.printExecutionList(rounds, documentPrintOptions);
                }

            }
            catch (Exception ex)
            {
                // Any exception from printing is shown in a message box, using the localized
                // printer error text as the format.
                MessageBox.Show(string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:printer_error_exception"), ex));
            }
        }

        private void btnPrintResults_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // try to get HeatDataContext
                if (!(((FrameworkElement)sender).DataContext is HeatGroup heatDataContext))
                {
                    return; // Heat could not be determined
                }

                if (Application.Current is IPrintHost app)
                {
                    // Unlike the execution list, only the round is set here, with no squad.
                    List<RoundItem> rounds = new()
                    {
                        new RoundItem()
                        {
                            Round = heatDataContext.Round
                        }
                    };

                    PrintOptions documentPrintOptions = new()
                    {
                        PageBreak = false,
                        Points = true,
                        RoundSorting = RoundSorting.Eventtype,
                        ResolveCategories = true,
                        HeatSplit = HeatSplit.Split,
                        AppendCompetitionReport = true,
                        RecordHeader = true,
                        ReactionTimes = true,
                        ClassColumn = false,
                        AppendLegend = true,
                        WithoutDetails = false,
                        AttachDropMergeInfo = true,
                        PageBreakHeats = false,
                        SplitClasses = true,
                        SpeakerComment = false,
                        Previewer = null
                    };

                    app.Printings.printResultList(rounds, documentPrintOptions, null, null);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:printer_error_exception"), ex));
            }
        }

        private async void mnuSetRoundState_OnClick(object sender, RoutedEventArgs e)
        {
            // try to get HeatDataContext
            if (!(((FrameworkElement)sender).DataContext is HeatGroup heatDataContext))
            {
                return; // heat could not be determined
            }

            // The menu item's Tag must hold a RoundState value; any other Tag makes this cast
            // throw.
            RoundState state = (RoundState)((MenuItem)sender).Tag;

            // The chosen state is assigned directly, so it can also move the round squad state
            // backwards.
            heatDataContext.RoundSquadState = state;
            // Without a Round or a network app the state changes locally but nothing is sent.
            if (heatDataContext.Round != null && this.NetworkApp != null)
                await this.NetworkApp.SendDataAsync(heatDataContext.Round.GetRoundDataForNetwork(ts: heatDataContext.Timeslot, sq: heatDataContext.Squad)).ConfigureAwait(false);
        }

        /// <summary>
        /// Marking the event handled stops the context menu from opening while AllowContextMenu is
        /// false.
        /// </summary>
        private void border_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!this.AllowContextMenu)
            {
                e.Handled = true;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Copies the handler to a local first, so a subscriber that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
