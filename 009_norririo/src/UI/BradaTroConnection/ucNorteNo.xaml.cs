using System;
using System.Windows;
using norririo.ExternalInterface;

namespace norririo.UI.BradaTroConnection
{
    /// <summary>
    /// The NorteNo portal (BradaTro 3, OIDC login through BradaTro3Connector): lists the
    /// competitions of a date range; logging out drops the stored login.
    /// </summary>
    public partial class ucNorteNo : ucNorririoBase
    {
        private readonly BradaTro3Connector _connector = new BradaTro3Connector();

        public ucNorteNo()
        {
            InitializeComponent();
            dp_From.SelectedDate = DateTime.Today;
            dp_To.SelectedDate = DateTime.Today.AddMonths(1);
        }

        private async void btn_Search_Click(object sender, RoutedEventArgs e)
        {
            var from = dp_From.SelectedDate ?? DateTime.Today;
            var to = dp_To.SelectedDate ?? from;
            dg_Competitions.ItemsSource = await _connector.DownloadCompetitions(from, to, null);
        }

        private void btn_ResetLogin_Click(object sender, RoutedEventArgs e)
        {
            _connector.ResetLogin();
            dg_Competitions.ItemsSource = null;
        }
    }
}
