/*
 * Five intermediate kinds numbered by declaration order, with Finish as zero.
 */
namespace norririo.resources.Enums
{
    public enum IntermediateType
    {
        Finish,
        Round,
        km,
        Mixed,
        Other
    }
}
