
/*
 * Flattens a competition competitor into name, nation, year of birth, code and bib for export;
 * relay teams get an empty first name.
 */
namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_Competitor
    {

        public string Firstname
        {
            get;set;
        }

        public string Lastname
        {
            get;set;
        }

        public string Nation
        {
            get;set;
        }

        public int Yob
        {
            get;set;
        }

        public string Code
        {
            get;set;
        }

        public string Bib
        {
            get; set;
        }

        public OT_Competitor()
        {

        }

        /// <summary>
        /// The fully qualified type is needed because inside this namespace Competitor would
        /// resolve to the OpenTrack Competitor class.
        /// </summary>
        public OT_Competitor(norririo.competition.Competitor c)
        {
            this.Bib = c.Bib;
            if (c.Type == Dradetra.Athletics.Enums.CompetitorType.Relay || c.Type == Dradetra.Athletics.Enums.CompetitorType.Relay )
            {
                // Empty string rather than null, so a relay still carries a first-name value.
                this.Firstname = "";
            }
            else
            {
                this.Firstname = c.Firstname;
            }
            

            this.Lastname = c.Lastname;
            this.Nation = c.Nation;
            this.Yob = c.Yob;
            this.Code = c.Code;
        }
    }
}
