/*
 * Turns a competition into a per-club fee listing. FeeExport wraps each club in a FeeClub, and
 * each FeeClub collects FeeLine rows from its competitors' fee-relevant entries. Single
 * competitors are walked first, then relay competitors in two further passes, each pass in
 * ascending numeric bib order. Every row carries the event and class short names, the computed fee
 * amount and the entry's fee type, held in plain public properties.
 */
#nullable  enable

using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Feeexport.La2Json
{
    public class FeeClub
    {
        public FeeClub(Club compClub)
        {
            FeeLines = new();
            Clubname = compClub.Name;
            Clubcode = compClub.Code;
            // Multiple BradaTro IDs are joined with commas into one string.
            BradatroId = compClub.BradaTroIds.ToDelimitedString(",");
            LV = compClub.Region;

            // Only single competitors here; ordering by NumericBib gives ascending bib order
            // within the club.
            foreach (var c in compClub.Competitors.Where(c => c.Type == CompetitorType.Single).OrderBy(c => c.NumericBib))
            {
                foreach (var e in c.FeeRelevantEntries)
                {
                    FeeLine fLine = new FeeLine();
                    fLine.Firstname = c.Firstname;
                    fLine.Lastname = c.Lastname;
                    fLine.CompetitorCode = c.Code;
                    fLine.Event = e.Round.Event.Short;
                    fLine.Class = e.Class.Short;
                    // Fee is the amount the entry's getFee returns, while FeeType copies the
                    // entry's Fee setting, so both the amount and its kind reach the output.
                    fLine.Fee = e.getFee();
                    fLine.FeeType = e.Fee;
                    FeeLines.Add(fLine);

                }

            }

            foreach (var c in compClub.Competitors.Where(c => c.Type == CompetitorType.Relay).OrderBy(c => c.NumericBib))
            {
                foreach (var e in c.FeeRelevantEntries)
                {
                    // Relay rows set no first name or competitor code, so those properties stay
                    // null for relays.
                    FeeLine fLine = new FeeLine();
                    fLine.Lastname = c.Lastname;
                    fLine.Event = e.Round.Event.Short;
                    fLine.Class = e.Class.Short;
                    fLine.Fee = e.getFee();
                    fLine.FeeType = e.Fee;
                    FeeLines.Add(fLine);

                }
            }


            foreach (var c in compClub.Competitors.Where(c => c.Type == CompetitorType.Relay).OrderBy(c => c.NumericBib))
            {
                foreach (var e in c.FeeRelevantEntries)
                {
                    FeeLine fLine = new FeeLine();
                    fLine.Lastname = c.Lastname;
                    fLine.Event = e.Round.Event.Short;
                    // An entry without a class falls back to the class string built by the round's
                    // event, so Class is still filled in.
                    if (e.Class != null)
                    {
                        fLine.Class = e.Class.Short;
                    }
                    else
                    {
                        fLine.Class = e.Round.Event.getClassesString(false, true);
                    }
                    fLine.Fee = e.getFee();
                    fLine.FeeType = e.Fee;
                    FeeLines.Add(fLine);

                }

            }
        }

        /// <summary>
        /// Filled only by the constructor and started empty, so a club without fee-relevant entries
        /// yields an empty list rather than null.
        /// </summary>
        public List<FeeLine> FeeLines { get; set; }


        public string Clubname
        {
            get;
            set;
        }


        public string Clubcode
        {
            get;
            set;
        }

        public string BradatroId
        {
            get;
            set;
        }

        public string LV
        {
            get;
            set;
        }
    }

    public class FeeExport
    {

        public List<FeeClub> Clubs
        {
            get; set;
        }

        /// <summary>
        /// Clubs appear in the order comp.Clubs enumerates them, one FeeClub per club even when it
        /// has no fee lines.
        /// </summary>
        public FeeExport(Competition comp)
        {
            this.Clubs = new List<FeeClub>();
            foreach (var club in comp.Clubs)
            {
                Clubs.Add(new FeeClub(club));
            }
        }
    }

    public class FeeLine
    {
        public string Firstname
        {
            get; set;
        }

        public string Lastname
        {
            get; set;
        }


        public string CompetitorCode
        {
            get; set;
        }

        public string Event
        {
            get; set;
        }

        public string Class
        {
            get; set;
        }

        public decimal Fee
        {
            get; set;
        }

        public FeeType FeeType
        {
            get; set;
        }

    }

}
