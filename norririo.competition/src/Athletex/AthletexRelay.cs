/*
 * Converts a relay team between Competitor and Athletex form. The constructor exports name,
 * nation, a one-letter gender code and Info1. getEntity finds or creates the Competitor by id,
 * marks it as a relay, attaches it to the club passed as eb, takes the club's nation when its own
 * is empty, and then imports each entry against that competitor.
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
    public class AthletexRelay : AthletexObject
    {

        #region attributes
        public string lastname { get; set; }
        public string nation { get; set; }
        public string gender { get; set; }
        public string info { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<AthletexEntry> ENTRIES { get; set; }
        #endregion attributes
        #region constructors
        public AthletexRelay() : base() { }

        public AthletexRelay(Competitor c, setStatusDelegate setStatus = null) : base(c)
        {
            setStatus?.Invoke($"Creating AthletexRelay {c.Name}", 5);
            this.lastname = c.Lastname;
            this.nation = c.Nation;
            // Male, Female and Mixed export as "m", "f" and "x"; any other gender leaves gender
            // null.
            switch (c.Gender)
            {
                case Gender.Male:
                    gender = "m";
                    break;
                case Gender.Female:
                    gender = "f";
                    break;
                case Gender.Mixed:
                    gender = "x";
                    break;
            }
            this.info = c.Info1;
        }
        #endregion constructors
        #region methods
        public override EntityBase getEntity(Competition competition, EntityBase eb = null, setStatusDelegate setStatus = null)
        {
            var comp = competition.Competitors.FirstOrDefault(c => c.BradaTroIds.Contains(this.id));
            // eb is read as the owning Club; any other entity type gives null here.
            var club = eb as Club;
            if (comp == null)
            {
                comp = new Competitor(competition.Serie);
                comp.BradaTroIds.AddIfNotExists(this.id);
                comp.Competition = competition;
                comp.UpdateNavigation();
            }
            // Club, type, lastname and nation are overwritten on every import, even when the
            // competitor already existed.
            comp.Club = club;
            comp.Type = CompetitorType.Relay;
            comp.Lastname = this.lastname;
            comp.Nation = this.nation;
            if (String.IsNullOrEmpty(comp.Nation) && !String.IsNullOrEmpty(club.Nation))
            {
                comp.Nation = club.Nation;
            }
            // Gender codes match case-insensitively, so "X" also means Mixed; an unknown code
            // keeps the earlier gender.
            if (!String.IsNullOrEmpty(this.gender))
            {
                switch (this.gender.ToLower())
                {
                    case "m":
                        comp.Gender = Gender.Male;
                        break;
                    case "f":
                        comp.Gender = Gender.Female;
                        break;
                    case "x":
                        comp.Gender = Gender.Mixed;
                        break;
                }
            }
            // An empty info keeps the existing Info1.
            if (!String.IsNullOrEmpty(info))
                comp.Info1 = this.info;
            comp.UpdateNavigation();
            // ENTRIES may be absent; a null list imports no entries.
            foreach (var en in ENTRIES ?? new List<AthletexEntry>())
            {
                // Each entry receives this competitor as its parent entity.
                en.getEntity(competition, comp, setStatus);
            }
            return comp;
        }
        #endregion methods
    }
}
