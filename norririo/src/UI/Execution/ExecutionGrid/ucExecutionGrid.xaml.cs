using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dradetra.Athletics.Enums;
using norririo.competition;
using norririo.resources;
using norririo.resources.Helper;
using norririo.UI.Execution.ExecutionGrid.HeaderElements;
using norririo.UI.Execution.ExecutionGrid.LineElements;

namespace norririo.UI.Execution.ExecutionGrid
{
    /// <summary>
    /// Result entry grid of a track and field round: for each heat group of CurrentRoundItem a
    /// header (left, tries, right) and one line per entry in heat order (entry, results, rank and
    /// state), with a wind line under the results where the event's attempts take wind. Clicking
    /// a heat or one of its entries or results makes that heat the current one; a double click
    /// makes the entry (or the attempt) the heat's current one.
    /// </summary>
    public partial class ucExecutionGrid : UserControl
    {
        public static readonly DependencyProperty CurrentRoundItemProperty = DependencyProperty.Register(nameof(CurrentRoundItem), typeof(RoundItem),
            typeof(ucExecutionGrid), new PropertyMetadata(null, CurrentRoundItemChanged));

        public static readonly DependencyProperty CurrentHeatGroupProperty = DependencyProperty.Register(nameof(CurrentHeatGroup), typeof(HeatGroup),
            typeof(ucExecutionGrid), new PropertyMetadata(null));

        public event CurrentSelectionChanged OnSelectionChanged;

        public ucExecutionGrid()
        {
            InitializeComponent();
            GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;
        }

        /// <summary>The shown heat, when it arrives from the network, is shown again.</summary>
        private async Task InstanceOnOnHeatgroupChanged(object sender, HeatgroupChangedEventArgs e)
        {
            await Dispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                if (!IsVisible || CurrentHeatGroup == null || e == null) return;
                if (e.Heatgroup == CurrentHeatGroup || (e.HeatgroupCollection?.Contains(CurrentHeatGroup) ?? false))
                    await doRefreshAsync(false);
            }));
        }

        public RoundItem CurrentRoundItem
        {
            get { return (RoundItem)GetValue(CurrentRoundItemProperty); }
            set { SetValue(CurrentRoundItemProperty, value); }
        }

        public HeatGroup CurrentHeatGroup
        {
            get { return (HeatGroup)GetValue(CurrentHeatGroupProperty); }
            set { SetValue(CurrentHeatGroupProperty, value); }
        }

        private static async void CurrentRoundItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (ucExecutionGrid)d;
            await grid.doRefreshAsync(false);
        }

        /// <summary>Rebuilds the grid when a round item is shown.</summary>
        public Task RefreshAsync(bool announceHeat)
        {
            return CurrentRoundItem == null ? Task.CompletedTask : doRefreshAsync(announceHeat);
        }

        /// <summary>
        /// Rebuilds the heats and lines from CurrentRoundItem. With announceHeat the current heat
        /// is sent to the network for display. While the round is under way each heat's cursor is
        /// worked out anew and the selection is raised, with "current changed" when the current
        /// heat has no current result yet (as the endurance grid does).
        /// </summary>
        public async Task doRefreshAsync(bool announceHeat)
        {
            sp_heats.Children.Clear();
            var roundItem = CurrentRoundItem;
            if (roundItem?.Round == null) return;

            foreach (HeatGroup hg in roundItem.HeatGroups)
            {
                var header = new StackPanel { Orientation = Orientation.Horizontal, Tag = hg, Margin = new Thickness(0, 8, 0, 0) };
                header.Children.Add(new ucExecLeftHeader { DataContext = hg });
                header.Children.Add(new ucExecCenterHeader { DataContext = hg });
                header.Children.Add(new ucExecRightHeader { DataContext = hg });
                header.MouseLeftButtonDown += (s, e) => Select(hg, false);
                sp_heats.Children.Add(header);

                var ev = roundItem.Round.Event;
                bool windLine = ev.Wind && ev.Type.isTechnicalEventWithoutVerticalJump() && ev.Competition.DetailedExecution && roundItem.Round.Tries > 1;
                foreach (SingleEntry se in hg.GetOrderedEntries(true, false))
                {
                    se.CreateResults();
                    var left = new ucExecLeftLine { DataContext = se };
                    left.SingleClick += entry => Select(entry.HeatGroup, false);
                    left.DoubleClick += entry => SetCurrent(entry, null);
                    var results = new StackPanel();
                    results.Children.Add(CreateCenterLine(se, WindPerformance.Performance));
                    if (windLine)
                        results.Children.Add(CreateCenterLine(se, WindPerformance.Wind));
                    var line = new StackPanel { Orientation = Orientation.Horizontal };
                    line.Children.Add(left);
                    line.Children.Add(results);
                    line.Children.Add(new ucExecRightLine { DataContext = se });
                    sp_heats.Children.Add(line);
                }
            }

            if (CurrentHeatGroup == null || !roundItem.HeatGroups.Contains(CurrentHeatGroup))
                CurrentHeatGroup = roundItem.HeatGroups.FirstOrDefault();

            if (announceHeat && CurrentHeatGroup != null && Application.Current is INetworkApp net)
                await net.SendDataAsync(CurrentHeatGroup, NetworkChangeHandleType.OpenHeat, null);

            if (CurrentHeatGroup == null || CurrentHeatGroup.RoundSquadState <= RoundState.StartlistOfficial || CurrentHeatGroup.RoundSquadState >= RoundState.ResultsOfficial)
                return;
            foreach (HeatGroup hg in roundItem.HeatGroups)
                hg.SetNext(false, false);
            OnSelectionChanged?.Invoke(CurrentHeatGroup, CurrentHeatGroup.CurrentResult == null);
        }

        private ucExecCenterLine CreateCenterLine(SingleEntry se, WindPerformance showWind)
        {
            var center = new ucExecCenterLine { ShowWind = showWind, DataContext = se };
            center.ResultClick += r => Select(r.Entry.HeatGroup, false);
            center.ResultDoubleClick += r => SetCurrent(r.Entry, r);
            return center;
        }

        private void Select(HeatGroup hg, bool currentChanged)
        {
            if (hg == null) return;
            CurrentHeatGroup = hg;
            OnSelectionChanged?.Invoke(hg, currentChanged);
        }

        /// <summary>
        /// Makes the entry, at the attempt (try, or height for vertical jumps) when one was double
        /// clicked, the current one of its heat and works out the next.
        /// </summary>
        private void SetCurrent(SingleEntry se, Result r)
        {
            var hg = se?.HeatGroup;
            if (hg == null) return;
            hg.CurrentEntry = se;
            if (r?.Height != null)
                hg.CurrentHeight = r.Height;
            else if (r != null)
                hg.CurrentTry = r.Order;
            hg.SetNext(false, false);
            Select(hg, true);
        }
    }
}
