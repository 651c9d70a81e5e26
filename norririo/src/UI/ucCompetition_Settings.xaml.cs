/*
 * Backs the competition settings panel, where the user creates, deletes and configures the current
 * competition and applies defaults to all its events. The constructor subscribes to
 * App.CurrentCompetitionChanged and fills two lists of start-list modes, one for running events
 * and one for technical events. Every switch of competition reattaches weak listeners to the new
 * competition's Types, Environment and ContainsParaAthletics, and each of those rebuilds both
 * lists. The click handlers confirm with the user first, and the structural changes refuse to run
 * while the broker server runs or the client should be connected. Afterwards they write to
 * App.CurrentCompetition, then save to the database or send the whole Serie's events to the
 * network.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.competition;
using System.Windows.Documents;
using norririo.asynccomm.BrokerModel;
using norririo.competition.StartlistModes;
using System.Reflection;
using Microsoft.Win32;
using BRARETEC.Reflection;
using MoreLinq;
using norririo.competition.Events;
using norririo.Helpers;
using norririo.resources.Enums;
using norririo.resources.Helper;
using Dradetra.Athletics.Enums;
using norririo.UI.Competition_Settings;
using WPFLocalizeExtension.Extensions;
using BRARETEC.WPF.FileDialogs;

namespace norririo.UI
{
    public partial class ucCompetition_Settings : ucNorririoBase
    {
        public ucCompetition_Settings()
        {
            InitializeComponent();

            // Subscribed before the lists exist, so a competition switch raised here only reaches
            // the handler once construction has finished, and the rebuild it starts is queued on
            // the dispatcher.
            this.App.CurrentCompetitionChanged += App_CurrentCompetitionChanged;


            // Both lists must exist before the first GenerateAvailableStartlistModes call, which
            // only adds to and removes from them and never creates them.
            StartlistModes = new ObservableList<IStartlistMode>();
            TechStartlistModes = new ObservableList<IStartlistMode>();

            GenerateAvailableStartlistModes();
        }

        /// <summary>
        /// Safe to call repeatedly: a mode is added only if no entry with the same InternalName
        /// exists, and every mode that no longer applies to the current competition is removed.
        /// This runs again whenever the current competition is switched and whenever its Types,
        /// Environment or ContainsParaAthletics change.
        /// </summary>
        protected void GenerateAvailableStartlistModes()
        {
            //erzeugen vorhanden Startlistmodes
            foreach (Type t in Reflector.GetTypesForInterface(typeof(IStartlistMode), Assembly.GetAssembly(typeof(IStartlistMode))))
            {
                // Each pass builds a fresh instance of every IStartlistMode type found in that
                // interface's assembly. Activator.CreateInstance needs a public parameterless
                // constructor on each type. The instance serves to test applicability and is kept
                // only when no entry with its InternalName is already listed.
                var instance = (IStartlistMode) Activator.CreateInstance(t);

                // A mode that does not fit the competition leaves both lists, whatever its
                // isRunApplicable and isTechApplicable say.
                if (!instance.isCompetitionApplicable(App.CurrentCompetition))
                {
                    StartlistModes.RemoveAll(sm => sm.InternalName == instance.InternalName, true);                    
                    TechStartlistModes.RemoveAll(sm => sm.InternalName == instance.InternalName, true);                    
                }

                else
                {
                    if (instance.isRunApplicable)
                    {
                        // An entry already listed is left in place rather than swapped for the new
                        // instance, so a mode that stays applicable keeps the same object across
                        // rebuilds.
                        if (!StartlistModes.Any(sm => sm.InternalName == instance.InternalName)) StartlistModes.Add(instance);
                    }
                    else
                        StartlistModes.RemoveAll(sm => sm.InternalName == instance.InternalName, true);

                    // Checked separately from isRunApplicable, so one mode can appear in both
                    // lists, in one, or in neither.
                    if (instance.isTechApplicable)
                    {
                        if (!TechStartlistModes.Any(sm => sm.InternalName == instance.InternalName)) TechStartlistModes.Add(instance);
                    }
                    else
                        TechStartlistModes.RemoveAll(sm => sm.InternalName == instance.InternalName, true);
                }
            }
        }




        /// <summary>
        /// Defaults to null. The constructor sets both properties to new lists, and the code here
        /// never replaces them afterwards; it only changes their contents.
        /// </summary>
        public static readonly DependencyProperty StartlistModesProperty =
            DependencyProperty.Register("StartlistModes", typeof(ObservableList<IStartlistMode>), typeof(ucCompetition_Settings),
                new PropertyMetadata(null));

        public static readonly DependencyProperty TechStartlistModesProperty =
            DependencyProperty.Register("TechStartlistModes", typeof(ObservableList<IStartlistMode>), typeof(ucCompetition_Settings),
                new PropertyMetadata(null));

        public ObservableList<IStartlistMode> StartlistModes
        {
            get { return (ObservableList<IStartlistMode>)GetValue(StartlistModesProperty); }
            set { SetValue(StartlistModesProperty, value); }
        }
        public ObservableList<IStartlistMode> TechStartlistModes
        {
            get { return (ObservableList<IStartlistMode>)GetValue(TechStartlistModesProperty); }
            set { SetValue(TechStartlistModesProperty, value); }
        }

        private void App_CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
        {
            // The lists are rebuilt only after App has raised its own change of CurrentCompetition,
            // so the mode boxes are already bound to the new competition and taking a mode out of
            // the list cannot clear the default of the competition left behind.
            Dispatcher.BeginInvoke(new Action(GenerateAvailableStartlistModes));

            // The rebuild above is queued even when the new competition is null; only the listener
            // wiring below is skipped.
            if (App.CurrentCompetition == null) return;

            // Removing before adding keeps one subscription per competition when the same
            // competition becomes current again. The weak event managers do not keep a previous
            // competition alive through these handlers.
            CollectionChangedEventManager.RemoveHandler(App.CurrentCompetition.Types, CompetitionTypesChanged); //Detect Endurance
            CollectionChangedEventManager.AddHandler(App.CurrentCompetition.Types, CompetitionTypesChanged);

            // One handler serves both property names; the name filter means other property changes
            // on the competition do not trigger a rebuild.
            PropertyChangedEventManager.RemoveHandler(App.CurrentCompetition, CompetitionEnvironmentChanged, "Environment");
            PropertyChangedEventManager.AddHandler(App.CurrentCompetition, CompetitionEnvironmentChanged, "Environment");

            PropertyChangedEventManager.RemoveHandler(App.CurrentCompetition, CompetitionEnvironmentChanged, "ContainsParaAthletics");
            PropertyChangedEventManager.AddHandler(App.CurrentCompetition, CompetitionEnvironmentChanged, "ContainsParaAthletics");
        }

        private void CompetitionTypesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Runs on every change to the Types collection, so while Endurance_Competition is
            // present, each later add or remove sends the bind request again. The handler reads
            // App.CurrentCompetition, not the sender.
            if (App.CurrentCompetition.Types.Contains(CompetitionType.Endurance_Competition))
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Endurance detected, sending Bind Request to IdleThread", GlobalLogLevel.Error);
                App.wdMain.ucEnduranceExecution.BindIdleThreadDispatcher();
            }

            GenerateAvailableStartlistModes();
        }

        private void CompetitionEnvironmentChanged(object sender, PropertyChangedEventArgs e)
        {
            GenerateAvailableStartlistModes();
        }

        private void butCreate_Click(object sender, RoutedEventArgs e)
        {
            // The same network guard appears in the create, delete and detailed-execution
            // handlers: any server state other than NotRunning blocks the change, and so does a
            // client that should be connected, even one that is currently disconnected.
            if (App.BrokerServer.RunState != BrokerServerRunState.NotRunning || App.BrokerClient.ShouldBeConnected)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:change_not_allowed_in_network"));
                return;
            }

            if (MessageBox.Show(
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:new_competition_prompt_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:new_competition_prompt_caption"), MessageBoxButton.YesNo) ==
                MessageBoxResult.No)
                return;

            var competition = new Competition(App.DataBase.Serie);

            competition.Serie = App.DataBase.Serie;
            // The new competition becomes current before the license and definition defaults are
            // set, so the steps below run on the competition now selected.
            App.CurrentCompetition = competition;

            // A null or empty license email leaves UploaderEmail as the constructor set it.
            if (!string.IsNullOrEmpty(this.App.License.Email))
            {
                competition.UploaderEmail = App.License.Email;
            }
            competition.ApplyLicenseDefaults(this.App.License);

            competition.ApplyDefinitionDefaults(this.App.Settings.DefinitionCulture);

            competition.UpdateNavigation();
        }

        private void butDelete_Click(object sender, RoutedEventArgs e)
        {
            if (App.BrokerServer.RunState != BrokerServerRunState.NotRunning || App.BrokerClient.ShouldBeConnected)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:change_not_allowed_in_network"));
                return;
            }

            // Refusing when one competition is left guarantees that First() below still finds a
            // competition after the removal. With two competitions, deleting one leaves one, and
            // that one becomes current.
            if (App.DataBase.Serie.Competitions.Count == 1)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_delete_last_competition"));
                return;
            }

            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_competition"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_competition"),
                MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // The entry removed is Serie.CurrentCompetition. The new current competition is the
            // first one left in the collection, not a neighbour of the deleted one.
            App.DataBase.Serie.Competitions.Remove(App.DataBase.Serie.CurrentCompetition);
            App.CurrentCompetition = App.DataBase.Serie.Competitions.First();
        }

        /// <summary>
        /// When this runs, the checkbox has already toggled DetailedExecution through its binding.
        /// A refusal in network mode or answering No toggles it back. Answering Yes rebuilds every
        /// single entry's results to match the new mode.
        /// </summary>
        private void cmb_DetailedExecution_Click(object sender, RoutedEventArgs e)
        {
            if (App.BrokerServer.RunState != BrokerServerRunState.NotRunning || App.BrokerClient.ShouldBeConnected)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:change_not_allowed_in_network"));
                // Reverts the value the checkbox binding has already written, so the competition
                // keeps its earlier mode.
                App.CurrentCompetition.DetailedExecution = !App.CurrentCompetition.DetailedExecution;
                return;
            }

            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:change_detailed_execution"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:change_details_execution_title"),
                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                wdSplash wd = new wdSplash();
                wd.SetInfo(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:please_wait_operation"));
                wd.Show();

                foreach (var ev in App.CurrentCompetition.Events)
                {
                    foreach (SingleEntry singleEntry in ev.SingleEntries)
                    {
                        // The decision is taken from the checkbox state, which at this point
                        // matches the already-toggled DetailedExecution.
                        if (!cmb_DetailedExecution.IsChecked.Value)
                        {
                            // The single result kept is a clone of Best. The entry's earlier
                            // Results list is replaced as a whole below, not edited in place.
                            Result r = (Result)singleEntry.Best.Clone();

                            // A clone whose oCount is zero gets Value 0. For example, a Best with
                            // Value 7.5 and oCount 0 becomes a single result with Value 0.
                            if (r.oCount == 0) r.Value = 0;

                            r.Highjumptries = "";

                            singleEntry.Results = new ObservableList<Result>();
                            singleEntry.Results.Add(r);

                            // The clone is pointed back at its entry, because it now lives in that
                            // entry's new Results list.
                            r.Entry = singleEntry;

                            // Only a clone without a Serie is attached to the competition's Serie.
                            // AddIfNotExists keeps Serie.Results free of a second copy of it.
                            if (r.Serie == null)
                            {
                                r.Serie = App.CurrentCompetition.Serie;
                                App.CurrentCompetition.Serie.Results.AddIfNotExists(r);
                            }

                            // Ordered results are rebuilt in both branches, because each branch
                            // replaces the results they are derived from.
                            singleEntry.generateOrderedResults();
                        }
                        else
                        {
                            singleEntry.CreateResults();
                            singleEntry.generateOrderedResults();
                        }
                    }
                }

                // One save covers all events and entries. The splash closes only after that save
                // returns.
                App.DataBase.SaveChanges(true);
                wd.Close();
            }
            else
            {
                App.CurrentCompetition.DetailedExecution = !App.CurrentCompetition.DetailedExecution;
            }
        }

        private void FileOpen_OnClick(object sender, RoutedEventArgs e)
        {
            // The Tag of the clicked control picks which print image to set. A tag not listed
            // below, or a cancelled dialog, changes nothing.
            var fe = (FrameworkElement) sender;

            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var s = dlg.FileName;

                switch ((string)fe.Tag)
                {
                    case "leftimage":                        
                        // The text box and the competition property are both set, so the path
                        // shows at once and is also stored on the competition.
                        tb_left_image.Text = s;
                        App.CurrentCompetition.Printing_image_left = s;
                        break;
                    case "centerimage":
                        tb_center_image.Text = s;
                        App.CurrentCompetition.Printing_image_center = s;
                        break;
                    case "rightimage":
                        tb_right_image.Text = s;
                        App.CurrentCompetition.Printing_image_right = s;
                        break;
                    case "topimage":
                        tb_top_image.Text = s;
                        App.CurrentCompetition.Printing_image_top = s;
                        break;
                    case "underfooterimage":
                        tb_underFooter_image.Text = s;
                        App.CurrentCompetition.Printing_image_underFooter = s;
                        break;
                    case "overheaderimage":
                        tb_overHeader_image.Text = s;
                        App.CurrentCompetition.Printing_image_overHeader = s;
                        break;
                    case "eventicon":
                        tb_eventicon_image.Text = s;
                        App.CurrentCompetition.Printing_image_EventIcon = s;
                        break;
                }
            }
        }



        private void btn_applyLanesToAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_change_all_lanes_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_change_all_lanes_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            // Each event of the current competition resets its own lanes. The network is then sent
            // every event of the Serie, not only those that changed.
            App.CurrentCompetition.Events.ForEach(ev => ev.SetDefaultLanes());

            var eventsToSynch = new List<EntityBase>();
            eventsToSynch.AddRange(App.CurrentCompetition.Serie.Events);
            GlobalListener.Instance.NotifyNetwork("this", eventsToSynch);
        }

        private void btn_applyCallroomToAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_change_all_callroom_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_change_all_callroom_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            // Same steps as the lanes button, here for callroom times.
            App.CurrentCompetition.Events.ForEach(ev => ev.SetCallroomTime());


            var eventsToSynch = new List<EntityBase>();
            eventsToSynch.AddRange(App.CurrentCompetition.Serie.Events);
            GlobalListener.Instance.NotifyNetwork("this", eventsToSynch);
        }

        private void CmbPrintLanguage_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void btn_applyFalseStartToAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_change_all_falsestart_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_change_all_falsestart_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            // Same steps as the lanes button, here for the false-start setting.
            App.CurrentCompetition.Events.ForEach(ev => ev.SetFalseStart());

            var eventsToSynch = new List<EntityBase>();
            eventsToSynch.AddRange(App.CurrentCompetition.Serie.Events);
            GlobalListener.Instance.NotifyNetwork("this", eventsToSynch);
        }

        private async void btn_UpdateSbPb_Click(object sender, RoutedEventArgs e)
        {
            // Answering No does not cancel. It runs the same update with overrule set to false.
            bool overrule = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_evs_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_evs_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes;

            // Exceptions from the update or the save are caught, logged and reported here, so none
            // leaves this async void handler.
            try
            {
                App.CurrentCompetition.UpdateAllEntryValues(overrule);

                await App.DataBase.SaveChangesIfOlderAsync(1, true);
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_values_finished"));
            }
            catch (Exception exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, exception.ToString(), GlobalLogLevel.Error);
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:something_went_wrong_check_log"));
            }
        }

        private void BtnSelectPhotoFinishImagesFolderPath_OnClick(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            // The dialog opens at the stored folder when it is set and still exists; otherwise it
            // opens at App.ImagePath.
            if (!string.IsNullOrWhiteSpace(App.CurrentCompetition.PhotoFinishImagesFolderPath) && PathExistsHelper.DirectoryExists(App.CurrentCompetition.PhotoFinishImagesFolderPath))
                dlg.SelectedPath = App.CurrentCompetition.PhotoFinishImagesFolderPath;
            else
                dlg.SelectedPath = App.ImagePath;

            if (dlg.ShowDialog())
            {
                App.CurrentCompetition.PhotoFinishImagesFolderPath = dlg.SelectedPath;
            }
        }

        private void BtnSelectVtoImagesFolderPath_OnClick(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            // Same start-folder choice as the photo-finish folder, for the Vto image path.
            if (!string.IsNullOrWhiteSpace(App.CurrentCompetition.VtoImagePath) && PathExistsHelper.DirectoryExists(App.CurrentCompetition.VtoImagePath))
                dlg.SelectedPath = App.CurrentCompetition.VtoImagePath;
            else
                dlg.SelectedPath = App.ImagePath;

            if (dlg.ShowDialog())
            {
                App.CurrentCompetition.VtoImagePath = dlg.SelectedPath;
            }
        }

        private void BtnVeriLynxOutputFolderPath_OnClick(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            // Unlike the two image folders, there is no App.ImagePath fallback here. Without a
            // valid stored path, the dialog opens wherever it starts by default.
            if (!string.IsNullOrWhiteSpace(App.CurrentCompetition.VerilynxOutputPath) && PathExistsHelper.DirectoryExists(App.CurrentCompetition.VerilynxOutputPath))
                dlg.SelectedPath = App.CurrentCompetition.VerilynxOutputPath;

            if (dlg.ShowDialog())
            {
                App.CurrentCompetition.VerilynxOutputPath = dlg.SelectedPath;
            }
        }

        private void btn_SetExternalCompetitionId(object sender, RoutedEventArgs e)
        {
            // Answering No leaves the competition's external ids unchanged.
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:external_id_dangerous"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:external_ids"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            var dlg = new wdCompetitionExternalIdEditor();
            dlg.Width = 400;
            // The editor receives the current competition itself.
            dlg.Competition = this.App.CurrentCompetition;
            norririo.Helpers.WindowHelper.SetDefaultWindowStartupLocation(dlg);

            var res = dlg.ShowDialog();
        }

        private void btn_ChangeCompetitionDates_OnClick(object sender, RoutedEventArgs e)
        {
            var dlg = new wdCompetitionDate();
            dlg.Competition = this.App.CurrentCompetition;

            // Owned by the main window, so the dialog stays in front of it.
            dlg.Owner = this.App.wdMain;
            dlg.ShowDialog();
        }

        private void btn_SearchVenue_Click(object sender, RoutedEventArgs e)
        {
            wdWorldAthleticsVenueSearch findVenue = new wdWorldAthleticsVenueSearch();
            findVenue.ShowDialog();

            // SelectedVenue stays null when the user closes the search without picking a venue,
            // and then the venue id is kept.
            if (findVenue.SelectedVenue != null)
            {
                this.App.CurrentCompetition.WorldAthletics_VenueId = findVenue.SelectedVenue.id.ToString();
            }
        }

        private async void btn_WaCompetitionSearch_Click(object sender, RoutedEventArgs e)
        {
            // The search is seeded with the competition's start date, country and town, and it
            // finishes before the dialog opens, so its results are there when the window appears.
            wdWorldAthleticsCompetitionSearch compSearch = new wdWorldAthleticsCompetitionSearch(this.App.CurrentCompetition.Start);
            compSearch.SetData(this.App.CurrentCompetition.Country, this.App.CurrentCompetition.Town);
            await compSearch.StartSearch();

            compSearch.ShowDialog();

            if (compSearch.SelectedCompetition != null)
            {               
                // A picked competition sets both the World Athletics external id and the venue id,
                // the venue coming from the picked competition.
                this.App.CurrentCompetition.SetExternalId(ExternalIdProvider.WorldAthletics, compSearch.SelectedCompetition.id.ToString());                
                this.App.CurrentCompetition.WorldAthletics_VenueId = compSearch.SelectedCompetition.venue.id.ToString();
            }
        }

        private void btn_Delete_All_intermediates_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_all_intermediates"),
               LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;


            // A second confirmation is needed, and either No ends the handler before anything is
            // deleted.
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_sure_no_way_back"),
               LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_no_way_back"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            // Reverse buffers every intermediate time of every event before the first
            // DeleteNavigations call, so the deletes walk that buffered list from its last item to
            // its first.
            this.App.CurrentCompetition.Events.SelectMany(s => s.IntermediateTimes).Reverse().ForEach(f => f.DeleteNavigations());

            this.App.DataBase.SaveChanges(true);
        }

        private void btn_Create_All_intermediates_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:create_all_intermediates_text"),
               LocExtension.GetLocalizedValue<string>("norririo.resources:ui:create_all_intermediates_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            // Each event rebuilds its own intermediate definitions, and a single save follows once
            // all events are done.
            this.App.CurrentCompetition.Events.ForEach(f => f.SetIntermediateDefininitions());

            this.App.DataBase.SaveChanges(true);
        }
    }
}
