/*
 * Turns one LADV individual registration into an entry of the competition. It resolves the event
 * and athlete IDREFs against the parent registration, maps both to competition objects and, if
 * given, moves the competitor to the referenced club. It then creates or reuses a multi-event
 * entry with linked child single entries, a relay team membership (returning null) or a single
 * entry. Finally it copies the entry performance, personal and season bests, comments, the late
 * fee and the not-ranked type. The parent registration is required; without it nothing is mapped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Ladv
{
    public partial class individual : LadvObject
    {
        /// <summary>
        /// Static, so one value is shared by every individual. It is passed to InitializeTeamEntry
        /// only when a new team entry is created.
        /// </summary>
        public static int generateRelaysInTeamEvents = 0;

        public override EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            // Passes no parent registration, so this overload always returns null.
            return getEntity(comp, eb, setStatus, null);
        }


        public EntityBase getEntity(Competition comp, EntityBase eb, resources.Helper.setStatusDelegate setStatus, registration parentRegistration)
        {
            Entry entry = null;
            List<EntityBase> ebList = new List<EntityBase>();


            // Every IDREF below is resolved through the parent registration, so nothing can be
            // mapped without it.
            if (parentRegistration == null)
            {
                return null;
            }
            // Matches the event IDREF against the event ids; the first match wins.
            var eventO = parentRegistration.events.FirstOrDefault(e => e.id == this.@event);
            if (eventO == null)
            {
                // Reports at status level 1 and skips this individual; the competition is left
                // untouched.
                setStatus("Unable to find LADV-Event for Individual with id: " + id, 1);
                return null;
            }
            Event norririoEv = eventO.getEntity(comp, eb, setStatus) as Event;
            if (norririoEv == null)
            {
                setStatus("Unable to find NORRIRIO-Event for Individual with id: " + id + " and LADV Event " + eventO.standardevent.disciplinecode, 1);
                return null;
            }

            // The athlete is resolved the same way, and a failure also skips the individual with a
            // status message.
            var ladvAthlete = parentRegistration.athletes.FirstOrDefault(c => c.id == this.athlete);
            if (ladvAthlete == null)
            {
                setStatus("Unable to find LADV-Athlete for Individual with id: " + this.athlete, 1);
                return null;
            }
            Competitor norririoCompetitor = ladvAthlete.getEntity(comp, eb, setStatus, parentRegistration) as Competitor;
            if (norririoCompetitor == null)
            {
                setStatus("Unable to find NORRIRIO-Competitor for Individual with id: " + id + " and LADV Athlete " + ladvAthlete.forename + " " + ladvAthlete.lastname, 1);
                return null;
            }



            //----------------------------------------------
            //
            //   Event
            //
            Round rdEv = norririoEv.FirstRound;
            // Creates a default round when the event has none, so every entry below has a Round to
            // attach to.
            if (rdEv == null)
            {
                rdEv = norririoEv.CreateDefaultRound();
            }

            #region Club
            // The competitor's club is replaced only when the alliance resolves to both a LADV
            // club and a competition club. Otherwise the existing club stays and a status message
            // is reported.
            if (this.alliance != null)
            {
                var clubO = parentRegistration.clubs.FirstOrDefault(c => c.id == this.alliance);
                if (clubO != null)
                {
                    var norririoClub = clubO.getEntity(comp, eb, setStatus, parentRegistration) as Club;
                    if (norririoClub != null)
                    {
                        norririoCompetitor.Club = norririoClub;
                    }
                    else
                    {
                        setStatus("Unable to find NORRIRIOClub", 1);
                    }
                }
                else
                {
                    setStatus("Unable to find LADVClub", 1);
                }
            }
            #endregion
            #region Team / Multi
            // Multi events get a MultiEntry with one single entry per child event. Every other
            // type goes to the relay branch or the single-entry branch below.
            if (norririoEv.Type == Dradetra.Athletics.Enums.EventType.Multi)
            {
                // Reuses the competitor's existing multi entry for this round, so importing again
                // updates it instead of adding a second one.
                entry = norririoCompetitor.MultiEntries.FirstOrDefault(me => me.Round == rdEv);
                if (entry == null)
                {
                    entry = new MultiEntry(comp.Serie);
                }

                entry.Round = rdEv;
                entry.Competitor = norririoCompetitor;
                entry.UpdateNavigation();
                // Must be set before the child loop, because each child entry takes over this
                // class when its event offers it.
                entry.Class = GetTargetClass(entry.Round, eventO.agecode);

                // Child entries are built only for multi events that have children and are not
                // team events.
                if (entry.Round.Event.Children.Count > 0 && !resources.Helper.EventTypeHelper.isTeamEvent(entry.Round.Event.Type))
                {
                    foreach (Subevent ev in entry.Round.Event.Children)
                    {
                        // Looks for an entry in the child event's first round; a single entry in
                        // another round of that event does not count.
                        var childSingleEntry = entry.Competitor.SingleEntries.FirstOrDefault(en => en.Round.Event == ev.Child && en.Round == ev.Child.FirstRound);
                        if (childSingleEntry == null)
                        {
                            // A new child entry uses the parent's class if the child event lists
                            // it; otherwise it uses the child's best-fitting class for the
                            // competitor.
                            childSingleEntry = new SingleEntry(ev.Serie)
                            {
                                Competitor = entry.Competitor,
                                Round = ev.Child.FirstRound,
                                Class = ev.Child.EventsClasses.Any(ec => ec.Class == entry.Class) ? entry.Class : ev.Child.GetBestFittingClass(entry.Competitor)
                            };

                            childSingleEntry.Type = entry.Type;
                            // The new entry is added both to the round's list and to the
                            // competitor's list.
                            childSingleEntry.Round.SingleEntries.Add(childSingleEntry);
                            entry.Competitor.SingleEntries.Add(childSingleEntry);
                        }

                        // Links the child to this multi entry with zero points only if no such
                        // link exists yet, so an import that runs again creates no duplicate
                        // MultiPoint.
                        if (!childSingleEntry.Parents.Any(p => p.MultiEntry == entry))
                        {
                            new MultiPoint(comp.Serie) { SingleEntry = childSingleEntry, MultiEntry = entry as MultiEntry, Points = 0 }.UpdateNavigation();
                        }

                        childSingleEntry.SetDefaultSquad();
                    }
                }

                if (lateregistration)
                {
                    entry.Fee = FeeType.Increased;
                }

                if (notranked)
                {
                    entry.Type = EntryType.WE;
                }
            }
            #endregion
            else
            {
                #region multiple participants for REL events
                // For team events the athlete joins a relay team instead of getting an entry of
                // their own.
                if (resources.Helper.EventTypeHelper.isTeamEvent(norririoEv.Type))
                {
                    // Takes the relay's year of birth from the End of the event's first class.
                    int targetYob = norririoEv.Classes.FirstOrDefault().End;
                    // One relay competitor exists for each combination of relay type, gender, club
                    // and that year. Two athletes of the same club in the same relay event
                    // therefore end up in one team.
                    var targetCompetitor = comp.Competitors.FirstOrDefault(c => c.Type == Dradetra.Athletics.Enums.CompetitorType.Relay && c.Gender == norririoEv.Gender && c.Club == norririoCompetitor.Club && c.Yob == targetYob);
                    if (targetCompetitor == null)
                    {
                        targetCompetitor = new Competitor(norririoEv.Serie);
                        targetCompetitor.Type = Dradetra.Athletics.Enums.CompetitorType.Relay;
                        targetCompetitor.Gender = norririoEv.Gender;
                        targetCompetitor.Club = norririoCompetitor.Club;
                        // Names the relay after its club, or leaves the name empty when there is
                        // no club.
                        targetCompetitor.Lastname = targetCompetitor.Club != null ? targetCompetitor.Club.Name : string.Empty;
                        targetCompetitor.Competition = comp;

                        targetCompetitor.Yob = targetYob;

                        targetCompetitor.UpdateNavigation();
                    }

                    var targetTeamEntry = targetCompetitor.MultiEntries.FirstOrDefault(m=> m.Round == rdEv);
                    if (targetTeamEntry == null)
                    {
                        targetTeamEntry = new MultiEntry(norririoEv.Serie);
                        targetTeamEntry.Round = rdEv;
                        targetTeamEntry.Competitor = targetCompetitor;
                        targetTeamEntry.UpdateNavigation();
                    // Team setup runs only once, when the team entry is first created.
                    targetTeamEntry.InitializeTeamEntry(generateRelaysInTeamEvents);
                    }

                    // Checks for the competitor first, so importing the same athlete twice adds
                    // them only once.
                    if (targetTeamEntry.RelayMembers.FirstOrDefault(r => r.Competitor == norririoCompetitor) == null)  // adding new RelayMember only if not already registered
                        targetTeamEntry.AddRelayMember(norririoCompetitor, ref ebList, -1, false);

                    // Performance, bests, comments, fee and type below are not applied to relay
                    // members.
                    return null; // we treat the linked competitor only as a relay member
                }
                #endregion

                // treated like a single entry
                entry = norririoCompetitor.SingleEntries.FirstOrDefault(me => me.Round == rdEv);
                // Reuses the competitor's single entry for this round, or creates a new one.
                if (entry == null)
                { 
                    entry = new SingleEntry(comp.Serie);
                }

                entry.Round = rdEv;
                entry.Competitor = norririoCompetitor;
            }


            // Runs for both the multi and the single branch; for multi entries it recomputes the
            // class already set above.
            entry.Class = GetTargetClass(entry.Round, eventO.agecode);

            // Called before the performance values are set; it is called again at the end, after
            // all fields are filled.
            entry.UpdateNavigation();



            //----------------------------------------------
            //
            //   Performances
            //
            #region Performance
            try
            {
                // If a conversion throws, the remaining performance fields are skipped, a warning
                // is logged and the entry is still returned.
                if (this.performance != null)
                {
                    entry.EntryValue = ConvertPerformanceFields(norririoEv, this.performance.value);

                    if (resources.Helper.EventTypeHelper.isRun(norririoEv.Type)
                        && !norririoEv.ValueFormatIsMeterOrPoints)
                    {
                        // The hand-timed flag is copied only where the value is a time, using the
                        // same test ConvertPerformanceFields applies.
                        entry.EntryValueIsManual = this.performance.handTime;
                    }

                    entry.EntryValueLocation = this.performance.location;

                    DateTime date;

                    // Only text in the exact yyyy-MM-dd form is accepted; any other form leaves
                    // EntryValueMoment unchanged.
                    if (DateTime.TryParseExact(this.performance.date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        entry.EntryValueMoment = date;
                    }
                    if (this.performance.indoor)
                    {
                        entry.EntryValueEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor;
                    }
                    else
                    {
                        entry.EntryValueEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment.Outdoor;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to set performance: " + e, GlobalLogLevel.Warning);
            }
            #endregion

            #region Personalbest
            try
            {
                // A best belongs to the entry itself when its discipline code equals the event's
                // code or is empty. If several match, the last one in the list wins.
                if (personalbest != null)
                {
                    foreach (var p in personalbest)
                    {
                        if (p.disciplinecode == eventO.standardevent.disciplinecode || string.IsNullOrEmpty(p.disciplinecode))
                        {
                            entry.Personalbest = ConvertPerformanceFields(norririoEv, p.value);
                            DateTime date;
                            if (DateTime.TryParseExact(p.date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                            {
                                entry.PersonalBestMoment = date;
                            }
                        }
                        else
                        {
                            // Target: WE in MultiEvents Childs
                            MultiEntry m = entry as MultiEntry;

                            // Bests for other disciplines are used only by multi entries, for
                            // their children; on a single entry they are ignored.
                            if (m != null)
                            {
                                // Lowercases the code and keeps only the part before the first
                                // underscore, so "ABC_def" becomes "abc".
                                var code = p.disciplinecode.ToLower();
                                if (code.Contains("_"))
                                {
                                    code = code.Split('_').FirstOrDefault();
                                }

                                // The mapping takes the best's own indoor or outdoor flag into
                                // account.
                                var norririoCode = norririo.resources.ExternalInterfaces.Ladv.LadvEventMappingTable.GetNORRIRIOCode(code, p.indoor ? SyvotoStructure.Enums.SyvotoEnvironment.Indoor : SyvotoStructure.Enums.SyvotoEnvironment.Outdoor);

                                // The child event is found by its NORRIRIO short code. A best that maps
                                // to no child is dropped without a message.
                                var child = m.Children.FirstOrDefault(c => c.ChildEntry.Round.Event.Short == norririoCode);
                                if (child != null)
                                {
                                    // Converts with the child event's type, which can differ from
                                    // the multi event's type.
                                    child.ChildEntry.Personalbest = ConvertPerformanceFields(child.ChildEntry.Round.Event, p.value);
                                    DateTime date;
                                    if (DateTime.TryParseExact(p.date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                                    {
                                        child.ChildEntry.PersonalBestMoment = date;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to set personalbest: " + e, GlobalLogLevel.Warning);
            }
            #endregion

            #region yearbest
            try
            {
                // Season bests follow the same matching as personal bests but store no date.
                if (yearbest != null)
                {
                    foreach (var p in yearbest)
                    {
                        if (p.disciplinecode == eventO.standardevent.disciplinecode || string.IsNullOrEmpty(p.disciplinecode))
                        {
                            entry.Seasonbest = ConvertPerformanceFields(norririoEv, p.value);
                        }
                        else
                        {
                            // Target: WE in MultiEvents Childs
                            MultiEntry m = entry as MultiEntry;

                            if (m != null)
                            {
                                var code = p.disciplinecode.ToLower();
                                
                                if (code.Contains("_"))
                                {
                                    code = code.Split('_').FirstOrDefault();
                                }

                                var norririoCode = norririo.resources.ExternalInterfaces.Ladv.LadvEventMappingTable.GetNORRIRIOCode(code, p.indoor ? SyvotoStructure.Enums.SyvotoEnvironment.Indoor : SyvotoStructure.Enums.SyvotoEnvironment.Outdoor);

                                // The child is found by its short code, as for personal bests; a
                                // best that maps to no child is dropped.
                                var child = m.Children.FirstOrDefault(c => c.ChildEntry.Round.Event.Short == norririoCode);
                                if (child != null)
                                {
                                    child.ChildEntry.Seasonbest = ConvertPerformanceFields(child.ChildEntry.Round.Event, p.value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to set yearbest: " + e, GlobalLogLevel.Warning);
            }
            #endregion

            #region Comment
            // Distinct uses the comment type's own equality. Each remaining comment is flattened
            // to one line, and the lines are joined with ";".
            if (this.comment != null && this.comment.Any())
            {
                var values = this.comment.ToList().Distinct();
                
                entry.Info = "";
                entry.Info = values.Select(c => TextHelper.MultiTextToOneLine(c.Value)).ToDelimitedString(";");
            }
            #endregion

            // Only single entries get a default squad here; the children of multi entries got
            // theirs inside the child loop.
            var sEntry = entry as SingleEntry;
            if (sEntry != null)
            {
                sEntry.SetDefaultSquad();
            }

            // Applies to every entry kind that reaches this point; for multi entries this repeats
            // the same settings.
            if (lateregistration)
            {
                entry.Fee = FeeType.Increased;
            }

            if (notranked)
            {
                entry.Type = EntryType.WE;
            }

            entry.UpdateNavigation();
            return entry;
        }

        /// <summary>
        /// With several classes, the age code is compared case-insensitively with each class's
        /// Short, and the first class is the fallback. For classes "M" and "W", the code "w" picks
        /// W and "x" picks M. With one class or none, the age code is not read, and the result is
        /// that class or null.
        /// </summary>
        private static Class GetTargetClass(Round round, string agecode)
        {
            if (round.Classes.Count > 1)
            {
                var class_ = round.Classes.FirstOrDefault(c => c.Short.ToLower() == agecode.ToLower());
                if (class_ == null)
                {
                    class_ = round.Classes.FirstOrDefault();
                }
                return class_;
            }
            else
            {
                return round.Classes.FirstOrDefault();
            }
        }
    }
}
