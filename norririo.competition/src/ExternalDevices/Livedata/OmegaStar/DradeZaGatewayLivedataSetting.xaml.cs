/*
 * Code-behind for a WPF settings user control. Its constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livedata.OmegaStar
{
    /// <summary>
    /// Interaction logic for DradeZaGatewayLivedataSetting.xaml
    /// </summary>
    public partial class DradeZaGatewayLivedataSetting : UserControl
    {
        public DradeZaGatewayLivedataSetting()
        {
            InitializeComponent();
        }
    }
}
