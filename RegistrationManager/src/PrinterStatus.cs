/*
 * Enumerates six printer states: OK, Disabled and four error conditions.
 */
namespace RegistrationManager
{
    public enum PrinterStatus
    {
        OK,
        Disabled,
        DeviceNotFound,
        UnknownError,
        PrinterOffline,
        PrinterPaperShortage,
    }
}
