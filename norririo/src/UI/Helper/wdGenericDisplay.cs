using System;
using System.Windows;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Shows a screen (a user control) in a window of its own, for example a screen opened as a
    /// dialog in network mode. The screen is released when the window closes, so the caller can put
    /// it back into its own pane.
    /// </summary>
    public class wdGenericDisplay : Window
    {
        public wdGenericDisplay(UIElement content)
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = content;
            Closed += WdGenericDisplay_Closed;
        }

        private void WdGenericDisplay_Closed(object sender, EventArgs e)
        {
            Content = null;
        }
    }
}
