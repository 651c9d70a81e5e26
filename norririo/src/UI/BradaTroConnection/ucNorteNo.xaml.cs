using System;
using System.Windows;
using norririo.ExternalInterface;
using norririo.resources.ExternalInterfaces.NorteNo;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.BradaTroConnection
{
    /// <summary>
    /// The NorteNo portal (BradaTro 3, OIDC login through BradaTro3Connector): lists the
    /// competitions of a date range and imports the selected one into the current competition;
    /// logging out drops the stored login.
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

        /// <summary>
        /// Downloads the selected competition (SyVoTo format) and copies it into the current
        /// competition, as the LADV import does.
        /// </summary>
        private async void btn_Download_Click(object sender, RoutedEventArgs e)
        {
            if (!(dg_Competitions.SelectedItem is BradaTro3Competition selected) || App.CurrentCompetition == null)
                return;
            var syvoto = await _connector.DownloadCompetition(selected.id, null);
            // A failed download has already been reported by the connector.
            if (syvoto == null)
                return;
            syvoto.CopyToCompetition(App.CurrentCompetition, App.Settings.GenerateRelaysInTeamEvents);
            App.CurrentCompetition.Serie.GenerateAllShortIDs(App.ClientShortNumber);
            App.CurrentCompetition.GenerateSingleRounds();
            App.DataBase.SaveChanges(true, false);
            App.setCurrentDay();
            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_importsuccess", null, null));
        }

        private void btn_ResetLogin_Click(object sender, RoutedEventArgs e)
        {
            _connector.ResetLogin();
            dg_Competitions.ItemsSource = null;
        }
    }
}
