/*
 * Edits the list of heights for one heat group, which the code handles as ordered entries with a
 * Value, an Order and an IsJumpOff flag. A constructor picks the available heat groups and sets
 * the Round, and setting HeatGroup rebuilds HeightsView over that group's Heights for the grid.
 * Heights can be added through the grid, generated from Startheight, Endheight and Interval, or
 * deleted. Each of these paths renumbers Order or calls CalculateJumpOff, so that Order stays
 * consecutive and every height after the first drop in value is flagged as a jump-off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Sorter;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    public partial class wdHeightEdit : Window
    {
        /// <summary>
        /// Its change callback, HeatGroupChanged, rebuilds HeightsView each time a different heat
        /// group is assigned.
        /// </summary>
        public static readonly DependencyProperty HeatGroupProperty = DependencyProperty.Register("HeatGroup",
            typeof(HeatGroup), typeof(wdHeightEdit), new FrameworkPropertyMetadata(HeatGroupChanged));

        public HeatGroup HeatGroup
        {
            get => (HeatGroup) GetValue(HeatGroupProperty);
            set => SetValue(HeatGroupProperty, value);
        }

        public static readonly DependencyProperty RoundProperty = DependencyProperty.Register("Round",
            typeof(Round), typeof(wdHeightEdit), new PropertyMetadata(null));
        public Round Round
        {
            get => (Round) GetValue(RoundProperty);
            set => SetValue(RoundProperty, value);
        }

        public static readonly DependencyProperty HeatgroupsProperty = DependencyProperty.Register("Heatgroups",
            typeof(ObservableList<HeatGroup>), typeof(wdHeightEdit), new PropertyMetadata(null));
        
        public ObservableList<HeatGroup> Heatgroups
        {
            get => (ObservableList<HeatGroup>) GetValue(HeatgroupsProperty);
            set => SetValue(HeatgroupsProperty, value);
        }
        
        public static readonly DependencyProperty HeightsViewProperty = DependencyProperty.Register("HeightsView",
            typeof(ListCollectionView), typeof(wdHeightEdit), new PropertyMetadata(null));
        public ListCollectionView HeightsView
        {
            get => (ListCollectionView) GetValue(HeightsViewProperty);
            set => SetValue(HeightsViewProperty, value);
        }

        /// <summary>
        /// The view wraps HeatGroup.Heights itself, so edits made in the grid change those Height
        /// objects directly.
        /// </summary>
        private static void HeatGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wdh = d as wdHeightEdit;
            if (wdh == null)
                return;
            
            // A missing group or a null Heights collection falls through to an empty view, so
            // HeightsView is never left null after a change.
            if (wdh.HeatGroup?.Heights != null)
            {
                wdh.HeightsView = new ListCollectionView(wdh.HeatGroup.Heights)
                {
                    CustomSort = new HeightSorter(),
                };
            }
            else
            {
                wdh.HeightsView = new ListCollectionView(new List<Height>());
            }
        }


        public wdHeightEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Heatgroups and Round are set before InitializeComponent, so they already hold values
        /// when the XAML is built.
        /// </summary>
        public wdHeightEdit(RoundItem rounditem)
        {
            Heatgroups = new ObservableList<HeatGroup>(rounditem.HeatGroups);
            Round = rounditem.Round;

            InitializeComponent();
            // This must follow InitializeComponent, because cmb_hgchooser is only assigned there.
            cmb_hgchooser.SelectedIndex = 0;
        }
        
        public wdHeightEdit(Round round)
        {
            Round = round;
            Heatgroups = new ObservableList<HeatGroup>(round.HeatGroups);
            
            InitializeComponent();
            
            cmb_hgchooser.SelectedIndex = 0;
        }

        /// <summary>
        /// With a squad, the chooser list is limited to heat groups of the same round that share
        /// that squad. The chooser is then disabled, so the given group stays the one being edited.
        /// </summary>
        public wdHeightEdit(HeatGroup heatgroup)
        {
            HeatGroup = heatgroup;

            if (HeatGroup.Squad == null)
            {
                Heatgroups = new ObservableList<HeatGroup>(HeatGroup.Round.HeatGroups);
            }
            else
            {
                Heatgroups = new ObservableList<HeatGroup>(HeatGroup.Round.HeatGroups.Where(r => r.Squad == HeatGroup.Squad));
            }
            Round = heatgroup.Round;
            
            InitializeComponent();
            cmb_hgchooser.IsEnabled = false;
        }
        /// <summary>
        /// Selects and scrolls to a height announced by NewHeightRow, so a freshly added row is
        /// visible at once.
        /// </summary>
        private void NewHeightRow_HeightAdded(Height h)
        {
            dg_Heights.SelectedItem = h;
            dg_Heights.ScrollIntoView(h);
        }
        
        /// <summary>
        /// Only closes the window; the grid's edits were already applied to the Height objects.
        /// </summary>
        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on Loaded. An empty or null Heatgroups shows a message and closes the window,
        /// because there is nothing to edit.
        /// </summary>
        private void CheckHeights()
        {
            if (Heatgroups == null || Heatgroups.Count==0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:heights_no_group_found", null, null));
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            NewHeightRow.HeightAdded += NewHeightRow_HeightAdded;
            CheckHeights();
        }

        /// <summary>
        /// Prepares a row the grid creates. Order becomes the current count of Heights (for
        /// example, 3 heights give 3), and an empty list gives 0. The height is then tied to the
        /// group and its Serie before UpdateNavigation runs.
        /// </summary>
        private void DataGrid_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            var height = (Height)e.NewItem;
            if (HeatGroup.Heights.Count == 1)
            {
                height.Order = 1;
            }
            else
            {
                height.Order = HeatGroup.Heights.Count;
            }
            height.HeatGroup = HeatGroup;
            height.Serie = HeatGroup.Serie;
            height.UpdateNavigation();
        }
             
        private void dg_Heights_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Return after an edit re-derives the jump-off flags, because a changed value
            // can move the first drop.
            if (e.Key == Key.Return)
            {
              CalculateJumpOff();
            }
        }

        private void Dg_Heights_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                //Delete row
                case Key.Delete:
                {
                    // Marking the key as handled stops the grid's own row removal, so deletion
                    // goes through DeleteHeight and its confirmation.
                    e.Handled = true;
                    var height = dg_Heights.SelectedItem as Height;
                    if (DeleteHeight(height))
                    {
                        CalculateJumpOff();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Closes gaps after a deletion by renumbering in the existing Order sequence; orders 1, 2,
        /// 4 become 1, 2, 3.
        /// </summary>
        private void reorderHeights()
        {
            var heights = HeatGroup.Heights.OrderBy(h => h.Order).ToList();
            reorderHeights(heights);
        }
        
        /// <summary>
        /// Assigns consecutive orders starting at startOrder; with startOrder 5 and three heights,
        /// they get 5, 6, 7. A startOrder below 1 or an empty or null list changes nothing.
        /// </summary>
        private void reorderHeights(List<Height> heights, int startOrder = 1)
        {
            if (startOrder < 1)
                return;
                
            if (heights == null || heights.Count == 0)
                return;

            for (int i = 0; i < heights.Count; i++)
            {
                heights[i].Order = startOrder + i;
            }
        }

       

        /// <summary>
        /// Walks the heights by Order and compares each one with the previous height. A drop in
        /// value marks a jump-off, and every later height is then marked as well.
        /// </summary>
        private void CalculateJumpOff()
        {
            // The first height is compared with itself. It is therefore cleared, unless it was
            // already a jump-off with Order above 1, in which case every height is flagged.
            var lastHeight = HeatGroup.Heights.OrderBy(h => h.Order).FirstOrDefault();
            if (lastHeight == null)
                return;

            foreach (var h in HeatGroup.Heights.OrderBy(h => h.Order))
            {
                // Trace for values 1.50, 1.55, 1.60, 1.55, 1.60 at orders 1 to 5: the fourth
                // height is below 1.60 and becomes a jump-off. The fifth is then flagged here
                // without a comparison, because lastHeight stays on the fourth.
                if (lastHeight.IsJumpOff && lastHeight.Order > 1)
                {
                    h.IsJumpOff = true;
                    continue;
                }
                
                if (h.Value < lastHeight.Value)
                {
                    h.IsJumpOff = true;
                }
                else
                {
                    h.IsJumpOff = false;
                }
                
                
                lastHeight = h;
            }
        }


        /// <summary>
        /// Interval is entered in centimetres and Start and End in the unit of Height.Value.
        /// Dividing by 100 turns an interval of 5 into 0.05. Interval defaults to 0, so it must be
        /// set before generation can run.
        /// </summary>
        private void btn_CreateHeights_Click(object sender, RoutedEventArgs e)
        {
            if (Interval < 1)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_interval_zero_error", null, null));
                return;
            }
            decimal startheight = Startheight;
            decimal endheight = Endheight;
            decimal interval = Interval / 100;

            // The text boxes are checked as well, because the decimal properties read 0 when a box
            // is empty.
            if (txt_Startheight.Text == "" || txt_Endheight.Text == "" || txt_Interval.Text == "")
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_prarameter_missing", null, null));
                return; 
            }

            if (Endheight < Startheight)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_endheight_lower_startheight", null, null));
                return; 
            }

            //Nach dem ersten Stechhorde die Heights erzeugen
            var firstJumpOff = HeatGroup.Heights.OrderBy(h => h.Order).FirstOrDefault(h => h.IsJumpOff);
            // Heights from the first jump-off onward are kept apart, so that generated heights
            // only join the regular part and the jump-off heights stay after it.
            List<Height> heightsStd;
            List<Height> heightsJO;
            if (firstJumpOff != null)
            {
                heightsStd = HeatGroup.Heights.Where(h => h.Order < firstJumpOff.Order).ToList();
                heightsJO = HeatGroup.Heights.Where(h => h.Order >= firstJumpOff.Order).ToList();
            }
            else
            {
                heightsStd = HeatGroup.Heights.ToList();
                heightsJO = new List<Height>();
            }

            List<Height> temp = new List<Height>();
            // Decimal steps are exact, so 1.50 plus 0.05 hits 1.70 exactly. An end such as 1.72
            // that is off the grid stops the loop at 1.70.
            for (decimal i = startheight; i <= endheight; i+=interval)
            {
                // An exact match on Value skips a height that the regular part already has, so
                // regenerating the same range adds nothing.
                if (heightsStd.Any(h => h.Value == i))
                {
                    continue;
                }
                
                // The Order given here is provisional; the renumbering below replaces it.
                var height = new Height(HeatGroup.Serie)
                {
                    Value = i,
                    HeatGroup = HeatGroup,
                    Order = HeatGroup.Heights.Count + 1,
                };
                
                temp.Add(height);
                heightsStd.Add(height);
            }
            
            // Example: existing heights 1.50 and 1.60 plus one jump-off, with a range of 1.50 to
            // 1.70 step 5. This adds 1.55, 1.65 and 1.70, and the regular heights get orders 1 to
            // 5 by value.
            reorderHeights(heightsStd.OrderBy(h => h.Value).ToList(), 1);
            // Jump-off heights keep their relative order and continue after the regular ones, at 6
            // in the example above.
            reorderHeights(heightsJO.OrderBy(h => h.Order).ToList(), heightsStd.Count + 1);
            
            // Navigation is updated for new heights only after their final Order is set.
            temp.ForEach(h => h.UpdateNavigation());

            CalculateJumpOff();
        }

        private void Cmb_hgchooser_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button == null)
                return;
            
            // The button sits in a grid row, so its DataContext is that row's Height.
            var height = button.DataContext as Height;
            DeleteHeight(height);
        }

        /// <summary>
        /// Returns true only when a height was removed, which tells the key handler to recompute
        /// jump-offs. A null height or a declined confirmation returns false.
        /// </summary>
        private bool DeleteHeight(Height height)
        {
            if (height == null)
            {
                return false;
            }

            // The user is asked to confirm only if some result already has high jump tries
            // entered. The height's value is shown with two decimals in that question.
            if (height.Results.Any(r => !string.IsNullOrWhiteSpace(r.Highjumptries)))
            {
                var delete = MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_delete_has_input", null, null), $"{height.Value:N2}"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_delete", null, null), MessageBoxButton.YesNo);

                if (delete != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            height.DeleteNavigations();
            // Renumbering after the removal keeps Order consecutive for the heights that remain.
            reorderHeights();
            return true;
        }

        /// <summary>
        /// Startheight, Endheight and Interval are registered without metadata, so each starts at 0
        /// until the input sets it.
        /// </summary>
        public static readonly DependencyProperty StartheightProperty = DependencyProperty.Register("Startheight", typeof(decimal), typeof(wdHeightEdit));

        public decimal Startheight
        {
            get { return (decimal)GetValue(StartheightProperty); }
            set { SetValue(StartheightProperty, value); }
        }

        public static readonly DependencyProperty EndheightProperty = DependencyProperty.Register("Endheight", typeof(decimal), typeof(wdHeightEdit));

        public decimal Endheight
        {
            get { return (decimal)GetValue(EndheightProperty); }
            set { SetValue(EndheightProperty, value); }
        }

        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(decimal), typeof(wdHeightEdit));
        
        public decimal Interval
        {
            get { return (decimal)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }
    }
}
