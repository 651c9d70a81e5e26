/*
 * Assigns a round's single entries to heat groups so that each team entry gets its own group, for
 * team competitions. It runs only when the round's set mode is None or OrderByTechnicalEntryValue
 * and the round's event qualifies. It clears earlier assignments, then groups the entries by their
 * parent team entry. It adds or deletes heat groups until there is one per team and renumbers them
 * from 1. Within each group it gives lane positions in order of bib.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.StartlistModes;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.StartlistModes
{
    [Serializable]
    public class KiLaTecTeamMode : IStartlistMode
    {
        public KiLaTecTeamMode()
        {
            // The display name is looked up from the localization resources when the object is
            // constructed.
            this.Name = LocExtension.GetLocalizedValue<String>("norririo.resources:ui:KiLaTecTeamStartlistMode");
        }
        public string Name { get; set; }

        public bool isRunApplicable => true;

        public bool isTechApplicable => true;

        public bool setsEntryOrder => false;

        public bool setsHeatOrder => false;

        public bool setsFreeInnerlane => false;

        /// <summary>
        /// Returns null for every round, so this mode never forces an entry value selection.
        /// </summary>
        public EntryValueSelection? forcedEntryValueSelection(Round rd)
        {
            return null;
        }

        public string InternalName => "KiLaTecTeam";

        public bool isRoundApplicable(Round destination)
        {
            // A round qualifies only if its event has at least one lane counting blocked ones and
            // is a KiLa single-competitor event. The event must also be either technical or a
            // non-lane run other than EnduranceTeam.
            if (destination.Event.AvailableLanesWithBlockedLanes < 1) return false;
            if (destination.Event.IsKiLaSingleCompetitorEvent == false) return false;
            if (EventTypeHelper.isTechnicalEvent(destination.Event.Type))
            {
                return true;
            }
            else if (destination.Event.Type.isNonLaneRun() && destination.Event.Type != EventType.EnduranceTeam)
            {
                return true;
            }

            return false;
        }

        public bool isCompetitionApplicable(Competition competition)
        {
            // A null competition yields false.
            if (competition is not null && competition.Types.Contains(CompetitionType.Team_Competition))
            {
                return true;
            }
            return false;
        }

        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups)
        {
            // Rounds using any other set mode keep their existing heat groups.
            if (destination.EffectiveSetMode != SetMode.None && destination.EffectiveSetMode != SetMode.OrderByTechnicalEntryValue) return;
            if (!isRoundApplicable(destination))
            {
                return;
            }

            // Positions are cleared both on the incoming entries and on entries already in groups,
            // so no stale assignment from an earlier run survives.
            foreach (var e in entries)
            {
                e.SetHeatGroup(null);
                e.HeatPosition = 0;
            }
            foreach (var e in groups.SelectMany(hg => hg.Entries).ToList())
            {
                e.SetHeatGroup(null);
                e.HeatPosition = 0;
            }

            // Each entry's key is the first team entry among its relay members whose round belongs
            // to a parent event of this event. Teams are sorted by size descending, so with teams
            // of 5 and 3 the larger one gets heat 1.
            var entriesByTeam = entries
                .GroupBy(e => e.Competitor.RelayMembers.Where(rm => rm.MultiEntry is not null && rm.MultiEntry.isTeamEntry && destination.Event.Parents.Any(p => p.Parent == rm.MultiEntry.Round.Event)).Select(rm => rm.MultiEntry).FirstOrDefault())
                .Where(t => t.Any())
                .OrderByDescending(t => t.Count())
                .ToList();

            int teamCount = entriesByTeam.Count();
            // New groups get HeatNr 99 so they sort after existing groups before renumbering.
            for (int i = groups.Count; i < teamCount; i++)
            {
                groups.Add(new HeatGroup(destination.Serie) { Round = destination, Squad = squad, Timeslot = timeslot, HeatNr = 99 });
            }

            RoundSquad roundSquad = squad?.RoundSquadForRound(destination);
            var sortedHeatGroups = groups.OrderBy(g => g.HeatNr).ToList();
            for (int i = 0; i < sortedHeatGroups.Count; i++)
            {
                // Heats are renumbered 1..n with no gaps, and each takes the squad's round time if
                // there is one, otherwise the round's time.
                HeatGroup hg = groups.OrderBy(g => g.HeatNr).ToList()[i];
                hg.HeatNr = i + 1;
                hg.Time = roundSquad?.Time ?? destination.Time;
            }
            // With 4 groups and 2 teams, heats 3 and 4 are deleted. This leaves exactly teamCount
            // groups, so the index into entriesByTeam below stays in range.
            foreach (var g in sortedHeatGroups.Where(hg => hg.HeatNr > teamCount).ToList())
            {
                sortedHeatGroups.Remove(g);
                g.DeleteNavigations();
            }

            groups = sortedHeatGroups;

            for (int i = 0; i < sortedHeatGroups.Count; i++)
            {
                HeatGroup hg = sortedHeatGroups[i];
                var teamEntries = entriesByTeam[i];
                // A null-keyed group, holding entries with no matching team, gets no team name.
                hg.Name = teamEntries.Key?.Competitor?.Name;
                // Positions start at 1 in order of numeric bib, then name, so bibs 12 and 7 get
                // positions 2 and 1.
                int lane = 1;
                foreach (var se in teamEntries.OrderBy(e => e.Competitor?.NumericBib).ThenBy(e => e.Competitor?.Name))
                {
                    se.SetHeatGroup(hg);
                    se.HeatPosition = lane;
                    lane++;
                }
            }
            // Each group's size is its count of competing single entries plus one.
            groups.ForEach(g => g.Size = g.RealCompetingSingleEntries.Count + 1);
            foreach (var gr in groups)
            {
                gr.UpdateNavigation();
            }

            destination.Notify("HeatGroups");
        }
    }
}
