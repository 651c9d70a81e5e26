/*
 * Kinds of intermediate timing points, from finish and round to km.
 */
namespace norririo.competition
{
    public enum IntermediateType
    {
        Finish,
        Round,
        km,
        Mixed,
        Other,
    }
}
