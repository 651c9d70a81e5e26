/*
 * Qualification outcomes: none, directly, by value, or declined.
 */
namespace norririo.competition
{
    public enum QualificationState
    {
        None,
        QualifiedDirectly,
        QualifiedByValue,
        Decline,
    }
}
