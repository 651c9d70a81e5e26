/*
 * Settings control for the V1 FinishLynx device, whose button downloads the matching
 * "Dradetra-FinishLynx-All.lss" file through TimingFileDownloadHelper.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livedata.Finishlynx
{
    public partial class FinishlynxLivedataSetting
    {
        public FinishlynxLivedataSetting()
        {
            InitializeComponent();
        }

        private void btn_GetLss_OnClick(object sender, RoutedEventArgs e)
        {
            TimingFileDownloadHelper.GetLynxLssFile("Dradetra-FinishLynx-All.lss");
        }
    }
}
