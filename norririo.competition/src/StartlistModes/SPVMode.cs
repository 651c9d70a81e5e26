/*
 * Para-athletics start-list mode for runs, applicable only when the competition contains para
 * athletics. SetHeatGroups turns entries into start slots, one per athlete plus one for the first
 * guide, checks capacity against those slots and distributes them blockwise into heat groups. It
 * then gives each group lanes through SetLanes from the preference list built by GetLaneOrder
 * before ordering heats best last.
 */
namespace norririo.competition.StartlistModes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using norririo.resources;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;
    using norririo.resources.Helper;
    using WPFLocalizeExtension.Extensions;

    [Serializable]
    public class SPVMode : IStartlistMode
    {
        public SPVMode()
        {
            Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:spvsetmode");
        }

        #region IStartlistMode Members

        public string InternalName => "SPV";

        public string Name { get; set; }

        public bool isCompetitionApplicable(Competition competition)
        {
            return competition != null && competition.ContainsParaAthletics;
        }

        public bool isRunApplicable => true;

        public bool isTechApplicable => false;

        public bool setsEntryOrder => false;

        public bool setsHeatOrder => true;

        public bool setsFreeInnerlane => false;

        public EntryValueSelection? forcedEntryValueSelection(Round destination)
        {
            return null;
        }

        public bool isRoundApplicable(Round destination)
        {
            return EventTypeHelper.isRun(destination.Event.Type) && destination.Event.Competition.ContainsParaAthletics;
        }

        public void SetHeatGroups(
            Round destination,
            SquadStart squad,
            Timeslot timeslot,
            List<SingleEntry> entries,
            List<HeatGroup> groups
        )
        {
            // Pairing applies to courses up to 800 when any class of the round is visually
            // impaired; a paired athlete takes a lane and the one after it.
            var paired = destination.Event.CourseLength <= 800 && destination.Classes.Any(c => c.IsVisualImpaired);
            var laneOrder = GetLaneOrder(destination.Event, paired, entries.Count);

            // build start entry slots
            var startSlots = new List<ModePatternHelper.StartEntrySlot>();
            // Guides count as slots, so 6 athletes of whom 2 have guides need 8 spots in the
            // capacity check.
            foreach(var entry in entries)
            {
                startSlots.Add(new ModePatternHelper.StartEntrySlot(entry));
                if(entry.HasParaGuides)
                    startSlots.Add(
                        new ModePatternHelper.StartEntrySlot(
                            entry,
                            entry.ParaGuides.OrderBy(d => d.Order).FirstOrDefault()
                        )
                    );
            }

            // Check if Enough HeatGroups
            if(!EventTypeHelper.isNonLaneRun(destination.Event.Type) && groups.Count *
                destination.Event.AvailableStartingSpotsWithBlockedLanes <
                startSlots.Count
            )
                return;

            // Reset
            entries.ForEach(ee => ee.SetHeatGroup(null));
            entries.ForEach(ee => ee.HeatPosition = 0);

            // Distribute
            ModePatternHelper.DistributeBlockwise(startSlots, groups);
            // Lanes are assigned per group from the entries in their given order, after blockwise
            // distribution has set each entry's HeatGroup.
            foreach(var heatGroup in groups)
                SetLanes(
                    heatGroup,
                    entries.Where(e => e.HeatGroup == heatGroup).ToList(),
                    laneOrder,
                    paired
                );

            // Heats are ordered best last, timed heats included.
            ModePatternHelper.OrderHeats(destination, squad, timeslot, HeatOrder.BestLast);
        }

        /// <summary>
        /// Courses over 800 list lanes 1 up to the larger of lane count and entry count, e.g. 8
        /// lanes and 12 entries give 1 to 12. Shorter courses need 8 lanes, or 6 when not paired;
        /// any other lane count throws.
        /// </summary>
        private static int[] GetLaneOrder(Event evt, bool lanePairs, int entryCount)
        {
            double cl = evt.CourseLength;

            // use blocked lanes for bent lane courses
            if(cl > 800)
                return Enumerable.Range(1, Math.Max(evt.AvailableLanes, entryCount)).ToArray();

            switch(evt.AvailableLanes)
            {
                case 8:
                    // Paired lists hold the first lane of each pair: 3-4, 5-6, 7-8, then 1-2.
                    if(lanePairs)
                        return new[] { 3, 5, 7, 1 };
                    // Course length picks the order: 100 uses the first list, 200 or 300 the
                    // second, 400 the third.
                    if(cl < 199)
                        return new[] { 3, 4, 5, 6, 7, 2, 8, 1 };
                    if(cl < 301)
                        return new[] { 5, 6, 7, 4, 3, 8, 2, 1 };
                    return new[] { 4, 5, 6, 7, 3, 8, 2, 1 };
                case 6 when !lanePairs:
                    return new[] { 3, 4, 5, 6, 2, 1 };
                default:
                    throw new StartlistModeException(evt.AvailableLanes);
            }
        }

        private static void SetLanes(HeatGroup heatGroup, List<SingleEntry> rankedEntries, int[] laneOrder,
            bool lanePairs
        )
        {
            bool validLane(int lane)
            {
                // A null BlockedLanes makes every lane valid.
                return heatGroup.Round.Event.BlockedLanes?.Contains(lane) != true;
            }


            var used = new HashSet<int>();
            // Candidate lanes keep laneOrder's preference minus blocked lanes; when paired the
            // following lane must be unblocked too, so with lane 4 blocked the paired queue is 5,
            // 7, 1.
            var firstLaneOfPair = new Queue<int>(laneOrder.Where(l => validLane(l) && (!lanePairs || validLane(l + 1))));

            foreach(var entry in rankedEntries)
            {
                // Once candidates run out, the lowest unused unblocked lane is taken;
                // FirstOrDefault yields 0 when none is left, so the entry keeps position 0 and a
                // warning is logged.
                if(firstLaneOfPair.Count == 0)
                {
                    // use free lane
                    int freeLane = Enumerable.Range(1, heatGroup.Round.Event.AvailableLanes)
                        .FirstOrDefault(l => validLane(l) && !used.Contains(l));

                    if(freeLane == 0)
                        GlobalListener.Instance.NotifyGlobalLog(
                            nameof(SPVMode),
                            "Calculated less lanes than Entries",
                            GlobalLogLevel.Warning
                        );
                    else
                    {
                        entry.HeatPosition = freeLane;
                        used.Add(freeLane);
                    }
                }
                else
                {
                    int firstLane = firstLaneOfPair.Dequeue();
                    used.Add(firstLane);
                    // Both lanes of a pair are marked used; an athlete with guides whose guide is
                    // not on the right moves to the second lane, e.g. pair 3-4 gives position 4.
                    if(lanePairs)
                    {
                        used.Add(firstLane + 1);
                        if(entry.HasParaGuides && !entry.GuidePositionRight)
                            firstLane++;
                    }

                    entry.HeatPosition = firstLane;
                }
            }
        }

        #endregion
    }
}
