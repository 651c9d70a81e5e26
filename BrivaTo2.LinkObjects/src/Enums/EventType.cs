/*
 * Field event disciplines as ints: jumps take 0 to 3, throws 4 to 7.
 */
namespace BrivaTo2.LinkObjects.Enums
{
    public enum EventType : int
    {
        Longjump = 0,
        TripleJump = 1,
        Highjump = 2,
        PoleVault = 3,
        Hammer = 4,
        Discus = 5,
        Javelin = 6,
        ShotPut = 7
    }
}
