/*
 * Live event progress with explicit values 0 to 3; None is the default.
 */
namespace norririo.resources.Dto.LiveResultsLink
{
    public enum LiveEventState
    {
        None = 0,
        StartlistAvailable = 1,
        InProgress = 2,
        Finished = 3
    }
}
