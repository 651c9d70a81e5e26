/*
 * Describes one athlete or relay as a set of XML attributes for the Meet export, and builds it
 * from a heat entry in CreateFromEntry. The constructor gives every string a non-null default, so
 * each attribute is always written. Gender stays "X" unless the entry maps to male or female.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML
{
    [Serializable]
    public class Competitor
    {
        [XmlAttribute]
        public int Bib { get; set; }
        [XmlAttribute]
        public int Lane { get; set; }
        [XmlAttribute]
        public string Lastname { get; set; }
        [XmlAttribute]
        public string Firstname { get; set; }
        [XmlAttribute]
        public string Nation { get; set; }
        [XmlAttribute]
        public string Club { get; set; }
        [XmlAttribute]
        public string Gender { get; set; }
        [XmlAttribute]
        public string Class { get; set; }
        public Competitor()
        {
            Lastname = "";
            Firstname = "";
            Nation = "";
            Club = "";
            Gender = "X";
            Class = "";
        }

        /// <summary>
        /// Lane is the entry's simplified position. A single competitor supplies its own numeric
        /// bib, while a relay uses the bib of the last member in competing order; with no members,
        /// Bib stays 0. Firstname stays empty for relays.
        /// </summary>
        public static Competitor CreateFromEntry(SingleEntry entry)
        {
            var res = new Competitor();
            res.Class = entry.Class.Short;
            res.Nation = NationText.ToSelectedNationText(entry.Competitor);
            res.Lane = entry.SimplifiedPosition;
            res.Lastname = entry.Competitor.InfixLastname;
            res.Firstname = entry.Competitor.Type == CompetitorType.Single ? entry.Competitor.Firstname : "";

            if (entry.Competitor.Type == CompetitorType.Single)
            {
                res.Bib = entry.Competitor.NumericBib;
            }
            else if (entry.Competitor.Type == CompetitorType.Relay)
            {
                var lastMember = entry.GetCompetingRelayMembersOrdered().LastOrDefault();
                if (lastMember != null) { res.Bib = lastMember.Competitor.NumericBib; }
            }

            // Club falls back to the placeholder text when the competitor, its club or the club
            // name is null.
            if (entry.Competitor?.Club?.Name != null)
            {
                res.Club = entry.Competitor.Club.Name;
            }
            else { res.Club = "- No Club -"; }

            if (entry.Competitor.Gender == Dradetra.Athletics.Enums.Gender.Male)
            {
                res.Gender = "M";
            }
            else if (entry.Competitor.Gender == Dradetra.Athletics.Enums.Gender.Female)
            {
                res.Gender = "F";
            }
            return res;
        }
    }
}
