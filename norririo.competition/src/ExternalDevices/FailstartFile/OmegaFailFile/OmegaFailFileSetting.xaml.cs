using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.FailstartFile.OmegaFailFile
{
    /// <summary>
    /// Settings view of OmegaFailFile; the device sets itself as DataContext.
    /// </summary>
    public partial class OmegaFailFileSetting : UserControl
    {
        public OmegaFailFileSetting()
        {
            InitializeComponent();
        }
    }
}
