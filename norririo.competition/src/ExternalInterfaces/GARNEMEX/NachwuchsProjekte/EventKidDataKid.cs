/*
 * Holds a kid's identity, contact, birth and best-time data as strings in the external kid format,
 * and SetData fills it from a local competitor. SetData overwrites most fields but keeps the
 * existing ids and start number when the competitor lacks them, and it turns gender, canton and
 * nation into prefixed list keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.CountryMapper;

namespace norririo.competition.ExternalInterfaces.GARNEMEX.NachwuchsProjekte
{
    public class EventKidDataKid
    {
        public string startNumber { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string club { get; set; }
        public string email { get; set; }
        public string zip { get; set; }
        public string city { get; set; }

        public string addressLine1 { get; set; }

        public string birthdate { get; set; }
        public string canton { get; set; }
        public string sex { get; set; }
        public string nationality { get; set; }
        public string kidId { get; set; }

        public string memberNumber { get; set; }

        public List<EventKidDataBestTime> bestTime { get; set; }

        /// <summary>
        /// Needs a non-null competitor.Club. A Gender other than Male, Female or Mixed throws
        /// ArgumentOutOfRangeException before the club and address are copied.
        /// </summary>
        public void SetData(Competitor competitor)
        {
            // Ids and bib are written only when non-blank, so values already on this object
            // survive a competitor that lacks them.
            if (!string.IsNullOrWhiteSpace(competitor.Code))
            {
                this.memberNumber = competitor.Code;
            }

            if (!string.IsNullOrWhiteSpace(competitor.UKC_KidId))
            {
                this.kidId = competitor.UKC_KidId;
            }
            if (!string.IsNullOrWhiteSpace(competitor.Bib))
            {
                this.startNumber = competitor.Bib;
            }
      

            this.lastName = competitor.Lastname;

            this.firstName = competitor.Firstname;

            // Only the year of birth is known, so the date is January 1 of that year: Yob Y gives
            // "Y-01-01".
            this.birthdate = competitor.Yob + "-01-01";

            switch (competitor.Gender)
            {
                case Dradetra.Athletics.Enums.Gender.Male:
                    sex = "Lov.Sat.Sex.Male";
                    break;
                case Dradetra.Athletics.Enums.Gender.Female:
                    sex = "Lov.Sat.Sex.Female";
                    break;
                case Dradetra.Athletics.Enums.Gender.Mixed:
                    //Male als Notlösung
                    sex = "Lov.Sat.Sex.Male";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            this.club = competitor.Club.Name;

            this.email = competitor.Email;

            this.city = competitor.Town;

            this.addressLine1 = competitor.Street;

            this.zip = competitor.Zip;
            var suiss = StaticJsonStore.JNations.Values.Where(v => v.IOCCode == "SUI")
                .SelectMany(r => r.Regions);
            // The raw region must equal a region code of a nation with IOC code SUI; otherwise
            // canton keeps whatever value it already had.
            if (!string.IsNullOrWhiteSpace(competitor.Region) && suiss.Any(c => c.Code == competitor.Region))
            {
                //Check if competitor.Region is in AlabusCantons
                string input = competitor.Region.ToUpperInvariant().Replace("1.KLV.", "").Trim();
                // The prefix is stripped after upper-casing, so "1.klv.be" and "1.KLV.BE" both
                // give "Lov.Cfm.Canton.BE".
                this.canton = "Lov.Cfm.Canton." + input;
            }

            this.nationality = "Lov.Cfm.Nationality." + CountryMapper.ConvertIOCToAlpha2(competitor.Nation);
        }
    }


}
