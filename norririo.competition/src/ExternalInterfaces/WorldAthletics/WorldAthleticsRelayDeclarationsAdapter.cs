/*
 * Merges World Athletics relay declarations into a competition's relay teams, entries and relay
 * member slots. Declarations are grouped by ODF event code, and each code is mapped to an event
 * and class; unmapped codes are logged and skipped. Each event group is then split by country.
 * Each country gets a relay competitor and a first-round SingleEntry, found or created, and its
 * declared athletes are assigned by bib or by World Athletics id through the connector. Member
 * orders are reset to 0 up front, so members not given a valid order again are removed at the end,
 * and each touched entry is returned once.
 */
using ExternalInterfaces.WorldAthletics.DataModel;

using ExternalInterfaces.WorldAthletics.RelayDeclaration;

using MoreLinq;

using System;

using System.Collections.Generic;

using System.Linq;


using System.Threading.Tasks;

using norririo.competition;

using norririo.competition.ExternalInterfaces.ODF;

using norririo.competition.Helper;

using norririo.resources;

using norririo.resources.Enums;

using Dradetra.Athletics.Enums;



namespace norririo.competition.ExternalInterfaces.WorldAthletics

{
    public class WorldAthleticsRelayDeclarationsAdapter

    {

        /// <summary>
        /// Turns an ODF event code into a norririo event code and class code.
        /// </summary>
        OdfEventMapper _odfEventMapper = new OdfEventMapper();

        /// <summary>
        /// The connector is used only to find or create athletes whose bib is blank or unmatched. A
        /// Multi event throws and stops all remaining groups, but changes already made to earlier
        /// groups stay in place.
        /// </summary>
        public async Task<List<Entry>> LoadRelayDeclarationsIntoCompetition(Competition comp, List<WorldAthleticsRelayDeclaration> declarations, WorldAthleticsConnector _waConnector)

