/*
 * Builds start lists for running events: SetHeatGroups first checks that the heats can hold every
 * entry, clears each entry's heat and position, then spreads the entries over the heats. Finals
 * use block distribution and other rounds zig-zag. Each heat's positions are then shuffled by a
 * pattern chosen from the venue, the round and the lane count. Holes are removed and the inner
 * lane is freed, and heats outside finals get a random order.
 */
using System;
using System.Collections.Generic;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes {

    /// <summary>
    /// Startlist Mode following the national federation pattern for running events.
    /// </summary>
    [Serializable]
    public class LANVITORMode : IStartlistMode {

        /// <summary>
        /// Initialize starting values for this startlist mode
        /// </summary>
        public LANVITORMode() {
            Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lanvitor_mode");
        }

        /// <summary>
        /// Internally Persistent
        /// </summary>
        public string InternalName {
            get {
                return "LANVITOR";
            }
        }

        public bool isCompetitionApplicable(Competition competition) {
            return true;
        }

        public bool isRunApplicable => true;

        public bool isTechApplicable => false;

        public bool setsEntryOrder => false;

        public bool setsHeatOrder => true;

        public bool setsFreeInnerlane => false;

        /// <summary>
        /// The argument is never read, so every round is seeded by the World Athletics
        /// qualification value.
        /// </summary>
        public EntryValueSelection? forcedEntryValueSelection(Round rd) { return EntryValueSelection.WorldAthleticsQualification; }

        public string Name { get; set; }

        public bool isRoundApplicable(Round destination) {
            if (!EventTypeHelper.isRun(destination.Event.Type))
                return false;
            // Needs at least one usable lane and at most 10 lanes; for example 8 lanes with 2
            // blocked pass, but 12 lanes fail.
            if (destination.Event.AvailableLanesWithBlockedLanes < 1 || destination.Event.AvailableLanes > 10)
                return false;

            return true;
        }

        /// <summary>
        /// Set the HeatGroups of provided Entries.
        /// </summary>
        /// <param name="destination">Round for which the Startlist is generated</param>
        /// <param name="squad">Squad for which the Startlist is generated</param>
        /// <param name="timeslot">Timeslot for which the Startlist is generated</param>
        /// <param name="entries">Entries to set HeatGroups for</param>
        /// <param name="groups">HeatGroups in the Scope</param>
        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups) {
            // With 3 heats of 8 starting spots and 25 entries, 24 < 25, so the method returns
            // before anything is cleared and the existing assignments stay as they were.
            if (EventTypeHelper.isRun(destination.Event.Type) && groups.Count * destination.Event.AvailableStartingSpotsWithBlockedLanes < entries.Count) {
                return;
            }

            entries.ForEach((ee) => ee.SetHeatGroup(null));
            entries.ForEach((ee) => ee.HeatPosition = 0);

            if (destination.Type == RoundType.Final)
                ModePatternHelper.DistributeBlockwise(entries, groups);
            else
                ModePatternHelper.DistributeZigZag(entries, groups);

            // The indoor check comes first, so an indoor race with more than one round and a
            // course longer than 60 takes the triple-block shuffle even in its first round.
            if (destination.Event.DynamicCompetitionEnvironment == CompetitionEnvironment.Indoor && destination.Event.Rounds.Count > 1 && destination.Event.CourseLength > 60) {
                groups.ForEach(ModePatternHelper.shuffleIndoorTripleBlock);
            } else if (destination == destination.Event.FirstRound) {
                foreach (var heatGroup in groups) {
                    ModePatternHelper.shuffleHeatgroupRandom(heatGroup);
                }
            } else if (destination.Event.AvailableLanesWithBlockedLanes == 6) {
                groups.ForEach(ModePatternHelper.shuffleHeatgroupDoubleBlock);
            } else {
                groups.ForEach(ModePatternHelper.shuffleHeatgroupTripleBlock);
            }

            // Both steps run on every heat after the shuffle, whatever the round's
            // Startlist_FreeInnerlane setting.
            groups.ForEach(ModePatternHelper.RemoveHoles);
            groups.ForEach(ModePatternHelper.FreeInnerLane);

            // Finals keep the order of their heats; every other round has its heats reordered at
            // random.
            if (destination.Type != RoundType.Final)
                ModePatternHelper.OrderHeats(destination, squad, timeslot, HeatOrder.Random);
        }
    }
}
