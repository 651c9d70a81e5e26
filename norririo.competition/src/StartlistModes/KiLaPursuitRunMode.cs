using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes {

    /// <summary>Pursuit Race for KiLa Events according to WA-Rule</summary>
    [Serializable]
    public class KiLaPursuitRunMode : IStartlistMode {

        /// <summary>
        /// Initialize starting values for this startlist mode
        /// </summary>
        public KiLaPursuitRunMode() {
            Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:KiLaPursuitRunStartlistMode");
        }

        /// <inheritdoc/>
        public string Name { get; set; }

        /// <summary>Internal Representation for serialization</summary>
        public string InternalName {
            get {
                return "KiLaPursuitRun";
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

            if (destination.Event.Type != EventType.KiLaTeam || !destination.Event.IsKiLaSingleTeamEvent)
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

        // See the Base Interace for details
        public bool setsEntryOrder => false;

        // See the Base Interace for details
        public bool setsHeatOrder => false;

        // See the Base Interace for details
        public bool setsFreeInnerlane => false;

        // See the Base Interace for details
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
            // Null or empty entries or heats end the call with nothing reset.
            if (entries == null || !entries.Any() || groups == null || !groups.Any())
                return;

            if (destination.EffectiveSetMode != SetMode.Auto && destination.EffectiveSetMode != SetMode.Manual)
                throw new StartlistModeException(null, destination.EffectiveSetMode);

            if (!isRoundApplicable(destination))
                return;

            foreach (var e in entries) {
                e.SetHeatGroup(null);
                e.HeatPosition = 0;
                e.PursuitStartTime = null;
            }
            // Entries already sitting in any of the heats are also cleared, including ones not in
            // the given entry list.
            foreach (var hg in groups.SelectMany(hg => hg.Entries).ToList())
            {
                hg.SetHeatGroup(null);
                hg.HeatPosition = 0;
                hg.PursuitStartTime = null;
            }

            // Every runner goes into the lowest-numbered heat; the navigations of all other heats
            // are deleted.
            var heat = groups.OrderBy(hg => hg.HeatNr).First();
            foreach (var hg in groups.Where(hg => hg != heat).ToList())
                hg.DeleteNavigations();

            var kiLaParent = destination.Event.Parents.FirstOrDefault(p => p.Parent != null && EventTypeHelper.isKilaTeamEvent(p.Parent.Type));
            // Without a parent team event that has a first round, an error is logged and entries
            // stay cleared with no heat.
            if (kiLaParent?.Parent?.FirstRound == null) {
                GlobalListener.Instance.NotifyGlobalLog(this, "KiLaPursuitRunMode: No KiLa Parent Teamevent found", GlobalLogLevel.Error);
                return ;
            }

            // Team points are recalculated first so the ranking below reflects the current results
            // for this child's order.
            kiLaParent.Parent.FirstRound.CalculateMultiPointsAndRanks(kiLaParent.Order);

            var multiEntries = kiLaParent.Parent.FirstRound.GetMultiRanking(withNonRanked: true).ToList();


            if (multiEntries.Any()) {
                var min = multiEntries.Count;
                var minRelays = kiLaParent.Parent.Children.Count;

                var multiPointsFirst = multiEntries.First().MultiPoints;
                // The baseline is the point spread divided across (relays - 1) × (teams - 1)
                // steps. With 2 relays, 5 teams and points 100 to 60, it is -40 / 4 = -10. One
                // relay or one team gives a baseline of zero.
                var multiPointsBaseline = (minRelays > 1 && min > 1) ? (multiEntries.Last().MultiPoints - multiPointsFirst) / ((minRelays - 1) * (min - 1)) : 0;

                foreach (var se in entries)
                {
                    var multiEntry = multiEntries.FirstOrDefault(ts => ts.Children.Any(ch => ch.SingleEntry == se));
                    if (multiEntry == null)
                        continue;

                    // The time gap grows with the point deficit to the leading team; gaps of zero
                    // or below leave the start time null, so the leader starts at zero.
                    double seconds = (multiEntry.MultiPoints - multiPointsFirst) * (minRelays + multiPointsBaseline);
                    if (seconds > 0) {
                        // Seconds are rounded up at one decimal place, so 12.31 becomes 12.4 s.
                        var startTime = TimeSpan.FromSeconds(MathHelper.CeilingAfterPoint(seconds, 1));
                        se.PursuitStartTime = startTime;
                    }
                }
            }

            int i = 1;
            // Start order follows pursuit time, with null treated as zero, and competitor name
            // breaks ties.
            foreach (var e in entries.OrderBy(e=> e.PursuitStartTime ?? TimeSpan.Zero).ThenBy(e=> e.Competitor?.Name))
            {
                e.SetHeatGroup(heat);
                e.HeatPosition = i;
                i++;
            }

            // Heat size is kept one above the competing count, so every heat, emptied ones
            // included, has one free spot.
            groups.ForEach(g => g.Size = g.RealCompetingSingleEntries.Count + 1);
            foreach (var g in groups) {
                g.UpdateNavigation();
            }
            destination.Notify("HeatGroups");
        }
    }
}
