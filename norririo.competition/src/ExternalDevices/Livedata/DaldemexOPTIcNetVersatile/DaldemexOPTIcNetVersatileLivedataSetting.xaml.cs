/*
 * Code-behind for the settings view of the OPTIc.Net Versatile live-data device, whose constructor
 * makes that device the view's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition.ExternalDevices.Fotofinish;

namespace norririo.competition.ExternalDevices.Livedata.DaldemexOPTIcNetVersatile
{
    /// <summary>
    /// Interaction logic for DaldemexOPTIcNetVersatileLivedataSetting.xaml
    /// </summary>
    public partial class DaldemexOPTIcNetVersatileLivedataSetting : UserControl
    {
        public DaldemexOPTIcNetVersatileLivedataSetting()
        {
            InitializeComponent();
        }
    }
}
