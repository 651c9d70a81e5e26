/*
 * Code-behind for the settings panel that OmegaStarLivedata creates and binds to itself as
 * DataContext. The constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livedata.OmegaStar
{
    /// <summary>
    /// Interaction logic for OmegaStarLivedataSetting.xaml
    /// </summary>
    public partial class OmegaStarLivedataSetting : UserControl
    {
        public OmegaStarLivedataSetting()
        {
            InitializeComponent();
        }
    }
}
