using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Statistica.UI
{
    /// <summary>
    /// Base of the Statistica panels that wdMain shows as tabs: the App they work on, and the tab's
    /// Title and Icon.
    /// </summary>
    public class ucPerformanceBase : UserControl
    {
        public App App => Application.Current as App;

        public string Title { get; set; }

        public ImageSource Icon { get; set; }
    }
}
