/*
 * Places the entries of a round into heat groups and, within one heat group, onto lanes and
 * sublanes. The distribution methods walk a best-first entry list and hand entries to groups in
 * zigzag, round-robin or block order. OrderHeats orders a squad's heat groups by heat number
 * before passing them to the round. The lane methods build ordered lists of lane slots, shuffle
 * each tier with the shared randomizer, then give slot k to the k-th element of
 * RealCompetingSingleEntries, logging a warning once slots run out. In SimpleMultiSetting mode,
 * getDoubleSlots appends second-sublane slots when single lanes do not suffice, and the sort
 * helpers produce the entry orders the other steps consume.
 */
using System;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.StartlistModes
{
    /// <summary>
    /// Most methods work by changing the HeatGroup, SingleEntry or slot objects passed in rather
    /// than returning a new arrangement; the sort helpers return new sequences instead.
    /// </summary>
    public static class ModePatternHelper
    {
        /// <summary>
        /// Shared by the lane shuffles in this class; OrderHeats with HeatOrder.Random creates a
        /// fresh Random instead of using this one.
        /// </summary>
        private static Random randomizer = new Random();

        #region HeatOrder

        /// <summary>
        /// Uses the round's configured heat order when one is set and otherwise falls back to
        /// BestLast, then delegates to the four-argument overload.
        /// </summary>
        public static void OrderHeats(Round destination, SquadStart squad, Timeslot timeslot)
        {
            if (destination.Startlist_Heatorder.HasValue)
            {
                OrderHeats(destination, squad, timeslot, destination.Startlist_Heatorder.Value);
                return;
            }

            OrderHeats(destination, squad, timeslot, HeatOrder.BestLast);
        }

        /// <summary>
        /// Picks only the heat groups of the given squad and timeslot, orders them, and hands that
        /// list to Round.SortHeatNumbers with true. Running events and other events use opposite
        /// directions for the same HeatOrder: BestLast sorts runs by descending HeatNr and the rest
        /// ascending, and any other non-random order flips both. Example: a running squad with
        /// heats 1, 2, 3 under BestLast produces the list 3, 2, 1.
        /// </summary>
        public static void OrderHeats(Round destination, SquadStart squad, Timeslot timeslot, HeatOrder order)
        {
            List<HeatGroup> hgOrder;

            //Shuffle heatNrs of heatGroups for a random assignement for entries
            if (order == HeatOrder.Random)
            {
                // The whole HeatGroups collection is shuffled before filtering, so the selected
                // groups come out in random sequence.
                hgOrder = destination.HeatGroups.Shuffle(new Random()).Where(hg => hg.Squad == squad && hg.Timeslot == timeslot).ToList();
            }
            else if (order == HeatOrder.BestLast)
            {
                if (EventTypeHelper.isRun(destination.Event.Type))
                {
                    //Sort heatNrs, because it will ordered on setting Startlist 
                    hgOrder = destination.HeatGroups.Where(hg => hg.Squad == squad && hg.Timeslot == timeslot).OrderByDescending(hg => hg.HeatNr).ToList();
                }
                else
                {
                    hgOrder = destination.HeatGroups.Where(hg => hg.Squad == squad && hg.Timeslot == timeslot).OrderBy(hg => hg.HeatNr).ToList();
                }
            }
            else
            {
                if (EventTypeHelper.isRun(destination.Event.Type))
                {
                    //Sort heatNrs, because it will ordered on setting Startlist 
                    hgOrder = destination.HeatGroups.Where(hg => hg.Squad == squad && hg.Timeslot == timeslot).OrderBy(hg => hg.HeatNr).ToList();
                }
                else
                {
                    hgOrder = destination.HeatGroups.Where(hg => hg.Squad == squad && hg.Timeslot == timeslot).OrderByDescending(hg => hg.HeatNr).ToList();
                }
            }

            // hgOrder holds only the filtered groups; groups of other squads or timeslots are not
            // part of the list passed on.
            destination.SortHeatNumbers(hgOrder, true);
        }

        #endregion HeatOrder

        #region WithOtherDistributionAlgorithms

        #region ZigZag

        /// <summary>
        /// Distributes the entries zigzag according to their order (best - worst) with their order to groups with a defined size (top - down)
        /// </summary>
        /// <param name="entries">entries sorted by best</param>
        /// <param name="groups">groups sorted by number</param>
        public static void DistributeZigZag(List<SingleEntry> entries, List<HeatGroup> groups)
        {
            // index and upDir persist across the loop so getNextHeatgroup continues the snake from
            // where the previous entry stopped; starting at index 0 with upDir false makes the
            // first entry land in groups[0].
            var index = 0;
            var upDir = false;

            foreach (var entry in entries)
            {
                // With three groups the visit order is 0, 1, 2, 2, 1, 0, 0, 1, and so on, so
                // consecutive passes fill the groups back and forth. A group is skipped once
                // Entries.Count() has reached Size; if no group is found with space, the group
                // reached by the last step is returned and the entry is still added to it.
                var curGroup = getNextHeatgroup(groups, ref index, ref upDir, hg => hg.Entries.Count() < hg.Size);
                entry.HeatGroup = curGroup;
                curGroup.Entries.Add(entry);
            }
        }

        /// <summary>
        /// Distributes the entries zigzag according to their order (best - worst) with their order to groups with a defined size (top - down)
        /// </summary>
        /// <param name="entries">entries sorted by best</param>
        /// <param name="groups">groups sorted by number</param>
        public static void DistributeZigZag(List<StartEntrySlot> entries, List<HeatGroup> groups)
        {
            var index = 0;
            var upDir = false;

            // Slots carrying a ParaGuide stand for guide positions, not athletes, so they are
            // skipped; the guided athlete's own slot is still distributed.
            foreach (var entry in entries.Where(r => r.ParaGuide == null))
            {
                // Each athlete with para guides counts twice toward Size because the guide needs a
                // lane too. Example: Size 8 with five entries, two of them guided, counts 5 + 2 =
                // 7 < 8, so the group can take one more entry.
                var curGroup = getNextHeatgroup(groups, ref index, ref upDir, hg => hg.Entries.Count() + hg.Entries.Where(g => g.HasParaGuides).Count() < hg.Size);
                entry.SingleEntry.HeatGroup = curGroup;
                curGroup.Entries.Add(entry.SingleEntry);
            }
        }

        #endregion ZigZag

        /// <summary>
        /// Distributes the Entries downward according to their order (best - worst) with their order to groups with a defined size (top - down)
        /// </summary>
        /// <param name="entries">entries sorted by best</param>
        /// <param name="groups">groups sorted by number</param>
        public static void DistributeDownward(List<SingleEntry> entries, List<HeatGroup> groups)
        {
            // Round-robin: entry k goes to groups[k % groups.Count], ignoring Size. Example: ten
            // entries over three groups give groups of 4, 3 and 3 entries. An empty groups list
            // throws ArgumentOutOfRangeException at groups[0] as soon as there is an entry.
            var index = 0;

            foreach (var entry in entries)
            {
                if (index == groups.Count)
                {
                    index = 0;
                }
                entry.HeatGroup = groups[index];
                groups[index].Entries.Add(entry);
                index++;
            }
        }

        /// <summary>
        /// Distributes the Entries in heatsgroups and heatgroups blockwise according to their order (best - worst) to heatGroups using their order (top - down)
        /// </summary>
        /// <param name="entries"></param>
        /// <param name="heatGroups"></param>
        public static void DistributeBlockwise(List<SingleEntry> entries, List<HeatGroup> heatGroups)
        {
            // Fills the groups with consecutive runs of entries. Each group takes the ceiling of
            // remaining entries over remaining groups, so earlier heats absorb the rounding.
            // Example: ten entries over three groups give ceil(10/3) = 4 for the first, ceil(6/2)
            // = 3 for the second and ceil(3/1) = 3 for the last, that is entries 0-3, 4-6 and 7-9.
            var curIndex = 0;

            // Only the local parameter is reassigned, so the caller's list keeps its own order.
            heatGroups = heatGroups.OrderBy(h => h.HeatNr).ToList();//order heatNr ASC

            for (int i = 0; i < heatGroups.Count; i++)
            {
                var curIndexMax = curIndex;
                // The division is done in decimal so Math.Ceiling sees the fraction; integer
                // division would round down before the ceiling.
                curIndexMax += (int)Math.Ceiling((decimal)(entries.Count - curIndex) / (decimal)(heatGroups.Count - i));

                for (int j = curIndex; j < curIndexMax; j++)
                {
                    entries[j].HeatGroup = heatGroups[i];

                    // HeatGroup is always set, but the entry is added to the group's list only
                    // when it is not already there, so repeating the call does not add it twice.
                    if (!heatGroups[i].Entries.Contains(entries[j]))
                    {
                        heatGroups[i].Entries.Add(entries[j]);
                    }
                }

                curIndex = curIndexMax;
            }
        }

        /// <summary>
        /// Distributes the Entries in heatsgroups and heatgroups blockwise according to their order (best - worst) to heatGroups using their order (top - down)
        /// </summary>
        /// <param name="entries"></param>
        /// <param name="heatGroups"></param>
        public static void DistributeBlockwise(List<StartEntrySlot> entries, List<HeatGroup> heatGroups)
        {
            // Copies the list; the method only reads from the copy.
            entries = entries.ToList();
            var curIndex = 0;

            heatGroups = heatGroups.OrderBy(h => h.HeatNr).ToList();//order heatNr ASC

            for (int i = 0; i < heatGroups.Count; i++)
            {
                var curIndexMax = curIndex;
                // Guide slots count toward each block's length even though they are not placed
                // below, so a block containing guide slots assigns fewer athletes. Example: seven
                // slots, one of them a guide, over two groups give blocks of 4 and 3 slots; if the
                // guide is in the first block, that group receives three athletes.
                curIndexMax += (int)Math.Ceiling((decimal)(entries.Count - curIndex) / (decimal)(heatGroups.Count - i));

                for (int j = curIndex; j < curIndexMax; j++)
                {
                    if (entries[j].ParaGuide == null)
                    {
                        entries[j].SingleEntry.HeatGroup = heatGroups[i];

                        if (!heatGroups[i].Entries.Contains(entries[j].SingleEntry))
                        {
                            heatGroups[i].Entries.Add(entries[j].SingleEntry);
                        }
                    }
                }

                curIndex = curIndexMax;
            }
        }

        #endregion WithOtherDistributionAlgorithms

        /// <summary>
        /// Should be called on StartlistChange, OnSUpdateAthletes, OnSUpdateEvents
        /// Ensures that there will be no unassigend inside-space that the leftsided athletes move one right or if we have an odd number of entries that
        /// the bestSingleEntry will be at lane 1
        /// </summary>
        /// <param name="heatGroup">heatgroup that you want to correct</param>
        public static void RemoveHoles(HeatGroup heatGroup)
        {
            // First pass over the inner half, j from 0 up to ceil(Size/2) - 1: an entry at
            // position j whose neighbour lane j+1 is empty and not blocked moves one lane toward
            // the middle. Example: Size 8 checks j = 0 to 3, so an entry on lane 3 with lane 4
            // free moves to 4.
            for (int j = 0; j < Math.Ceiling((decimal)heatGroup.Size / 2); j++)
            {
                if (heatGroup.getHeatpositionEntry(j) != null && heatGroup.getHeatpositionEntry(j + 1) == null && !heatGroup.Round.Event.BlockedLanes.Contains((j + 1)))
                {
                    heatGroup.getHeatpositionEntry(j).HeatPosition = j + 1;
                }
            }

            // Second pass over the outer half, j from Size down to floor(Size/2) + 1: an entry
            // whose inward neighbour j-1 is empty and not blocked moves one lane inward. Example:
            // Size 8 checks j = 8, 7, 6, 5, so an entry on lane 8 with lane 7 free moves to 7.
            for (int j = heatGroup.Size; j > Math.Floor((decimal)heatGroup.Size / 2); j--)
            {
                // The j > 1 guard matters for Size 1, where the loop reaches j = 1 and would
                // otherwise look at lane 0.
                if (j > 1 && heatGroup.getHeatpositionEntry(j) != null && heatGroup.getHeatpositionEntry(j - 1) == null && !heatGroup.Round.Event.BlockedLanes.Contains((j - 1)))
                {
                    heatGroup.getHeatpositionEntry(j).HeatPosition = j - 1;
                }
            }
        }

        /// <summary>
        /// Advances the snake until a group passes hasSpace, taking at most groups.Count steps;
        /// when no step finds space, the group reached by the last step is returned and the caller
        /// still adds the entry to it.
        /// </summary>
        private static HeatGroup getNextHeatgroup(List<HeatGroup> groups, ref int index, ref bool upDir, Predicate<HeatGroup> hasSpace)
        {
            HeatGroup curGroup;
            int count = 0;
            do
            {
                curGroup = getNextHeatgroup(groups, ref index, ref upDir);
                count++;
            } while (!hasSpace(curGroup) && count < groups.Count);
            return curGroup;
        }

        /// <summary>
        /// One step of a back-and-forth walk over the groups. At an end, the first call only flips
        /// upDir and returns the same group again, so each end group is visited twice in a row; in
        /// the middle, index moves one place in the current direction. Example with three groups
        /// from index 0 and upDir false: 0 (flip to up), 1, 2, 2 (flip to down), 1, 0, 0 (flip to
        /// up), 1.
        /// </summary>
        private static HeatGroup getNextHeatgroup(List<HeatGroup> groups, ref int index, ref bool upDir)
        {
            if (index == 0)
            {
                // The Count - 1 > index check stops a single group from stepping past the end:
                // with one group index stays 0, only upDir toggles, and groups[0] is returned on
                // every call. An empty list throws at groups[0].
                if (upDir && (groups.Count - 1 > index))
                {
                    index = index + 1;
                }
                else
                {
                    upDir = !upDir;
                }
            }
            else if (index == groups.Count - 1)
            {
                // At the last group, going up flips the direction without moving, which returns
                // the last group a second time.
                if (upDir)
                {
                    upDir = !upDir;
                }
                else
                {
                    index = index - 1;
                }
            }
            else
            { //index > 0 && index < _heatgroups.Count - 1
                if (upDir)
                {
                    index = index + 1;
                }
                else
                {
                    index = index - 1;
                }
            }

            return groups[index];
        }

        /// <summary>
        /// Moves the bestEntry to the outer position if we have an even number of entries, so we will free a inner lane for inserting para-athletes
        /// </summary>
        /// <param name="heatGroup"></param>
        public static void FreeInnerLane(HeatGroup heatGroup)
        {
            // Applies only to running events; other events are left as they are.
            if (!EventTypeHelper.isRun(heatGroup.Round.Event.Type)) { return; }
            // The entry on heat position 1 is the one moved; with lane 1 empty there is nothing to
            // free.
            var bestEntry = heatGroup.getHeatpositionEntry(1);
            if (bestEntry == null) { return; }
            var entries = heatGroup.RealCompetingSingleEntries.OrderBy(ent => ent.HeatPosition).ToList();

            // Scans the outer half, from Size down to Size/2 + 1 with integer division, for a
            // free, unblocked lane whose inward neighbour is taken. The loop does not stop at a
            // match, so the last match, the one nearest the middle, wins. Example: Size 8 with
            // lanes 1-5 occupied: lanes 8 and 7 have empty inward neighbours, lane 6 is free with
            // lane 5 taken, so the entry from lane 1 moves to 6 and lane 1 becomes free.
            for (int i = heatGroup.Size; i > heatGroup.Size / 2; i--)
            {
                if (heatGroup.getHeatpositionEntry(i) == null && heatGroup.getHeatpositionEntry((i - 1)) != null && !heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    bestEntry.HeatPosition = i;
                }
            }
        }

        public static void shuffleTechnicalHeatgroupRandom(HeatGroup heatGroup)
        {
            // Copies RealCompetingSingleEntries into a new list before shuffling; positions are
            // then 1 to n in shuffled order, with no lane or blocked-lane checks.
            List<SingleEntry> entries = new ObservableList<SingleEntry>(heatGroup.RealCompetingSingleEntries).Shuffle(randomizer).ToList();
            for (int i = 0; i < entries.Count; i++)
            {
                entries[i].HeatPosition = i + 1;
            }
        }

        /// <summary>
        /// Builds one slot per entry, filling sublanes 1, 2, and so on of mainlane 1 up to
        /// AvailableLanesWithBlockedLanes, then continuing on mainlane 2. The slots are shuffled
        /// and handed to the entries in enumeration order.
        /// </summary>
        public static void shuffleHeatgroupRandomGroup(HeatGroup heatGroup)
        {
            ObservableList<StartSlot> shuffled = new ObservableList<StartSlot>();
            var entries = heatGroup.RealCompetingSingleEntries;

            int mainLane = 1;
            int subLane = 1;
            foreach (var entry in entries)
            {
                shuffled.Add(new StartSlot(mainLane, subLane));

                // When the counter passes the lane count, numbering restarts at sublane 1 of
                // mainlane 2. Example: with 3 lanes and 5 entries the slots are (1,1), (1,2),
                // (1,3), (2,1), (2,2).
                if (++subLane > heatGroup.Round.Event.AvailableLanesWithBlockedLanes)
                {
                    mainLane = 2; subLane = 1;
                }
            };

            var correctShuffled = new List<StartSlot>();
            correctShuffled.AddRange(shuffled.Shuffle(randomizer));

            int index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                if (correctShuffled.Count > index)
                {
                    se.HeatPosition = correctShuffled[index].Mainlane;
                    if (correctShuffled[index].Sublane > 0)
                    {
                        se.HeatSubPosition = correctShuffled[index].Sublane;
                    }
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle_Group", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Places athletes who have para guides first, each on a pair of adjacent lanes for athlete
        /// and guide, then scatters the unguided athletes over the lanes the pairs left free.
        /// </summary>
        public static void shuffleHeatgroupRandomWithGuides(HeatGroup heatGroup)
        {
            ObservableList<StartEntrySlot> shuffledEntry = new ObservableList<StartEntrySlot>();

            int i = 1;
            // Candidate pair starts are the odd lanes 1, 3, 5 and so on up to Size, each passed
            // through AddSlotIfNotBlocked. The loop stops once there are as many starts as entries
            // plus guides, or when the lanes run out. Example: Size 8 with four entries, one of
            // them guided, asks for five starts, but only lanes 1, 3, 5 and 7 exist.
            while (shuffledEntry.Count < (heatGroup.Entries.Count + heatGroup.Entries.Where(r => r.HasParaGuides).Count()) && i <= heatGroup.Size)
            {
                shuffledEntry.AddSlotIfNotBlocked(heatGroup, i);
                i=i+2;
            }

            shuffledEntry = new ObservableList<StartEntrySlot>(shuffledEntry.Shuffle(randomizer));

            ObservableList<StartEntrySlot> shuffledGuide = new ObservableList<StartEntrySlot>();

            i = 1;
            // shuffledGuide lists every lane from 1 to Size that is unblocked and within
            // AvailableLanes; it records which lanes the pairs occupy and later supplies the free
            // lanes.
            while (i <= heatGroup.Size)
            {
                shuffledGuide.AddSlotIfNotBlocked(heatGroup, i);
                i++;
            }

            shuffledGuide = new ObservableList<StartEntrySlot>(shuffledGuide.Shuffle(randomizer));

            int index = 0;
            // Only guided athletes are handled in this loop; they take the shuffled pair starts in
            // order.
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries.Where(r => r.HasParaGuides))
            {
                if (shuffledEntry.Count > index)
                {
                    int entryLane = shuffledEntry[index].Mainlane;
                    if (se.HasParaGuides)
                    {
                        int guideLane = shuffledEntry[index].Mainlane + 1;
                        // GuidePositionRight keeps the athlete on the pair's odd lane and the
                        // guide on the next lane; otherwise the two swap. Example: pair start 5
                        // gives athlete 5 and guide 6, or athlete 6 and guide 5.
                        if (!se.GuidePositionRight)
                        {
                            entryLane = shuffledEntry[index].Mainlane + 1;
                            guideLane = shuffledEntry[index].Mainlane;
                        }

                        // Only the first of the entry's ParaGuides is recorded on the guide lane.
                        shuffledGuide.FirstOrDefault(r => r.Mainlane == guideLane).ParaGuide = se.ParaGuides.FirstOrDefault();
                    }
                    se.HeatPosition = entryLane;
                    shuffledGuide.FirstOrDefault(r => r.Mainlane == entryLane).SingleEntry = se;
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }

            // Drops the lanes marked with an athlete or a guide, leaving the free lanes, still in
            // shuffled order, for the unguided athletes below.
            shuffledGuide.RemoveAll(r => (r.SingleEntry != null || r.ParaGuide != null), true);

            index = 0;
            // Unguided athletes take the remaining free lanes in shuffled order. Example
            // continuing the Size 8 case: if the guided athlete holds lanes 5 and 6, the three
            // others get three of lanes 1, 2, 3, 4, 7 and 8.
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries.Where(r => !r.HasParaGuides))
            {
                if (shuffledGuide.Count > index)
                {
                    se.HeatPosition = shuffledGuide[index].Mainlane;
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Shuffles the heatgroup mode random according to LANVITOR std.
        /// </summary>
        /// <param name="heatGroup"></param>
        public static void shuffleHeatgroupRandom(HeatGroup heatGroup)
        {
            var minLaneIndex = 1;

            for (int i = 1; i < heatGroup.Size; i++)
            {
                minLaneIndex = i;

                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    break;
                }
            }
            // inner empty lane can never be minIndex!!!

            var maxLaneIndex = heatGroup.Size;

            for (int i = heatGroup.Size; i > 1; i--)
            {
                maxLaneIndex = i;

                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    break;
                }
            }
            var doubleSlots = new ObservableList<StartSlot>();
            var singleSlots = new ObservableList<StartSlot>();
            var slots = new List<StartSlot>();

            // epHeatgroup is the middle lane, ceil(Size/2); it is 4 for both Size 8 and Size 7.
            var epHeatgroup = (int)Math.Ceiling((decimal)heatGroup.Size / 2);
            var entryCount = heatGroup.RealCompetingSingleEntries.Count;

            // singleSlots
            var offset = 0;
            // Walks outward from the middle, alternating right then left: on even steps lane =
            // previous lane + offset, on odd steps previous lane - offset, with offset growing by
            // one each step. For Size 8 this yields 4, 5, 3, 6, 2, 7, 1, 8.
            var lastLane = epHeatgroup;

            for (int i = 1; i <= heatGroup.Size; i++)
            {
                int lane;
                if ((i % 2) == 0)
                {
                    lane = lastLane + offset;
                }
                else
                {
                    lane = lastLane - offset;
                }

                // Keeps only unblocked lanes and stops adding once there is one slot per entry.
                // With five entries in eight lanes, only the five central lanes 4, 5, 3, 6 and 2
                // are used.
                if (!heatGroup.Round.Event.BlockedLanes.Contains(lane) && singleSlots.Count < heatGroup.RealCompetingSingleEntries.Count)
                {
                    singleSlots.Add(new StartSlot(lane));
                }

                offset++;
                lastLane = lane;
            }

            var singleSlotsCount = singleSlots.Count();

            // Second-sublane slots are added only in SimpleMultiSetting mode, and only for the
            // entries that did not get a single lane.
            if (heatGroup.Round.EffectiveSetMode == SetMode.SimpleMultiSetting && (heatGroup.RealCompetingSingleEntries.Count > singleSlotsCount))
            {
                doubleSlots = new ObservableList<StartSlot>(getDoubleSlots(heatGroup, (heatGroup.RealCompetingSingleEntries.Count - singleSlotsCount)));
            }

            // Single lanes are shuffled among themselves and placed before the double slots, so
            // the earlier entries in RealCompetingSingleEntries get the single lanes.
            slots.AddRange(singleSlots.Shuffle(randomizer));
            slots.AddRange(doubleSlots.Shuffle(randomizer));

            var index = 0;
            // Slots are handed out in list order. HeatSubPosition is written only when the slot's
            // sublane is positive, and entries left without a slot keep their previous position
            // while a warning is logged.
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                if (slots.Count > index)
                {
                    se.HeatPosition = slots[index].Mainlane;
                    if (slots[index].Sublane > 0)
                    {
                        se.HeatSubPosition = slots[index].Sublane;
                    }
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Sets Swiss Doubleblock if COMPETING_LANES == 7, COMP_LANES == 8
        /// AND stays random SWISS DoubleBlock if COMP_LANES = 6, COMP_LANES = 9 since those heats are so weird
        /// </summary>
        public static void shuffleStraightLaneSwissDoubleBlock(HeatGroup heatGroup)
        {

            // Builds two shuffled tiers, lanes 2 and 3 first, then lanes 1 and 4, so the first two
            // entries land on lanes 2 and 3 and the next two on lanes 1 and 4.
            var beAsiegerSlots = new ObservableList<int>();
            var akdwSlots = new ObservableList<int>();
            var slots = new List<int>();

            // beAsiegerSlots
            beAsiegerSlots.Add(2);
            beAsiegerSlots.Add(3);

            slots.AddRange(beAsiegerSlots.Shuffle(randomizer));

            // akdwSlots
            akdwSlots.Add(1);
            akdwSlots.Add(4);
            slots.AddRange(akdwSlots.Shuffle(randomizer));

            // AsEnumerable selects LINQ's Reverse, which buffers the list and yields it backwards;
            // List.Reverse would reverse the list in place and return nothing. Iterating the
            // buffered sequence lets the loop remove blocked lanes from slots without disturbing
            // the enumeration.
            foreach (int slot in slots.AsEnumerable().Reverse())
            {
                if (heatGroup.Round.Event.BlockedLanes.Contains(slot))
                {
                    slots.Remove(slot);
                };
            };

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                se.HeatPosition = slots[index++];
            }
        }

        /// <summary>
        /// Sets Swiss Doubleblock if COMPETING_LANES == 7, COMP_LANES == 8
        /// AND stays random SWISS DoubleBlock if COMP_LANES = 6, COMP_LANES = 9 since those heats are so weird
        /// </summary>
        public static void shuffleBentLaneSwissDoubleBlock(HeatGroup heatGroup)
        {

            // Lanes 3 and 4 form the first shuffled tier and lanes 1 and 2 the second; each lane
            // is kept only when it is unblocked and within AvailableLanes.
            var beAsiegerSlots = new ObservableList<StartSlot>();
            var akdwSlots = new ObservableList<StartSlot>();
            var slots = new List<StartSlot>();
            List<StartSlot> doubleSlots = new List<StartSlot>();

            // beAsiegerSlots
            beAsiegerSlots.AddSlotIfNotBlocked(heatGroup, 3);
            beAsiegerSlots.AddSlotIfNotBlocked(heatGroup, 4);

            slots.AddRange(beAsiegerSlots.Shuffle(randomizer));

            // akdwSlots
            akdwSlots.AddSlotIfNotBlocked(heatGroup, 1);
            akdwSlots.AddSlotIfNotBlocked(heatGroup, 2);

            slots.AddRange(akdwSlots.Shuffle(randomizer));

            // allSlots counts the lanes actually added, so blocked lanes lower it and raise the
            // number of double slots requested.
            int allSlots = beAsiegerSlots.Count + akdwSlots.Count;
            if (heatGroup.Round.EffectiveSetMode == SetMode.SimpleMultiSetting && heatGroup.RealCompetingSingleEntries.Count > allSlots)
            {
                doubleSlots = getDoubleSlots(heatGroup, (heatGroup.RealCompetingSingleEntries.Count - allSlots));
            }

            // Double slots keep getDoubleSlots' fixed preference order and are not shuffled here.
            slots.AddRange(doubleSlots);

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                if (slots.Count > index)
                {
                    se.HeatPosition = slots[index].Mainlane;
                    if (slots[index].Sublane > 0)
                    {
                        se.HeatSubPosition = slots[index].Sublane;
                    }
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_shuffleBentLaneSwissDoubleBlock", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        public static void shuffleIndoorTripleBlock(HeatGroup heatGroup)
        {

            // Three shuffled tiers: every lane above 4 up to Size first, then lanes 3 and 4, then
            // lanes 1 and 2. Example: Size 6 gives a random order of 5 and 6, then of 3 and 4,
            // then of 1 and 2, so the first entries go to the outer lanes.
            var otherSlots = new ObservableList<int>();
            var djkuLSlots = new ObservableList<int>();
            var akdwSlots = new ObservableList<int>();
            var slots = new List<int>();

            // otherSlots
            for (int i = heatGroup.Size; i > 4; i--) { otherSlots.Add(i); }

            slots.AddRange(otherSlots.Shuffle(randomizer));

            // djkuLSlots
            djkuLSlots.Add(3);
            djkuLSlots.Add(4);
            slots.AddRange(djkuLSlots.Shuffle(randomizer));

            // akdwSlots
            akdwSlots.Add(1);
            akdwSlots.Add(2);
            slots.AddRange(akdwSlots.Shuffle(randomizer));

            // Blocked lanes are removed after shuffling, so later entries move up into the gaps
            // while the tier order stays.
            foreach (int slot in slots.AsEnumerable().Reverse())
            {
                if (heatGroup.Round.Event.BlockedLanes.Contains(slot))
                {
                    slots.Remove(slot);
                };
            };

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                se.HeatPosition = slots[index++];
            }
        }

        /// <summary>
        /// Don't use it any longer. The full Triple Block handles even and uneven lane numbers in one function
        /// Sets Swisslike Tripleblock for sinlge lane numbers (7,9,11)
        /// </summary>
        [Obsolete("The normal TripleBlock is able to generate for Single and Double lanes!")]
        public static void shuffleHeatgroupTripleBlockSingle(HeatGroup heatGroup)
        {
            var outerSlots1 = new ObservableList<int>();
            var centerSlots = new ObservableList<int>();
            var outerSlots2 = new ObservableList<int>();
            var slots = new List<int>();

            var compLanes = heatGroup.Size;

            // For 7 lanes, epCenter = 4 and epOuter = ceil(3/2) + 1 = 3, so the centre tier is
            // lanes 3-6; for 9 lanes, epCenter = 5 and epOuter = 3, so the centre is lanes 3-7.
            var epCenter = (int)Math.Ceiling((decimal)compLanes / 2);
            var epOuter = (int)Math.Ceiling((decimal)(compLanes - epCenter) / 2) + 1;

            for (int i = epOuter; i < epOuter + epCenter; i++) { centerSlots.Add(i); }

            slots.AddRange(centerSlots.Shuffle(randomizer));

            var otherSlotsCount = compLanes - epCenter;

            var secondCenter = epOuter + epCenter;
            // Lanes just above the centre form the second tier, cut off at Size. Example: 7 lanes
            // give only lane 7; 9 lanes give lanes 8 and 9.
            for (int i = secondCenter; i < (secondCenter) + otherSlotsCount; i++)
            {
                if (i > heatGroup.Size) { break; }
                outerSlots1.Add(i);
            };

            slots.AddRange(outerSlots1.Shuffle(randomizer));

            var firstCenter = epOuter - 1;

            if (firstCenter > 0)
            {
                // Lanes from firstCenter down to 1 form the last tier, added only while the total
                // stays below compLanes. Example: with 7 lanes and five slots already placed,
                // lanes 2 and then 1 are added.
                for (int i = firstCenter; i > 0; i--)
                {
                    if (slots.Count + outerSlots2.Count < compLanes)
                    {
                        outerSlots2.Add(i);
                    }
                    else
                    {
                        break;
                    };
                };
            }

            slots.AddRange(outerSlots2.Shuffle(randomizer));

            foreach (int slot in slots.AsEnumerable().Reverse())
            {
                if (heatGroup.Round.Event.BlockedLanes.Contains(slot))
                {
                    slots.Remove(slot);
                };
            };

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                se.HeatPosition = slots[index++];
            }
        }

        /// <summary>
        /// Adds a slot on sublane 1 for lane i only when the event does not block it and i is
        /// within AvailableLanes; returning the list allows chained calls. Nothing is added
        /// otherwise, so callers count the list rather than assume a fixed size.
        /// </summary>
        private static ObservableList<StartSlot> AddSlotIfNotBlocked(this ObservableList<StartSlot> list, Event evt, int i)
        {
            if (!evt.BlockedLanes.Contains(i) && evt.AvailableLanes >= i)
            {
                list.Add(new StartSlot(i));
            }
            return list;
        }

        /// <summary>
        /// Resolves the event through the group's round and applies the same rule.
        /// </summary>
        private static ObservableList<StartSlot> AddSlotIfNotBlocked(this ObservableList<StartSlot> list, HeatGroup hg, int i)
        {
            return AddSlotIfNotBlocked(list, hg.Round.Event, i);
        }

        /// <summary>
        /// Same rule for StartEntrySlot lists; the new slot has no entry or guide yet.
        /// </summary>
        private static ObservableList<StartEntrySlot> AddSlotIfNotBlocked(this ObservableList<StartEntrySlot> list, Event evt, int i)
        {
            if (!evt.BlockedLanes.Contains(i) && evt.AvailableLanes >= i)
            {
                list.Add(new StartEntrySlot(i));
            }
            return list;
        }

        private static ObservableList<StartEntrySlot> AddSlotIfNotBlocked(this ObservableList<StartEntrySlot> list, HeatGroup hg, int i)
        {
            return AddSlotIfNotBlocked(list, hg.Round.Event, i);
        }

        /// <summary>
        /// Non-technical events are left unchanged.
        /// </summary>
        public static void setTechnicalHeatgroupByPerformance(HeatGroup heatGroup)
        {
            if (EventTypeHelper.isTechnicalEvent(heatGroup.Round.Event.Type))
            {
                // False sorts before true, so entries with an absolute EntryValue of at most
                // 1.0001 come first and the rest follow, each part by ascending EntryValue.
                // Example: values 7.5, 0 and 6.2 get positions 1 for 0, 2 for 6.2 and 3 for 7.5.
                var entries = heatGroup.RealCompetingSingleEntries.OrderBy(ent => Math.Abs(ent.EntryValue) > 1.0001).ThenBy(ent => ent.EntryValue).ToList();

                for (int i = 0; i < entries.Count; i++)
                {
                    entries[i].HeatPosition = i + 1;
                }
            }
        }

        public static void setTechnicalHeatgroupBySwissChampionship(HeatGroup heatGroup)
        {
            if (EventTypeHelper.isTechnicalEvent(heatGroup.Round.Event.Type))
            {
                // Positions follow SwissAthleticsChampionshipOrder ascending, starting at 1;
                // entries with equal values keep their enumeration order because OrderBy is
                // stable.
                var entries = sortEntriesBySwissChampionship(heatGroup.RealCompetingSingleEntries).ToList();
                for (int i = 0; i < entries.Count; i++)
                {
                    entries[i].HeatPosition = i + 1;
                }
            }
        }

        /// <summary>
        /// Splits the entries between two mainlanes: a third, rounded down, on mainlane 2 and the
        /// rest on mainlane 1, each with sublanes numbered from 1 and shuffled within its mainlane.
        /// </summary>
        public static void setOsloGroups(HeatGroup heatGroup)
        {
            var shuffled = new List<StartSlot>();

            var outslddes = new ObservableList<StartSlot>();
            var innerslide = new ObservableList<StartSlot>();

            var entCount = heatGroup.RealCompetingSingleEntries.Count;
            // The cast truncates. Example: 10 entries give 3 slots, (2,1) to (2,3), on mainlane 2
            // and 7 slots, (1,1) to (1,7), on mainlane 1.
            var innerslideCount = (int)(entCount / 3.0);

            for (int i = 1; i < innerslideCount + 1; i++)
            {
                innerslide.Add(new StartSlot(2, i));
            }

            var outslideCount = entCount - innerslideCount;

            for (int i = 1; i < outslideCount + 1; i++)
            {
                outslddes.Add(new StartSlot(1, i));
            }

            // Mainlane 2 slots come first, so the first innerslideCount entries in enumeration
            // order receive them.
            shuffled.AddRange(innerslide.Shuffle(randomizer));
            shuffled.AddRange(outslddes.Shuffle(randomizer));

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                if (shuffled.Count > index)
                {
                    se.HeatPosition = shuffled[index].Mainlane;

                    if (shuffled[index].Sublane > 0)
                    {
                        se.HeatSubPosition = shuffled[index].Sublane;
                    }
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_Oslo", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Fixed three-tier layout for six or eight lanes. Nothing changes for more than eight
        /// lanes or courses longer than 800, and any other lane count throws
        /// StartlistModeException. Only HeatPosition is written, with no sublane or guide lane.
        /// </summary>
        public static void setHeatgroupFixedTripleBlockWithGuides(HeatGroup heatGroup)
        {
            if (heatGroup.Round.Event.AvailableLanesWithBlockedLanes > 8)
            {
                return;
            }

            if (heatGroup.Round.Event.CourseLength > 800.0)
            {
                return;
            }

            var middleslots = new ObservableList<StartSlot>();
            var outslots = new ObservableList<StartSlot>();
            var inslots = new ObservableList<StartSlot>();
            var shuffled = new List<StartSlot>();

            // Tiers for six lanes: 3 and 4, then 5 and 2, then 1 and 6; for eight lanes: 3-6, then
            // 7 and 2, then 1 and 8. Each tier is shuffled on its own, and the tiers are joined in
            // that order.
            if (heatGroup.Round.Event.AvailableLanesWithBlockedLanes == 6)
            {
                middleslots.AddSlotIfNotBlocked(heatGroup, 3);
                middleslots.AddSlotIfNotBlocked(heatGroup, 4);
                outslots.AddSlotIfNotBlocked(heatGroup, 5);
                outslots.AddSlotIfNotBlocked(heatGroup, 2);
                inslots.AddSlotIfNotBlocked(heatGroup, 1);
                inslots.AddSlotIfNotBlocked(heatGroup, 6);

            }
            else if (heatGroup.Round.Event.AvailableLanesWithBlockedLanes == 8)
            {
                middleslots.AddSlotIfNotBlocked(heatGroup, 3);
                middleslots.AddSlotIfNotBlocked(heatGroup, 4);
                middleslots.AddSlotIfNotBlocked(heatGroup, 5);
                middleslots.AddSlotIfNotBlocked(heatGroup, 6);
                outslots.AddSlotIfNotBlocked(heatGroup, 7);
                outslots.AddSlotIfNotBlocked(heatGroup, 2);
                inslots.AddSlotIfNotBlocked(heatGroup, 1);
                inslots.AddSlotIfNotBlocked(heatGroup, 8);
            }
            else
            {
                throw new StartlistModeException(heatGroup.Round.Event.AvailableLanesWithBlockedLanes, null);
            }

            shuffled.AddRange(middleslots.Shuffle(randomizer));
            shuffled.AddRange(outslots.Shuffle(randomizer));
            shuffled.AddRange(inslots.Shuffle(randomizer));

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {

                if (shuffled.Count > index)
                {
                    se.HeatPosition = shuffled[index].Mainlane;
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        #region fixedTripleblock

        /// <summary>
        /// Sets the heatgroup according to the fixed triple-block for both senes (ganzteilig und halbteilig) for running your laps
        /// </summary>
        /// <param name="heatGroup"></param>
        public static void setHeatgroupFixedTripleBlock(HeatGroup heatGroup)
        {
            // More than nine lanes, or a course over 800, falls back to the computed triple block
            // in shuffleHeatgroupTripleBlock.
            if (heatGroup.Round.Event.AvailableLanesWithBlockedLanes > 9)
            {
                shuffleHeatgroupTripleBlock(heatGroup);
                return;
            }

            if (heatGroup.Round.Event.CourseLength > 800.0)
            {
                shuffleHeatgroupTripleBlock(heatGroup);
                return;
            }

            // Four tiers are created up front; the fourth gets lanes only in the nine-lane tables,
            // and empty tiers add nothing when joined.
            var slots = new List<ObservableList<StartSlot>>();
            slots.Add(new ObservableList<StartSlot>());
            slots.Add(new ObservableList<StartSlot>());
            slots.Add(new ObservableList<StartSlot>());
            slots.Add(new ObservableList<StartSlot>());

            var otherSlots = new List<StartSlot>();
            var shuffledSlots = new List<StartSlot>();

            // The lane tables are chosen by lane count and by course length: under 199, strictly
            // between 199 and 301, or 301 and more. Example: eight lanes over 400 give a random
            // order of 4-7, then of 3 and 8, then of 1 and 2.
            if (heatGroup.Round.Event.AvailableLanesWithBlockedLanes == 6)
            {
                if (heatGroup.Round.Event.CourseLength < 199.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 4);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 2);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 5);
                    // long distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 6);
                }
                else if (heatGroup.Round.Event.CourseLength > 199.0 && heatGroup.Round.Event.CourseLength < 301.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 6);
                    // long distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 2);
                }
                else if (heatGroup.Round.Event.CourseLength >= 301.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 6);
                    // long distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 2);
                }
            }
            else if (heatGroup.Round.Event.AvailableLanesWithBlockedLanes == 7 || heatGroup.Round.Event.AvailableLanesWithBlockedLanes == 8)
            {
                if (heatGroup.Round.Event.CourseLength < 199.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 6);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 2);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 7);
                    // long distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 8);
                }
                else if (heatGroup.Round.Event.CourseLength > 199.0 && heatGroup.Round.Event.CourseLength < 301.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 6);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 7);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 8);
                    // long distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 2);
                }
                else if (heatGroup.Round.Event.CourseLength >= 301.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 6);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 7);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 8);
                    // long distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 2);
                }
            }
            else if (heatGroup.Round.Event.AvailableLanesWithBlockedLanes == 9)
            {
                if (heatGroup.Round.Event.CourseLength < 199.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 6);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 7);
                    // middle distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 2);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 8);
                    // long distance
                    slots[3].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[3].AddSlotIfNotBlocked(heatGroup, 9);
                }
                else if (heatGroup.Round.Event.CourseLength > 199.0 && heatGroup.Round.Event.CourseLength < 301.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 6);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 7);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 8);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 9);
                    // long distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 2);
                }
                else if (heatGroup.Round.Event.CourseLength >= 301.0)
                {
                    // speed
                    slots[0].AddSlotIfNotBlocked(heatGroup, 5);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 6);
                    slots[0].AddSlotIfNotBlocked(heatGroup, 7);
                    // distance
                    slots[1].AddSlotIfNotBlocked(heatGroup, 4);
                    slots[1].AddSlotIfNotBlocked(heatGroup, 8);
                    // middle distance
                    slots[2].AddSlotIfNotBlocked(heatGroup, 3);
                    slots[2].AddSlotIfNotBlocked(heatGroup, 9);
                    // long distance
                    slots[3].AddSlotIfNotBlocked(heatGroup, 1);
                    slots[3].AddSlotIfNotBlocked(heatGroup, 2);
                }
            }
            else
            {
                //throw exception
                throw new StartlistModeException(heatGroup.Round.Event.AvailableLanesWithBlockedLanes, null);
            }

            // sum counts only the lanes that passed the blocked-lane check, so blocked lanes raise
            // the number of double slots requested.
            int sum = slots[0].Count + slots[1].Count + slots[2].Count + slots[3].Count;

            // Extra slots are requested only in SimpleMultiSetting mode; in other modes, surplus
            // entries get the logged warning below.
            if (heatGroup.Round.EffectiveSetMode == SetMode.SimpleMultiSetting && (heatGroup.RealCompetingSingleEntries.Count > sum))
            {
                otherSlots = getDoubleSlots(heatGroup, (heatGroup.RealCompetingSingleEntries.Count - sum));
            }

            // Tiers are shuffled independently and joined in tier order, followed by the double
            // slots in getDoubleSlots' order, so the first entries receive the first tier's lanes.
            shuffledSlots.AddRange(slots[0].Shuffle(randomizer));
            shuffledSlots.AddRange(slots[1].Shuffle(randomizer));
            shuffledSlots.AddRange(slots[2].Shuffle(randomizer));
            shuffledSlots.AddRange(slots[3].Shuffle(randomizer));
            shuffledSlots.AddRange(otherSlots);

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                if (shuffledSlots.Count > index)
                {
                    se.HeatPosition = shuffledSlots[index].Mainlane;

                    if (shuffledSlots[index].Sublane > 0)
                    {
                        se.HeatSubPosition = shuffledSlots[index].Sublane;
                    }
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Sets the heatgroup according to the dynamically triple-block for both senes (ganzteilig und halbteilig) for running your laps
        /// </summary>
        /// <param name="heatGroup"></param>
        public static void shuffleHeatgroupTripleBlock(HeatGroup heatGroup)
        {
            // Finds the first unblocked lane, starting at 1; if lanes 1 to Size-1 are all blocked,
            // the search stops at Size-1.
            var minLaneIndex = 1;

            for (int i = 1; i < heatGroup.Size; i++)
            {
                minLaneIndex = i;

                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    break;
                }
            }
            // inner empty lane can never be minIndex!!!

            var maxLaneIndex = heatGroup.Size;

            // Finds the last unblocked lane, searching down from Size and stopping at lane 2 at
            // the latest.
            for (int i = heatGroup.Size; i > 1; i--)
            {
                maxLaneIndex = i;

                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    break;
                }
            }

            var centerSlots = new ObservableList<StartSlot>();
            var outerSlots1 = new ObservableList<StartSlot>();
            var outerSlots2 = new ObservableList<StartSlot>();
            var otherSlots = new List<StartSlot>();
            var shuffledSlots = new List<StartSlot>();

            // epHeatgroup is half the usable span, rounded up, and epMiddle is the first centre
            // lane, which centres that block within min..max. Example: Size 8 with nothing blocked
            // gives min 1, max 8, epHeatgroup 4 and epMiddle ceil(4/2) + 1 = 3, so the centre is
            // lanes 3-6, the upper outer tier 7-8 and the lower outer tier 1-2. With lane 1
            // blocked, min 2 gives epHeatgroup ceil(7/2) = 4 and epMiddle ceil(3/2) + 2 = 4, so
            // the centre is lanes 4-7.
            var epHeatgroup = (int)Math.Ceiling((decimal)(maxLaneIndex - minLaneIndex + 1) / 2);
            var epMiddle = (int)Math.Ceiling((decimal)(maxLaneIndex - minLaneIndex - epHeatgroup + 1) / 2) + minLaneIndex;
            var secondMiddleLane = epMiddle + epHeatgroup;
            var firstMiddleLane = epMiddle - 1;

            // Centre tier: epHeatgroup consecutive lanes from epMiddle, minus any blocked ones.
            for (int i = epMiddle; i < epMiddle + epHeatgroup; i++)
            {
                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    centerSlots.Add(new StartSlot(i));
                }
            };

            // The upper outer tier runs from just past the centre up to Size, with blocked lanes
            // skipped.
            for (int i = secondMiddleLane; i <= heatGroup.Size; i++)
            {
                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    outerSlots1.Add(new StartSlot(i));
                }
            };

            // The lower outer tier covers lanes 1 to epMiddle-1 and stays empty when the centre
            // starts at lane 1.
            if (firstMiddleLane > 0)
            {
                for (int i = 1; i < epMiddle; i++)
                {
                    if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                    {
                        outerSlots2.Add(new StartSlot(i));
                    }
                };
            };

            var slots = outerSlots2.Count + centerSlots.Count + outerSlots1.Count;
            List<StartSlot> doubleSlots = new List<StartSlot>();
            if (heatGroup.Round.EffectiveSetMode == SetMode.SimpleMultiSetting && heatGroup.RealCompetingSingleEntries.Count > slots)
            {
                doubleSlots = getDoubleSlots(heatGroup, (heatGroup.RealCompetingSingleEntries.Count - slots));
            }

            // Centre first, then the upper outer tier, then the lower one, each shuffled on its
            // own; double slots follow unshuffled.
            shuffledSlots.AddRange(centerSlots.Shuffle(randomizer));
            shuffledSlots.AddRange(outerSlots1.Shuffle(randomizer));
            shuffledSlots.AddRange(outerSlots2.Shuffle(randomizer));
            shuffledSlots.AddRange(doubleSlots);

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {

                if (shuffledSlots.Count > index)
                {
                    se.HeatPosition = shuffledSlots[index].Mainlane;
                    if (shuffledSlots[index].Sublane > 0)
                    {
                        se.HeatSubPosition = shuffledSlots[index].Sublane;
                    }
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Uses the same centre computation as the triple block, but merges the two outer tiers
        /// into one shuffled tier, giving two tiers: centre lanes first, then all outer lanes.
        /// </summary>
        public static void shuffleHeatgroupDoubleBlock(HeatGroup heatGroup)
        {
            var minLaneIndex = 1;

            for (int i = 1; i < heatGroup.Size; i++)
            {
                minLaneIndex = i;

                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    break;
                }
            }
            // inner empty lane can never be minIndex!!!

            var maxLaneIndex = heatGroup.Size;

            for (int i = heatGroup.Size; i > 1; i--)
            {
                maxLaneIndex = i;

                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    break;
                }
            }

            var centerSlots = new ObservableList<StartSlot>();
            var outerSlots1 = new ObservableList<StartSlot>();
            var outerSlots2 = new ObservableList<StartSlot>();
            var otherSlots = new List<StartSlot>();
            var shuffledSlots = new List<StartSlot>();

            // Same figures as in shuffleHeatgroupTripleBlock; for Size 9 with nothing blocked: min
            // 1, max 9, epHeatgroup 5, epMiddle 3, and a centre of lanes 3-7.
            var epHeatgroup = (int)Math.Ceiling((decimal)(maxLaneIndex - minLaneIndex + 1) / 2);
            var epMiddle = (int)Math.Ceiling((decimal)(maxLaneIndex - minLaneIndex - epHeatgroup + 1) / 2) + minLaneIndex;
            var secondMiddleLane = epMiddle + epHeatgroup;
            var firstMiddleLane = epMiddle - 1;

            for (int i = epMiddle; i < epMiddle + epHeatgroup; i++)
            {
                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    centerSlots.Add(new StartSlot(i));
                }
            };

            for (int i = secondMiddleLane; i <= heatGroup.Size; i++)
            {
                if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                {
                    outerSlots1.Add(new StartSlot(i));
                }
            };

            if (firstMiddleLane > 0)
            {
                for (int i = 1; i < epMiddle; i++)
                {
                    if (!heatGroup.Round.Event.BlockedLanes.Contains(i))
                    {
                        outerSlots2.Add(new StartSlot(i));
                    }
                };
            };

            var slots = outerSlots2.Count + centerSlots.Count + outerSlots1.Count;
            List<StartSlot> doubleSlots = new List<StartSlot>();
            if (heatGroup.Round.EffectiveSetMode == SetMode.SimpleMultiSetting && heatGroup.RealCompetingSingleEntries.Count > slots)
            {
                doubleSlots = getDoubleSlots(heatGroup, (heatGroup.RealCompetingSingleEntries.Count - slots));
            }

            shuffledSlots.AddRange(centerSlots.Shuffle(randomizer));

            // Merges the upper outer lanes into outerSlots2 so both sides are shuffled together.
            // Example: Size 8 gives a random order of 3-6 followed by a random order of 1, 2, 7
            // and 8.
            outerSlots2.AddRange(outerSlots1);
            shuffledSlots.AddRange(outerSlots2.Shuffle(randomizer));

            shuffledSlots.AddRange(doubleSlots);

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {

                if (shuffledSlots.Count > index)
                {
                    se.HeatPosition = shuffledSlots[index].Mainlane;
                    if (shuffledSlots[index].Sublane > 0)
                    {
                        se.HeatSubPosition = shuffledSlots[index].Sublane;
                    }
                    index++;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog("MPH_TripleShuffle", "Calculated less lanes than Entries", GlobalLogLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Computes the centre from Size alone, caps it at the entry count and builds only as many
        /// slots as there are entries. Example: Size 8 with five entries gives centre lanes 3-6
        /// plus one outer slot, lane 7, and no lower lane.
        /// </summary>
        [Obsolete("Use the normale DoubleBlock")]
        public static void shuffleHeatgroupDoubleBlockSingle(HeatGroup heatGroup)
        {
            var centerSlots = new ObservableList<int>();
            var outerSlots = new ObservableList<int>();
            var otherSlots = new ObservableList<int>();
            var slots = new List<int>();

            var compLanes = heatGroup.Size;
            var entries = heatGroup.RealCompetingSingleEntries;

            // For Size 8, epHeatgroup is 4 and epMiddle is ceil(4/2) + 1 = 3.
            var epHeatgroup = (int)Math.Ceiling((decimal)compLanes / 2);
            var epMiddle = (int)Math.Ceiling((decimal)(compLanes - epHeatgroup) / 2) + 1;

            if (epHeatgroup > entries.Count) { epHeatgroup = entries.Count; }

            for (int i = epMiddle; i < epMiddle + epHeatgroup; i++) { centerSlots.Add(i); }

            slots.AddRange(centerSlots.Shuffle(randomizer));

            var otherSlotsCount = entries.Count - epHeatgroup;

            var secondMiddleLane = epMiddle + epHeatgroup;
            for (int i = secondMiddleLane; i < (secondMiddleLane) + otherSlotsCount; i++)
            {
                if (i > heatGroup.Size) { break; }
                outerSlots.Add(i);
            };

            var firstMiddleLane = epMiddle - 1;

            // Lower lanes are taken from the centre outward, only while the slot count is still
            // below the entry count.
            if (firstMiddleLane > 0)
            {
                for (int i = firstMiddleLane; i > 0; i--)
                {
                    if (slots.Count + outerSlots.Count + otherSlots.Count < entries.Count)
                    {
                        otherSlots.Add(i);
                    }
                    else
                    {
                        break;
                    };
                };
            };

            // Lower and upper outer lanes are shuffled together as the second tier.
            otherSlots.AddRange(outerSlots);
            slots.AddRange(otherSlots.Shuffle(randomizer));

            var index = 0;
            foreach (SingleEntry se in heatGroup.RealCompetingSingleEntries)
            {
                se.HeatPosition = slots[index++];
            }
        }

        /// <summary>
        /// Builds up to neededSlots second-sublane slots from a fixed lane preference list chosen
        /// by AvailableLanes, after dropping lanes the competition blocks for RoundlaneSingle and
        /// lanes above the group's Size. It can return fewer slots than needed, which shows up in
        /// the callers as the logged warning.
        /// </summary>
        private static List<StartSlot> getDoubleSlots(HeatGroup heatGroup, int neededSlots)
        {
            var doubleSlotsAlgo = new List<StartSlot>();
            List<int> slots = new List<int>();

            // Preference orders: 2, 4, 1, 3 for up to four lanes; 2, 6, 1, 4, 5, 3 for five or six
            // lanes; 2, 8, 10, 1, 6, 9, 3, 5, 7, 4 otherwise.
            if (heatGroup.Round.Event.AvailableLanes <= 4)
            {
                slots.Add(2);
                slots.Add(4);

                slots.Add(1);
                slots.Add(3);
            }
            else if (heatGroup.Round.Event.AvailableLanes > 4 && heatGroup.Round.Event.AvailableLanes <= 6)
            {
                slots.Add(2);
                slots.Add(6);

                slots.Add(1);
                slots.Add(4);

                slots.Add(5);
                slots.Add(3);
            }
            else
            {
                slots.Add(2);
                slots.Add(8);

                slots.Add(10);
                slots.Add(1);

                slots.Add(6);
                slots.Add(9);

                slots.Add(3);
                slots.Add(5);

                slots.Add(7);
                slots.Add(4);
            }

            // These blocked lanes come from the competition, not from the event BlockedLanes used
            // elsewhere in this class.
            foreach (int blockedlane in heatGroup.Round.Event.Competition.BlockedLanes[BlocklaneType.RoundlaneSingle])
            {
                slots.Remove(blockedlane);
            }

            // Iterates a reversed copy so that Remove can change slots inside the loop.
            foreach (int slot in slots.AsEnumerable().Reverse().ToList())
            {
                if (slot > heatGroup.Size) { slots.Remove(slot); };
            };

            // Example: six lanes, Size 6, three slots needed and nothing blocked give lanes 2, 6
            // and 1, each on sublane 2.
            slots = slots.Take(neededSlots).ToList();

            foreach (int slot in slots)
            {
                doubleSlotsAlgo.Add(new StartSlot(slot, 2));
            }

            return doubleSlotsAlgo;
        }

        #endregion fixedTripleblock

        /// <summary>
        /// Returns a deferred query, evaluated only when enumerated.
        /// </summary>
        public static IEnumerable<SingleEntry> sortEntriesBySwissChampionship(IEnumerable<SingleEntry> entries)
        {
            return entries.OrderBy(ent => ent.SwissAthleticsChampionshipOrder);
        }

        /// <summary>
        /// Builds an eager list in two parts: direct qualifiers ordered by group rank and then by
        /// best SortValue, followed by performance qualifiers ordered by best SortValue and then
        /// Id. Entries must pass GetStartListStartCheck for targetRound, and entries in neither
        /// group are left out. The two filters are independent, so an entry with both flags set
        /// appears in both parts.
        /// </summary>
        public static IEnumerable<SingleEntry> sortEntriesByQualification(IEnumerable<SingleEntry> entries, Round targetRound)
        {
            var list = new List<SingleEntry>();
            list.AddRange(entries.Where(ent => ent.HasDirectQualification && ent.GetStartListStartCheck(targetRound)).OrderBy(ent => ent.Grouprank).ThenBy(ent => ent.Best.SortValue));
            list.AddRange(entries.Where(ent => ent.HasPerformanceQualification && ent.GetStartListStartCheck(targetRound)).OrderBy(ent => ent.Best.SortValue).ThenBy(ent => ent.Id));
            return list;
        }

        /// <summary>
        /// Same two-part order as sortEntriesByQualification, but each flag, rank and value is read
        /// from the entry's counterpart in targetRound.PreviousRound; the returned items are the
        /// entries passed in, not their counterparts.
        /// </summary>
        public static IEnumerable<SingleEntry> sortEntriesByPreviousQualification(IEnumerable<SingleEntry> entries, Round targetRound)
        {
            var list = new List<SingleEntry>();

            list.AddRange(entries.Where(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).HasDirectQualification && ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).GetStartListStartCheck(targetRound)).OrderBy(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).Grouprank).ThenBy(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).Best.SortValue));
            list.AddRange(entries.Where(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).HasPerformanceQualification && ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).GetStartListStartCheck(targetRound)).OrderBy(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).Best.SortValue).ThenBy(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.PreviousRound).Id));
            return list;
        }

        public static IEnumerable<SingleEntry> sortEntriesByOriginalEntryValue(IEnumerable<SingleEntry> entries, Round targetRound)
        {
            // Orders by the entry value from the event's first round: values below 0.0001 sort
            // last because false comes before true, and the rest sort ascending. Example:
            // first-round values 12.3, 0 and 11.8 give the order 11.8, 12.3, 0.
            return entries.OrderBy(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.Event.FirstRound).EntryValue < 0.0001).ThenBy(ent => ent.GetCorrespondingSingleEntryForRound(targetRound.Event.FirstRound).EntryValue);
        }

        /// <summary>
        /// A StartSlot that can also record which athlete or para guide occupies it; the guide
        /// shuffle uses these fields to mark lanes as taken.
        /// </summary>
        public class StartEntrySlot : StartSlot
        {
            public SingleEntry SingleEntry { get; set; }

            public ParaGuide ParaGuide { get; set; }

            /// <summary>
            /// The entry constructors call the base parameterless constructor, so Mainlane is 0 and
            /// Sublane is 1 until they are set.
            /// </summary>
            public StartEntrySlot(SingleEntry se)
            {
                this.SingleEntry = se;
            }

            public StartEntrySlot(SingleEntry se, ParaGuide pg)
            {
                this.SingleEntry = se;
                this.ParaGuide = pg;
            }

            /// <summary>
            /// Lane-only slots start on sublane 1 with no occupant.
            /// </summary>
            public StartEntrySlot(int ml)
            {
                this.Mainlane = ml;
                this.Sublane = 1;
            }

            public StartEntrySlot(int ml, int sl)
            {
                this.Mainlane = ml;
                this.Sublane = sl;
            }
        }

        /// <summary>
        /// Mainlane is the lane number written to HeatPosition. Sublane is written to
        /// HeatSubPosition when positive: 1 for a single slot and 2 for the second position created
        /// by getDoubleSlots.
        /// </summary>
        public class StartSlot
        {
            public StartSlot()
            {
                this.Mainlane = 0;
                this.Sublane = 1;
            }

            public StartSlot(int ml)
            {
                this.Mainlane = ml;
                this.Sublane = 1;
            }

            public StartSlot(int ml, int sl)
            {
                this.Mainlane = ml;
                this.Sublane = sl;
            }

            public int Mainlane { get; set; }

            public int Sublane { get; set; }
        }
    }
}
