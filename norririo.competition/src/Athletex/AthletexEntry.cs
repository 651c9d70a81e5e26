/*
 * Converts between a SingleEntry and a flat entry record read from and written to JSON. The
 * constructor flattens an entry into strings and ids for export. getEntity does the reverse on
 * import: it finds the target Round through rid or eid, then picks or creates a MultiEntry or
 * SingleEntry matched by this record's id in BradaTroIds. It then copies values, relay members and
 * a parent multi-event link onto that entry. UpdateNavigation follows each new object and each
 * change of relations, and the entry is returned with its Fee set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.Athletex
{
    public class AthletexEntry : AthletexObject
    {
        public static int GenerateRelaysInTeamEvents = 0;

        public AthletexEntry()
        {

        }

        /// <summary>
        /// Exports an entry: the ids of its round, event and class become strings. The entry value,
        /// season best and personal best are formatted with defaultNfi so that getEntity can parse
        /// them back with the same format.
        /// </summary>
        public AthletexEntry(SingleEntry entry, resources.Helper.setStatusDelegate setStatus)
            : base(entry)
        {

            setStatus?.Invoke("Creating AthletexSingleEntry " + entry, 5);

            this.rid = entry.Round.ObjId.ToString();
            this.eid = entry.Round.Event.ObjId.ToString();
            this.agid = entry.Class.ObjId.ToString();
            this.value = entry.EntryValue.ToString(defaultNfi);
            this.sb = entry.Seasonbest.ToString(defaultNfi);
            this.pb = entry.Personalbest.ToString(defaultNfi);
            this.date = entry.EntryValueMoment;
            this.town = entry.EntryValueLocation;

            // Entry types travel as the codes "0", "1" and "2", which getEntity maps back; any
            // other type is exported as "0".
            switch (entry.Type)
            {
                case EntryType.NO: this.type = "0"; break;
                case EntryType.OC: this.type = "1"; break;
                case EntryType.WE: this.type = "2"; break;
                default: this.type = "0"; break;
            }
        }

        public string rid { get; set; }
        public string eid { get; set; }
        public string agid { get; set; }
        public string fee { get; set; }
        public string value { get; set; }
        [JsonConverter(typeof(BoolConverter))]
        public bool? manual_Timing { get; set; }
        public string sb { get; set; }
        public string pb { get; set; }
        public DateTime? date { get; set; }
        public string town { get; set; }
        [JsonConverter(typeof(BoolConverter))]
        public bool? indoor { get; set; }
        public string info { get; set; }

        public string type { get; set; }
        /// <summary>
        /// Id of a parent event, matched as a string against event BradaTroIds at the end of
        /// getEntity.
        /// </summary>
        public int? idParent { get; set; }

        /// <summary>
        /// Relay members; each is imported as a RelayMember that points back at the resulting
        /// entry.
        /// </summary>
        public List<AthletexMember> MEMBERS { get; set; }

        /// <summary>
        /// Returns the imported entry, or null when no parent round resolves. eb only matters when
        /// it is a Competitor, which becomes the entry's competitor and decides between team and
        /// single handling.
        /// </summary>
        public override EntityBase getEntity(Competition competition, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            Entry e;

            Round roundTarget = null;
            Event eventTarget = null;

            // rid picks the round directly. When eid is also set it is applied afterwards and, if
            // its event resolves, that event's FirstRound replaces the round.
            if (rid != null)
            {
                roundTarget = competition.Serie.Rounds.FirstOrDefault(r => r.BradaTroIds.Contains(rid));
                eventTarget = roundTarget?.Event;
            }

            if (eid != null)
            {
                eventTarget = competition.Serie.Events.FirstOrDefault(r => r.BradaTroIds.Contains(eid));

                if (eventTarget != null)
                {
                    roundTarget = eventTarget.FirstRound;
                }
            }


            // Only lookups happen before this check, so an unresolvable record changes nothing
            // beyond the log and status message.
            if (roundTarget == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Problem importing " + this + ". Unable to find parent Round/Event", GlobalLogLevel.Error);

                if (setStatus != null)
                {
                    setStatus("Problem importing " + this + ". Unable to find parent Round/Event", -1);
                }
                return null;
            }

            var comp = eb as Competitor;

            // Team competitors and Cup events use a MultiEntry. One already carrying this id is
            // reused; otherwise a new one is tagged with the id.
            if (comp != null && comp.Type == CompetitorType.Team)
            {
                e = competition.Serie.MultiEntries.FirstOrDefault(en => en.BradaTroIds.Contains(id));
                if (e == null)
                {
                    e = new MultiEntry(competition.Serie);
                    e.BradaTroIds.AddIfNotExists(id);
                    e.UpdateNavigation();

                    // A new team entry is numbered by counting the club's other team entries
                    // already in this round. With two present the number is 3, and a team whose
                    // Lastname equals the club name, say "Club", becomes "Club 3"; the first team
                    // keeps its plain name.
                    var number = comp.Club.Competitors.Where(c => c.Type == CompetitorType.Team).SelectMany(c => c.MultiEntries).Count(en => en != e && en.Round == roundTarget) + 1;
                    comp.TeamNumber = number;

                    if (number > 1 && comp.Lastname.Trim() == comp.Club.Name.Trim())
                    {
                        comp.Lastname = comp.Lastname + " " + number;
                    }
                }
            }
            else if (roundTarget.Event.Type == EventType.Cup)
            {
                e = competition.Serie.MultiEntries.FirstOrDefault(en => en.BradaTroIds.Contains(id));
                if (e == null)
                {
                    e = new MultiEntry(competition.Serie);
                    e.BradaTroIds.AddIfNotExists(id);
                    e.UpdateNavigation();
                }
            }
            else
            {

                e = competition.Serie.SingleEntries.FirstOrDefault(en => en.BradaTroIds.Contains(id));

                // With BradaTroImportMultiMerge on and no entry carrying this id, the competitor's
                // existing entry in the same round is adopted and tagged, so a repeat import does
                // not duplicate it.
                if (BradaTroImportMultiMerge && e == null && comp != null)
                {
                    e = comp.SingleEntries.FirstOrDefault(s => s.Round == roundTarget);
                    if (e != null)
                    {
                        e.BradaTroIds.AddIfNotExists(id);
                        e.UpdateNavigation();
                    }
                }


                if (e == null)
                {
                    e = new SingleEntry(competition.Serie);
                    e.BradaTroIds.AddIfNotExists(id);
                    e.UpdateNavigation();


                    if (comp != null)
                    {
                        if (comp.Type == CompetitorType.Single)
                        {
                            // Same numbering as for teams, but counting entries of the club's
                            // single competitors in this round; the result goes to RelayNumber.
                            var number = comp.Club.Competitors.Where(c => c.Type == CompetitorType.Single).SelectMany(c => c.SingleEntries).Count(en => en != e && en.Round == roundTarget) + 1;
                            comp.RelayNumber = number;
                            if (number > 1 && comp.Lastname.Trim() == comp.Club.Name.Trim())
                            {
                                comp.Lastname = comp.Lastname + " " + number;
                            }
                        }
                    }
                }
            }

            // Overwrites the competitor of a reused entry as well, with null when eb is not a
            // Competitor.
            e.Competitor = comp;

            if (roundTarget != null)
                e.Round = roundTarget;

            if (agid != null)
                e.Class = competition.Classes.FirstOrDefault(c => c.BradaTroIds.Contains(agid));

            // An unknown code leaves the entry's Type unchanged.
            if (!String.IsNullOrWhiteSpace(type))
            {
                switch (type)
                {
                    case "0": e.Type = EntryType.NO; break;
                    case "1": e.Type = EntryType.OC; break;
                    case "2": e.Type = EntryType.WE; break;
                }
            }

            e.UpdateNavigation();

            // Values of run events are scaled by 1000, so "10.52" is stored as 10520; other events
            // keep the parsed number. Manual timing is set only for runs and only when given. A
            // string Double.Parse cannot read throws out of getEntity.
            if (value != null)
            {
                if (e.Round.Event.Type.isRun())
                {
                    e.EntryValue = Double.Parse(value, defaultNfi) * 1000;
                    if (manual_Timing.HasValue)
                    {
                        e.EntryValueIsManual = manual_Timing.Value;
                    }
                }
                else
                {
                    e.EntryValue = Double.Parse(value, defaultNfi);
                }
            }

            // Season and personal bests follow the same run scaling as the entry value.
            if (sb != null)
            {
                if (e.Round.Event.Type.isRun())
                {
                    e.Seasonbest = Double.Parse(sb, defaultNfi) * 1000;
                }
                else
                {
                    e.Seasonbest = Double.Parse(sb, defaultNfi);
                }
            }

            if (pb != null)
            {
                if (e.Round.Event.Type.isRun())
                {
                    e.Personalbest = Double.Parse(pb, defaultNfi) * 1000;
                }
                else
                {
                    e.Personalbest = Double.Parse(pb, defaultNfi);
                }
            }


            if (date != null)
            {
                // An invalid date is logged and reported but still assigned.
                if (!DateTimeHelper.Validate(date.Value))
                {

                    GlobalListener.Instance.NotifyGlobalLog(this, "AthletexEntry: invalid Date (" + date.Value + ") in: " + e, GlobalLogLevel.Error);
                    if (setStatus != null)
                    {
                        setStatus("invalid Date (" + date.Value + ") in entry: " + e, -1);
                    }
                }
                e.EntryValueMoment = date.Value;
            }
            if (town != null)
            {
                e.EntryValueLocation = town;
            }

            // Indoor only when indoor is true; a missing flag sets the environment to Outdoor.
            if (indoor != null && indoor.Value)
            {
                e.EntryValueEnvironment = CompetitionEnvironment.Indoor;
            }
            else
            {
                e.EntryValueEnvironment = CompetitionEnvironment.Outdoor;
            }


            if (!String.IsNullOrEmpty(info))
            {
                e.Info = info;
            }

            // Members are numbered from 1 in list order. A member whose imported Order is 0 takes
            // that position, so the third gets 3, while a nonzero Order is kept.
            if (MEMBERS != null && MEMBERS.Count > 0)
            {
                var num = 0;
                foreach (var member in MEMBERS)
                {
                    num++;
                    var m = member.getEntity(competition) as RelayMember;
                    if (e is SingleEntry) m.SingleEntry = e as SingleEntry;
                    if (e is MultiEntry) m.MultiEntry = e as MultiEntry;
                    m.UpdateNavigation();
                    if (m.Order == 0) m.Order = num;
                }
            }

            // Links the entry to the same competitor's entry in the parent multi-event through a
            // MultiPoint, adding the link only once; a team entry (MultiEntry) is linked as the
            // MultiPoint's MultiEntryChild.
            if (idParent != null)
            {
                // Only MultiEntries of the parent event whose Competitor is the same object as
                // this entry's are considered, and the first match is linked.
                var sourceEvent = competition.Events.FirstOrDefault(pev => pev.BradaTroIds.Contains(idParent.ToString()));

                if (sourceEvent != null)
                {
                    var sourceEntry = sourceEvent.MultiEntries.FirstOrDefault(ent => ent.Competitor == e.Competitor);

                    if (sourceEntry != null)
                    {
                        var single = e as SingleEntry;
                        if (e.Parents.FirstOrDefault(p => p.MultiEntry == sourceEntry) == null)
                        {
                            new MultiPoint(competition.Serie) { SingleEntry = single, MultiEntryChild = e as MultiEntry, MultiEntry = sourceEntry }.UpdateNavigation();
                        }
                        // SetDefaultSquad runs even when the link already existed, and only for
                        // single entries.
                        single?.SetDefaultSquad();
                    }
                    else
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Problem importing " + e.Competitor + ". Unable to find parent Event Link", GlobalLogLevel.Error);
                    }
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Problem importing " + e.Competitor + ". Unable to find Parent Event with id: " + idParent, GlobalLogLevel.Error);
                }
            }

            // Every imported entry ends with Fee set to Onlinediscount, replacing any earlier fee.
            e.Fee = FeeType.Onlinediscount;

            e.UpdateNavigation();
            return e;
        }
    }
}
