/*
 * Round states with fixed numbers 0 to 8 in ascending order, so comparing the numbers follows the
 * listed sequence.
 */
namespace norririo.resources.Enums
{
    public enum RoundState
    {
        None = 0,
        RoundSet = 1,
        StartlistSetting = 2,
        StartlistSet = 3,
        StartlistOfficial = 4,
        InProgress = 5,
        Finished = 6,
        ResultsOfficial = 7,
        CertificatePrinted = 8
    }
}
