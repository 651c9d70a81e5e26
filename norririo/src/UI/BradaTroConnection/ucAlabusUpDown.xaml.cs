/*
 * Loads the meeting list of the chosen Alabus server with the login typed in and shows it in the
 * grid. The download runs off the UI thread, and a failure is logged and shown to the user instead
 * of being thrown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using norririo.resources;
using norririo.resources.ExternalInterfaces.GARNEMEX;
using norririo.resources.ExternalInterfaces.GARNEMEX.MeetingData;

namespace norririo.UI.BradaTroConnection
{
    /// <summary>
    /// The Alabus platform: lists the meetings of the chosen server with the user's login, through
    /// the meeting adapter of norririo.resources.
    /// </summary>
    public partial class ucAlabusUpDown : ucNorririoBase
    {
        public ucAlabusUpDown()
        {
            InitializeComponent();
        }

        private async void btn_LoadCompetitions_Click(object sender, RoutedEventArgs e)
        {
            // With no server picked, or an item that is not an AlabusServer, the live server is
            // used.
            var server = cb_Server.SelectedItem is AlabusServer s ? s : AlabusServer.Live;
            var adapter = new AlabusMeetingAdapter(server, txt_User.Text, txt_Password.Password);
            try
            {
                // Task.Run keeps the window responsive during the download; the await resumes on
                // the UI thread, so ItemsSource can be set here.
                dg_Competitions.ItemsSource = await Task.Run(() => adapter.DownloadCompetitionList());
            }
            catch (Exception ex)
            {
                // On failure the grid keeps its previous list.
                GlobalListener.Instance.NotifyGlobalLog(this, "Alabus: " + ex.Message, GlobalLogLevel.Error);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
