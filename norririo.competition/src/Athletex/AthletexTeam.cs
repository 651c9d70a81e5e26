/*
 * Imports an Athletex team record as a team Competitor of a competition, then imports each of its
 * entries under that competitor. The competitor is found by its linked id, or is created in the
 * competition's series and linked. Its fields are then overwritten from the record, with the club
 * taken from the eb argument. Each entry's getEntity receives the competitor. If its result is a
 * MultiEntry, that entry is initialized as a team entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Athletex
{
    public class AthletexTeam : AthletexObject
    {
        #region Properties

        public string lastname { get; set; }
        public string nation { get; set; }
        public string gender { get; set; }
        public string info { get; set; }

        public List<AthletexEntry> ENTRIES { get; set; }
        #endregion

        public override EntityBase getEntity(Competition competition, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            // Looks only in this competition's competitors for one linked to the id.
            Competitor c = competition.Competitors.FirstOrDefault(x => x.BradaTroIds.Contains(this.id));
        
            Club club = eb as Club;
               
            if (c == null)
            {
                c = new Competitor(competition.Serie);
                c.Competition = competition;
                c.BradaTroIds.AddIfNotExists(this.id);
                c.UpdateNavigation();

            }
            c.Type = CompetitorType.Team;
            // Club is overwritten even with null when eb is not a Club.
            c.Club = club;
            c.Lastname = this.lastname;
            c.Nation = this.nation;
            // Nation falls back to the club's nation only when the record leaves it empty.
            if (string.IsNullOrEmpty(c.Nation) && !string.IsNullOrEmpty(club?.Nation))
                c.Nation = club.Nation;
            if (!string.IsNullOrEmpty(this.gender))
            {
                // Gender codes are case-insensitive. Anything other than m, f or x leaves the
                // existing gender unchanged.
                switch (this.gender.ToLower())
                {
                    case "m":
                        c.Gender = Gender.Male;
                        break;
                    case "f":
                        c.Gender = Gender.Female;
                        break;
                    case "x":
                        c.Gender = Gender.Mixed;
                        break;
                    default:
                        break;
                }
            }
            if (!string.IsNullOrEmpty(info))
            {
                c.Info1 = info;
            }
            c.UpdateNavigation();

            // ENTRIES must be non-null here. Entries whose result is not a MultiEntry are skipped
            // by the null-conditional call.
            foreach (var entry in ENTRIES)
            {
                MultiEntry k = entry.getEntity(competition, c) as MultiEntry;
                k?.InitializeTeamEntry(AthletexEntry.GenerateRelaysInTeamEvents);
            }

                return c;

        }
    }
}