        {

            List<Entry> changed = new List<Entry>();

            // One pass of the outer loop handles one ODF event code.
            var eventGroups = declarations.GroupBy(g => g.odfrsc).ToList();



            foreach (var eventGroup in eventGroups)

            {

                var norririoEvt = _odfEventMapper.GetNorririoCodeFromODF(eventGroup.Key);

                if (norririoEvt == null)

                {

                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find ODF Event " + eventGroup.Key + " in Competition " + comp.Name, GlobalLogLevel.Error);

                    continue;

                }



                if (norririoEvt.ClassCode == "X")

                {

                    norririoEvt.ClassCode = "MIX"; // necessary because ODF uses X instead of MIX 

                }

                // Event code and class short are both compared case-insensitively, and the first
                // event in the series that matches both wins.
                Event norririoEvent = comp.Serie.Events.Where(e => string.Equals(e.InternationalShort, norririoEvt.EventCode, StringComparison.InvariantCultureIgnoreCase)).Where(e => e.Classes.Select(c => c.Short.ToUpper()).Contains(norririoEvt.ClassCode.ToUpper())).FirstOrDefault();



                if (norririoEvent == null)

                {

                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find Event " + eventGroup.Key + " resolved to " + norririoEvt.EventCode + " in Competition " + comp.Name, GlobalLogLevel.Warning);

                    continue;

                }



                // The class object is needed for the team's gender and for matching and creating
                // the entry.
                Class norririoClass = norririoEvent.Classes.FirstOrDefault(c => string.Equals(c.Short, norririoEvt.ClassCode, StringComparison.InvariantCultureIgnoreCase));



                if (norririoClass == null)

                {

                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find Class " + eventGroup.Key + " resolved to " + norririoEvt.ClassCode + " in Competition " + comp.Name, GlobalLogLevel.Warning);

                    continue;

                }



                if (norririoEvent.Type == EventType.Multi)

                {

                    throw new Exception("No Multi Entries implemented");

                }



                // Each country code in the group becomes one relay team for this event.
                var relayTeamList = eventGroup.GroupBy(g => g.countryCode);

                foreach (var nationTeam in relayTeamList)

                {

                    // Teams are matched by nation and gender, not by event, so one team per nation
                    // and gender is shared across all relay events of that gender.
                    Competitor relayTeam = comp.Competitors.Where(c => c.Type == CompetitorType.Relay).Where(c => c.Nation == nationTeam.Key).Where(c => c.Gender == norririoClass.Gender).FirstOrDefault();

                    if (relayTeam == null)

                    {

                        relayTeam = new Competitor(comp.Serie);

                        relayTeam.Competition = comp;

                        relayTeam.Type = CompetitorType.Relay;

                        relayTeam.Gender = norririoClass.Gender;

                        relayTeam.Nation = nationTeam.Key;

                        // The team is named after its nation club.
                        relayTeam.Club = ClubHelper.GetOrCreateNationClub(relayTeam);

                        relayTeam.Lastname = relayTeam.Club.Name;

                        relayTeam.UpdateNavigation();

                    }



                    // Existing entries are matched by event and class, whatever their round; new
                    // ones go into the event's first round.
                    SingleEntry ent = relayTeam.SingleEntries.Where(s => s.Round.Event == norririoEvent && s.Class == norririoClass).FirstOrDefault();

                    if (ent == null)

                    {

                        ent = new SingleEntry(comp.Serie);

                        ent.Competitor = relayTeam;

                        ent.Round = norririoEvent.FirstRound;

                        ent.Class = norririoClass;

                        ent.UpdateNavigation();

                    }



                    if (ent.RelayMembers == null)

                    {

                        ent.RelayMembers = new ObservableList<RelayMember>();

                    }

                    // Every member is marked unconfirmed. After this reset, an old member keeps
                    // order 0 unless a declaration carries order 0 itself, so the order lookup
                    // below finds only members already given an order in this pass. Unmatched old
                    // members are deleted at the end.
                    ent.RelayMembers.ForEach(r => r.Order = 0);



                    // The entry counts as changed even if none of its declared athletes can be
                    // resolved.
                    if (!changed.Contains(ent))

                    {

                        changed.Add(ent);

                    }



                    foreach (var relayAthlete in nationTeam)

                    {

                        Competitor athlete = null;



                        // A blank bib skips the bib lookup, and the World Athletics id is tried
                        // instead.
                        if (!string.IsNullOrWhiteSpace(relayAthlete.bib))

                        {

                            athlete = comp.Competitors.Where(c => c.Bib == relayAthlete.bib).FirstOrDefault();

                        }



                        if (athlete == null)

                        {

                            if (relayAthlete.athleteId.HasValue)

                            {

                                athlete = await _waConnector.CreateOrFindCompetitorByWaId(relayAthlete.athleteId.Value, comp);

                            }

                        }

                        if (athlete == null)

                        {

                            // If the id is also missing, the message shows an empty id.
                            GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to find Athlete with WAID {relayAthlete.athleteId}", GlobalLogLevel.Warning);

                            continue;

                        }



                        // If two declarations share an order, the second can land on the member
                        // created for the first and replace its athlete.
                        RelayMember relme = ent.RelayMembers.Where(r => r.Order == relayAthlete.relayOrder).FirstOrDefault();

                        if (relme == null)

                        {

                            relme = new RelayMember(comp.Serie);

                            relme.Competitor = athlete;

                            relme.SingleEntry = ent;

                            relme.Order = relayAthlete.relayOrder;

                        }

                        else if (relme.Competitor != athlete)

                        {

                            // The member is detached from its previous athlete's list before being
                            // reassigned.
                            if (relme.Competitor != null)

                            {

                                relme.Competitor.RelayMembers.Remove(relme);

                            }

                        }



                        // This runs for both new and reused members.
                        relme.Competitor = athlete;

                        relme.Order = relayAthlete.relayOrder;

                        relme.UpdateNavigation();

                    }

                    // Only orders 1 to 4 are kept. For example, a declaration with relayOrder 5 is
                    // created and then removed here, and so is any member left at 0 by the reset.
                    var toRem = ent.RelayMembers.Where(r => r.Order > 4 || r.Order == 0);

                    foreach (var rm in toRem)

                    {

                        rm.DeleteNavigations();

                    }



                }



            }

            // Each entry appears once, in the order it was first touched.
            return changed;

        }

    }

}
