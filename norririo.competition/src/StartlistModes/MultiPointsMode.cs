/*
 * Seeds rounds of multi-event competitions by the points an athlete already holds in the parent
 * event, which forcedEntryValueSelection enforces by always returning Points. SetHeatGroups checks
 * the round's set mode and the lane capacity, resets all entries, spreads them over the groups in
 * their incoming order and then assigns positions within each group by ParentMultiPoints in
 * _sortPerformance. For technical events and endurance runs it resizes each group afterwards and
 * sorts once more so that positions fit the new size.
 */
using System;
using norririo.resources.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes
{
    [Serializable]
    public class MultiPointsMode : IStartlistMode
    {
        public MultiPointsMode()
        {
            Name = "norririo.resources:ui:multipointsmode".GetLocalizedValue<string>();
        }

        public string InternalName
        {
            get { return "MultiPoints"; }
        }

        public bool isCompetitionApplicable(Competition competition)
        {
            // Only competitions whose Types include Multievent_Competition qualify; a null
            // competition returns false.
            if (competition != null && competition.Types.Contains(Dradetra.Athletics.Enums.CompetitionType.Multievent_Competition))
            {
                return true;
            }
            return false;
        }

        public bool isRunApplicable
        {
            get { return true; }
        }

        public bool isTechApplicable
        {
            get { return true; }
        }

        public bool setsEntryOrder
        {
            get { return true; }
        }

        public bool setsHeatOrder
        {
            get { return false; }
        }

        public bool setsFreeInnerlane
        {
            get { return false; }
        }

        public EntryValueSelection? forcedEntryValueSelection(Round rd)
        {
            return EntryValueSelection.Points;
        }

        public string Name { get; set; }

        public bool isRoundApplicable(Round destination)
        {
            if (destination.Event.AvailableLanesWithBlockedLanes < 1)
            {
                return false;
            }

            // Rounds whose event has no parent are rejected, since positions come from
            // ParentMultiPoints.
            if (destination.Event.HasNoParent)
            {
                return false;
            }

            return true;
        }

        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups)
        {
            // Only the ExactSeedResult and PerformanceNoMix set modes are accepted; any other mode
            // throws before any entry is changed.
            if (destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.ExactSeedResult && destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.PerformanceNoMix)
            {
                throw new StartlistModeException(setModeUnsupported: destination.EffectiveSetMode);
            }

            if (destination.Event.Type.isRun() && !destination.Event.Type.isEndurance() && groups.Count* destination.Event.AvailableLanesWithBlockedLanes < entries.Count)
            {
                return;
            }

            entries.ForEach(ee => ee.SetHeatGroup(null));
            entries.ForEach(ee => ee.HeatPosition = 0);

            // No sorting happens before distribution here: the groups receive entries in the order
            // the caller passed them, and only the position inside each group depends on points.
            ModePatternHelper.DistributeBlockwise(entries, groups);
            groups.ForEach(_sortPerformance);

            if (destination.Type != Dradetra.Athletics.Enums.RoundType.Final)
            {
                ModePatternHelper.OrderHeats(destination, squad, timeslot);
            }

            // For technical events and endurance runs each group is resized to its competing entry
            // count plus one, and the sort runs again. For runs this lets the lane loop reach a
            // lane for every entry instead of stopping at the old Size.
            if (!destination.Event.Type.isRun() || destination.Event.Type.isEndurance())
            {
                groups.ForEach(g =>
                {
                    g.Size = g.RealCompetingSingleEntries.Count + 1;
                    _sortPerformance(g);
                });
            }
        }

        /// <summary>
        /// Assigns HeatPosition within one group from each entry's ParentMultiPoints, ignoring
        /// EntryValue.
        /// </summary>
        private void _sortPerformance(HeatGroup heatgroup)
        {
            List<SingleEntry> l;
            if (heatgroup.Round.Event.Type.isTechnicalEvent())
            {
                // Technical events: entries with absolute points of 1.0001 or less come first,
                // then the rest by ascending points, numbered 1, 2, 3 and so on without gaps.
                l = heatgroup.RealCompetingSingleEntries.OrderBy(ent => Math.Abs(ent.ParentMultiPoints) > 1.0001).ThenBy(ent => ent.ParentMultiPoints).ToList();
                for (int i = 0; i < l.Count; i++)
                {
                    l[i].HeatPosition = (i + 1);
                }
            }
            else
            {
                // Runs: entries with absolute points of 1.0001 or less come first, then the rest
                // by descending points, so points 5200, 4800 and 0 give the order 0, 5200, 4800.
                l = heatgroup.RealCompetingSingleEntries.OrderBy(ent => Math.Abs(ent.ParentMultiPoints) > 1.0001).ThenByDescending(ent => ent.ParentMultiPoints).ToList();
                int startEntrieIndex = 0;
                // Walks lanes 1 to Size and skips blocked lanes without using up an entry: with
                // lane 2 blocked, three entries get lanes 1, 3 and 4. Entries left over when the
                // lanes run out keep position 0 from the reset.
                for (int heatLane = 1; heatLane <= heatgroup.Size; heatLane++)
                {
                    if (l.Count <= startEntrieIndex)
                    {
                        break;
                    }
                    SingleEntry entry = l[startEntrieIndex];
                    if (heatgroup.Round.Event.BlockedLanes == null || !heatgroup.Round.Event.BlockedLanes.Contains(heatLane))
                    {
                        entry.HeatPosition = heatLane;
                        startEntrieIndex++;
                    }
                }
            }
        }
    }
}
