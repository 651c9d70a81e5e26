/*
 * Represents one meet in both directions. The Competition constructor builds the export tree: meet
 * fields, DEFINITION, one AthletexClub per club, then, after each round has recalculated
 * heat-group ranks and output values, the RESULTS collection and a single "CP" contact. getEntity
 * runs the other way: it copies meet fields onto an existing Competition, resolves the state
 * against stored nation regions, maps the level code, then imports INFORMATION, DEFINITION and
 * CLUBS in that order before generating single rounds.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Athletex
{
    public class AthletexMeet : AthletexObject
    {
        public string type { get; set; }
        public string name { get; set; }
        public DateTime? deadline { get; set; }
        public DateTime? qualify { get; set; }
        public DateTime? datestart { get; set; }
        public DateTime? dateend { get; set; }
        public DateTime? startqualify { get; set; }
        public DateTime? startentries { get; set; }
        public DateTime? switchdate { get; set; }
        public string level { get; set; }
        public int indoor { get; set; }
        public string internet { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string nation { get; set; }
        public string area { get; set; }
        public string district { get; set; }
        public string WettkampfId { get; set; }
        public AthletexInformation INFORMATION { get; set; }
        public AthletexDefinition DEFINITION { get; set; }
        public AthletexResultCollection RESULTS { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<AthletexContact> CONTACTS { get; set; }
        public List<AthletexClub> CLUBS { get; set; }

        public AthletexMeet() : base() { }

        public AthletexMeet(Competition c, setStatusDelegate setStatus = null) : base(c)
        {
            setStatus?.Invoke($"Creating Meeting {c.Name}", 5);
            // Indoor is written as 1 and every other environment as 0; getEntity reads 0 as
            // outdoor and any other number as indoor.
            this.indoor = c.Environment == CompetitionEnvironment.Indoor?1:0;
            this.type = null;
            this.name =  c.Name;
            this.datestart =  c.Start;
            this.dateend =  c.End;
            this.city =  c.Town;
            this.state =  c.State;
            this.area = c.Area;
            this.district = c.District;
            this.DEFINITION = new AthletexDefinition(c, setStatus);
            this.CLUBS = new List<AthletexClub>();
            foreach (var cl in c.Clubs)
            {
                this.CLUBS.Add(new AthletexClub(cl, setStatus));
            }
            // Rounds are recalculated here, before RESULTS is built, so the result objects are
            // created from freshly computed ranks and output values.
            foreach (Round r in c.Events.SelectMany(r => r.Rounds))
            {
                r.CalculateAllHeatgroupRanks();
                r.CalcForOutput(false);
            }
            this.RESULTS = new AthletexResultCollection(c, setStatus);
            this.CONTACTS = new List<AthletexContact>();
            this.CONTACTS.Add(new AthletexContact(c, "CP", setStatus));
        }

        /// <summary>
        /// Writes into comp in place and returns that same instance. Name and ExternalId are
        /// assigned even when null; dates, area, district, nation, state and level only when
        /// present.
        /// </summary>
        public override EntityBase getEntity(Competition comp, EntityBase eb = null, setStatusDelegate setStatus = null)
        {
            comp.Name = name;
            if (datestart != null)
                comp.Start = this.datestart.Value;
            if (dateend != null)
                comp.End = this.dateend.Value;
            if (deadline != null)
                comp.Entrydate = this.deadline.Value;
            if (this.indoor == 0)
                comp.Environment = CompetitionEnvironment.Outdoor;
            else
                comp.Environment = CompetitionEnvironment.Indoor;
            if (!String.IsNullOrEmpty(this.area))
                comp.Area = this.area;
            if (!String.IsNullOrEmpty(this.district))
                comp.District = this.district;
            if (!String.IsNullOrEmpty(nation))
                comp.Country = nation;
            comp.ExternalId = this.WettkampfId;
            // The state is compared case-insensitively with region codes, limited to the nation
            // whose IOC code matches when a nation is given, otherwise searched across all
            // nations; the first match wins.
            if (!String.IsNullOrEmpty(state))
            {
                norririo.jsondata.Region r;
                if (!String.IsNullOrEmpty(nation))
                {
                    r = StaticJsonStore.JNations.Values.Where(c => c.IOCCode.ToLower() == nation.ToLower())
                        .SelectMany(c => c.Regions).FirstOrDefault(reg => reg.Code.ToLower() == this.state.ToLower());
                }
                else
                {
                    r = StaticJsonStore.JNations.Values.SelectMany(c => c.Regions)
                      .FirstOrDefault(reg => reg.Code.ToLower() == this.state.ToLower());
                }
                // A found region stores the region's own code spelling in StateCode; without a
                // match the raw text goes to State.
                if (r != null)
                {
                    comp.StateCode = r.Code;
                }
                else
                    comp.State = this.state;
            }
            // Level codes are matched case-sensitively, e.g. "NC" sets National_Championship while
            // "nc" or an unknown code leaves comp.Level unchanged.
            if (!String.IsNullOrEmpty(level))
            {
                switch (this.level)
                {
                    case "CM":
                        comp.Level = CompetitionLevel.Club_Meeting;
                        break;
                    case "CC":
                        comp.Level = CompetitionLevel.Club_Championship;
                        break;
                    case "AM":
                        comp.Level = CompetitionLevel.Area_Meeting;
                        break;
                    case "AC":
                        comp.Level = CompetitionLevel.Area_Championship;
                        break;
                    case "DM":
                        comp.Level = CompetitionLevel.District_Meeting;
                        break;
                    case "DC":
                        comp.Level = CompetitionLevel.District_Championship;
                        break;
                    case "RM":
                        comp.Level = CompetitionLevel.Regional_Meeting;
                        break;
                    case "RC":
                        comp.Level = CompetitionLevel.Regional_Championship;
                        break;
                    case "MM":
                        comp.Level = CompetitionLevel.Multi_Regional_Meeting;
                        break;
                    case "MC":
                        comp.Level = CompetitionLevel.Multi_Regional_Championchip;
                        break;
                    case "NM":
                        comp.Level = CompetitionLevel.National_Meeting;
                        break;
                    case "NC":
                        comp.Level = CompetitionLevel.National_Championship;
                        break;
                    case "AR":
                        comp.Level = CompetitionLevel.Areal_Championship;
                        break;
                    case "IM":
                        comp.Level = CompetitionLevel.International_Meeting;
                        break;
                    case "IC":
                        comp.Level = CompetitionLevel.International_Championship;
                        break;
                    case "WC":
                        comp.Level = CompetitionLevel.World_Championship;
                        break;
                }
            }
            // The competition itself is passed as target entity; the numbers are progress values
            // reported through setStatus.
            setStatus?.Invoke("Importing INFORMATIONS", 5);
            this.INFORMATION.getEntity(comp, comp, setStatus);
            setStatus?.Invoke("Importing DEFINITION", 15);
            DEFINITION.getEntity(comp, comp, setStatus);
            // Club progress climbs by 5 from 20 and wraps after reaching 95, e.g. the 16th club
            // reports 95 and the 17th reports 5.
            int count = 15;
            foreach (var clu in CLUBS)
            {
                if (count == 95)
                    count = 0;
                setStatus?.Invoke("Importing CLUBS", count += 5);
                clu.getEntity(comp, null, setStatus);
            }
            // Runs last, once clubs and their content are attached to comp.
            comp.GenerateSingleRounds();
            return comp;
        }
    }
}
