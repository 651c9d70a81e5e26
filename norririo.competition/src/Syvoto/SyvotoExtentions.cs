/*
 * Imports events, entries, rounds, timeslots, age groups, clubs and competitors from Syvoto source
 * structures into a competition model, reusing objects it can match and creating the rest.
 * Matching tries the BradaTroIds collections first and then falls back on codes, start times or
 * short names; events, event classes, entries and competitors get the source id added so a
 * repeated import finds them directly. The event CopyToCompetition attaches age groups, then
 * rounds with their timeslots, then entries, because an entry takes its class from the event class
 * holding its age-group id and its round from the event's first round. Clubs copy their
 * competitors, so they must be imported before entries, which throw for an unknown competitor.
 * CreateMultiLinks runs on events already copied and links multi and team parents to their
 * children; two static flags shared by every call switch the merge heuristics on or off.
 */
using SyvotoStructure;
using SyvotoStructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.SyvotoHelpers;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using MoreLinq;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.Syvoto
{
    public static class SyvotoExtentions
    {
        /// <summary>
        /// Shared by all imports in the process. When true, CreateMultiLinks attaches existing
        /// multi-event children instead of building new ones, and AttachEntryToEvent reuses a
        /// competitor's single entry in the event's first round instead of adding a second, unless
        /// the competition allows duplicate entries.
        /// </summary>
        public static bool ImportMultiMerge = true;
        /// <summary>
        /// When true and no event carries the source id, CopyToCompetition tries to adopt an
        /// existing event with the same international short and matching classes before creating
        /// one.
        /// </summary>
        public static bool ImportSingleMerge = true;

        /// <summary>
        /// Parsed by name from the GoverningBody text in CopyToClub; Enum.TryParse also accepts
        /// numeric text, so "3" parses to SwA just as the name does.
        /// </summary>
        private enum BradaTro3ConstantTenants
        {
            /// <summary>
            /// Unknown, WORLD and any number outside this list all leave the competitor without a
            /// tenant.
            /// </summary>
            Unknown = 0,
            LANVITOR = 1,
            KNAU = 2,
            SwA = 3,
            OLV = 4,
            FLA = 5,
            WORLD = 6,
            SFIF = 7,
            SAZ = 8,
            FPA = 9,
            FFA = 10,
            RFEA = 11,
            CAS = 12,
            KBAB = 13,
            AAI = 14,
            DAF = 15,
            UKA = 16,
            ARAF = 17,
            SUL = 18,
            MASZ = 19,
            PZLA = 20,
            FIDAL = 21,
            NFIF = 22,
            AZS = 23,
        }

        /// <summary>
        /// Resolves the legacy id first, then looks for the stored table whose id prints as the
        /// same text, so legacy 66 matches a table whose id renders as "66". Returns null both for
        /// unmapped systems and when no stored table carries that id.
        /// </summary>
        public static Pointtable SyvotoPointtableToJson(this SyvotoPointssystem pt)
        {
            var legacyId = pt.SyvotoPointtableToLegacyId();
            if(legacyId == null) return null;
            return StaticJsonStore.JPointtables.Values.FirstOrDefault(v => v.id.ToString() == legacyId.ToString());
        }

        /// <summary>
        /// The numbers are ids of stored point tables, as JsonRazas and JsonNationalParapoints name them.
        /// Systems not listed here map to null.
        /// </summary>
        public static int? SyvotoPointtableToLegacyId(this SyvotoPointssystem pt)
        {
            switch(pt)
            {
                case SyvotoPointssystem.Para_Raza_Youth:
                    return 65;
                case SyvotoPointssystem.Para_Raza:
                    return 66;
                case SyvotoPointssystem.Para_Germany:
                    return 67;
            }
            return null;
        }

        /// <summary>
        /// Several source types collapse into one: Run_Qualification and Run_PreliminaryHeats both
        /// become Run_PreliminaryHeats, and Run_IntermediateHeats and Run_SemiFinal both become
        /// Run_IntermediateHeats. Any source type not listed falls through to Final.
        /// </summary>
        public static RoundType ToCompetitionRoundType(this SyvotoRoundType rt)
        {
            switch(rt)
            {
                case SyvotoRoundType.Tech_PreEndRound:
                    return RoundType.Tech_PreEndRound;
                case SyvotoRoundType.Tech_Qualification:
                    return RoundType.Tech_Qualification;
                case SyvotoRoundType.Run_Qualification:
                case SyvotoRoundType.Run_PreliminaryHeats:
                    return RoundType.Run_PreliminaryHeats;
                case SyvotoRoundType.Run_TimedHeats:
                    return RoundType.Run_TimedHeats;
                case SyvotoRoundType.Run_IntermediateHeats:
                case SyvotoRoundType.Run_SemiFinal:
                    return RoundType.Run_IntermediateHeats;
                case SyvotoRoundType.Run_ABFinal:
                    return RoundType.Run_ABFinal;
                default:
                    return RoundType.Final;
            }
        }

        /// <summary>
        /// Looks up the competition event carrying this source event's id and throws if none does,
        /// so events must be copied first. Only multi and team events are changed; any other type
        /// is returned untouched. Source children, when present, are linked as subevents; otherwise
        /// the event's multi-event definition decides its children. Afterwards each event class
        /// gets official flags and multi or team parameters.
        /// </summary>
        public static Event CreateMultiLinks(this SyvotoEvent ae, Competition comp, IEnumerable<SyvotoEvent> allEvents, ICollection<Event> eventsBeforeImport)
        {
            var parent = comp.Events.FirstOrDefault(e => e.BradaTroIds.Contains(ae.Id));

            if(parent == null) throw new Exception("Event not found, this shouldn't happen here!");
            if(parent.Type.isMultiEvent() || parent.Type.isTeamEvent())
            {
                if(ae.Children != null && ae.Children.Any())
                {

                    // Children with an Order come first in ascending order and those without
                    // follow; Index numbers the result from zero, and that index, not the source
                    // Order, becomes the subevent Order. Orders 2, null, 1 give links with Order 0
                    // for 1, Order 1 for 2 and Order 2 for the unordered child.
                    foreach(var aeChild in ae.Children.OrderBy(c => !c.Order.HasValue).ThenBy(c => c.Order).Index())
                    {
                        var childEvent = comp.Events.FirstOrDefault(e => e.BradaTroIds.Contains(aeChild.Value.ChildEventId));

                        // A child already linked to this parent is skipped, so a second run adds
                        // no second link.
                        if(!parent.Children.Any(c => c.Child == childEvent))
                        {
                            // A linked child counts as a duplicate when its Short matches ignoring
                            // case and it shares at least one class; a new child "100m" in class M
                            // beside a linked "100M" in classes M and W is merged into the linked
                            // one instead of getting its own subevent.
                            var existing = childEvent == null ? new List<Event>() : parent.Children.Select(c => c.Child).Where(c => c != null && string.Equals(c.Short, childEvent.Short, StringComparison.OrdinalIgnoreCase) && c.Classes.Intersect(childEvent.Classes).Any()).ToList();
                            if(existing.Any())
                            {
                                // eventsBeforeImport lets the merge tell events created by this
                                // import from events that existed before it.
                                MergeIntoExistingSubevents(childEvent, existing, allEvents.FirstOrDefault(a => a.Id == aeChild.Value.ChildEventId), eventsBeforeImport);
                            }
                            else
                            {
                                // The link's Order is the position in the sorted children; the
                                // parent's squads are then copied onto this single link.
                                var link = new Subevent(comp.Serie){Competition = comp, Child = childEvent, Parent = parent, Order = aeChild.Key};
                                link.UpdateNavigation();
                                link.SetUpMultiOrTeamDefaults();
                                parent.AddAllSquadsToSingleChild(link);
                            }
                        }
                    }
                }
                else if(!parent.IsCorrectMultiEvent())
                {
                    // Without source children the event is rebuilt only when it is not already a
                    // correct multi event and it either has no children yet or its definition
                    // child list is non-empty.
                    if(parent.Children.Count <= 0 || parent.GetMultiEventDefinitionChildList().Count != 0)
                    {
                        // With ImportMultiMerge on and suitable events available, existing
                        // competition events are attached as children; otherwise new children are
                        // built.
                        if(ImportMultiMerge && parent.IsAutoExistingAvailable()) parent.AttachExistingMultiEventChildren();
                        else parent.BuildMultiEventChildren();
                    }
                }

                // Official flags come from the stored evaluation classes, and only a class found
                // official is also checked against the stored evaluation events. The multi and
                // team checks are independent, so a type that is both gets both parameter sets.
                foreach(var evclass in parent.EventsClasses)
                {
                    StaticJsonStore.JEvaluationClasses.SetOfficial(evclass);
                    if(evclass.Official)
                    {
                        StaticJsonStore.JEvaluationEvents.SetOfficial(evclass);
                    }
                    if(parent.Type.isMultiEvent())
                    {
                        parent.SetMultiParameters(evclass);
                    }
                    if(parent.Type.isTeamEvent())
                    {
                        parent.SetTeamParameters(evclass);
                    }
                }

                StaticJsonStore.JEvaluationEvents.SetOfficial(parent);

                // Outside KiLa events, a technical child other than vertical jump whose
                // DefaultTries is zero or less gets three tries on its first round.
                if(!parent.IsKiLaEvent)
                {
                    foreach(var child in parent.Children)
                    {
                        if(child.Child.Type.isTechnicalEventWithoutVerticalJump() && child.Child.DefaultTries <= 0)
                        {
                            child.Child.FirstRound.Tries = 3;
                        }
                    }
                }

                if(parent.Type.isTeamEvent()) parent.SetDefaultTeamDefinitions();
            }

            
            return parent;
        }

        /// <summary>
        /// Moves the entries of a child event that duplicates linked subevents into those
        /// subevents. createdByImport is true when the duplicate was not in the snapshot taken
        /// before the import; then every single entry outside a heat group moves, otherwise only
        /// those carrying ids of this source child's entries, so entries added by hand to an older
        /// event stay. The duplicate itself is removed only when the import created it, exactly one
        /// target exists and nothing is left on it.
        /// </summary>
        private static void MergeIntoExistingSubevents(Event duplicate, List<Event> existing, SyvotoEvent aeChild, ICollection<Event> eventsBeforeImport)
        {
            var createdByImport = !eventsBeforeImport.Contains(duplicate);
            var bradaTroEntryIds = aeChild?.Entries?.Select(e => e.Id).ToList() ?? new List<string>();
            // ToList materialises the selection before any entry is moved or deleted in the loop.
            foreach(var se in duplicate.SingleEntries.Where(se => se.HeatGroup == null && (createdByImport || se.BradaTroIds.Any(bradaTroEntryIds.Contains))).ToList())
            {
                // Prefers a target that already offers the entry's class and falls back on the
                // first; existing is non-empty here because the only caller checks existing.Any()
                // first.
                var target = existing.FirstOrDefault(t => t.Classes.Contains(se.Class)) ?? existing.First();
                // If the competitor already has another single entry in the target's first round,
                // the source ids go to that entry and this one is deleted, so the competitor does
                // not end up with two entries there.
                var existingEntry = se.Competitor?.SingleEntries.FirstOrDefault(s => s != se && s.Round == target.FirstRound);
                if(existingEntry != null)
                {
                    foreach(var bradaTroId in se.BradaTroIds)
                    {
                        existingEntry.BradaTroIds.AddIfNotExists(bradaTroId);
                    }
                    se.DeleteNavigations();
                    
                }
                else
                {
                    // Otherwise the entry moves, and if the target does not offer its class, the
                    // class best fitting the competitor is taken.
                    se.Move(target);
                    if(!target.Classes.Contains(se.Class)) se.Class = target.GetBestFittingClass(se.Competitor);
                    se.UpdateNavigation();
                }
            }

            GlobalListener.Instance.NotifyGlobalLog("SyvotoEventCreateMultiLinks", $"Duplicate Subevent {duplicate} merged into existing {string.Join(", ", existing)}");
            
            // Runs after the entries have left: an import-created duplicate with no entries,
            // parents or children hands its ids to the single target and is deleted, so later
            // lookups by source id, such as those in AttachEntryToEvent, land on the target. With
            // two or more targets, or with entries left in heat groups, the duplicate stays.
            if(createdByImport && existing.Count == 1 && !duplicate.Entries.Any() && !duplicate.Parents.Any() && !duplicate.Children.Any())
            {
                //Just merge syvoto ids into that event
                foreach(var bradaTroId in duplicate.BradaTroIds)
                {
                    existing[0].BradaTroIds.AddIfNotExists(bradaTroId);
                }
                duplicate.DeleteNavigations();
            }
        }

        /// <summary>
        /// Finds or creates the competition event for a source event and brings it up to date.
        /// Lookup goes by source id, then, with ImportSingleMerge on, by a heuristic match; only
        /// then is a new event made from the stored event definition. The later steps keep their
        /// order: age groups before rounds and rounds before entries. allEvents is only used to
        /// find source parents of this event and may be null.
        /// </summary>
        public static Event CopyToCompetition(this SyvotoEvent ae, Competition comp, IEnumerable<SyvotoEvent> allEvents = null)
        {
            var target = comp.Events.FirstOrDefault(e => e.BradaTroIds.Contains(ae.Id));

            if(ImportSingleMerge && target == null)
            {
                try
                {
                    // Unmatched age-group shortcodes give null entries, which keep the containment
                    // test below from passing; age groups M and W with only class M in the
                    // competition give [M, null], no event contains null, and no merge happens.
                    var targetClasses = ae.Agegroups.Select(ep => comp.Classes.FirstOrDefault(cc => string.Equals(cc.Short, ep.Shortcode, StringComparison.InvariantCultureIgnoreCase))).ToList();
                    var existing = comp.Events.Where(e => string.Equals(e.InternationalShort, ae.Shortcode, StringComparison.OrdinalIgnoreCase)).ToList();
                    // When any candidate is an endurance event, every candidate already holding a
                    // source id is dropped, so such an event cannot be adopted a second time.
                    if(existing.Any(d => d.Type.isEndurance())) existing = existing.Where(e => !e.BradaTroIds.Any()).ToList();
                    // An event qualifies only when its classes include every target class; extra
                    // classes on the event are allowed.
                    var mergable = existing.Where(e => !targetClasses.Except(e.Classes).Any()).ToList();
                    // Source events that list this one as a child; null when allEvents was not
                    // given.
                    var parentIds = allEvents?.Where(p => p.Children != null && p.Children.Any(c => c.ChildEventId == ae.Id)).Select(p => p.Id).ToList();
                    if(parentIds != null && parentIds.Any())
                    {
                        var parentEvents = comp.Events.Where(e => parentIds.Any(id => e.BradaTroIds.Contains(id))).ToList();
                        // With known source parents, candidates already linked under one of those
                        // parents win; failing that, only candidates not linked under any team or
                        // multi parent remain, so a child of another combined event is not taken.
                        var matchingParent = mergable.Where(e => e.Parents != null && e.Parents.Any(p => parentEvents.Contains(p.Parent))).ToList();
                        mergable = matchingParent.Any() ? matchingParent : mergable.Where(e => e.Parents == null || !e.Parents.Any(p => p.Parent != null && p.Parent.Type.isTeamOrMultiEvent())).ToList();
                    }

                    // The candidate with the fewest classes wins: for target [M], candidates with
                    // classes {M} and {M, W} give the {M} event.
                    target = mergable.OrderBy(c => c.Classes.Count).FirstOrDefault();

                    if(target != null) GlobalListener.Instance.NotifyGlobalLog("SyvotoEventCopyToCompetition", $"Dynamically Resolved Event: {target}");
                }
                catch(Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog("SyvotoEventCopyToCompetition", $"Unable to Resolve AthEvent from BradaTro: {ex.ToString()}", GlobalLogLevel.Error);
                }
            }

            bool newevent = false;

            if(target == null)
            {
                target = new Event(comp.Serie);
                target.Competition = comp;
                target.BradaTroIds.AddIfNotExists(ae.Id);
                target.UpdateNavigation();

                // The stored event definition is matched by international short name ignoring
                // case; without one the new event keeps only its short code and an error is
                // logged.
                var eventInfo = StaticJsonStore.JEvents.Values.FirstOrDefault(j => string.Equals(j.ShortnameInternational, ae.Shortcode, StringComparison.OrdinalIgnoreCase));
                if(eventInfo != null) eventInfo.Copy(target);
                else
                {
                    target.Short = ae.Shortcode;
                    GlobalListener.Instance.NotifyGlobalLog("SyvotoEventToCompetitionCopy", $"Unable to find jEvent Definition for: {ae.Shortcode}", GlobalLogLevel.Error);
                }

                newevent = true;
            }

            // Repeated here for events found by the heuristic, which do not carry the id yet.
            target.BradaTroIds.AddIfNotExists(ae.Id);
            // Name and Official change only when the source gives them; otherwise the current
            // values stay.
            if(!string.IsNullOrWhiteSpace(ae.Longname)) target.Name = ae.Longname;

            if(ae.Official.HasValue) target.Official = ae.Official.Value;

            // Age groups must come before entries: AttachEntryToEvent finds an entry's class
            // through the event class carrying the age-group id.
            foreach(var agg in ae.Agegroups)
            {
                agg.AttachAgegroupToEvent(target);
            }

            if(newevent)
            {
                // These defaults are set only on freshly created events, so an adopted event keeps
                // its own settings.
                if(target.Type == EventType.MultiCup) target.SetMode = SetMode.PointsCombine;
                target.SetWindByEventClasses();
            }


            // Custom values overwrite the event defaults and are applied to each round again
            // below, because AttachRoundToEvent resets the tries of technical events to 3 or 6.
            if(ae.Custom_CourseLength.HasValue) target.CourseLength = (double)ae.Custom_CourseLength.Value;
            if(ae.Custom_Attempts.HasValue) target.DefaultTries = ae.Custom_Attempts.Value;
            if(ae.Counted_Attempts.HasValue) target.DefaultCountedTries = ae.Counted_Attempts.Value;


            if(ae.Rounds.Any())
            {
                foreach(var rd in ae.Rounds)
                {
                    var newRounds = rd.AttachRoundToEvent(target, ae);
                    // Set after the round is attached, so custom attempts win over the 3 or 6 that
                    // AttachRoundToEvent sets.
                    if(ae.Custom_Attempts.HasValue) newRounds.Tries = ae.Custom_Attempts.Value;
                    if(ae.Counted_Attempts.HasValue) newRounds.CountedTries = ae.Counted_Attempts.Value;
                }
                // If the last round falls on a later day than the ceremony, the ceremony moves to
                // that day, one hour after the round starts: a last round at 18:30 on the
                // following day gives a ceremony at 19:30 that day. On the same day or earlier
                // nothing changes.
                var lastRound = target.LastRound;
                if(lastRound.Date.Date > target.CeremonyDate.Date)
                {
                    target.CeremonyDate = lastRound.Date.Date;
                    target.CeremonyTime = lastRound.Time + TimeSpan.FromHours(1);
                }
            }
            else if(target.Rounds.Count == 0)
            {
                target.CreateDefaultRound();
            }

            // Lanes are defaulted only when fewer than one is set.
            if(target.AvailableLanes < 1) target.SetDefaultLanes();
            target.SetIntermediateDefininitions();

            target.SetCallroomTime();

            // The competition's type list grows with the event: single events add endurance or
            // stadium, team events add team, Multi (not MultiCup) adds multievent, and KiLa team
            // events add kids athletics.
            if(target.Type.isSingleEvent())
            {
                if(target.Type.isEndurance()) target.Competition.Types.AddIfNotExists(CompetitionType.Endurance_Competition);
                else target.Competition.Types.AddIfNotExists(CompetitionType.Stadium_Competition);
            }
            if(target.Type.isTeamEvent())
            {
                target.Competition.Types.AddIfNotExists(CompetitionType.Team_Competition);
                if(newevent)
                {
                    // Team parameters of a new event come from its first event class, which is
                    // null when it has none.
                    target.SetTeamParameters(target.EventsClasses.FirstOrDefault());
                    target.SetDefaultTeamDefinitions();
                }
            }
            if(target.Type == EventType.Multi)
            {
                target.Competition.Types.AddIfNotExists(CompetitionType.Multievent_Competition);
            }
            if(target.Type.isTeamOrMultiEvent())
            {
                // A points table is set only when the source names a mapped system and a stored
                // table with that id exists; otherwise the current table stays.
                if(ae.Pointssystem.HasValue)
                {
                    var pt = ae.Pointssystem.Value.SyvotoPointtableToJson();
                    if(pt != null) target.PointsTable = pt;
                }
            }

            if(target.Type.isKilaTeamEvent())
            {
                target.Competition.Types.AddIfNotExists(CompetitionType.Kids_Athletic_Competition);
            }

            // Entries come last, once classes and rounds exist; an entry whose competitor was not
            // copied throws and stops the rest of the list.
            foreach(var entry in ae.Entries)
            {
                entry.AttachEntryToEvent(target);
            }

            return target;
        }

        /// <summary>
        /// Creates, updates or deletes the competition entry for one source entry; the competitor
        /// must already carry the source competitor id or this throws. The entry is searched by the
        /// stored external id, then by source id, then as the competitor's entry in the same class
        /// and first round. The class comes from the event class holding the source age-group id
        /// and is null when none does. A deleted source entry returns null after removing the
        /// match; otherwise the entry is filled and returned.
        /// </summary>
        public static Entry AttachEntryToEvent(this SyvotoEntry ae, Event ev)
        {
            var comp = ev.Competition;
            var compitor = comp.Competitors.FirstOrDefault(c => c.BradaTroIds.Contains(ae.CompetitorId));
            if(compitor == null) throw new Exception("Competitor not found, serious trouble!!!");
            Entry ent = null;
            if(ae.Id != null) ent = ev.Entries.FirstOrDefault(e => e.ExternalID_NorteNo == ae.Id);
            if(ae.Id != null) ent = ent ?? ev.Entries.FirstOrDefault(e => e.BradaTroIds.Contains(ae.Id));
            var targetClass = ev.EventsClasses.FirstOrDefault(ec => ec.BradaTroIds.Contains(ae.AgegroupId))?.Class;
            // This fallback needs a resolved class; without one, a new entry may be made below.
            if(ent == null && targetClass != null) ent = compitor.Entries.FirstOrDefault(ce => ce.Class == targetClass && ce.Round == ev.FirstRound);

            // A single entry already in a heat group is kept even when deleted at the source, and
            // an entry no longer in its competitor's lists is left alone.
            if(ae.Deleted == true)
            {
                if(ent != null)
                {
                    if(ent as SingleEntry != null)
                    {
                        var single = ent as SingleEntry;
                        if(single.HeatGroup == null && single.Competitor.SingleEntries.Contains(single)) single.DeleteNavigations();
                    }
                    else
                    {
                        var multi = ent as MultiEntry;
                        if(multi != null && multi.Competitor.MultiEntries.Contains(multi)) multi.DeleteNavigations();
                    }
                }

                return null;
            }

            if(ent == null)
            {
                // When no entry was found, a team competitor gets a new multi entry, and its
                // number counts the club's other team entries in this first round plus one: with
                // two already present the new team is number 3, and a team named exactly like the
                // club, after trimming, becomes that name plus " 3". The first team keeps its
                // plain name.
                if(compitor.Type == CompetitorType.Team)
                {
                    MultiEntry multi = new MultiEntry(ev.Serie);

                    ent = multi;
                    ent.BradaTroIds.AddIfNotExists(ae.Id);
                    ent.Competitor = compitor;
                    ent.UpdateNavigation();

                    var teamCount = compitor.Club.Competitors.Where(c => c.Type == CompetitorType.Team).SelectMany(c => c.MultiEntries).Count(e => e != ent && e.Round == ev.FirstRound) + 1;

                    compitor.TeamNumber = teamCount;

                    if(teamCount > 1 && compitor.Lastname.Trim() == compitor.Club.Name.Trim())
                    {
                        compitor.Lastname = compitor.Lastname + " " + teamCount.ToString();
                    }

                    ent.isTeamEntry = true;
                }
                else if(ev.Type == EventType.Multi)
                {
                    ent = ev.Serie.MultiEntries.FirstOrDefault(en => en.BradaTroIds.Contains(ae.Id));
                    if(ent == null)
                    {
                        ent = new MultiEntry(ev.Serie);

                        ent.BradaTroIds.AddIfNotExists(ae.Id);
                        ent.Competitor = compitor;
                        ent.UpdateNavigation();
                    }
                }
                else
                {
                    // Single entries are looked up across the serie by source id; then, with
                    // ImportMultiMerge on and duplicates not allowed, the competitor's existing
                    // entry in this first round is reused and tagged with the id.
                    ent = ev.Serie.SingleEntries.FirstOrDefault(en => en.BradaTroIds.Contains(ae.Id));
                    if(ImportMultiMerge && ent == null && compitor != null && !compitor.Competition.AllowDuplicateEntries)
                    {
                        ent = compitor.SingleEntries.FirstOrDefault(s => s.Round == ev.FirstRound);
                        if(ent != null)
                        {
                            ent.BradaTroIds.AddIfNotExists(ae.Id);
                            ent.UpdateNavigation();
                        }
                    }
                    if(ent == null)
                    {
                        ent = new SingleEntry(ev.Serie);

                        ent.BradaTroIds.AddIfNotExists(ae.Id);
                        ent.Competitor = compitor;
                        ent.UpdateNavigation();

                        // Relays are numbered like teams: the club's relay entries in this first
                        // round other than this one, plus one.
                        if(compitor.Type == CompetitorType.Relay)
                        {
                            var relayCount = compitor.Club.Competitors.Where(c => c.Type == CompetitorType.Relay).SelectMany(c => c.SingleEntries).Count(e => e != ent && e.Round == ev.FirstRound) + 1;

                            compitor.RelayNumber = relayCount;

                            if(relayCount > 1 && compitor.Lastname.Trim() == compitor.Club.Name.Trim())
                            {
                                compitor.Lastname = compitor.Lastname + " " + relayCount.ToString();
                            }

                        }
                    }
                }
            }

            // From here found and new entries are handled alike: the fee type is always
            // Onlinediscount, the round is always the event's first round, and the class is set
            // even when it is null.
            ent.BradaTroIds.AddIfNotExists(ae.Id);
            ent.ExternalID_NorteNo = ae.Id;
            ent.Fee = FeeType.Onlinediscount;
            ent.Round = ev.FirstRound;
            ent.Class = targetClass;

            if(ae.WithoutEvaluation.GetValueOrDefault()) ent.Type = EntryType.WE;

            ent.UpdateNavigation();

            // The first given value wins, in the order time, distance, points, and times become
            // milliseconds, so 10.52 s gives 10520. Season and personal best below follow the same
            // order and conversion.
            if(ae.EntryValue_Time != null) ent.EntryValue = ae.EntryValue_Time.Value.TotalMilliseconds;
            else if(ae.EntryValue_Distance != null) ent.EntryValue = (double)ae.EntryValue_Distance.Value;
            else if(ae.EntryValue_Points != null) ent.EntryValue = (double)ae.EntryValue_Points.Value;


            if(ae.SeasonBest_Time != null) ent.Seasonbest = ae.SeasonBest_Time.Value.TotalMilliseconds;
            else if(ae.SeasonBest_Distance != null) ent.Seasonbest = (double)ae.SeasonBest_Distance.Value;
            else if(ae.SeasonBest_Points != null) ent.Seasonbest = (double)ae.SeasonBest_Points.Value;

            if(ae.PersonalBest_Time != null) ent.Personalbest = ae.PersonalBest_Time.Value.TotalMilliseconds;
            else if(ae.PersonalBest_Distance != null) ent.Personalbest = (double)ae.PersonalBest_Distance.Value;
            else if(ae.PersonalBest_Points != null) ent.Personalbest = (double)ae.PersonalBest_Points.Value;

            // Hand timing is only ever switched on here, never off; location, moment and
            // environment change only when given.
            if(ae.EntryValue_Handtime == true) ent.EntryValueIsManual = true;

            if(!string.IsNullOrWhiteSpace(ae.EntryValue_Location)) ent.EntryValueLocation = ae.EntryValue_Location;

            if(ae.EntryValue_DateTime != null) ent.EntryValueMoment = ae.EntryValue_DateTime;

            if(ae.EntryValue_Environment != null) ent.EntryValueEnvironment = ae.EntryValue_Environment.Value.ToCompetitionEnvironment();

            // The paid amount is taken from getFee only when the entry is paid; an unpaid flag
            // leaves the previous amount as it was.
            if(ae.EntryFee_Payed != null) 
            {
                ent.FeePayed = ae.EntryFee_Payed.Value;
                if(ent.FeePayed)
                {
                    ent.AmountFeePayed = ent.getFee();
                }
            }

            // A missing status resets to None; a value outside the four listed leaves the previous
            // status.
            if(ae.WaitinglistStatus != null)
            {
                switch(ae.WaitinglistStatus)
                {
                    case SyvotoEntryWaitinglistStatus.Waitinglist:
                        ent.WaitinglistStatus = EntryWaitinglistStatus.Waitinglist;
                        break;
                    case SyvotoEntryWaitinglistStatus.Declined:
                        ent.WaitinglistStatus = EntryWaitinglistStatus.Declined;
                        break;
                    case SyvotoEntryWaitinglistStatus.Approved:
                        ent.WaitinglistStatus = EntryWaitinglistStatus.Approved;
                        break;
                    case SyvotoEntryWaitinglistStatus.None:
                        ent.WaitinglistStatus = EntryWaitinglistStatus.None;
                        break;
                }
            }
            else ent.WaitinglistStatus = EntryWaitinglistStatus.None;

            // The comment is copied even when null, replacing any earlier info.
            ent.Info = ae.Comment;

            ent.UpdateNavigation();


            // Relay and team members are rebuilt only when the source sends sub-performances:
            // members whose competitor carries source ids are removed, and members without any
            // source id stay.
            if(ev.IsRelayEvent || ev.Type.isTeamEvent())
            {
                var newMembers = new List<EntityBase>();

                if(ae.SubPerformances != null)
                {
                    foreach(var rm in ent.RelayMembers.Where(rm => rm.Competitor.BradaTroIds.Any()))
                    {
                        ent.RemoveRelayMember(rm);
                    }

                    foreach(var syvotoSubPerformance in ae.SubPerformances)
                    {
                        var refCompitor = ev.Competition.Competitors.FirstOrDefault(c => c.BradaTroIds.Contains(syvotoSubPerformance.ChildCompetitorId));

                        if(refCompitor != null)
                        {
                            // A missing Order becomes -1, and the last argument is true only when
                            // IsParticipating is false; null counts as participating. An unknown
                            // member competitor throws after earlier members were already added.
                            ent.AddRelayMember(refCompitor, ref newMembers, syvotoSubPerformance.Order.GetValueOrDefault(-1), (!syvotoSubPerformance.IsParticipating).GetValueOrDefault());
                        }
                        else
                        {
                            throw new Exception("Unable to find Relay member!");
                        }
                    }
                }
            }

            if(ent as SingleEntry != null)
            {
                var single = ent as SingleEntry;

                // Execution info and wildcard apply only to single entries and only for values
                // above zero; zero or less leaves them unchanged.
                if(ae.ExecutionInfo.HasValue && ae.ExecutionInfo.Value > 0)
                {
                    single.ExecutionInfo = ae.ExecutionInfo.Value;
                }
                if(ae.Wildcard.HasValue && ae.Wildcard.Value > 0) single.Wildcard = true;

                // With a timeslot id given, the entry points at the first-round timeslot carrying
                // it, or at none if no timeslot matches.
                if(!string.IsNullOrWhiteSpace(ae.TimeslotId))
                {
                    single.Timeslot = ev.FirstRound.Timeslots.FirstOrDefault(f => f.BradaTroIds.Contains(ae.TimeslotId));
                    single.UpdateNavigation();
                }
            }


            // A round only moves forward to RoundSet, never back from a later state.
            if(ent.Round != null && ent.Round.State < RoundState.RoundSet) ent.Round.State = RoundState.RoundSet;


            return ent;
        }


        /// <summary>
        /// Finds or creates the competition round for a source round. Lookup goes by source id,
        /// then by identical start date and time; if both fail while the event and the source event
        /// each have exactly one round and that round has no source id yet, the lone round is
        /// adopted and tagged. Type, localised name, start and timeslots are then overwritten, and
        /// tries are reset for technical events.
        /// </summary>
        public static Round AttachRoundToEvent(this SyvotoRound ar, Event ev, SyvotoEvent ae)
        {
            var target = ev.Rounds.FirstOrDefault(r => r.BradaTroIds.Contains(ar.Id));

            if(target == null)
            {
                // A round found by start time does not get the source id added, so the next import
                // finds it by time again.
                if(ar.Start.HasValue) target = ev.Rounds.FirstOrDefault(r => r.Time == ar.Start.Value.TimeOfDay && r.Date.Date == ar.Start.Value.Date);
            }
            if(target == null && ev.Rounds?.Count == 1 && ae.Rounds?.Count == 1 && !ev.Rounds.FirstOrDefault().BradaTroIds.Any())
            {
                target = ev.Rounds.FirstOrDefault();
                target.BradaTroIds.AddIfNotExists(ar.Id);
            }

            if(target == null)
            {
                target = new Round(ev.Serie);

                target.BradaTroIds.AddIfNotExists(ar.Id);

                target.Event = ev;
                target.UpdateNavigation();
            }

            target.Type = ar.RoundType.ToCompetitionRoundType();

            // The name is read from the UI resource key RoundType_ plus the type name, e.g.
            // RoundType_Final.
            target.Name = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>($"norririo.resources:ui:RoundType_{target.Type.ToString()}");

            if(ar.Start.HasValue)
            {
                target.Date = ar.Start.Value.Date;
                target.Time = ar.Start.Value.TimeOfDay;
            }


            foreach(var ts in ar.Timeslots)
            {
                ts.AttachTimeslotToRound(target);
            }


            // Technical events get 3 tries for vertical jump and 6 otherwise on every call,
            // replacing earlier values; CopyToCompetition applies custom attempts afterwards.
            if(ev.Type.isTechnicalEvent())
            {
                if(ev.Type == EventType.VerticalJump) target.Tries = 3;
                else target.Tries = 6;
            }


            return target;
        }

        /// <summary>
        /// Finds or creates a timeslot of the round, by source id first and then by start time of
        /// day alone; a timeslot found by time keeps its ids unchanged.
        /// </summary>
        public static Timeslot AttachTimeslotToRound(this SyvotoTimeslot ats, Round rd)
        {
            var target = rd.Timeslots.FirstOrDefault(t => t.BradaTroIds.Contains(ats.Id));
            if(target == null)
            {
                if(ats.Start.HasValue) target = rd.Timeslots.FirstOrDefault(t => t.Time == ats.Start.Value.TimeOfDay);
            }
            if(target == null)
            {
                target = new Timeslot(rd.Serie);
                target.BradaTroIds.AddIfNotExists(ats.Id);
                target.Round = rd;
                target.UpdateNavigation();
            }
            // The source name always replaces the current one, so the check below only matters
            // when the source name is blank; then the start time gives the name, so 9:05 becomes
            // "09:05".
            target.Name = ats.Name;

            if(ats.Start.HasValue) target.Time = ats.Start.Value.TimeOfDay;
            if(string.IsNullOrWhiteSpace(ats.Name) && string.IsNullOrWhiteSpace(target.Name))
            {
                if(ats.Start.HasValue) target.Name = ats.Start.Value.TimeOfDay.ToString(@"hh\:mm");
            }

            return target;
        }

        /// <summary>
        /// Links a source age group to the event through an event class, creating class and event
        /// class when needed. The event class is searched by source id, then by class. A Normal, an
        /// Onlinediscount and an Increased fee are each made to exist, starting at 0.
        /// </summary>
        public static EventsClasses AttachAgegroupToEvent(this SyvotoAgegroup ac, Event ev)
        {
            EventsClasses evcl = null;

            if(ac.Id != null) evcl = ev.EventsClasses.FirstOrDefault(ec => ec.BradaTroIds.Contains(ac.Id));

            var cls = ac.AttachClassToCompetition(ev.Competition);

            if(evcl == null) evcl = ev.EventsClasses.FirstOrDefault(ec => ec.Class == cls);

            if(evcl == null)
            {
                evcl = new EventsClasses(ev.Serie);
                evcl.Event = ev;
                evcl.Class = cls;
                evcl.Competition = ev.Competition;
                evcl.UpdateNavigation();
            }

            evcl.BradaTroIds.AddIfNotExists(ac.Id);

            // Stored event-class settings are matched by exact class and event short codes and
            // applied before height and weight, so source values given for those override them.
            var jev = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(j => j.ClassCode == evcl.Class.Short && j.EventCode == evcl.Event.Short);

            if(jev != null) jev.SetNORRIRIOEventClassSettings(evcl);

            if(ac.Height.HasValue) evcl.Height = (decimal)ac.Height.Value;

            if(ac.Weight.HasValue) evcl.Weight = (decimal)ac.Weight.Value;

            var price = evcl.Fees.FirstOrDefault(f => f.Type == FeeType.Normal);
            if(price == null)
            {
                price = new Fee{Type = FeeType.Normal, Value = 0, EventClass = evcl, Serie = ev.Serie};
                price.UpdateNavigation();
            }
            // Source fees are in hundredths: 1250 gives 12.5. A missing source fee keeps the
            // current value; the same holds for the two fees below.
            if(ac.EntryFee.HasValue) price.Value = ac.EntryFee.Value / 100d;

            var priceOnline = evcl.Fees.FirstOrDefault(f => f.Type == FeeType.Onlinediscount);
            if(priceOnline == null)
            {
                priceOnline = new Fee{Type = FeeType.Onlinediscount, Value = 0, EventClass = evcl, Serie = ev.Serie};
                priceOnline.UpdateNavigation();
            }
            if(ac.EntryFee_Online.HasValue) priceOnline.Value = ac.EntryFee_Online.Value / 100d;

            var priceInc = evcl.Fees.FirstOrDefault(f => f.Type == FeeType.Increased);
            if(priceInc == null)
            {
                priceInc = new Fee{Type = FeeType.Increased, Value = 0, EventClass = evcl, Serie = ev.Serie};
                priceInc.UpdateNavigation();
            }
            if(ac.EntryFee_Increased.HasValue) priceInc.Value = ac.EntryFee_Increased.Value / 100d;

            return evcl;
        }

        /// <summary>
        /// Matches the class by exact, case-sensitive short code, unlike the case-insensitive
        /// lookup in CopyToCompetition. A new class copies the stored global class with that short
        /// name, or takes only the code when none exists. Age range, gender and para classification
        /// are overwritten on every call.
        /// </summary>
        public static Class AttachClassToCompetition(this SyvotoAgegroup ac, Competition comp)
        {
            Class cls = comp.Classes.FirstOrDefault(c => c.Short == ac.Shortcode);

            if(cls == null)
            {
                cls = new Class(comp.Serie);
                cls.Competition = comp;
                cls.UpdateNavigation();

                var classInfo = StaticJsonStore.JGlobalClasses.Values.FirstOrDefault(jc => jc.Shortname == ac.Shortcode);

                if(classInfo != null) classInfo.Copy(cls);
                else
                {
                    cls.Short = ac.Shortcode;
                }
            }
            //Overwrite Longname (within SeriesClasses!)
            cls.Name = ac.Longname;
            cls.Start = ac.FromAge;
            cls.End = ac.ToAge;
            cls.Gender = ac.Gender.ToGender();
            cls.ParaClassification = ac.ParaClassification;

            return cls;
        }

        /// <summary>
        /// Finds or creates the club by source id, then by the GER id and then the NED id compared
        /// with Code; a new club records the source id and takes the first non-blank of those two
        /// as BaseId. A club found by code does not get the source id. Name, code and nation are
        /// overwritten each time, and the club's competitors are copied into it at the end.
        /// </summary>
        public static Club CopyToCompetition(this SyvotoClub ac, Competition comp)
        {
            Club club = null;

            if(ac.Id != null) club = comp.Clubs.FirstOrDefault(c => c.BradaTroIds.Contains(ac.Id));
            if(club == null && !string.IsNullOrWhiteSpace(ac._GER_Id)) club = comp.Clubs.FirstOrDefault(c => c.Code == ac._GER_Id);
            if(club == null && !string.IsNullOrWhiteSpace(ac._NED_Id)) club = comp.Clubs.FirstOrDefault(c => c.Code == ac._NED_Id);
            if(club == null)
            {
                club = new Club(comp.Serie);
                club.Competition = comp;
                club.Type = ac.Type.ToClubType();
                club.BradaTroIds.AddIfNotExists(ac.Id);
                if(!string.IsNullOrWhiteSpace(ac._GER_Id)) club.BaseId = ac._GER_Id;
                else if(!string.IsNullOrWhiteSpace(ac._NED_Id)) club.BaseId = ac._NED_Id;
                club.UpdateNavigation();
            }

            if(ac._GER_Guid.HasValue) club.GuidCode = new Guid?(ac._GER_Guid.Value);

            club.Name = ac.Name;

            if(!string.IsNullOrWhiteSpace(ac._GER_Id)) club.Code = ac._GER_Id;
            else if(!string.IsNullOrWhiteSpace(ac._NED_Id)) club.Code = ac._NED_Id;

            club.Nation = ac.Nation;

            // Regional data is filled first so that the non-blank address parts below take
            // priority over it.
            Helper.ClubHelper.SetClubRegionalDataSoft(club);

            //Override by address!
            if(ac.Address != null)
            {
                if(!string.IsNullOrWhiteSpace(ac.Address.Region)) club.Region = ac.Address.Region;
                if(!string.IsNullOrWhiteSpace(ac.Address.District)) club.District = ac.Address.District;
                if(!string.IsNullOrWhiteSpace(ac.Address.Area)) club.Area = ac.Address.Area;
                if(!string.IsNullOrWhiteSpace(ac.Address.Town)) club.Town = ac.Address.Town;
                if(!string.IsNullOrWhiteSpace(ac.Address.Zip)) club.Zip = ac.Address.Zip;
                if(!string.IsNullOrWhiteSpace(ac.Address.Street)) club.Street = ac.Address.Street;
            }

            foreach(var cc in ac.Competitors)
            {
                cc.CopyToClub(club);
            }


            return club;
        }

        /// <summary>
        /// Finds or creates a competitor within this club only, trying in turn the source id, the
        /// Dradetra guid, the GER guid, the GER id and the NED id as Code, and the NED id as
        /// external id; a competitor in another club is not found, and a new one is made. Names and
        /// most identity fields are then overwritten from the source, blank values included.
        /// </summary>
        public static Competitor CopyToClub(this SyvotoCompetitor ac, Club club)
        {
            Competitor comp = null;
            if(ac.Id != null) comp = club.Competitors.FirstOrDefault(c => c.BradaTroIds.Contains(ac.Id));
            if(comp == null) if(ac._Dradetra_Guid.HasValue) comp = club.Competitors.FirstOrDefault(c => c.DradetraGuid == ac._Dradetra_Guid);
            if(comp == null) if(ac._GER_Guid.HasValue) comp = club.Competitors.FirstOrDefault(c => c.GuidCode == ac._GER_Guid);
            if(comp == null && !string.IsNullOrWhiteSpace(ac._GER_Id)) comp = club.Competitors.FirstOrDefault(c => c.Code == ac._GER_Id);
            if(comp == null && !string.IsNullOrWhiteSpace(ac._NED_Id)) comp = club.Competitors.FirstOrDefault(c => c.Code == ac._NED_Id);
            if(comp == null && !string.IsNullOrWhiteSpace(ac._NED_Id)) comp = club.Competitors.FirstOrDefault(c => c.NEDExternalId == ac._NED_Id);

            if(comp == null)
            {
                comp = new Competitor(club.Serie);
                comp.Type = ac.Type.ToCompetitorType();
                comp.Competition = club.Competition;
                comp.Club = club;

                if(ac._GER_Guid.HasValue)
                {
                    comp.GuidCode = ac._GER_Guid;
                }

                comp.UpdateNavigation();
            }
            // The tenant changes only when GoverningBody parses; null or unparseable text keeps
            // the current tenant. SwA and OLV map to differently named identifiers, and Unknown,
            // WORLD and undefined numbers clear the tenant.
            if(Enum.TryParse(ac.GoverningBody, out BradaTro3ConstantTenants tenant))
            {
                switch(tenant)
                {
                    case BradaTro3ConstantTenants.Unknown:
                        comp.Tenant = null;
                        break;
                    case BradaTro3ConstantTenants.LANVITOR:
                        comp.Tenant = TenantIdentifier.LANVITOR;
                        break;
                    case BradaTro3ConstantTenants.KNAU:
                        comp.Tenant = TenantIdentifier.KNAU;
                        break;
                    case BradaTro3ConstantTenants.SwA:
                        comp.Tenant = TenantIdentifier.GARNEMEX;
                        break;
                    case BradaTro3ConstantTenants.OLV:
                        comp.Tenant = TenantIdentifier.OELV;
                        break;
                    case BradaTro3ConstantTenants.FLA:
                        comp.Tenant = TenantIdentifier.FLA;
                        break;
                    case BradaTro3ConstantTenants.WORLD:
                        comp.Tenant = null;
                        break;
                    case BradaTro3ConstantTenants.SFIF:
                        comp.Tenant = TenantIdentifier.SFIF;
                        break;
                    case BradaTro3ConstantTenants.SAZ:
                        comp.Tenant = TenantIdentifier.SAZ;
                        break;
                    case BradaTro3ConstantTenants.FPA:
                        comp.Tenant = TenantIdentifier.FPA;
                        break;
                    case BradaTro3ConstantTenants.FFA:
                        comp.Tenant = TenantIdentifier.FFA;
                        break;
                    case BradaTro3ConstantTenants.RFEA:
                        comp.Tenant = TenantIdentifier.RFEA;
                        break;
                    case BradaTro3ConstantTenants.CAS:
                        comp.Tenant = TenantIdentifier.CAS;
                        break;
                    case BradaTro3ConstantTenants.KBAB:
                        comp.Tenant = TenantIdentifier.KBAB;
                        break;
                    case BradaTro3ConstantTenants.AAI:
                        comp.Tenant = TenantIdentifier.AAI;
                        break;
                    case BradaTro3ConstantTenants.DAF:
                        comp.Tenant = TenantIdentifier.DAF;
                        break;
                    case BradaTro3ConstantTenants.UKA:
                        comp.Tenant = TenantIdentifier.UKA;
                        break;
                    case BradaTro3ConstantTenants.ARAF:
                        comp.Tenant = TenantIdentifier.ARAF;
                        break;
                    case BradaTro3ConstantTenants.SUL:
                        comp.Tenant = TenantIdentifier.SUL;
                        break;
                    case BradaTro3ConstantTenants.MASZ:
                        comp.Tenant = TenantIdentifier.MASZ;
                        break;
                    case BradaTro3ConstantTenants.PZLA:
                        comp.Tenant = TenantIdentifier.PZLA;
                        break;
                    case BradaTro3ConstantTenants.FIDAL:
                        comp.Tenant = TenantIdentifier.FIDAL;
                        break;
                    case BradaTro3ConstantTenants.NFIF:
                        comp.Tenant = TenantIdentifier.NFIF;
                        break;
                    case BradaTro3ConstantTenants.AZS:
                        comp.Tenant = TenantIdentifier.AZS;
                        break;
                    default:
                        comp.Tenant = null;
                        break;
                }
            }

            comp.BradaTroIds.AddIfNotExists(ac.Id);

            if(ac._Dradetra_Guid.HasValue) comp.DradetraGuid = ac._Dradetra_Guid;

            // Code prefers the GER id, then the NED, LUX and SUI ids. A GER id longer than seven
            // characters keeps only its digits without leading zeros, so "AB-0012345" becomes
            // "12345"; seven characters or fewer are kept as given.
            if(!string.IsNullOrWhiteSpace(ac._GER_Id))
            {
                comp.Code = ac._GER_Id;
                if(ac._GER_Id.Length > 7)
                {
                    var clean = Regex.Replace(ac._GER_Id, "[^0-9]", "");
                    comp.Code = clean.TrimStart('0');
                }
            }
            else if(!string.IsNullOrWhiteSpace(ac._NED_Id))
            {
                comp.Code = ac._NED_Id;
                comp.NEDExternalId = ac._NED_Id;
            }
            else if(!string.IsNullOrWhiteSpace(ac._LUX_Id)) comp.Code = ac._LUX_Id;
            else if(!string.IsNullOrWhiteSpace(ac._SUI_Id)) comp.Code = ac._SUI_Id;

            comp.Firstname = ac.Firstname;
            comp.Lastname = ac.Name;
            comp.Infix = ac.Infix;
            comp.Postfix = ac.Postfix;
            comp.Prefix = ac.Prefix;
            comp.WorldAthleticsId = ac._WA_Id;
            comp.SecondaryFirstname = ac.SecondaryFirstname;
            comp.SecondaryLastname = ac.Name;
            comp.Transpondercode = ac.Transponder;
            comp.ParaClassification = ac.ParaClassification;

            comp.Nation = ac.Nation;

            // Birth year, month and date change only when given.
            if(ac.YoB.HasValue) comp.Yob = ac.YoB.Value;
            if(ac.MoB.HasValue) comp.Mob = ac.MoB.Value;
            if(ac.DoB.HasValue) comp.Dob = ac.DoB.Value;

            comp.Gender = ac.Gender.ToGender();

            // A null source bib keeps the current bib, and a bib still null becomes an empty
            // string, so Bib is not left null.
            if(ac.Bib != null) comp.Bib = ac.Bib;

            if(comp.Bib == null) comp.Bib = "";

            return comp;
        }
    }
}
