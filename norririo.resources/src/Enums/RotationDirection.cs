/*
 * Three directions; Unknown is zero, so an unset value reads as Unknown.
 */
namespace norririo.resources.Enums
{
    public enum RotationDirection
    {
        Unknown,
        Left,
        Right
    }
}
