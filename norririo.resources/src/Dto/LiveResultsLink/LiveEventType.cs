/*
 * Event kinds for live results; Longjump is value 0 and the default.
 */
namespace norririo.resources.Dto.LiveResultsLink
{
    public enum LiveEventType
    {
        Longjump,
        TripleJump,
        Highjump,
        PoleVault,
        Hammer,
        Discus,
        Javelin,
        ShotPut
    }
}
