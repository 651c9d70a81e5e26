/*
 * Athlete search request and return types add no members of their own, so both carry exactly the
 * fields of SyvotoCompetitor.
 */
using SyvotoStructure;
using Newtonsoft.Json;

namespace norririo.competition.ExternalInterfaces.WorldAthletics
{
    public class AthleteSearchRequest:SyvotoCompetitor
    {
        public AthleteSearchRequest():base()
        {

        }
    }

    public class AthleteSearchReturn:AthleteSearchRequest
    {

    }
}
