using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;
using norririo.UI.Execution.ExecutionGrid.HeaderElements;
using norririo.UI.Execution.ExecutionGrid.LineElements;

namespace norririo.UI.Execution.ExecutionGrid
{
    /// <summary>
    /// Result entry grid of a track and field round: for each heat group of CurrentRoundItem a
    /// header (left, tries, right) and one line per entry in heat order (entry, results, rank and
    /// state). Clicking a heat or one of its entries or results makes that heat the current one.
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
            grid.CurrentHeatGroup = null;
            await grid.doRefreshAsync(false);
        }

        /// <summary>Rebuilds the grid when a round item is shown.</summary>
        public Task RefreshAsync(bool announceHeat)
        {
            return CurrentRoundItem == null ? Task.CompletedTask : doRefreshAsync(announceHeat);
        }

        /// <summary>
        /// Rebuilds the heats and lines from CurrentRoundItem. With announceHeat the current heat
        /// is sent to the network for display.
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

                foreach (SingleEntry se in hg.GetOrderedEntries(true, false))
                {
                    se.CreateResults();
                    var left = new ucExecLeftLine { DataContext = se };
                    left.SingleClick += entry => Select(entry.HeatGroup, false);
                    left.DoubleClick += entry => Select(entry.HeatGroup, false);
                    var center = new ucExecCenterLine { DataContext = se };
                    center.ResultClick += r => Select(r.Entry.HeatGroup, false);
                    center.ResultDoubleClick += r => Select(r.Entry.HeatGroup, false);
                    var line = new StackPanel { Orientation = Orientation.Horizontal };
                    line.Children.Add(left);
                    line.Children.Add(center);
                    line.Children.Add(new ucExecRightLine { DataContext = se });
                    sp_heats.Children.Add(line);
                }
            }

            if (CurrentHeatGroup == null || !roundItem.HeatGroups.Contains(CurrentHeatGroup))
                CurrentHeatGroup = roundItem.HeatGroups.FirstOrDefault();

            if (announceHeat && CurrentHeatGroup != null && Application.Current is INetworkApp net)
                await net.SendDataAsync(CurrentHeatGroup, NetworkChangeHandleType.OpenHeat, null);
        }

        private void Select(HeatGroup hg, bool currentChanged)
        {
            if (hg == null) return;
            CurrentHeatGroup = hg;
            OnSelectionChanged?.Invoke(hg, currentChanged);
        }
    }
}
