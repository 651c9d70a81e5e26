/*
 * Settings control for the V2 FinishLynx device, whose button downloads the
 * "Dradetra-FinishLynx-All2.lss" file through TimingFileDownloadHelper.
 */
using System.Windows;

namespace norririo.competition.ExternalDevices.Livedata.Finishlynx2
{
    public partial class Finishlynx2LivedataSetting
    {
        public Finishlynx2LivedataSetting()
        {
            InitializeComponent();
        }

        private void btn_GetLss_OnClick(object sender, RoutedEventArgs e)
        {
            TimingFileDownloadHelper.GetLynxLssFile("Dradetra-FinishLynx-All2.lss");
        }
    }
}
