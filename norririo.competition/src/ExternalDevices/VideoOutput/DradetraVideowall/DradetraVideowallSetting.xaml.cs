/*
 * Code-behind for the videowall settings view; the device sets itself as its DataContext.
 */
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall
{
    public partial class DradetraVideowallSetting : UserControl
    {
        public DradetraVideowallSetting()
        {
            InitializeComponent();
        }
    }
}
