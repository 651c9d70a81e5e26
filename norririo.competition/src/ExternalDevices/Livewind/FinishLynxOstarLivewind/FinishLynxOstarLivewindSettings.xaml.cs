/*
 * Code-behind for the Ostar device's settings panel; the device constructor creates it and binds
 * it to itself through DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livewind.FinishLynxOstarLivewind
{
    /// <summary>
    /// Interaktionslogik für FinishLynxOstarLivewindSettings.xaml
    /// </summary>
    public partial class FinishLynxOstarLivewindSettings : UserControl
    {
        public FinishLynxOstarLivewindSettings()
        {
            InitializeComponent();
        }
    }
}
