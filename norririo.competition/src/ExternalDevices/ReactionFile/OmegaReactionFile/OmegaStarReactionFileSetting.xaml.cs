/*
 * Code-behind of the settings panel that the OmegaStarReactionFile constructor creates and binds
 * to the device through its DataContext.
 */
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.ReactionFile.OmegaReactionFile
{
    /// <summary>
    /// Interaction logic for OmegaStarReactionFileSetting.xaml
    /// </summary>
    public partial class OmegaStarReactionFileSetting : UserControl
    {
        public OmegaStarReactionFileSetting()
        {
            InitializeComponent();
        }
    }
}
