using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Fotofinish.OmegaStar
{
    /// <summary>
    /// Interaction logic for OmegaStarSetting.xaml
    /// </summary>
    public partial class OmegaStarSetting : UserControl
    {
        /// <summary>
        /// Settings panel for the OmegaStar camera system; its markup declares no content, so the
        /// constructor only loads the empty XAML.
        /// </summary>
        public OmegaStarSetting()
        {
            InitializeComponent();
        }
    }
}
