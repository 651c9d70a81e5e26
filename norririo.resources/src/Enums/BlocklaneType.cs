/*
 * Block lane kinds, round lane or sprint; RoundlaneSingle is default 0.
 */
namespace norririo.resources.Enums
{
    public enum BlocklaneType
    {
        RoundlaneSingle,
        RoundlaneDouble,
        RoundlaneHurdle,
        SprintSingle,
        SprintHurdle
    }
}
