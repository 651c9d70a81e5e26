/*
 * Provides an IsError extension that counts three PrinterStatus values as errors and every other
 * value as not an error.
 */
namespace RegistrationManager
{
  public static class PrinterStatusHelper
  {
    public static bool IsError(this PrinterStatus status)
    {
      if (status == PrinterStatus.UnknownError ||
        status == PrinterStatus.PrinterOffline ||
        status == PrinterStatus.PrinterPaperShortage)
      {
        return true;
      }

      return false;
    }
  }
}
