/*
 * Each named value's number equals the digits in its name; Unknown is zero and the default.
 */
namespace norririo.resources.Enums
{
    public enum TripleJumpBoardDistance
    {
        Unknown = 0,
        Meter5 = 5,
        Meter7 = 7,
        Meter9 = 9,
        Meter11 = 11,
        Meter13 = 13
    }
}
