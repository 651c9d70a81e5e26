/*
 * Live entry states; OK is value 0 and therefore the default.
 */
namespace norririo.resources.Dto.LiveResultsLink
{
    public enum LiveEntryState
    {
        OK,
        abg,
        na,
        disq,
        aufg
    }
}
