/*
 * Assigns runners in running events to heats and lanes automatically. SetHeatGroups first clears
 * earlier heat groups and positions. It then spreads the entries over the given heat groups,
 * blockwise or zig-zag. Next it sets each entry's HeatPosition with one of three private
 * lane-drawing methods. For events without a parent it finally orders the heats. The first round
 * draws lanes at random from those nearest the centre, while later rounds fill a shuffled centre
 * block first and then outer blocks, and every draw drops the event's blocked lanes.
 */
using System;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using norririo.resources;
using norririo.resources.Helper;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes
{
    /// <summary>
    /// Startlist mode for running events only; it sets heat order but never entry order.
    /// </summary>
    [Serializable]
    public class IAAFMode : IStartlistMode
    {
        /// <summary>
        /// One generator per instance, shared by every lane draw of this mode.
        /// </summary>
        private readonly Random randomizer;
        public IAAFMode()
        {
            // The display name comes from the localization resources, while InternalName stays
            // fixed.
            Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:iaaf", null, null);
            this.randomizer = new Random();
        }

        public string InternalName { get { return "IAAF"; } }
        public bool isCompetitionApplicable(Competition competition) { return true; }
        public bool isRunApplicable => true;
        public bool isTechApplicable => false;
        public bool setsEntryOrder => false;
        public bool setsHeatOrder => true;
        public bool setsFreeInnerlane => false;
        /// <summary>
        /// Returning null means this mode forces no entry value selection.
        /// </summary>
        public EntryValueSelection? forcedEntryValueSelection(Round rd) { return null; }
        public String Name { get; set; }

        public bool isRoundApplicable(Round destination)
        {
            // if not a run or round is set manual then return false
            if (!EventTypeHelper.isRun(destination.Event.Type)) return false;
            // Events set to manual heats are never handled by this mode.
            if (destination.Event.SetMode != Dradetra.Athletics.Enums.SetMode.Auto) return false;

            // if lanes are not satisfied return false
            if (destination.Event.AvailableLanesWithBlockedLanes < 1 || destination.Event.AvailableLanes > 10) return false;

            return true;
        }

        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups)
        {
            // Repeats the auto check so that a manual event is left untouched even when this
            // method is called directly.
            if (destination.Event.SetMode != Dradetra.Athletics.Enums.SetMode.Auto) return;
            if (EventTypeHelper.isRun(destination.Event.Type))
            {
                // Leaves everything unchanged when the groups together hold fewer lanes than there
                // are entries, for example 2 groups of 8 lanes cannot take 17 entries.
                if (groups.Count * destination.Event.AvailableLanesWithBlockedLanes < entries.Count) return;
            }

            // Old assignments are wiped before distributing, so no entry keeps a group or lane
            // from an earlier run.
            entries.ForEach(ee => ee.SetHeatGroup(null));
            entries.ForEach(ee => ee.HeatPosition = 0);

            if (!destination.Event.HasNoParent)
            {
                ModePatternHelper.DistributeBlockwise(entries, groups);
            }
            else
            {
                ModePatternHelper.DistributeZigZag(entries, groups);
            }

            // Only the event's first round gets the random centre draw. The two-block draw is used
            // only under international regulation with six available lanes.
            if (destination == destination.Event.FirstRound)
            {
                foreach (var heatgroup in groups)
                {
                    _shuffleRandom(heatgroup, this.randomizer);
                }

            }
            else if (destination.Event.Competition.Regulation == Dradetra.Athletics.Enums.Regulations.International && destination.Event.AvailableLanes == 6)
            {
                groups.ForEach(_shuffleDoubleBlock);
            }
            else
            {
                groups.ForEach(_shuffleTripleBlock);
            }

            // Heats are ordered only after all lanes are placed, and only for events without a
            // parent.
            if (destination.Event.HasNoParent)
            {
                ModePatternHelper.OrderHeats(destination, squad, timeslot);
            }
        }

        /// <summary>
        /// First round shuffle: takes the lanes starting at the center and alternating outwards,
        /// drops blocked lanes and surplus lanes, then assigns them randomly to the entries.
        /// </summary>
        private void _shuffleRandom(HeatGroup heatgroup, Random rnd)
        {
            var results = new ObservableList<int>();
            var heat = heatgroup.Size;
            var center = (int)Math.Ceiling((double)heatgroup.Size / 2);

            var list = heatgroup.RealCompetingSingleEntries;

            // a, a+1, a-1, a+2, a-2, a+3, a-3
            var i = 0;
            var mid = center;
            // Walks outward from the centre: the offset i grows by one each step and is added on
            // even steps and subtracted on odd ones from the previous lane, so a heat of 8 (center
            // 4) yields 4,5,3,6,2,7,1,8.
            for (int j = 1; j <= heat; j++)
            {
                int result;
                if (j % 2 == 0)
                {
                    result = mid + i;
                }
                else
                {
                    result = mid - i;
                }

                results.Add(result);
                i++;
                mid = result;
            }
            // Lane numbers in the list are unique, so Remove takes out exactly the blocked lane.
            foreach (var item in results.AsEnumerable().Reverse())
            {
                if (heatgroup.Round.Event.BlockedLanes.Contains(item))
                {
                    results.Remove(item);
                }
            }

            // remove lanes if there are more lanes than entries
            if (results.Count > list.Count)
            {
                // Because the list runs from the centre outwards, trimming from the end drops the
                // outermost lanes; 8 lanes and 5 entries keep 4,5,3,6,2.
                for (int k = results.Count, j = 0; j < k - list.Count; j++)
                {
                    results.RemoveAt(results.Count - 1);
                }
            }

            // Only the kept lanes are shuffled, so the lanes in use stay central while each
            // entry's lane is random.
            var shuffleResult = results.Shuffle(rnd).ToList();
            int ii = 0;
            foreach (var e in list)
            {
                e.HeatPosition = shuffleResult[ii++];
            }
        }
        /// <summary>
        /// Builds three shuffled blocks in turn: the central half, the lanes above it, then the
        /// inner lanes from start-1 down to 1. Entries take lanes in that order, so the group's
        /// first entries get central lanes. For heat 8: zeroOffset 4, start 3, blocks {3..6},
        /// {7,8}, {2,1}.
        /// </summary>
        private void _shuffleTripleBlock(HeatGroup heatGroup)
        {
            var halfBlock = new ObservableList<int>();
            var mdlBlock = new ObservableList<int>();
            var spareBlock = new ObservableList<int>();
            var range = new List<int>();
            var heat = heatGroup.Size;
            var zeroOffset = (int)Math.Ceiling(heat / 2.0);
            var start = (int)Math.Ceiling((heat - zeroOffset) / 2.0) + 1;

            for (int i = start; i < start + zeroOffset; i++)
            {
                halfBlock.Add(i);
            }

            range.AddRange(halfBlock.Shuffle(randomizer));

            var last = heat - zeroOffset;
            var mid = start + zeroOffset;
            for (int i = mid; i < mid + last; i++)
            {
                // Stops at the group size, so for heat 6 (start 3, centre {3,4,5}) only lane 6
                // lands here.
                if (i > heatGroup.Size) break;
                mdlBlock.Add(i);
            }

            range.AddRange(mdlBlock.Shuffle(randomizer));

            var first = start - 1;
            if (first > 0)
            {
                for (int i = first; i > 0; i--)
                {
                    // Inner lanes are added only until the range covers every lane of the heat.
                    if (range.Count + spareBlock.Count >= heat) break;
                    spareBlock.Add(i);
                }
            }

            range.AddRange(spareBlock.Shuffle(randomizer));
            // Blocked lanes are dropped after shuffling, so the later lanes move up and entries
            // simply take the next one.
            foreach (var item in range.AsEnumerable().Reverse())
            {
                if (heatGroup.Round.Event.BlockedLanes.Contains(item))
                {
                    range.Remove(item);
                }
            }
            var ii = 0;
            foreach (var se in heatGroup.RealCompetingSingleEntries)
            {
                se.HeatPosition = range[ii++];
            }
        }
        /// <summary>
        /// Builds only two blocks: a shuffled centre block, then inner and outer lanes shuffled
        /// together. The lane count is the entries plus the blocked lanes inside the heat. Example
        /// with 6 lanes, 5 entries and none blocked: firstPackSize 3 and start 3 give {3,4,5};
        /// lastBlock is {6}; inner lane 2 is added until 5 lanes are reached; the second block is
        /// {2,6}.
        /// </summary>
        private void _shuffleDoubleBlock(HeatGroup heatGroup)
        {
            var spareBlock = new ObservableList<int>();
            var lastBlock = new ObservableList<int>();
            var firstBlock = new ObservableList<int>();
            var range = new List<int>();

            var heats = heatGroup.Size;
            var entries = heatGroup.RealCompetingSingleEntries;
            // Blocked lanes are gathered like free ones and removed after the blocks are built.
            var laneCount = entries.Count + heatGroup.Round.Event.BlockedLanes.Count(l => l >= 1 && l <= heats);

            var firstPackSize = (int)Math.Ceiling(heats / 2.0);
            var firstPackStart = (int)Math.Ceiling((heats - firstPackSize) / 2.0) + 1;
            // With fewer entries and blocked lanes than half the lanes, the first block shrinks to
            // their number.
            if (firstPackSize > laneCount)
            {
                firstPackSize = laneCount;
            }

            for (var i = firstPackStart; i < firstPackStart + firstPackSize; i++)
            {
                spareBlock.Add(i);
            }

            range.AddRange(spareBlock.Shuffle(randomizer));

            // The outer block gets whatever the centre block left over, which is zero when the
            // centre block was shrunk to the lane count.
            var lastPackSize = laneCount - firstPackSize;
            var lastPackStart = firstPackStart + firstPackSize;
            for (var i = lastPackStart; i < lastPackStart + lastPackSize; i++)
            {
                if (i > heatGroup.Size) break;
                lastBlock.Add(i);
            }

            var secondPackStart = firstPackStart - 1;
            if (secondPackStart > 0)
            {
                for (var i = secondPackStart; i > 0; i--)
                {
                    // Inner lanes are taken only while the lanes gathered so far are fewer than
                    // the entries and blocked lanes.
                    if (range.Count + lastBlock.Count + firstBlock.Count >= laneCount) break;
                    firstBlock.Add(i);
                }
            }


            // Outer and inner lanes are merged before shuffling, so an entry in the second block
            // may land on either side of the centre.
            firstBlock.AddRange(lastBlock);

            range.AddRange(firstBlock.Shuffle(randomizer));
            foreach (var item in range.AsEnumerable().Reverse())
            {
                if (heatGroup.Round.Event.BlockedLanes.Contains(item))
                {
                    range.Remove(item);
                }
            }

            var j = 0;
            foreach (var entry in entries)
            {
                // Entries take lanes in range order after blocked lanes were removed, the first
                // ones getting centre-block lanes.
                entry.HeatPosition = range[j++];
            }
        }
    }
}
