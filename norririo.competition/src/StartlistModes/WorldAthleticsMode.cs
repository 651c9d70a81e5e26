/*
 * World Athletics start-list mode for running rounds: it forces World Athletics qualification as
 * the seeding basis and, in SetHeatGroups, clears existing assignments, distributes entries,
 * applies a lane pattern, removes holes, frees the inner lane and orders heats randomly unless
 * heats are timed.
 */
namespace norririo.competition.StartlistModes
{
    using System;
    using norririo.resources;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;
    using norririo.resources.Helper;
    using WPFLocalizeExtension.Extensions;

    [Serializable]
    public class WorldAthleticsMode : IStartlistMode
    {
        public WorldAthleticsMode()
        {
            Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:iaaf");
        }

        #region IStartlistMode Members

        public string InternalName => "WorldAthletics";

        public bool isCompetitionApplicable(Competition competition)
        {
            return true;
        }

        public bool isRunApplicable => true;

        public bool isTechApplicable => false;

        public bool setsEntryOrder => false;

        public bool setsHeatOrder => true;

        public bool setsFreeInnerlane => false;

        public EntryValueSelection? forcedEntryValueSelection(Round rd)
        {
            // The selection does not depend on the round.
            return EntryValueSelection.WorldAthleticsQualification;
        }

        public string Name { get; set; }

        public bool isRoundApplicable(Round destination)
        {
            // Only runs with at least one unblocked lane and no more than 10 lanes qualify.
            if(!EventTypeHelper.isRun(destination.Event.Type))
                return false;

            // Check available lanes
            if(destination.Event.AvailableLanesWithBlockedLanes < 1 || destination.Event.AvailableLanes > 10)
                return false;

            return true;
        }

        /// <summary>
        /// Returns without changes when groups times available spots cannot hold all entries. Timed
        /// heats fill blockwise and others zig-zag; indoor events with more than one round and a
        /// course over 60 use the indoor triple block, e.g. an indoor 200 with heats and a final, a
        /// first round is shuffled randomly, and any later round gets the fixed triple block.
        /// </summary>
        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot,
            System.Collections.Generic.List<SingleEntry> entries, System.Collections.Generic.List<HeatGroup> groups
        )
        {
            // Check if Enough HeatGroups
            if(EventTypeHelper.isRun(destination.Event.Type) && groups.Count * destination.Event
                .AvailableStartingSpotsWithBlockedLanes < entries.Count)
                return;

            // Reset
            entries.ForEach(ee => ee.SetHeatGroup(null));
            // Positions are cleared along with groups so no entry keeps a lane from an earlier
            // distribution.
            entries.ForEach(ee => ee.HeatPosition = 0);
            // Distribute
            if(destination.Type == RoundType.Run_TimedHeats)
                ModePatternHelper.DistributeBlockwise(entries, groups);
            else
                ModePatternHelper.DistributeZigZag(entries, groups);


            // Indoor 2x2
            if(destination.Event.DynamicCompetitionEnvironment == CompetitionEnvironment.Indoor && destination.Event.Rounds.Count > 1 &&
               destination.Event.CourseLength > 60)
                groups.ForEach(ModePatternHelper.shuffleIndoorTripleBlock);
            // fastet Bunt
            else if(destination == destination.Event.FirstRound)
                foreach(var g in groups)
                    ModePatternHelper.shuffleHeatgroupRandom(g);
            // final?
            else
                groups.ForEach(ModePatternHelper.setHeatgroupFixedTripleBlock);


            // sort heat to make empty lanes at inner lane
            groups.ForEach(ModePatternHelper.RemoveHoles);
            // free inner lane if possible
            groups.ForEach(ModePatternHelper.FreeInnerLane);

            // order Heats
            if(destination.Type != RoundType.Run_TimedHeats)
            {
                // Heat order is random here rather than best last.
                ModePatternHelper.OrderHeats(destination, squad, timeslot, HeatOrder.Random);
            }
        }

        #endregion
    }
}
