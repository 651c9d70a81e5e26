/*
 * Creates the entries a KiLa team entry needs. These are single-event entries for the team
 * competitor, entries for each relay member in single-competitor subevents, and KiLa multi-event
 * entries for those members; the team's squad is copied onto all of them. Every method returns the
 * entities it created or changed, so the caller can save them, and returns an empty list on null
 * or non-matching input. The plural methods loop over subevents or relay members and collect the
 * results of the singular ones.
 */
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Helper
{
    public static class KiLaHelper
    {
        public static List<EntityBase> BuildKiLaSingleTeamEntriesIfNeeded(MultiEntry teamEntry)
        {
            var changedEntities = new List<EntityBase>();
            
            // teamEntry.Round.Event must be set, since it is dereferenced without a check. All
            // children are passed on, and the singular method skips any that is not a KiLa single
            // event.
            if (teamEntry == null || teamEntry.Round.Event.Type.isKilaTeamEvent() == false)
                return changedEntities;

            foreach (var subEvent in teamEntry.Round.Event.Children)
            {
                changedEntities.AddRange(BuildKiLaSingleTeamEntryIfNeeded(subEvent.Child, teamEntry));
            }
            
            return changedEntities;
        }

        public static List<EntityBase> BuildKiLaSingleTeamEntryIfNeeded(Event singleEvent, MultiEntry teamEntry)
        {
            var changedEntities = new List<EntityBase>();
            
            if (teamEntry == null || singleEvent == null || singleEvent.IsKiLaSingleEvent == false)
                return changedEntities;

            // A null SingleEntries collection yields null here, so a new entry is created. An
            // existing entry for the team competitor is reused.
            var ste = singleEvent.FirstRound.SingleEntries?.FirstOrDefault(se => se.Competitor == teamEntry.Competitor);

            if (ste == null)
            {
                ste = new SingleEntry(singleEvent.Serie)
                {
                    Type = EntryType.NO,
                    Competitor = teamEntry.Competitor,
                    Round = singleEvent.FirstRound,
                    Class = singleEvent.GetBestFittingClass(teamEntry.Competitor)
                };
                // The new entry is added to its round's list and its navigation is updated, so
                // that a later lookup finds it instead of creating a duplicate.
                ste.Round.SingleEntries.Add(ste);
                ste.UpdateNavigation();

                changedEntities.Add(ste);
            }

            // The squad is set on existing entries too, so a changed team squad reaches entries
            // built earlier.
            changedEntities.AddIfNotExists(ste.SetSquad(teamEntry.Squad));

            // A MultiPoint link with zero points is created only when none of the entry's parents
            // already points to this team entry. An entry with no parents always gets a link.
            if (ste.Parents.All(p => p.MultiEntry != teamEntry))
            {
                var linkMulti = new MultiPoint(singleEvent.Serie)
                {
                    SingleEntry = ste,
                    MultiEntry = teamEntry,
                    Points = 0
                };
                linkMulti.UpdateNavigation();
                changedEntities.Add(linkMulti);
            }
            
            return changedEntities;
        }

        public static List<EntityBase> BuildKiLaSingleCompetitorEntriesIfNeeded(Event singleEvent, MultiEntry teamEntry)
        {
            var changedEntities = new List<EntityBase>();
            
            if (teamEntry == null || singleEvent == null || singleEvent.IsKiLaSingleCompetitorEvent == false)
                return changedEntities;

            foreach (var rm in teamEntry.RelayMembers)
            {
                changedEntities.AddRange(BuildKiLaSingleCompetitorEntryIfNeeded(singleEvent, rm.Competitor, teamEntry));
            }
            
            return changedEntities;
        }

        public static List<EntityBase> BuildKiLaSingleCompetitorEntriesIfNeeded(Competitor singleCompetitor, MultiEntry teamEntry)
        {
            var changedEntities = new List<EntityBase>();
            if (teamEntry == null || singleCompetitor == null || singleCompetitor.Type == CompetitorType.Team ||
                teamEntry.Round.Event.Type.isKilaTeamEvent() == false)
                return changedEntities;

            // Only subevents whose child is a KiLa single-competitor event are passed on.
            foreach (var subEvent in teamEntry.Round.Event.Children.Where(sev => sev.Child.IsKiLaSingleCompetitorEvent))
            {
                changedEntities.AddRange(BuildKiLaSingleCompetitorEntryIfNeeded(subEvent.Child, singleCompetitor, teamEntry));
            }
            
            return changedEntities;
        }

        public static List<EntityBase> BuildKiLaSingleCompetitorEntryIfNeeded(Event singleEvent, Competitor singleCompetitor, MultiEntry teamEntry)
        {
            var changedEntities = new List<EntityBase>();
            
            // Team competitors are excluded, so only individuals receive these entries.
            if (teamEntry == null || singleCompetitor == null || singleEvent == null || singleEvent.IsKiLaSingleCompetitorEvent == false
                || singleCompetitor.Type == CompetitorType.Team)
                return changedEntities;

            // Unlike the team lookup, this one requires SingleEntries to be non-null.
            var ste = singleEvent.FirstRound.SingleEntries.FirstOrDefault(se => se.Competitor == singleCompetitor);
            
            if (ste == null)
            {
                ste = new SingleEntry(singleEvent.Serie)
                {
                    Type = EntryType.NO,
                    Round = singleEvent.FirstRound,
                    Competitor = singleCompetitor,
                    Class = singleEvent.GetBestFittingClass(singleCompetitor)
                };
                ste.Round.SingleEntries.Add(ste);
                ste.UpdateNavigation();

                changedEntities.Add(ste);
            }
            changedEntities.AddIfNotExists(ste.SetSquad(teamEntry.Squad));

            return changedEntities;
        }

        public static List<EntityBase> BuildKiLaSingleCompetitorMultiEntriesIfNeeded(MultiEntry teamEntry)
        {
            var changedEntities = new List<EntityBase>();
            
            if (teamEntry == null || teamEntry.Round.Event.Type.isKilaTeamEvent() == false)
                return changedEntities;

            foreach (var rm in teamEntry.RelayMembers.Where(rm => rm.Competitor.Type == CompetitorType.Single))
            {
                changedEntities.AddRange(BuildKiLaSingleCompetitorMultiEntryIfNeeded(rm.Competitor, teamEntry));
            }
            
            return changedEntities;
        }

        public static List<EntityBase> BuildKiLaSingleCompetitorMultiEntryIfNeeded(Competitor singleCompetitor, MultiEntry teamEntry)
        {
            var changedEntities = new List<EntityBase>();
            
            if (teamEntry == null || singleCompetitor == null || singleCompetitor.Type != CompetitorType.Single 
                || teamEntry.Round.Event.Type.isKilaTeamEvent() == false)
                return changedEntities;

            var relatedMultiEvents = teamEntry.Round.Event.GetRelatedKiLaMultiEvents(singleCompetitor.Gender);
            // An existing multi entry counts only if its event is a KiLa multi event that is
            // related to the team event for the competitor's gender.
            var me = singleCompetitor.MultiEntries?.FirstOrDefault(m => m.Round.Event.IsKiLaMultiEvent && relatedMultiEvents.Contains(m.Round.Event));
                    
            if (me == null)
            {
                // The candidates are the events the competitor may enter as type NO, intersected
                // with the related events and limited to those with classes. The one whose first
                // class has the smallest Start, then the smallest End, is chosen. Example: Starts
                // 8 and 10 pick 8; two Starts of 8 are decided by the smaller End.
                var possibleEvents = singleCompetitor.GetPossibleEvents(EntryType.NO, false);
                var possEvents = possibleEvents.Intersect(relatedMultiEvents).ToList();
                
                var potSingle = possEvents.Where(ev => ev.Classes.Any())
                                              .OrderBy(ev => ev.Classes.First().Start)
                                              .ThenBy(ev => ev.Classes.First().End)
                                              .FirstOrDefault();
                if (potSingle != null)
                {
                    me = new MultiEntry(teamEntry.Serie)
                    {
                        Competitor = singleCompetitor,
                        Round = potSingle.FirstRound,
                        Class = potSingle.GetBestFittingClass(singleCompetitor)
                    };
                    me.UpdateNavigation();
                    
                    changedEntities.Add(me);
                    // Building the new multi entry's child links and entries can create further
                    // entities, and these are reported too.
                    changedEntities.AddRange(me.RebuildChildLinksAndEntries());
                }
                else
                    me = null;
            }

            // If no multi entry exists, or SetSquad reports no change, nothing is added. Otherwise
            // the entry and its changes are added without duplicating a newly created entry.
            var squadChanged = me?.SetSquad(teamEntry.Squad);
            if (squadChanged?.Any() == true)
            {
                changedEntities.AddIfNotExists(me);
                changedEntities.AddIfNotExists(squadChanged);
            }

            return changedEntities;
        }
        
        public static List<EntityBase> SetKiLaSingleCompetitorEntriesSquads(MultiEntry teamEntry, SquadStart squad)
        {
            var changedEntities = new List<EntityBase>();
            if (teamEntry == null || teamEntry.Round.Event.Type.isKilaTeamEvent() == false)
                return changedEntities;

            var kiLaMultis = new List<Event>();
            // KiLa multi entries are updated only when the team event allows them; otherwise the
            // list stays empty and the inner loop is skipped.
            if (teamEntry.Round.Event.KiLaMultiEventsAllowed)
                kiLaMultis = teamEntry.Round.Event.RelatedKiLaMultiEvents;

            foreach (var rm in teamEntry.RelayMembers.Where(rm => rm.Competitor.Type == CompetitorType.Single))
            {
                // Only the member's entries in KiLa single-competitor events that are children of
                // this team event are changed.
                foreach (var se in rm.Competitor.SingleEntries.Where(se =>
                    se.Round.Event.IsKiLaSingleCompetitorEvent && se.Round.Event.Parents.Any(sev => sev.Parent == teamEntry.Round.Event)))
                {
                    changedEntities.AddIfNotExists(se.SetSquad(squad));
                }
                
                if (kiLaMultis.Any())
                {
                    foreach (var me in rm.Competitor.MultiEntries.Where(me => me.Round.Event.IsKiLaMultiEvent && kiLaMultis.Contains(me.Round.Event)))
                    {
                        changedEntities.AddRange(me.SetSquad(squad));
                    }
                }
            }
            
            return changedEntities;
        }
    }
}
