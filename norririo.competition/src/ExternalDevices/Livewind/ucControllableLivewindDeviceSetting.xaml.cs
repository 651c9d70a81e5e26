using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livewind
{
    /// <summary>
    /// Settings of a wind gauge that can be told to measure (IControllableLivewindDevice); the
    /// device sets itself as DataContext.
    /// </summary>
    public partial class ucControllableLivewindDeviceSetting : UserControl
    {
        public ucControllableLivewindDeviceSetting()
        {
            InitializeComponent();
        }
    }
}
