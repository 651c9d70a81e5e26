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
        /// Settings panel for the OmegaStar camera system; the device sets its DataContext to the
        /// OmegaStar instance, so the constructor only loads the XAML.
        /// </summary>
        public OmegaStarSetting()
        {
            InitializeComponent();
        }
    }
}
