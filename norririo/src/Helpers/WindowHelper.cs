/*
 * Places a window relative to the application's main window by making that window its owner. It
 * then offsets the window 10 units from the owner's top-left corner when careForSplash is set, or
 * otherwise uses the shared default startup location.
 */
using System.Windows;

namespace norririo.Helpers
{
    /// <summary>
    /// Holds functions to control all things related to windows.
    /// </summary>
    public static class WindowHelper
    {
        public static void SetDefaultWindowStartupLocation(Window wd, bool careForSplash = false)
        {
            // Without a window or a main window, nothing is owned or positioned.
            if (wd == null || Application.Current?.MainWindow == null)
            {
                return;
            }
            wd.Owner = Application.Current.MainWindow;
            if (careForSplash)
            {
                wd.WindowStartupLocation = WindowStartupLocation.Manual;
                wd.Left = wd.Owner.Left + 10;
                wd.Top = wd.Owner.Top + 10;
            }
            else
            {
                wd.WindowStartupLocation = DefaultWindowStartupLocation;
            }
        }

        /// <summary>
        /// This is a mutable public field, so changing it affects every later call that does not
        /// set careForSplash.
        /// </summary>
        public static WindowStartupLocation DefaultWindowStartupLocation = WindowStartupLocation.CenterOwner;
    }
}
