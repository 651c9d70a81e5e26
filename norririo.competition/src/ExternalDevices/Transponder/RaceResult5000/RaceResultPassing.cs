/*
 * Declares an empty subclass of TransponderPassing that adds no members or behavior of its own.
 */
using BRARETEC.Communication;

namespace norririo.competition.ExternalDevices.Transponder.RaceResult5000
{
    public class RaceResultPassing : TransponderPassing
    {
        public RaceResultPassing()
        {
        }
    }


}
