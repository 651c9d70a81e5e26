/*
 * Notification levels numbered 0 to 3 in declared order; Update is the default.
 */
namespace norririo.resources.Controls
{
    public enum NotificationLevel
    {
        Update,
        Information,
        Warning,
        Error
    }
}
