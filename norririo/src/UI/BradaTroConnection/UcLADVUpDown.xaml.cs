/*
 * Imports a chosen LADV XML file into the current competition through a LadvCommunicator and shows
 * its progress in a status line and a log list. The button handler checks the preconditions, reads
 * the file and checks its version, then starts the import. The finished handler makes the import
 * result the current competition, saves it, and refreshes the main window's competition list,
 * short IDs, rounds and current day.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Threading;
using System.Windows.Threading;
using WPFLocalizeExtension.Extensions;
using norririo.resources;
using norririo.competition;
using norririo.competition.Ladv;


namespace norririo.UI.BradaTroConnection
{
    /// <summary>
    /// Interaktionslogik für ucLADVUpDown.xaml
    /// </summary>
    public partial class ucLADVUpDown : ucNorririoBase
    {
        private readonly LadvCommunicator ladvcom;
        private ManualResetEvent ResetSplashCreated;
        private Thread SplashThread;

        public ucLADVUpDown():base()
        {
            InitializeComponent();
            ladvcom = new LadvCommunicator();
            // Status messages from the communicator go through setStatus, so they show in both the
            // status text and the log list.
            ladvcom.setStatus = new resources.Helper.setStatusDelegate(setStatus);
            ladvcom.OnLadvImportFinished += ladvcom_OnLadvImportFinished;
        }



        /// <summary>
        /// A negative percent, such as the default -1, updates only the text and the log and leaves
        /// the progress bar where it was; setStatus("Reading", 40) also moves the bar to 40.
        /// </summary>
        private void setStatus(string text, int percent = -1)
        {
            prg_Downloadinfo.Text = text;
            lst_log.Items.Add(text);
            if (percent >= 0)
                prg_Downloadprogress.Value = percent;
        }

        private void btn_LaDvImport_Click(object sender, RoutedEventArgs e)
        {
            // In network mode the import is refused before any file dialog opens.
            if (this.App.IsNetworkMode == true)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_import_in_networkmode", null, null));
                return;
            }
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "*.xml|*.xml";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                return;

            // If there is no current competition, the handler returns without a message after the
            // file has been chosen.
            if (this.App.CurrentCompetition == null)
                return;

            try
            {
                string xmlpath=ofd.FileName;
                var LadvFile = ladvcom.GetLadv(xmlpath);
                // Any version string other than exactly "1.2" asks for confirmation, and answering
                // No stops before anything is imported.
                if (LadvFile.version != "1.2")
                {
                    if (MessageBox.Show("Ihre Datei ist nicht Version 1.2. Wir empfehlen die Verwendung von LADV XML 1.2 für bestmögliche Kompatibilität. Import trotzdem durchführen?", "LADV Import", MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                // The app setting is copied into this static flag before the import call.
                competition.Ladv.individual.generateRelaysInTeamEvents= this.App.Settings.GenerateRelaysInTeamEvents;

                ladvcom.ImportLadvToDatabase(LadvFile, this.App.CurrentCompetition);
            }
            catch(LadvException ex)
            {
                // LADV errors are logged as critical and show only their message; the catch below
                // logs any other exception the same way and shows its full text.
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to read LADV Import: " + Environment.NewLine + ex,GlobalLogLevel.Critical);
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Exception while reading LADV Import: " + Environment.NewLine +ex, GlobalLogLevel.Critical);
                MessageBox.Show(ex.ToString());
            }
        }

        private void ladvcom_OnLadvImportFinished()
        {
            try
            {
                // The database is saved before the main window's competition list is rebound to
                // the series' competitions.
                this.App.CurrentCompetition = ladvcom.import_result;
                
                this.App.DataBase.SaveChanges(true, false);
                this.App.wdMain.cmb_Competitions.ItemsSource = this.App.DataBase.Serie.Competitions;
                // Short IDs, single rounds and the current day are set up only when both the
                // competition and its series exist.
                if (this.App.CurrentCompetition != null)
                {
                    if (this.App.CurrentCompetition.Serie != null)
                    {
                        // generate ID
                        this.App.CurrentCompetition.Serie.GenerateAllShortIDs(this.App.ClientShortNumber);
                        // set round display
                        this.App.CurrentCompetition.GenerateSingleRounds();
                        this.App.setCurrentDay();    
                    }
                    
                }


                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // A failure anywhere above shows the exception text and returns, so neither the
                // success message nor the empty-competition check runs.
                return;
            }
            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_importsuccess", null, null));
            // check if some competition was empty. Should only happen with 2 competitions (Because on default there is the aggregation competition).
            if(this.App.DataBase.Serie.Competitions.Count == 2)
            {
                if (this.App.DataBase.Serie.Competitions.Any(c => c.Events.Count == 0))
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_emptycompetitionfound", null, null));
                }
            }
        }

    }
}
