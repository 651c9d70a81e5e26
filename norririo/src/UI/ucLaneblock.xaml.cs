/*
 * Displays a checkbox grid of lane blocks for the round lanes and the sprint lanes and writes each
 * click back into Competition.BlockedLanes. On Loaded it builds one LaneBlockItem per lane from
 * the blocked-lane lists. A click first cascades within the clicked lane's item. Then every lane
 * of that track type is synced into the lists, and the dictionary is reassigned whenever a list
 * actually changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucLaneblock.xaml
    /// </summary>
    public partial class ucLaneblock : ucNorririoBase
    {

        #region Dependency Properties

        public static readonly DependencyProperty CompetitionProperty = DependencyProperty.Register("Competition", typeof(Competition), typeof(ucLaneblock), new PropertyMetadata(null));

        /// <summary>
        /// Hold one item per lane, numbered from 1, and serve as the checkbox rows.
        /// </summary>
        public static readonly DependencyProperty RoundBlocksProperty = DependencyProperty.Register("RoundBlocks", typeof(ObservableList<LaneBlockItem>), typeof(ucLaneblock), new PropertyMetadata(null));
        public static readonly DependencyProperty SprintBlocksProperty = DependencyProperty.Register("SprintBlocks", typeof(ObservableList<LaneBlockItem>), typeof(ucLaneblock), new PropertyMetadata(null));

        #endregion

        #region Properties

        public Competition Competition { get { return (Competition)GetValue(CompetitionProperty); } set { SetValue(CompetitionProperty, value); } }
        public ObservableList<LaneBlockItem> RoundBlocks { get { return (ObservableList<LaneBlockItem>)GetValue(RoundBlocksProperty); } set { SetValue(RoundBlocksProperty, value); } }
        public ObservableList<LaneBlockItem> SprintBlocks { get { return (ObservableList<LaneBlockItem>)GetValue(SprintBlocksProperty); } set { SetValue(SprintBlocksProperty, value); } }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ucLaneblock"/> class.
        /// </summary>
        public ucLaneblock()
        {
            // Both lists exist before InitializeComponent loads the XAML, so the properties are
            // never null when it runs.
            RoundBlocks = new ObservableList<LaneBlockItem>();
            SprintBlocks = new ObservableList<LaneBlockItem>();
            InitializeComponent();
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Rebuilds both lists from scratch. A lane count of 0 leaves the matching list empty.
        /// Without a Competition, nothing changes.
        /// </summary>
        private void _generateItemsSources()
        {
            if (Competition == null) return;

            RoundBlocks.Clear();
            for (int i = 1; i <= Competition.Roundlanes; i++)
            {
                LaneBlockItem l = new LaneBlockItem();
                l.Lane = i;
                l.Single = Competition.BlockedLanes[BlocklaneType.RoundlaneSingle].Contains(i);
                l.Double = Competition.BlockedLanes[BlocklaneType.RoundlaneDouble].Contains(i);
                l.Hurdle = Competition.BlockedLanes[BlocklaneType.RoundlaneHurdle].Contains(i);
                RoundBlocks.Add(l);
            }

            SprintBlocks.Clear();
            // Sprint items set only Single and Hurdle; Double keeps its default.
            for (int i = 1; i <= Competition.Sprintlanes; i++)
            {
                LaneBlockItem l = new LaneBlockItem();
                l.Lane = i;
                l.Single = Competition.BlockedLanes[BlocklaneType.SprintSingle].Contains(i);
                l.Hurdle = Competition.BlockedLanes[BlocklaneType.SprintHurdle].Contains(i);
                SprintBlocks.Add(l);
            }
        }
        /// <summary>
        /// The lists are built only here; the Competition property has no change callback that
        /// rebuilds them.
        /// </summary>
        private void UcLaneblock_OnLoaded(object sender, RoutedEventArgs e)
        {
            _generateItemsSources();
        }
        #endregion

        /// <summary>
        /// Edits the list for one block type in place, adding the lane once or removing it. Assigns
        /// the dictionary back to Competition.BlockedLanes only when that list changed, so repeat
        /// calls with the same state set nothing.
        /// </summary>
        private void SetBlockLane(BlocklaneType bt, int lane, bool shouldBlock)
        {
            Dictionary<BlocklaneType, List<int>> blockedLanes = Competition.BlockedLanes;
            bool hasChanged = false;
            if (shouldBlock)
            {
                if (!blockedLanes[bt].Contains(lane))
                {
                    blockedLanes[bt].Add(lane);
                    hasChanged = true;
                }
            }
            else
            {
                if (blockedLanes[bt].Contains(lane))
                {
                    blockedLanes[bt].Remove(lane);
                    hasChanged = true;
                }
            }

            if (hasChanged)
                Competition.BlockedLanes = blockedLanes;
        }
        /// <summary>
        /// On round lanes, blocking Single also sets Double and Hurdle: checking Single on lane 3
        /// sets all three flags, and the sync below adds 3 to all three round lists. Double and
        /// Hurdle only change their own flag.
        /// </summary>
        private void cb_BlockLaneClick(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                if (checkBox.DataContext is LaneBlockItem lbi)
                {
                    // An indeterminate (null) checkbox counts as unblocked.
                    bool doBlock = checkBox.IsChecked.HasValue && checkBox.IsChecked.Value;
                    if (checkBox.Tag.ToString() == "Single")
                    {
                        lbi.Single = doBlock;
                        lbi.Double = doBlock;
                        lbi.Hurdle = doBlock;
                    }
                    else if (checkBox.Tag.ToString() == "Double")
                    {
                        lbi.Double = doBlock;
                    }
                    else if (checkBox.Tag.ToString() == "Hurdle")
                    {
                        lbi.Hurdle = doBlock;
                    }
                }
            }

            // Syncs all round lanes, not just the clicked one, mapping each flag to its block
            // type.
            for (int i = 1; i <= Competition.Roundlanes; i++)
            {
                LaneBlockItem lbi = RoundBlocks.FirstOrDefault(r => r.Lane == i);
                if (lbi != null)
                {
                    SetBlockLane(BlocklaneType.RoundlaneSingle, i, lbi.Single);
                    SetBlockLane(BlocklaneType.RoundlaneDouble, i, lbi.Double);
                    SetBlockLane(BlocklaneType.RoundlaneHurdle, i, lbi.Hurdle);
                }
            }
        }
        private void cb_BlockSprintLaneClick(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                if (checkBox.DataContext is LaneBlockItem lbi)
                {
                    bool doBlock = checkBox.IsChecked.HasValue && checkBox.IsChecked.Value;
                    // On sprint lanes, Single also sets Hurdle; Hurdle alone changes only itself.
                    if (checkBox.Tag.ToString() == "Single")
                    {
                        lbi.Single = doBlock;
                        lbi.Hurdle = doBlock;
                    }
                    else if (checkBox.Tag.ToString() == "Hurdle")
                    {
                        lbi.Hurdle = doBlock;
                    }
                }
            }

            // Syncs every sprint lane's Single and Hurdle flags into the sprint block lists.
            for (int i = 1; i <= Competition.Sprintlanes; i++)
            {
                LaneBlockItem lbi = SprintBlocks.FirstOrDefault(r => r.Lane == i);
                if (lbi != null)
                {
                    SetBlockLane(BlocklaneType.SprintSingle, i, lbi.Single);
                    SetBlockLane(BlocklaneType.SprintHurdle, i, lbi.Hurdle);
                }
            }
        }
    }
}
