/*
 * Extends the kid record with its result rows and a check that last name, first name, sex and
 * birthdate are all non-blank. After SetData, sex and birthdate are always filled, so only the
 * names can fail the check.
 */
using System.Collections.Generic;

namespace norririo.competition.ExternalInterfaces.GARNEMEX.NachwuchsProjekte
{
    public class KidResultAthlete : EventKidDataKid
    {
        public List<AlabusKidResult> result { get; set; }

        public bool CheckData()
        {
            if (string.IsNullOrWhiteSpace(this.lastName))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.firstName))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.sex))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.birthdate))
            {
                return false;
            }

            return true;
        }
    }
}
