/*
 * Whether photo-finish data is submitted by bib or by lane.
 */
namespace norririo.competition.ExternalDevices.Fotofinish
{
    public enum FotofinishSubmissionType
    {
        ByBib,
        ByLane
    }
}
