/*
 * Eight print filters with fixed numbers 0 to 7; All is zero and the default.
 */
namespace norririo.resources.Enums
{
    public enum PrintEventType
    {
        All = 0,
        Run = 1,
        VerticalJump = 2,
        HorizontalJump = 3,
        Throw = 4,
        Technical = 5,
        OnlySingle = 6,
        Multi = 7
    }
}
