using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes {

    /// <summary>Teams Distribution for KiLa graded Relays</summary>
    [Serializable]
    public class KiLaRunDistributionMode : IStartlistMode {

        /// <summary>
        /// Initialize starting values for this startlist mode
        /// </summary>
        public KiLaRunDistributionMode() {
            Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:KiLaRunDistributionStartlistMode");
        }

        /// <inheritdoc/>
        public string Name { get; set; }

        /// <summary>New Internal Representation</summary>
        public string InternalName {
            get {
                return "KiLaRunDistribution";
            }
        }

        /// <summary>
        /// Check if this mode is applicable for the given (final) round
        /// </summary>
        /// <param name="destination">Round to check""></param>
        /// <returns>True if the mode can be applied to the round, False otherwise</returns>
        public bool isRoundApplicable(Round destination) {
            //Minimum 1 Out of N
            if (destination.Event.AvailableLanesWithBlockedLanes < 1)
                return false;

            if (!EventTypeHelper.isRun(destination.Event.Type) || !destination.Event.IsKiLaSingleCompetitorEvent)
                return false;

            return true;

        }

        /// <summary>
        /// Check if this mode is applicable for the given competition
        /// </summary>
        /// <param name="competition">Competition to check for</param>
        /// <returns>True if the mode can be applied to the competition, False otherwise</returns>
        public bool isCompetitionApplicable(Competition competition) {
            return competition?.Types.Contains(CompetitionType.Kids_Athletic_Competition) == true;
        }

        /// <summary>If this mode is applicable for run events. Always true. Can be checked keeping in the future other modalies possible.</summary>
        public bool isRunApplicable => true;

        /// <summary>If this mode is applicable for tech events. Always false. Can be checked keeping in the future other modalies possible.</summary>
        public bool isTechApplicable => false;

        // see the base interqace for details
        public bool setsEntryOrder => false;

        // see the base interqace for details
        public bool setsHeatOrder => false;

        // see the base interqace for details
        public bool setsFreeInnerlane => false;

        // see the base interqace for details
        public EntryValueSelection? forcedEntryValueSelection(Round rd) { return null; }

        /// <summary>
        /// Set the HeatGroups of provided Entries.
        /// </summary>
        /// <param name="destination">Round for which the Startlist is generated</param>
        /// <param name="squad">Squad for which the Startlist is generated</param>
        /// <param name="timeslot">Timeslot for which the Startlist is generated</param>
        /// <param name="entries">Entries to set HeatGroups for</param>
        /// <param name="groups">HeatGroups in the Scope</param>
        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups) {
            if (entries == null || !entries.Any() || groups == null || !groups.Any())
                return;

            // Inapplicable rounds or set modes other than auto and manual return silently rather
            // than throwing.
            if (!isRoundApplicable(destination))
                return;

            if (destination.EffectiveSetMode != SetMode.Auto && destination.EffectiveSetMode != SetMode.Manual)
                return;

            // Non-lane runs keep 99 slots per heat so the lane wrap is effectively never hit; lane
            // runs use the usable lane count and must fit all entries.
            int lanes = 99;
            if (EventTypeHelper.isRun(destination.Event.Type) && !EventTypeHelper.isNonLaneRun(destination.Event.Type)) {
                if (groups.Count * destination.Event.AvailableLanesWithBlockedLanes < entries.Count) {
                    return;
                }

                lanes = destination.Event.AvailableLanesWithBlockedLanes;
            }

            foreach (var e in entries) {
                e.SetHeatGroup(null);
                e.HeatPosition = 0;
            }
            foreach (var hg in groups.SelectMany(hg => hg.Entries).ToList())
            {
                hg.SetHeatGroup(null);
                hg.HeatPosition = 0;
            }

            // Entries are grouped by their team entry in a parent event, largest team first, so
            // big teams are spread before small ones fill gaps.
            var sorted = entries.GroupBy(e => e.Competitor.RelayMembers
                        .Where(rm => rm.MultiEntry != null
                                && rm.MultiEntry.isTeamEntry
                                && destination.Event.Parents.Any(p => p.Parent == rm.MultiEntry.Round.Event))
                        .Select(rm => rm.MultiEntry).FirstOrDefault()).Where(t => t.Any()).OrderByDescending(t=> t.Count()).ToList();

            var originalSingleEntries = new List<SingleEntry>();
            foreach (var ss in sorted)
                originalSingleEntries.AddRange(ss);

            //LAnes and Heats
            var maxEntries = groups.Count;
            var groupedEntries = new SingleEntry[maxEntries][];
            for (int t = 0; t < maxEntries; t++) { groupedEntries[t] = new SingleEntry[lanes]; }

            var lane = 0;
            int altLane = 0;
            int breakLoop = 1;
            // Consecutive team members go to successive heats. After every pass over all heats the
            // starting lane moves one further, so one team never stacks on the same lane. With 3
            // heats the entries go to heat/lane 1/1, 2/2, 3/3, then 1/2, 2/3, 3/4.
            foreach (var e in originalSingleEntries) {
                ++lane;
                ++altLane;
                if (altLane > maxEntries) {
                    altLane = 1;
                    ++breakLoop;
                    lane = breakLoop;
                } else if (lane > lanes) {
                    lane = 1;
                }

                // A later entry landing on a slot already taken overwrites it, and the earlier
                // entry ends up in no heat.
                groupedEntries[altLane - 1][lane - 1] = e;
            }


            // Heats are filled by heat number, not by list order.
            var _groups = groups.OrderBy(hg => hg.HeatNr).ToList();

            for (int i = 0; i < maxEntries; i++)
            {
                foreach (var e in groupedEntries[i])
                {
                    if (e != null) {
                        e.HeatGroup = _groups[i];
                        _groups[i].Entries.Add(e);
                    }
                }
            }

            foreach (var g in _groups)
            {
                var relays = g.RealCompetingSingleEntries;
                // Technical events and non-lane runs simply number positions from 1 in entry
                // order.
                if (EventTypeHelper.isTechnicalEvent(g.Round.Event.Type) || EventTypeHelper.isNonLaneRun(destination.Event.Type)) {
                    for (int i = 0; i < relays.Count; i++) {
                        relays[i].HeatPosition = i + 1;
                    }

                    continue;
                }

                var availableLanes = new List<int>();
                for (int i = 0; i < g.Round.Event.AvailableLanes; i++)
                {
                    // Blocked lanes are compared with the zero-based index, while the lane stored
                    // is one-based.
                    if (g.Round.Event.BlockedLanes == null || !g.Round.Event.BlockedLanes.Contains(i))
                        availableLanes.Add(i + 1);
                }

                int lane2 = 0;
                // Spare lanes centre the field: with 8 lanes and 4 runners it starts at index 2,
                // i.e. the third usable lane. A single spare lane also skips the first usable
                // lane.
                var n = lanes - g.RealCompetingSingleEntries.Count;
                if (n>0) {
                    lane2 = 1;
                    if (n > 1) {
                        lane2 = n / 2;
                    }
                }

                var counter = 0;
                for (int i = lane2; i < availableLanes.Count; i++)
                {
                    if (g.Entries.Count <= counter)
                        break;    

                    g.Entries[counter].HeatPosition = availableLanes[i];
                    counter++;
                }
            }

            if (destination.Type != RoundType.Final)
                ModePatternHelper.OrderHeats(destination, squad, timeslot);

            // Heat size is only shrunk to the entry count plus one for non-lane events; lane
            // events keep their lane-based size.
            if (!EventTypeHelper.isRun(destination.Event.Type) || EventTypeHelper.isNonLaneRun(destination.Event.Type))
                groups.ForEach((g) => g.Size = g.RealCompetingSingleEntries.Count + 1);
        }
    }
}
