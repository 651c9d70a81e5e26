using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes {

    /// <summary>
    /// Startlist Mode for Hallrunning which abides by the european indoorstartlist regulations. 
    /// 
    /// 2-Block Distribution: within each heat the entries are placed pairwise from the outer positions inwards, the order within a pair is drawn randomly.
    /// </summary>
    [Serializable]
    public class HallRoundlaneMode : IStartlistMode {

        public HallRoundlaneMode() {
            Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:hall_roundlane");
        }

        /// <summary>
        /// Internally Persistent
        /// </summary>
        public string InternalName {
            get {
                return "HallRoundLane";
            }
        }

        public bool isCompetitionApplicable(Competition competition) {
            return competition?.Environment == CompetitionEnvironment.Indoor;
        }

        public bool isRunApplicable => true;

        public bool isTechApplicable => false;

        public bool setsEntryOrder => false;

        public bool setsHeatOrder => false;

        public bool setsFreeInnerlane => false;

        public EntryValueSelection? forcedEntryValueSelection(Round rd) { return null; }

        public string Name { get; set; }

        public bool isRoundApplicable(Round destination) {
            if (!EventTypeHelper.isRun(destination.Event.Type))
                return false;
            // Only automatic set mode is supported, and SetHeatGroups throws for any other mode
            // instead of returning.
            if (destination.EffectiveSetMode != SetMode.Auto)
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
            if (destination.EffectiveSetMode != SetMode.Auto) {
                throw new StartlistModeException(null, destination.EffectiveSetMode);
            }
            // Capacity is checked against lanes, blocked lanes included, not starting spots; too
            // many entries leaves the startlist unchanged.
            if (EventTypeHelper.isRun(destination.Event.Type) && groups.Count * destination.Event.AvailableLanesWithBlockedLanes < entries.Count) {
                return;
            }

            entries.ForEach((ee) => ee.SetHeatGroup(null));
            entries.ForEach((ee) => ee.HeatPosition = 0);

            ModePatternHelper.DistributeBlockwise(entries, groups);

            groups.ForEach(_setWithTwoBlockPattern);
            // The inner lane is freed only when the round explicitly asks for it; a null flag
            // counts as no.
            if (destination.Startlist_FreeInnerlane == true)
                groups.ForEach(ModePatternHelper.FreeInnerLane);

            if (destination.Type != RoundType.Final)
                ModePatternHelper.OrderHeats(destination, squad, timeslot);
        }

        private void _setWithTwoBlockPattern(HeatGroup heatGroup)
        {
            // Entries with a value above 0.1 come first, ascending, so the best marks take the
            // outermost pair; entries without a usable value go last.
            var orderedEntries = heatGroup.RealCompetingSingleEntries
                .OrderByDescending(ent => ent.EntryValue > 0.1)
                .ThenBy(ent => ent.EntryValue)
                .ToList();

            // Seeding with the current millisecond means two calls in the same millisecond draw
            // the same pair orders.
            var random = new Random(DateTime.Now.Millisecond);
            for (int i = 0; i < orderedEntries.Count; i += 2)
            {
                // Pairs count down from the heat size: with size 6, pairs take positions 6/5, 4/3,
                // 2/1.
                var indexTop = heatGroup.Size - i;
                // An odd final entry has no partner and takes the top position of its pair alone.
                if (orderedEntries.Count <= i + 1) 
                {
                    orderedEntries[i].HeatPosition = indexTop;
                } 
                else if (random.Next(0, 2) == 0)
                {
                    orderedEntries[i].HeatPosition = indexTop;
                    orderedEntries[i+1].HeatPosition = indexTop - 1;
                }
                else
                {
                    orderedEntries[i].HeatPosition = indexTop - 1;
                    orderedEntries[i+1].HeatPosition = indexTop;
                }
            }
        }
    }
}
