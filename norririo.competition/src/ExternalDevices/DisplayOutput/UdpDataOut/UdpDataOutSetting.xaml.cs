/*
 * Code-behind for the UDP output settings view; UdpDataOut makes itself its DataContext.
 */
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.DisplayOutput.UdpDataOut
{
    /// <summary>
    /// Interaction logic for UdpDataOutSetting.xaml
    /// </summary>
    public partial class UdpDataOutSetting : UserControl
    {
        public UdpDataOutSetting()
        {
            InitializeComponent();
        }
    }
}
