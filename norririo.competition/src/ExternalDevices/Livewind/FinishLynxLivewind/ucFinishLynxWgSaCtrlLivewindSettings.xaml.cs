/*
 * Code-behind for the WG-SA-CTRL device's settings panel; the device constructor creates it and
 * sets the device as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livewind.FinishLynxLivewind
{
    /// <summary>
    /// Interaction logic for ucFinishLynxWgSaCtrlLivewindSettings.xaml
    /// </summary>
    public partial class ucFinishLynxWgSaCtrlLivewindSettings : UserControl
    {
        public ucFinishLynxWgSaCtrlLivewindSettings()
        {
            InitializeComponent();
        }
    }
}
