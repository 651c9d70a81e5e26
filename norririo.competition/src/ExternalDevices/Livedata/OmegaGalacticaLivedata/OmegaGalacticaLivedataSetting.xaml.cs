/*
 * Code-behind for the settings panel that OmegaGalacticaLivedata creates and binds to itself as
 * DataContext. The constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livedata.OmegaGalacticaLivedata
{
    /// <summary>
    /// Interaction logic for OmegaGalacticaLivedataSetting.xaml
    /// </summary>
    public partial class OmegaGalacticaLivedataSetting : UserControl
    {
        public OmegaGalacticaLivedataSetting()
        {
            InitializeComponent();
        }
    }
}
