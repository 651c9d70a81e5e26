/*
 * Manages database templates stored as .sdf files in App.TemplatePath: it lists them, saves the
 * open database as one, deletes them, and creates a new database from one. Saving copies the open
 * database file while its "IsOpen" store line is temporarily set to "0". Loading copies the chosen
 * template to a new file and opens it. It then moves every competition's dates to the chosen start
 * date and strips heats, results and, depending on the load mode, entries or competitors and
 * clubs. Finally it resets states, GUIDs, import links and metadata. Each step that changes the
 * database or the template folder ends by reloading Templates.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.asynccomm.BrokerModel;
using norririo.resources;
using norririo.resources.Helper;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using Competition = norririo.competition.Competition;
using static norririo.competition.Helper.CompetitionHelper;


namespace norririo.UI
{
    public partial class ucFile_Templates : ucNorririoBase
    {
        public static readonly DependencyProperty TemplatesProperty =
            DependencyProperty.Register("Templates",
            typeof(ObservableList<NorririoTemplate>), typeof(ucFile_Templates));

        public ObservableList<NorririoTemplate> Templates
        {
            get => (ObservableList<NorririoTemplate>)GetValue(TemplatesProperty);
            set => SetValue(TemplatesProperty, value);
        }

        public ucFile_Templates()
        {
            // Assigned before InitializeComponent so bindings created there find an existing
            // collection.
            Templates = new ObservableList<NorririoTemplate>();
            InitializeComponent();
            LoadTemplates();
        }

        public void LoadTemplates()
        {
            // Without an App the list is left empty.
            if (App == null) return;
            Templates.Clear();
            var files = Directory.GetFiles(App.TemplatePath, "*.sdf");
            foreach (var file in files)
            {
                // Files that LoadFromFilename returns null for are skipped instead of listed.
                var templ = NorririoTemplate.LoadFromFilename(file);
                if (templ != null)
                    Templates.Add(templ);
            }

        }

        private void Txt_TargetFilename_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            SaveTemplate();
        }

        private void SaveTemplate()
        {
            if (!App.DatabaseIsOpen)
            {
                MessageBox.Show("no_database_loaded".Localize());
                return;
            }

            string target = txt_TargetFilename.Text;
            if (string.IsNullOrEmpty(target))
            {
                MessageBox.Show("no_filename_entered".Localize());
                return;
            }

            // The entered name gets ".sdf" appended and is placed in the template folder;
            // overwriting an existing template needs confirmation.
            string filename = Path.Combine(App.TemplatePath, target + ".sdf");
            if (File.Exists(filename) && MessageBox.Show("template_exists_override_prompt".Localize(), "template_exists_override_title".Localize(), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }
            App.DataBase.SaveChanges();

            // The copied file should carry a closed flag. "IsOpen" is set to "0" and saved before
            // File.Copy, then set back to "1" so the database still open in the app keeps its
            // flag. If the line is missing, the file is copied unchanged.
            var genCon = App.DataBase.Context.dbsGenericStoreLines.FirstOrDefault(gc => gc.Key == "IsOpen");
            if (genCon != null)
            {
                genCon.Value = "0";
            }
            App.DataBase.SaveChanges();
            File.Copy(App.DataBase.FilePath, filename, true);
            if (genCon != null)
            {
                genCon.Value = "1";
            }

            App.DataBase.SaveChanges();
            LoadTemplates();
        }

        private void btn_SaveTemplateClick(object sender, RoutedEventArgs e)
        {
            SaveTemplate();
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Dg_templates_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // There is no BrivaTo check here, unlike on the start page.
            if (App.BrokerClient.IsConnected || App.BrokerClient.ShouldBeConnected)
            {
                MessageBox.Show("database_change_revoke_client_mode".Localize());
                return;
            }

            if (App.BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                MessageBox.Show("database_change_revoke_server_mode".Localize());
                return;
            }

            // Pending changes to the current database are saved before it is replaced.
            if (App.DatabaseIsOpen)
            {

                if (MessageBox.Show("database_change_already_open".Localize(), "database_change_header".Localize(), MessageBoxButton.YesNo) == MessageBoxResult.No)
                    return;
                App.DataBase.SaveChanges();
            }

            if (dg_templates.SelectedItem is NorririoTemplate item)
            {
                var dia = new wdTemplateLoadTypeSelection();
                if (dia.ShowDialog() != true)
                    return;
                var loadMode = (TemplateLoadMode) dia.cmb_Dropdown.SelectedItem;

                var target = dia.StartDate;

                //new database
                if (App.DatabaseIsOpen)
                {
                    App.SetDatabaseOpenFlagClose();
                }
                var sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "sdf Files (*.sdf)|*.sdf";
                if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                if (File.Exists(sfd.FileName))
                {
                    MessageBox.Show("db_overwrite_cancel".Localize());
                    return;
                }
                // Copied without overwrite; the File.Exists check above has already refused
                // existing targets.
                File.Copy(item.Filepath, sfd.FileName);
                App.OpenDataBase(sfd.FileName);

                var comp = App.CurrentCompetition;
                // Whole days between the chosen date and the current competition's start date.
                // Example: if that competition starts 5 days before the chosen date,
                // shiftAmountDays is 5. It is 0 when there is no current competition or its start
                // is undated.
                var shiftAmountDays = comp?.Start.IsDated() == true
                    ? (target - comp.Start.Date).Days
                    : 0;

                // these offsets are precomputed so adding to any date (even one that is undated) won’t overflow
                var minDate = DateTimeHelper.MinDateTime.Date;
                var maxDate = DateTimeHelper.MaxDateTime.Date;

                // Drops the time of day and clamps the result instead of letting AddDays throw.
                // Example: if t is 2 days before maxDate and days is 5, the result is maxDate.
                DateTime AddDaysSafe(DateTime t, int days)
                    => days <= (maxDate - t.Date).Days
                        ? days >= (minDate - t.Date).Days
                            ? t.Date.AddDays(days)
                            : minDate
                        : maxDate; //clipping at MinDateTime/MaxDateTime rather than throwing exception (as we need AddDays rather than plain ticks)

                foreach (var competition in App.DataBase.Serie.Competitions)
                {
                    var originalStart = competition.Start;
                    var originalEnd = competition.End;
                    // The current competition and any undated competition start exactly on the
                    // chosen date. The others keep their day distance to it.
                    var start = competition == comp || !originalStart.IsDated()
                        ? target
                        : AddDaysSafe(originalStart, shiftAmountDays);
                    // The duration in days is kept only when both dates are set and the end is
                    // after the start; otherwise the end becomes the same day as the start.
                    var durationDays = originalStart.IsDated() && originalEnd.IsDated() && originalEnd > originalStart
                        ? (originalEnd.Date - originalStart.Date).Days
                        : 0;
                    competition.Start = start;
                    competition.End = AddDaysSafe(start, durationDays);
                    competition.Entrydate = start;
                    competition.DigiRegmanDeadlineDate = start;
                    // Receives the start from before the shift, since competition.Start has
                    // already been overwritten.
                    competition.ApplyDatesToRounds(originalStart, false);
                }

                App.setCurrentDay();
                // Heats and results are always deleted. Entries are deleted for WithCompetitors
                // and OnlyStructure, and competitors and clubs only for OnlyStructure.
                App.DataBase.Serie.DeleteHeatsAndResults();
                App.DataBase.SaveChanges();
                if (loadMode == TemplateLoadMode.OnlyStructure ||
                    loadMode == TemplateLoadMode.WithCompetitors)
                {
                    // SaveChanges follows each deletion step, so every removal is written before
                    // the next one runs.
                    App.DataBase.Serie.DeleteAllEntries();
                    App.DataBase.SaveChanges();
                }
                if (loadMode == TemplateLoadMode.OnlyStructure)
                {
                    App.DataBase.Serie.DeleteAllCompetitorsAndClubs();
                    App.DataBase.SaveChanges();
                }

                App.DataBase.Serie.ResetAllEntryStates();
                App.DataBase.Serie.ResetAllRoundandSquadStates();
                // Resets the copied data after the deletions so it does not keep the template's
                // run states, identifiers, import links or metadata.
                App.DataBase.Serie.RegenerateAllGuids();
                App.DataBase.Serie.ClearAllImportIds();
                App.DataBase.Serie.ClearExternalImportLinks();
                App.DataBase.Serie.ClearAllMetaData();
                App.DataBase.SaveChanges();
                App.wdMain.ForceDisplaySwitch(typeof(ucCompetition_Settings));
                // Shows the new competition's settings and closes this tab.
                App.wdMain.CloseTab(typeof(ucFile_Templates));
            }
        }

        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the template row it was clicked in.
            if (!(sender is Button cb)) return;
            var template = (NorririoTemplate)cb.DataContext;
            if (template == null) return;
            if (MessageBox.Show("really_delete_text".Localize(), 
                "Template_delete_caption".Localize(),
                MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return;
            try
            {
                File.Delete(template.Filepath);
                MessageBox.Show("template_deleted".Localize());
            }
            catch (Exception err)
            {
                // On failure the full exception is logged and a message is shown. The list is not
                // reloaded.
                GlobalListener.Instance.NotifyGlobalLog(this, err.ToString(), GlobalLogLevel.Error);
                MessageBox.Show("Fehler beim Löschen der Vorlage");
                return;
            }

            LoadTemplates();
        }
    }
}
