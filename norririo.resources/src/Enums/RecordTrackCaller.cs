/*
 * Seven caller kinds numbered by declaration order; RulerBoard is last, with value 6.
 */
namespace norririo.resources.Enums
{
    public enum RecordTrackCaller
    {
        GfxTime,
        Gfx,
        Cis,
        PrintHeader,
        PrintTag,
        Other,
        RulerBoard
    }
}
