/*
 * Main application window. It shows one screen at a time in cc_Maincontent and keeps a
 * MainContentItem for every screen opened so far in OpenTabs. The screen controls are created
 * once, in loadGui, after the App raises InitializationFinished, and the same instances are reused
 * on every visit. Menu handlers switch screens through addToAnchorablePane. For setup, settings,
 * fees and records, when broker networking is active, the screen instead opens in a modal
 * wdGenericDisplay; the window then saves and broadcasts the affected entities with NotifyNetwork.
 * The window also runs the file exports, LAP publishing and competition closing, downloading a
 * serie from a server, and the checks on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MoreLinq;
using Dradetra.Athletics.Enums;
using norririo.asynccomm;
using norririo.asynccomm.BrokerModel;
using norririo.competition;
using norririo.competition.ImportExport;
using norririo.resources;
using norririo.resources.Enums;
using norririo.resources.Helper;
using norririo.UI.Entries.Squads;
using norririo.UI.Execution;
using norririo.UI.Files;
using norririo.UI.Helper;
using norririo.UI.Helper.NorririoTab;
using norririo.UI.BradaTroConnection;
using norririo.UI.Printing;
using norririo.Helpers;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Internationalization;
using System.Linq;


namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdMain.xaml
    /// </summary>
    public partial class wdMain : Window, INorririoTabHost
    {
        #region Constructor

        public wdMain(resources.wdSplash splash)
        {
            // The property is registered with a null default, so a list is set before
            // InitializeComponent. Anything bound to OpenTabs while the XAML loads then sees a
            // list and not null.
            OpenTabs = new ObservableList<MainContentItem>();
            // May be null. Every splash update in loadGui is guarded for that case.
            _splash = splash;
            InitializeComponent();
            _app = (App)System.Windows.Application.Current;
            // The screens and the event hooks are deferred until the App reports that it is
            // initialized. Until then every screen field below is null, and any handler that
            // passes one to addToAnchorablePane would fail at GetType.
            _app.InitializationFinished += _app_InitializationFinished;

           

        }


        #endregion


        #region Properties


        /// <summary>
        /// Backing dependency property for OpenTabs, so the XAML can bind the tab strip to it. The
        /// constructor replaces the null default.
        /// </summary>
        public static readonly DependencyProperty OpenTabsProperty =
            DependencyProperty.Register("OpenTabs", typeof(ObservableList<MainContentItem>), typeof(wdMain), new PropertyMetadata(null));


        public ObservableList<MainContentItem> OpenTabs
        {
            get { return (ObservableList<MainContentItem>)GetValue(OpenTabsProperty); }
            set { SetValue(OpenTabsProperty, value); }
        }


        #endregion


        #region Methods

        /// <summary>
        /// Removes the tab and shows the neighbour that now sits at the same position, or the one
        /// before it, or the first. With tabs [A, B, C], closing B (index 1) leaves [A, C] and
        /// shows C; closing C (index 2) leaves [A, B], index 2 is empty, so B at index 1 is shown.
        /// </summary>
        public void CloseTab(MainContentItem t)
        {

            // Index taken before removal. An item not in the list gives -1, the Remove does
            // nothing, both index lookups return null, and the first tab is shown.
            var currentIndex = OpenTabs.IndexOf(t);
            OpenTabs.Remove(t);

            // With no tabs left, the content area is emptied instead of keeping the closed screen
            // visible.
            if (!OpenTabs.Any())
            {
                cc_Maincontent.Content = null;
                return;
            }

            var nextTab = OpenTabs.ElementAtOrDefault(currentIndex) ?? OpenTabs.ElementAtOrDefault(currentIndex - 1)
                          ?? OpenTabs.FirstOrDefault();

            if (nextTab != null)
            {
                // Reuses the normal switch path, so the neighbour also becomes the only selected
                // tab and the help pane follows it.
                addToAnchorablePane(nextTab.NorririoBase);
            }
            else
            {
                cc_Maincontent.Content = null;
            }



        }


        /// <summary>
        /// Runs once the App has finished initializing. Events are hooked first, then every screen
        /// instance is built.
        /// </summary>
        private void _app_InitializationFinished()
        {
            AttachEvents();

            loadGui();
            
        }



        private void btn_Breakpoint_Click(object sender, RoutedEventArgs e)
        {
            // Modal debug dialog on the current competition; this handler blocks until it closes.
            wdTeamdebug w = new wdTeamdebug(_app.CurrentCompetition);
            w.ShowDialog();
        }


        public void CloseTab(Type t)
        {

        }


        /// <summary>
        /// Lets other code bring a specific screen to the front and get its single instance back.
        /// Only the ten types tested below are mapped, by exact type equality, so a derived type or
        /// any other screen (for example ucRecords) returns null and leaves the display unchanged.
        /// </summary>
        public ucNorririoBase ForceDisplaySwitch(Type t)
        {


            if (t == typeof(ucListSchedule))
            {
                addToAnchorablePane(ucListSchedule);
                return ucListSchedule;
            }

            if (t == typeof(ucEntries))
            {
                addToAnchorablePane(ucEntries);
                return ucEntries;
            }

            if (t == typeof(ucStartlist))
            {
                addToAnchorablePane(ucStartlist);
                return ucStartlist;
            }

            if (t == typeof(ucExecution))
            {
                addToAnchorablePane(ucExecution);
                return ucExecution;
            }

            if (t == typeof(norririo.UI.EnduranceExecution.ucEnduranceExecution))
            {
                addToAnchorablePane(ucEnduranceExecution);
                return ucEnduranceExecution;
            }

            if (t == typeof(ucCompetition_Setup))
            {
                addToAnchorablePane(ucCompetition_Setup);
                return ucCompetition_Setup;
            }

            if (t == typeof(ucCompetition_Settings))
            {
                addToAnchorablePane(ucCompetition_Settings);
                return ucCompetition_Settings;
            }

            if (t == typeof(ucWizard))
            {
                addToAnchorablePane(ucWizard);
                return ucWizard;
            }

            if (t == typeof(ucFile_Templates))
            {
                addToAnchorablePane(ucFile_Templates);
                return ucFile_Templates;
            }

            if (t == typeof(ucCertificateEditor))
            {
                addToAnchorablePane(ucCertificateEditor);
                return ucCertificateEditor;
            }


            // No match: nothing is shown and the caller receives null.
            return null;

        }



        #endregion

        #region StatusBar Events

        /// <summary>
        /// The App instance, cast once in the constructor; nearly every handler reads its database,
        /// broker and settings through it.
        /// </summary>
        private readonly App _app;
        private resources.wdSplash _splash;
        /// <summary>
        /// Counts clock ticks so the memory readout refreshes less often than the clock.
        /// </summary>
        private int timerCount;

        #region GUI-Elemente

        /// <summary>
        /// Screen instances, one per screen, created in loadGui and kept for the window's lifetime.
        /// Because they are reused, a screen keeps its state between visits. The MainContentItem
        /// lookups compare against these references.
        /// </summary>
        private ucCamEntry ucCamEntry;
        private ucClubs ucClubs;
        private ucCompetition_Settings ucCompetition_Settings;
        private ucCompetition_Setup ucCompetition_Setup;
        private ucEntries ucEntries;
        public ucExecution ucExecution;
        public norririo.UI.EnduranceExecution.ucEnduranceExecution ucEnduranceExecution;
        private ucCallroomTimes ucCallroomTimes;
        private ucInterviewOverview ucInterviewOverview;
        private ucOfficialCommunicationOverview ucOfficialCommunicationOverview;
        private ucAllFees ucAllFees;

        private ucFile_Nepen ucFile_Nepen;
        private ucFile_Templates ucFile_Templates;
        private ucImportOldNorririo ucImportOldNorririo;
        private ucFileImporter ucFileImporter;
        private ucBrokerserver ucBrokerserver;
        private ucDefinitionsDownload ucDefinitionsDownload;
        private ucBrivaTo2 ucBrivaTo2;

        public ucListSchedule ucListSchedule;
        private ucPivotSchedule ucPivotSchedule;
        private ucNorririoSettings ucNorririoSettings;
        private ucPrintDispatcher ucPrintDispatcher;

        private ucSplitAndMerge ucSplitAndMerge;

        private norririo.UI.Entries.Squads.ucSquadsManagement ucSquadsManagement;

        public ucStartlist ucStartlist;
        private ucStartnumbers ucStartnumbers;
        private ucWizard ucWizard;

        private ucBradaTroUpDown ucBradaTroUpDown;
        private ucNorteNo ucNorteNo;
        private ucAlabusUpDown ucAlabusUpDown;
        private ucLADVUpDown ucLadvUp;

        private ucPrinting ucPrinting;
        public ucCertificateEditor ucCertificateEditor;
        public ucRegistrationcardEditor ucRegistrationcardEditor;
        private ucRecords ucRecords;
        private ucRegCheck ucRegCheck;
        #endregion GUI-Elemente

        /// <summary>
        /// Width of the right side column saved when its expander collapses, restored on expand;
        /// 300 until the first collapse.
        /// </summary>
        private double sidepane_width = 300;

        private ScreenCapture ScreenCaptureHelper = new ScreenCapture();

        #endregion

        #region EventHandler
        #region Framework-Events

        /// <summary>
        /// Binding the window to the App makes the App's properties available to the XAML bindings.
        /// The file screen is the first one shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = _app;
            addToAnchorablePane(ucFile_Nepen);
            this.Title = "Track and Field 3";
        }

        /// <summary>
        /// Asks for confirmation only when this is not a restart and a database is open. The editor
        /// checks, the saving of window settings and the unload run on every close that is not
        /// cancelled.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_app.IsRestartClosing && _app.DatabaseIsOpen)
            {
                // Refreshes the scheduler items so the state test below sees the current rounds.
                _app.ScheduleProvider.SetSchedulerItems(true);

                var schedules = _app.ScheduleProvider.SchedulerItems;


                // Passes only if no round is in a state ordered between RoundSet and Finished. If
                // any round is still in progress, no closing reminder is shown; the general close
                // question below is still asked.
                if (schedules.All(s => s.State >= RoundState.Finished || (s.State <= RoundState.RoundSet)))
                {
                    // Example: with states [Finished, RoundSet, Finished] the test above passes
                    // and the count is 2, so the closed-competition check runs.
                    var finishedSchedules = schedules.Count(s => s.State >= RoundState.Finished);

                    if (finishedSchedules >= 1)
                    {
                        // The CompetitionClosed store line is written by butCloseCompetition_Click
                        // when the close call succeeds. A missing or blank value means the
                        // competition was never closed.
                        var tafclosed = _app.DataBase.Context.dbsGenericStoreLines.FirstOrDefault(gc => gc.Key == "CompetitionClosed");

                        if (tafclosed == null || string.IsNullOrWhiteSpace(tafclosed.Value))
                        {
                            if (System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:norririo_close_without_closing_competition_text"),
                                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:norririo_close_without_closing_competition_caption"), MessageBoxButton.YesNo) ==
                                    MessageBoxResult.No)
                            {
                                // Cancelling the event keeps the window open; returning skips the
                                // general close question.
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }

                if (
                    System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:norririo_close_text"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:norririo_close_caption"),
                                                   MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }

            {
                // Runs even on restart closing or without an open database, because it sits
                // outside the confirmation branch.
                ucCertificateEditor.CheckDirty();
                ucRegistrationcardEditor.CheckDirty();
            }

            {
                // Size and state are stored in the App settings for the next start.
                _app.Settings.WindowHeight = Height;
                _app.Settings.WindowWidth = Width;

                if (WindowState == WindowState.Minimized)
                {
                    // A minimized window is stored as maximized, so the next start does not open
                    // minimized.
                    _app.Settings.WindowState = WindowState.Maximized;
                }
                else
                {
                    _app.Settings.WindowState = WindowState;
                }


                // DatabaseIsOpen is read again after UnloadApplication, and its value at that
                // point decides whether the handlers are removed.
                _app.UnloadApplication();

                if (_app.DatabaseIsOpen)
                {
                    DetachEvents();
                }
            }
        }

        /// <summary>
        /// Three subscriptions, removed again by DetachEvents. DataContext.DataBaseChanged is a
        /// static event, so it holds a reference to this window until it is removed.
        /// </summary>
        private void AttachEvents()
        {
            norririo.competition.DataContext.DataBaseChanged += DataContext_DataBaseChanged;
            _app.BrokerClient.DatabaseUpdate += BrokerClient_DatabaseUpdate;

            _app.Timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// The serie argument is not used. The combo is refilled from _app.DataBase.Serie.
        /// Dispatcher.Invoke runs the update on the UI thread and waits for it.
        /// </summary>
        private void BrokerClient_DatabaseUpdate(Serie serie)
        {
            Dispatcher.Invoke((Action)(() =>
                     {
                         GlobalListener.Instance.NotifyGlobalLog(this, "Updating CompList", GlobalLogLevel.Error);
                         cmb_Competitions.ItemsSource = _app.DataBase.Serie.Competitions;
                         GlobalListener.Instance.NotifyGlobalLog(this, "Finished Updating CompList", GlobalLogLevel.Error);
                     }
                     ), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Mirror of AttachEvents; called from Window_Closing only while a database is open.
        /// </summary>
        private void DetachEvents()
        {

            norririo.competition.DataContext.DataBaseChanged -= DataContext_DataBaseChanged;
            _app.BrokerClient.DatabaseUpdate -= BrokerClient_DatabaseUpdate;
            _app.Timer.Elapsed -= Timer_Elapsed;

        }

        /// <summary>
        /// Clock text uses HH:mm:ss.f, for example 14:05:09.3.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            tbDateTime.Text = string.Format("{0:HH\\:mm\\:ss\\.f}", DateTime.Now);
            timerCount++;
            // timerCount reaches 21 before the test passes, so the memory readout refreshes on
            // every 21st tick and the counter then restarts at 0.
            if (timerCount > 20)
            {
                // Integer division truncates. For example, 157,286,400 bytes / 1024 = 153,600, /
                // 1024 = 150, shown as "150MB". GetTotalMemory(false) reports the managed heap
                // without forcing a collection.
                tbMemoryFootprint.Text = ((GC.GetTotalMemory(false) / 1024) / 1024) + "MB";
                timerCount = 0;
            }

        }

        /// <summary>
        /// The argument is ignored; the handler reads _app.DataBase. Each database change adds one
        /// handler to that database's context. The competition list is filled only when that
        /// context reports its initialization finished.
        /// </summary>
        private void DataContext_DataBaseChanged(DataContext database)
        {

            if (_app.DataBase != null)
            {
                _app.DataBase.Context.InitializationFinished += DataBase_InitializationFinished;
            }
        }

        private void DataBase_InitializationFinished()
        {
            // DataContext is reassigned after a database switch, so the XAML bindings read the App
            // again.
            DataContext = _app;

            // Clears any wait cursor set while the database loaded.
            Mouse.OverrideCursor = null;


            // With no serie or no competitions, the combo keeps whatever ItemsSource it had
            // before.
            if (_app.DataBase.Serie != null && _app.DataBase.Serie.Competitions != null && _app.DataBase.Serie.Competitions.Count > 0)
            {
                cmb_Competitions.ItemsSource = _app.DataBase.Serie.Competitions;
            }

        }




        #endregion

        #region MenuItem-Events

        private void butFileNepen_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucFile_Nepen);
        }

        /// <summary>
        /// Modal variant of the records screen, used while broker networking is active. The
        /// existing tab for the same instance is closed first, so the control is not listed as a
        /// tab while the dialog hosts it.
        /// </summary>
        private void openRecordsInWindow()
        {
            var currentTab = OpenTabs.FirstOrDefault(c => c.NorririoBase == ucRecords);
            if (currentTab != null)
            {
                currentTab.Close();
            }

            wdGenericDisplay t = new wdGenericDisplay(ucRecords);
            // The dialog takes the main window's current size.
            t.Width = Width;
            t.Height = Height;

            t.Owner = this;
            // ShowDialog blocks, so the save and broadcast below run only after the user closes
            // the dialog.
            t.ShowDialog();

            // After saving, the competition with its records and tracking record items is
            // announced on the network as instances, so connected peers receive the edited data.
            _app.DataBase.SaveChanges(true);

            List<EntityBase> objs = new List<EntityBase>();
            objs.Add(_app.CurrentCompetition);
            objs.AddRange(_app.CurrentCompetition.Records);
            objs.AddRange(_app.CurrentCompetition.TrackingRecordItems);
            GlobalListener.Instance.NotifyNetwork("this", objs, null, null, NetworkChangeHandleType.Instance);
        }

        /// <summary>
        /// Three cases, shared by the fees, settings and setup buttons. If the client should be
        /// connected but is not, only a warning is shown. If the client is meant to be connected
        /// (and is), or the local broker server is not NotRunning, the modal window opens. With no
        /// networking at all, the screen opens as a normal tab.
        /// </summary>
        private void butRecords_Click(object sender, RoutedEventArgs e)
        {
            if (!_app.BrokerClient.IsConnected && _app.BrokerClient.ShouldBeConnected)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_network_not_connected"));
            }
            else if (_app.BrokerClient.ShouldBeConnected || _app.BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                openRecordsInWindow();
            }
            else
            {
                addToAnchorablePane(ucRecords);
            }
        }




        /// <summary>
        /// The single switch path for screens. It puts the control into the content area, points
        /// the help pane at it, and makes its tab the only selected one. objectToAdd must not be
        /// null, because GetType is called on it.
        /// </summary>
        private void addToAnchorablePane(System.Windows.Controls.UserControl objectToAdd)
        {
            cc_Maincontent.Content = objectToAdd;
            // The help pane shows the page of the screen in front (App.GetHelp: Help\<screen>.html).
            ucHelp.HtmlContent = objectToAdd.GetType().Name;


            // Tabs are matched by reference to the screen instance, so each screen has at most one
            // MainContentItem.
            var entries = OpenTabs.FirstOrDefault(ot => ot.NorririoBase == objectToAdd);
            if (entries == null)
            {

                // ParentWindow is set so the item can reach this window, the tab host.
                entries = new MainContentItem { NorririoBase = objectToAdd, ParentWindow = this };
                OpenTabs.AddIfNotExists(entries);

            }
            // All tabs are cleared first, so exactly one tab, the one just shown, ends up
            // selected.
            OpenTabs.ForEach(ot => ot.IsSelected = false);

            entries.IsSelected = true;
        }



        private void butFileSaveTemplate_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucFile_Templates);
        }

        private void butImportFile_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucFileImporter);
        }
        private void butImportOldNorririo_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucImportOldNorririo);
        }

        private void butSettings_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucNorririoSettings);
        }


        private void butPrintDispatcher_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucPrintDispatcher);
        }

        private void butBrokerserver_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucBrokerserver);
        }

        /// <summary>
        /// Builds every screen instance in sequence. Before each construction the splash shows a
        /// localized step text, so the splash reports which screen is being loaded. The final text
        /// marks the end.
        /// </summary>
        private void loadGui()
        {

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Execution"));

            // Execution screens come first; the rest follow in the order of the splash texts.
            ucExecution = new ucExecution();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_EnduranceExecution"));

            ucEnduranceExecution = new norririo.UI.EnduranceExecution.ucEnduranceExecution();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_CompetitionSettings"));

            ucCompetition_Settings = new ucCompetition_Settings();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_CompetitionSetup"));

            ucCompetition_Setup = new ucCompetition_Setup();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Schedule"));

            ucListSchedule = new ucListSchedule();


            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_ExtrasSchedule"));

            ucPivotSchedule = new ucPivotSchedule();


            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Fees"));

            ucAllFees = new ucAllFees();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_CamEntry"));

            ucCamEntry = new ucCamEntry();
            // Scans are looked up in the current competition; what they find goes to the registration check.
            ucCamEntry.SetBinding(ucCamEntry.CompetitionProperty, new System.Windows.Data.Binding(nameof(App.CurrentCompetition)) { Source = _app });
            // Scan results are routed to the registration check, or to a warning when nothing
            // matched.
            ucCamEntry.EntryFound += UcCamEntry_EntryFound;
            ucCamEntry.CompetitorFound += UcCamEntry_CompetitorFound;
            ucCamEntry.NoObjectFound += UcCamEntry_NoObjectFound;

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_SplitAndMerge"));

            ucSplitAndMerge = new ucSplitAndMerge();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Squads"));

            ucSquadsManagement = new ucSquadsManagement();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Startlists"));

            ucStartlist = new ucStartlist();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Startnumbers"));

            ucStartnumbers = new ucStartnumbers();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Clubs"));

            ucClubs = new ucClubs();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Entries"));

            ucEntries = new ucEntries();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Settings"));

            ucNorririoSettings = new ucNorririoSettings();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Brokerserver"));

            ucBrokerserver = new ucBrokerserver();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Brivato2"));

            ucBrivaTo2 = new ucBrivaTo2();


            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_FileNepen"));

            // The file screen is built here, so Window_Loaded and butFileNepen_Click use the
            // instance created at this point.
            ucFile_Nepen = new ucFile_Nepen();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Templates"));

            ucFile_Templates = new ucFile_Templates();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Importer"));

            ucImportOldNorririo = new ucImportOldNorririo();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Wizard"));

            ucWizard = new ucWizard();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Printing"));

            ucPrinting = new ucPrinting();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Certificate"));

            ucCertificateEditor = new ucCertificateEditor();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_RegCards"));

            ucRegistrationcardEditor = new ucRegistrationcardEditor();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_BradaTro"));

            ucBradaTroUpDown = new ucBradaTroUpDown();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_NorteNo"));

            ucNorteNo = new ucNorteNo();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Alabus"));

            ucAlabusUpDown = new ucAlabusUpDown();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Records"));

            ucRecords = new ucRecords();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Ladv"));

            ucLadvUp = new ucLADVUpDown();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_RegCheck"));

            ucRegCheck = new ucRegCheck();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_FileImporter"));

            ucFileImporter = new ucFileImporter();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_DefinitionsDownload"));

            ucDefinitionsDownload = new ucDefinitionsDownload();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_PrintDispatcher"));

            // Fully qualified type name; it is the same type as the ucPrintDispatcher field.
            ucPrintDispatcher = new UI.Printing.ucPrintDispatcher();


            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_CallroomTimes"));

            ucCallroomTimes = new ucCallroomTimes();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_InterviewOverview"));

            ucInterviewOverview = new ucInterviewOverview();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_OfficialCommunicationOverview"));

            ucOfficialCommunicationOverview = new ucOfficialCommunicationOverview();

            if (_splash != null)
                _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:GuiLoader_Finished"));


        }

        private void uc_liteschedule_ShouldClose(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Modal variant of the competition settings. The create/delete panel is hidden here; the
        /// tab path in butCompetitionSettings_Click shows it again.
        /// </summary>
        private void openSettingsInWindow()
        {
            ucCompetition_Settings.sp_CreateDeleteCompetition.Visibility = Visibility.Hidden;

            var currentTab = OpenTabs.FirstOrDefault(c => c.NorririoBase == ucCompetition_Settings);
            if (currentTab != null)
            {
                currentTab.Close();
            }

            wdGenericDisplay t = new wdGenericDisplay(ucCompetition_Settings);
            t.Width = Width;
            t.Height = Height;

            t.Owner = this;
            t.ShowDialog();

            // Saves, then broadcasts the competition with its fee items, extra fees, sessions, fee
            // reductions and hardware devices, which are the collections edited on this screen.
            _app.DataBase.SaveChanges(true);
            List<EntityBase> objs = new List<EntityBase>();
            objs.Add(_app.CurrentCompetition);
            objs.AddRange(_app.CurrentCompetition.FeeItems);
            objs.AddRange(_app.CurrentCompetition.ExtraFees);
            objs.AddRange(_app.CurrentCompetition.Sessions);
            objs.AddRange(_app.CurrentCompetition.FeeReductions);
            objs.AddRange(_app.CurrentCompetition.HardwareDevices);


            GlobalListener.Instance.NotifyNetwork("this", objs, null, null, NetworkChangeHandleType.Instance);
        }

        /// <summary>
        /// Same three cases as butRecords_Click. Only the tab path makes the create/delete panel
        /// visible.
        /// </summary>
        private void butCompetitionSettings_Click(object sender, RoutedEventArgs e)
        {
            if (!_app.BrokerClient.IsConnected && _app.BrokerClient.ShouldBeConnected)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_network_not_connected"));
            }
            else if (_app.BrokerClient.ShouldBeConnected || _app.BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                openSettingsInWindow();
            }
            else
            {
                ucCompetition_Settings.sp_CreateDeleteCompetition.Visibility = Visibility.Visible;
                addToAnchorablePane(ucCompetition_Settings);
            }
        }

        /// <summary>
        /// Modal variant of the competition setup. The tab is closed before the question is asked,
        /// so answering No leaves the screen closed and nothing is shown.
        /// </summary>
        private void openSetupInWindow()
        {
            var currentTab = OpenTabs.FirstOrDefault(c => c.NorririoBase == ucCompetition_Setup);
            if (currentTab != null)
            {
                currentTab.Close();
            }

            // The question asks whether to change the competition structure while networked. No
            // aborts before anything is saved or sent.
            if (System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_network_change_structure_text"),
                            NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_network_change_structure_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            ucCompetition_Settings.sp_CreateDeleteCompetition.Visibility = Visibility.Hidden;
            wdGenericDisplay t = new wdGenericDisplay(ucCompetition_Setup);
            t.Width = Width;
            t.Height = Height;

            t.Owner = this;
            t.ShowDialog();

            // Navigation is updated before saving, so the save and the broadcast include the
            // structure as edited in the dialog.
            _app.CurrentCompetition.UpdateNavigation();

            _app.DataBase.SaveChanges(true);

            // Broadcasts the competition and every serie-level structure collection: external ids,
            // classes, categories, events, rounds, squads, timeslots, intermediate times and
            // related values. Peers then rebuild the full setup.
            List<EntityBase> objs = new List<EntityBase>();
            objs.Add(_app.CurrentCompetition);
            objs.AddRange(_app.DataBase.Serie.CompetitionExternalIds);
            objs.AddRange(_app.DataBase.Serie.Classes);
            objs.AddRange(_app.DataBase.Serie.Categories);
            objs.AddRange(_app.DataBase.Serie.Events);
            objs.AddRange(_app.DataBase.Serie.EventsClasses);
            objs.AddRange(_app.DataBase.Serie.AlternativeEvaluations);
            objs.AddRange(_app.DataBase.Serie.AlternativeEvaluationsValues);
            objs.AddRange(_app.DataBase.Serie.Rounds);
            objs.AddRange(_app.DataBase.Serie.Subevents);
            objs.AddRange(_app.DataBase.Serie.Squads);
            objs.AddRange(_app.DataBase.Serie.RoundSquads);
            objs.AddRange(_app.DataBase.Serie.Timeslots);
            objs.AddRange(_app.DataBase.Serie.EventItems);
            objs.AddRange(_app.DataBase.Serie.IntermediateTimes);
            objs.AddRange(_app.DataBase.Serie.IntermediateTimeValues);

            GlobalListener.Instance.NotifyNetwork("this", objs, null, null, NetworkChangeHandleType.Instance);
        }

        /// <summary>
        /// Same three cases as the other networked screens. In the tab path the settings
        /// create/delete panel is made visible before the setup screen is shown.
        /// </summary>
        private void butCompetitionSetup_Click(object sender, RoutedEventArgs e)
        {
            if (!_app.BrokerClient.IsConnected && _app.BrokerClient.ShouldBeConnected)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_network_not_connected"));
            }
            else if (_app.BrokerClient.ShouldBeConnected || _app.BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                openSetupInWindow();
            }
            else
            {
                ucCompetition_Settings.sp_CreateDeleteCompetition.Visibility = Visibility.Visible;
                addToAnchorablePane(ucCompetition_Setup);
            }

        }

        private void butSchedule_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucListSchedule);
        }

        private void butPivotSchedule_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucPivotSchedule);
        }

        /// <summary>
        /// Modal variant of the fees screen. After the dialog, the competition and the serie's fees
        /// and extra fees are saved and broadcast.
        /// </summary>
        private void openFeesInWindow()
        {
            var currentTab = OpenTabs.FirstOrDefault(c => c.NorririoBase == ucAllFees);
            if (currentTab != null)
            {
                currentTab.Close();
            }

            wdGenericDisplay t = new wdGenericDisplay(ucAllFees);
            t.Width = Width;
            t.Height = Height;

            t.Owner = this;
            t.ShowDialog();

            _app.DataBase.SaveChanges(true);

            List<EntityBase> objs = new List<EntityBase>();
            objs.Add(_app.CurrentCompetition);
            objs.AddRange(_app.DataBase.Serie.Fees);
            objs.AddRange(_app.DataBase.Serie.ExtraFees);

            GlobalListener.Instance.NotifyNetwork("this", objs, null, null, NetworkChangeHandleType.Instance);
        }

        /// <summary>
        /// Same three cases as butRecords_Click, for the fees screen.
        /// </summary>
        private void butFees_Click(object sender, RoutedEventArgs e)
        {
            if (!_app.BrokerClient.IsConnected && _app.BrokerClient.ShouldBeConnected)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_network_not_connected"));
            }
            else if (_app.BrokerClient.ShouldBeConnected || _app.BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                openFeesInWindow();
            }
            else
            {
                addToAnchorablePane(ucAllFees);
            }
        }

        private void butEntries_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucEntries);
        }

        private void butClubs_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucClubs);
        }

        private void butStartnumbers_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucStartnumbers);
        }

        private void butSquads_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucSquadsManagement);
        }

        private void butSplitMerge_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucSplitAndMerge);
        }

        private void butCamEntry_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucCamEntry);
        }

        private void butEditStartlists_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucStartlist);
        }

        private void but_RegCheck_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucRegCheck);
        }

        /// <summary>
        /// A scanned entry or competitor is shown in the registration check, where the start is
        /// confirmed (the check-in).
        /// </summary>
        private void UcCamEntry_EntryFound(Entry entry)
        {
            addToAnchorablePane(ucRegCheck);
            ucRegCheck.ShowCompetitor(entry.Competitor, entry);
        }

        /// <summary>
        /// A competitor found without an entry is shown with the one-argument overload of
        /// ShowCompetitor.
        /// </summary>
        private void UcCamEntry_CompetitorFound(Competitor competitor)
        {
            addToAnchorablePane(ucRegCheck);
            ucRegCheck.ShowCompetitor(competitor);
        }

        /// <summary>
        /// The scanned text is not shown; the user gets a generic warning notification.
        /// </summary>
        private void UcCamEntry_NoObjectFound(string text)
        {
            _app.Notify(norririo.resources.Controls.NotificationLevel.Warning, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:NoRegistrationObjectFound"));
        }


        private void butPrinting_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucPrinting);
        }

        private void butCertificate_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucCertificateEditor);
        }

        private void butRegistrationcard_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucRegistrationcardEditor);
        }

        /// <summary>
        /// Prepares a certificate preview for a round. A relay event needs a Relay design and any
        /// other event needs a Single design. The editor's current design is kept if it has the
        /// right type; otherwise the first design of that type in the loaded file is taken. For
        /// example, a relay round with a Single design selected falls back to the file's first
        /// Relay design, and if there is none a message appears. Whatever happens, the editor is
        /// brought to the front at the end.
        /// </summary>
        public async Task SwitchToCertificates(Round rd)
        {
            var editor = ucCertificateEditor;
            // No file loaded, or a file without designs, means there is nothing to choose from.
            if (editor.PrintFile == null || editor.PrintFile.PrintDesigns.Count == 0)
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_no_design_loaded_in_editor"));
            }
            else
            {
                norririo.Printing.Pdos.PrintDesign desgn;
                if (rd.Event.IsRelayEvent)
                {
                    if (editor.CurrentDesign != null && editor.CurrentDesign.Type == norririo.Printing.Pdos.DesignType.Relay)
                    {
                        desgn = editor.CurrentDesign;
                    }
                    else
                    {
                        desgn = editor.PrintFile.PrintDesigns.FirstOrDefault(p => p.Type == norririo.Printing.Pdos.DesignType.Relay);
                    }
                }
                else
                {
                    if (editor.CurrentDesign != null && editor.CurrentDesign.Type == norririo.Printing.Pdos.DesignType.Single)
                    {
                        desgn = editor.CurrentDesign;
                    }
                    else
                    {
                        desgn = editor.PrintFile.PrintDesigns.FirstOrDefault(p => p.Type == norririo.Printing.Pdos.DesignType.Single);
                    }
                }

                if (desgn == null)
                {
                    MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_no_design_with_type_in_editor"));
                }
                else
                {
                    // The chosen design becomes current before the event and round are set, so
                    // GeneratePreview renders with it.
                    editor.CurrentDesign = desgn;
                    editor.cmbEvent.ResetFilter();
                    editor.cmbEvent.SelectedItem = rd.Event;
                    editor.SelectedRound = rd;
                    var objs = editor.GeneratePreview();
                    // The preview objects are sent through the App and awaited before the screen
                    // switch below.
                    await _app.SendDataAsync(objs);
                }

            }
            ForceDisplaySwitch(typeof(ucCertificateEditor));
        }


        private void butPalmaresImport_Click(object sender, RoutedEventArgs e)
        {
            wdPalmaresDownloader w = new wdPalmaresDownloader();
            w.ShowDialog();


        }

        /// <summary>
        /// Writes the UKC finisher CSV chosen by the user. Any exception during the dialog or the
        /// export shows a short message and logs the full exception text.
        /// </summary>
        private void butUkcExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();

                sfd.Filter = "*.csv|*.csv";
                if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                UkcFinisherExporter.ExportUkcFinisher(sfd.FileName, _app.CurrentCompetition);

                MessageBox.Show("Finisher Liste exportiert");

            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Export! Details im Log");
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        private void butExportResults_Click(object sender, RoutedEventArgs e)
        {
            ExportResults(false);
        }
        private void butExportResultsDradetraService_Click(object sender, RoutedEventArgs e)
        {
            ExportResults(true);
        }
        /// <summary>
        /// Shared by both result export buttons. The flag selects the DradetraService variant of
        /// FileResultExport's output.
        /// </summary>
        private void ExportResults(bool isDradetraEventService)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = new System.Windows.Forms.SaveFileDialog();
                s.Filter = "CSV|*.csv";
                s.Title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file");
                s.CheckFileExists = false;
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                string data = new FileResultExport().ExportCompetition(_app.CurrentCompetition, isDradetraEventService);
                // Encoding.Default on .NET Framework is the system's ANSI code page, so the file
                // matches the machine's regional encoding. An existing file is overwritten.
                File.WriteAllText(s.FileName, data, Encoding.Default);
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file_saved"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file"));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error on Export: " + ex, GlobalLogLevel.Error);
                MessageBox.Show("Fehler: " + ex);
            }
        }

        private async void butPullDigiregman_Click(object sender, RoutedEventArgs e)
        {
            await _app.PullDigiRegman();
        }

        private async void but_PushCompetitorlist_Click(object sender, RoutedEventArgs e)
        {
            FileUploader f = new FileUploader();
            // false is passed here; the close-competition path passes true for the same uploads.
            await f.PushCompetitorlist(_app.CurrentCompetition, false);
        }

        private async void but_PushResultlist_Click(object sender, RoutedEventArgs e)
        {
            FileUploader f = new FileUploader();
            await f.PushResultlist(_app.CurrentCompetition, false);
        }

        private async void but_PushEntrylist_Click(object sender, RoutedEventArgs e)
        {
            FileUploader f = new FileUploader();
            await f.PushEntrylist(_app.CurrentCompetition, false);
        }

        private async void but_PushCompetitionreport_Click(object sender, RoutedEventArgs e)
        {
            FileUploader f = new FileUploader();
            await f.PushCompetitionreport(_app.CurrentCompetition, false);
        }
        #endregion

        #endregion EventHandler



        /// <summary>
        /// The PhoenixFeeExport writes the CSV file itself; this handler only picks the path and
        /// reports success or the exception text.
        /// </summary>
        private void butExportFees_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = new System.Windows.Forms.SaveFileDialog();
                s.Filter = "Csv|*.csv";
                s.Title = "Buchungszeilen CSV Export";
                s.CheckFileExists = false;
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                
                norririo.competition.Feeexport.PhoenixCsv.PhoenixFeeExport exporter = new competition.Feeexport.PhoenixCsv.PhoenixFeeExport();
                exporter.WriteCsvFile(_app.CurrentCompetition, s.FileName);
                MessageBox.Show("Gespeichert!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Two dialogs. The modal wdFileExport chooses the mode, then a save dialog picks the file.
        /// If the first dialog is not confirmed, or its selection is not a FileExportMode, nothing
        /// happens and no message appears.
        /// </summary>
        private void butExportFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                wdFileExport f = new wdFileExport();
                f.Owner = this;

                bool? ret = f.ShowDialog();
                if (ret == true)
                {
                    object dropSelected = f.cmb_Dropdown.SelectedItem;
                    if (dropSelected is FileExportMode)
                    {
                        FileExportMode feMode = (FileExportMode)dropSelected;

                        System.Windows.Forms.SaveFileDialog s = new System.Windows.Forms.SaveFileDialog();
                        s.Filter = "CSV|*.csv";
                        s.Title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file");
                        s.CheckFileExists = false;
                        if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            return;
                        }

                        // FileExport builds the CSV for the chosen mode; it is written like the
                        // result export, in the system ANSI encoding.
                        string data = new FileExport().ExportCompetition(_app.CurrentCompetition, feMode);
                        File.WriteAllText(s.FileName, data, Encoding.Default);
                        MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file_saved"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file"));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error on Export: " + ex, GlobalLogLevel.Error);
                MessageBox.Show("Fehler: " + ex);
            }
        }



        /// <summary>
        /// The IPC imports run only with a competition selected; otherwise the click does nothing.
        /// </summary>
        private void butImportIpcPerformances_Click(object sender, RoutedEventArgs e)
        {
            if (_app.CurrentCompetition != null)
            {
                IpcImport.ImportPerformances(_app.CurrentCompetition);
            }
        }

        private void butImportIpcSdms_Click(object sender, RoutedEventArgs e)
        {
            if (_app.CurrentCompetition != null)
            {
                IpcImport.ImportSdmsIds(_app.CurrentCompetition);
            }
        }
        private void butImportIpcEntries_Click(object sender, RoutedEventArgs e)
        {
            if (_app.CurrentCompetition != null)
            {
                var cmp = _app.CurrentCompetition;
                IpcImport.ImportEntries(cmp);
            }
        }

        /// <summary>
        /// Exports into a folder chosen by the user instead of a single file; the target path is
        /// whatever the folder dialog returns.
        /// </summary>
        private void butExportIpcResultCsv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(_app.CurrentCompetition == null)
                {
                    return;
                }
                var cmp = _app.CurrentCompetition;

                System.Windows.Forms.FolderBrowserDialog fd = new System.Windows.Forms.FolderBrowserDialog();
                if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                
                new IpcExport().ExportToIPCFormat(cmp, fd.SelectedPath);
                
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file_saved"), 
                                NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file"));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error on IPC Export: " + ex, GlobalLogLevel.Error);
                MessageBox.Show("Error: " + ex);
            }
        }


        /// <summary>
        /// The database is saved before the toolbox opens. A negative result from SaveChanges(true)
        /// means saving is not possible right now, and the handler stops without a message; an
        /// exception is logged and also stops it. Only after a successful save does the
        /// confirmation appear, and then the modal toolbox on the current competition.
        /// </summary>
        private void butToolbox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_app.DataBase.SaveChanges(true) < 0)
                {
                    // swallow bc. this means we cant save right now
                    return;
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                return;
            }

            if (
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:toolbox_open_text"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:toolbox_open_title"),
                                               MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            wdToolbox f = new wdToolbox() { Competition = _app.CurrentCompetition };
            f.ShowDialog();
        }

        /// <summary>
        /// Same save-then-confirm sequence as butToolbox_Click, opening the developer toolbox
        /// instead.
        /// </summary>
        private void butDeveloperToolbox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_app.DataBase.SaveChanges(true) < 0)
                {
                    // swallow bc. this means we cant save right now
                    return;
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                return;
            }

            if (
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:toolbox_open_text"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:toolbox_open_title"),
                                               MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            wdDeveloperToolbox f = new wdDeveloperToolbox() { Competition = _app.CurrentCompetition };
            f.ShowDialog();
        }

        private void butSave_Click(object sender, RoutedEventArgs e)
        {
           
            if (_app.DataBase != null)
            {

                // Calls the context's SaveChanges directly, unlike the other handlers, which go
                // through DataBase.SaveChanges(true).
                _app.DataBase.Context.SaveChanges();

            }
        }

        private void butCompetitionWizard_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucWizard);
        }

        private void butAlabusUpDown_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucAlabusUpDown);
        }

        private void butBradaTroUpDown_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucBradaTroUpDown);

        }

        private void butNorteNo_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucNorteNo);
        }



        private void butLadv_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucLadvUp);
        }


        /// <summary>
        /// Saves first. Close() then raises Window_Closing, so the close questions still apply and
        /// can cancel the exit after the save.
        /// </summary>
        private void butExit_Click(object sender, RoutedEventArgs e)
        {
            if (_app.DataBase != null)
            {
                _app.DataBase.SaveChanges(true);
            }

            Close();

        }

        private void butHelpindex_Click(object sender, RoutedEventArgs e)
        {
            // Environment.CurrentDirectory is the process working directory, so the manual is
            // searched for relative to it: first in its parent folder, then in the folder itself.
            string manual = Path.Combine(Environment.CurrentDirectory, @"..\", "Track and Field 3 Handbuch.pdf");
            if (File.Exists(manual))
            {
                // Process.Start with a file path opens the file with the application associated
                // with its type.
                Process.Start(manual);
            }
            else
            {
                manual = Path.Combine(Environment.CurrentDirectory, "Track and Field 3 Handbuch.pdf");
                if (File.Exists(manual))
                {
                    Process.Start(manual);
                }
                else
                {
                    MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:manual_not_found"));
                }
            }

           
        }

        private void butWiki_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://wiki.vendor.example/");
        }

        private void butAbout_Click(object sender, RoutedEventArgs e)
        {
            var w = new norririo.UI.Helper.wdAboutNorririo() { Owner = this };
            w.ShowDialog();
        }

        private void butNorririoLicensing_Click(object sender, RoutedEventArgs e)
        {
            var w = new norririo.UI.Helper.wdNorririoLicensing() { Owner = this };
            w.ShowDialog();
        }


        private void Btn_Liveserver_OnClick(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucBrokerserver);
        }


        private void butdefinitions_download_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucDefinitionsDownload);           
        }

        private void butBrivaTo2_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucBrivaTo2);
        }



        /// <summary>
        /// Closes the competition on the LAP side. The steps run in order: upload-error checks, a
        /// refusal if the end date is still in the future, a confirmation, an extra question for
        /// ranking competitions without an id, resetting round states, a full upload, three file
        /// uploads, and finally the close call. The close is recorded locally only when that call
        /// succeeds.
        /// </summary>
        private async void butCloseCompetition_Click(object sender, RoutedEventArgs e)
        {
            if (_app.DataBase != null && _app.DatabaseIsOpen && _app.BrokerServer != null)
            {

                //Prüfungen
               

                if (!_checkCompetitionErrors())
                {
                    return;
                }


                // Only the date parts are compared. A competition ending today may be closed; one
                // ending tomorrow is refused.
                if (_app.CurrentCompetition.End.Date > DateTime.Now.Date)
                {
                    System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_close_future_competition"));
                    return;
                }

                if (System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_close_competition_warning_text"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_close_competition_warning_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                if (_app.CurrentCompetition.WorldRankingCompetition)
                {
                    // The missing-id question applies only to ranking competitions whose Country
                    // is one of these four values and that have no WorldAthletics external id; No
                    // aborts.
                    if (_app.CurrentCompetition.Country == "SUI" || _app.CurrentCompetition.Country == "LUX" || _app.CurrentCompetition.Country == "NED" || _app.CurrentCompetition.Country == "GER")
                    {
                        if (_app.CurrentCompetition.GetExternalId(ExternalIdProvider.WorldAthletics) == null)
                        {
                            if (System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_close_competition_no_waid_warning_text"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_close_competition_no_waid_warning_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                            {
                                return;
                            }
                        }
                    }
                }


              



                GlobalListener.Instance.NotifyGlobalLog(this, "Recalculating all RoundItem States", GlobalLogLevel.Error);
                // Every scheduler item's state is recomputed from its data, so states reached
                // during execution, such as Finished, are replaced by one of the three states
                // below.
                _app.ScheduleProvider.SetSchedulerItems(true);

                foreach (var sI in _app.ScheduleProvider.SchedulerItems)
                {
                    // No entries gives None. A round with heat groups where at least one single
                    // entry is already in a heat group gives StartlistSet, and all its heat groups
                    // are set to HeatSet. Any other item with entries gives RoundSet.
                    if (sI.EntriesCount == 0)
                        sI.State = RoundState.None;
                    else
                    {
                        if (sI is RoundItem rI && rI.HeatGroups.Any() && rI.SingleEntries.Any(se => se.HeatGroup != null))
                        {
                            sI.State = RoundState.StartlistSet;
                            foreach (var hG in ((RoundItem)sI).HeatGroups)
                            {
                                hG.State = HeatgroupState.HeatSet;
                            }
                            continue;
                        }

                        sI.State = RoundState.RoundSet;
                    }

                }



                try
                {
                    // _sendLapFull switches the broker to LapLive; the finally block below
                    // switches it back to the configured server whatever happens.
                    if (await _sendLapFull())
                    {
                        FileUploader fup = new FileUploader();
                        // The three uploads pass true, where the menu upload buttons pass false.
                        await fup.PushResultlist(_app.CurrentCompetition, true);
                        await fup.PushCompetitorlist(_app.CurrentCompetition, true);
                        await fup.PushCompetitionreport(_app.CurrentCompetition, true);

                        string fu = "api/CompetitionsApi/CloseCompetition?id=" + _app.CurrentCompetition.ObjId.ToString() + "&token=";
                        var retVal = _app.BrokerServer.LapUploadManager.MainUploader.LapApiCall(fu);

                        // Code 4 is the only value treated as success. It stores the current time
                        // under CompetitionClosed, which stops the closing reminder in
                        // Window_Closing. Any other code shows an error message.
                        if (retVal.Code == 4)
                        {

                            var tafclosed = _app.DataBase.Context.dbsGenericStoreLines.FirstOrDefault(gc => gc.Key == "CompetitionClosed");

                            // An existing line is updated, so repeated closing keeps one
                            // CompetitionClosed entry with the latest time.
                            if (tafclosed == null)
                            {
                                tafclosed = new GenericStoreLine()
                                {
                                    Key = "CompetitionClosed",
                                    Value = DateTime.Now.ToString()
                                };
                                _app.DataBase.Context.dbsGenericStoreLines.Add(tafclosed);
                            }
                            else
                            {
                                tafclosed.Value = DateTime.Now.ToString();
                            }

                            _app.DataBase.SaveChanges(true);

                            System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_competition_closed_success", null, null));
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>(string.Format("norririo.resources:ui:lap_compclose_error", retVal.Error)));
                        }
                    }
                }
                finally
                {
                    _app.BrokerServer.SetLapServer(_app.Settings.LapServer);
                }
            }
        }

        /// <summary>
        /// Returns false when publishing must stop. Upload errors from the serie are shown with a
        /// prefix that depends on whether the serie holds more than one competition; for example, a
        /// serie of two competitions gets the "multiple" text. A competition with Country "GER" and
        /// a blank ExternalId asks whether to go on, and No returns false.
        /// </summary>
        private bool _checkCompetitionErrors()
        {
            var sErrors = _app.CurrentCompetition.Serie.GetCompetitionUploadErrors();
            if (!string.IsNullOrEmpty(sErrors))
            {
                if (_app.CurrentCompetition.Serie.Competitions.Count > 1)
                {
                    sErrors = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competition_upload_error_multiple") + Environment.NewLine + sErrors;
                }
                else
                {
                    sErrors = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competition_upload_error_single") + Environment.NewLine + sErrors;
                }

                System.Windows.MessageBox.Show(sErrors);
                return false;
            }



            if (_app.CurrentCompetition.Serie.Competitions.Any(c => c.Country == "GER" && string.IsNullOrWhiteSpace(c.ExternalId)))
            {
                if (System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competition_upload_no_external_id_warning"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:proceed"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sends the whole serie to LAP live and returns true only on success. The confirmation for
        /// leaving a non-live server is asked only when a main uploader already exists. The first
        /// use creates the uploader without asking.
        /// </summary>
        private async Task<bool> _sendLapFull()
        {
            if (_app.BrokerServer.LapUploadManager.MainUploader != null)
            {
                if (_app.BrokerServer.GetLapServer() != LapServer.LapLive)
                {
                    if (System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_push_live_really_proceed"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:proceed"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        return false;
                    }
                }
            }


            // Creates the main uploader for the open serie, or points the existing one at the
            // current serie, so the upload uses the data now open.
            if (_app.BrokerServer.LapUploadManager.MainUploader == null)
            {
                _app.BrokerServer.LapUploadManager.AddNewUploader(_app.DataBase.Serie, LapUploaderType.Main);
            }
            else
            {
                _app.BrokerServer.LapUploadManager.MainUploader.Serie = _app.DataBase.Serie;
            }

            // Callers restore the configured server in their finally blocks after this switch.
            _app.BrokerServer.SetLapServer(LapServer.LapLive);

            // A false result from CheckGermanDVD ends the upload here without a message from this
            // method.
            if (!await _app.BrokerServer.LapUploadManager.MainUploader.CheckGermanDVD())
                return false;

            var retVal = await _app.BrokerServer.LapUploadManager.MainUploader.SendLapFullInstant(_app.DataBase.Serie);

            // A null result is reported as no connection; a result with Error set shows its
            // Message. In both cases false is returned and the callers skip the follow-up steps.
            if (retVal == null)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_no_connection"));
                return false;
            }

            if (retVal.Error)
            {
                System.Windows.MessageBox.Show(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_general_error"), retVal.Message));
                return false;
            }

            return true;
        }


        /// <summary>
        /// Requests the public LAP link for the serie, with the same uploader setup and switch to
        /// LapLive as _sendLapFull. The link shown is read from the competition's SelleLixLink
        /// after the request, not from the returned object. If that link is blank, the general
        /// error message with the result's Message is shown.
        /// </summary>
        private async void but_getLapLink(object sender, RoutedEventArgs e)
        {
            if (_app.BrokerServer.LapUploadManager.MainUploader == null)
            {
                _app.BrokerServer.LapUploadManager.AddNewUploader(_app.DataBase.Serie, LapUploaderType.Main);
            }
            else
            {
                _app.BrokerServer.LapUploadManager.MainUploader.Serie = _app.DataBase.Serie;
            }

            _app.BrokerServer.SetLapServer(LapServer.LapLive);


            var retVal = await _app.BrokerServer.LapUploadManager.MainUploader.RequestLapLink(_app.DataBase.Serie);

            if (retVal == null)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_no_connection"));
                return;
            }

            if (retVal.Error)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_link_not_available"));
                return;
            }

            if (!string.IsNullOrWhiteSpace(_app.CurrentCompetition.SelleLixLink))
            {
                // The input box displays the link in a copyable text field; its button only closes
                // it.
                wdInputbox wd = new wdInputbox()
                {
                    Width = 700,
                    Title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:sellelix"),
                    Owner = this,
                    InputText = _app.CurrentCompetition.SelleLixLink,
                    ButtonText = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:close"),
                    Prompt = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:publish_on_lap_successful_prompt")
                };
                wd.ShowDialog();
            }
            else
            {
                System.Windows.MessageBox.Show(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:lap_general_error"), retVal.Message));

            }



        }


        /// <summary>
        /// Publishes to LAP after the same error checks used for closing and a Yes/No question. On
        /// success it shows the SelleLixLink in an input box when one is set, or a plain message
        /// otherwise. The finally block restores the configured LAP server even if the user
        /// answered No.
        /// </summary>
        private async void butSendLapDirect_Click(object sender, RoutedEventArgs e)
        {
            if (_app.DataBase != null && _app.DatabaseIsOpen && _app.BrokerServer != null)
            {

                if (!_checkCompetitionErrors())
                {
                    return;
                }


                try
                {
                    if (System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:publish_on_lap_question"), NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:publish"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        if (await _sendLapFull())
                        {


                            if (!string.IsNullOrWhiteSpace(_app.CurrentCompetition.SelleLixLink))
                            {
                                wdInputbox wd = new wdInputbox()
                                {
                                    Title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:sellelix"),
                                    Width = 700,
                                    Owner = this,
                                    InputText = _app.CurrentCompetition.SelleLixLink,
                                    ButtonText = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:close"),
                                    Prompt = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:publish_on_lap_successful_prompt")
                                };
                                wd.ShowDialog();
                            }
                            else
                            {
                                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:publish_on_lap_successful_prompt"));
                            }
                        }

                    }

                }
                finally
                {
                    _app.BrokerServer.SetLapServer(_app.Settings.LapServer);

                }
            }
        }

        /// <summary>
        /// Closes the tabs of the four screens that have modal variants: settings, fees, setup and
        /// records. A screen without a tab is skipped by the null-conditional call.
        /// </summary>
        public void CloseNonModalTabs()
        {
            OpenTabs.FirstOrDefault(ot => ot.NorririoBase == ucCompetition_Settings)?.Close();
            OpenTabs.FirstOrDefault(ot => ot.NorririoBase == ucAllFees)?.Close();
            OpenTabs.FirstOrDefault(ot => ot.NorririoBase == ucCompetition_Setup)?.Close();
            OpenTabs.FirstOrDefault(ot => ot.NorririoBase == ucRecords)?.Close();

        }


        /// <summary>
        /// The broker client is stopped before the server address dialog. A cancelled dialog
        /// returns without downloading.
        /// </summary>
        private async void butDirectConnect_Click(object sender, RoutedEventArgs e)
        {

            await _app.BrokerClient.Stop();
            bool wasOK = await DirectNetworkConnect.ShowServerIpDialog(this);

            if (!wasOK)
            {
                return;
            }
            await DownloadFromServer();
        }

        /// <summary>
        /// Waits for the connection the broker client is making, then downloads the server's serie
        /// into a new database file (direct connect, or a server the probe found).
        /// </summary>
        public async Task DownloadFromServer()
        {
            // Checks up to ten times, one second apart, so the wait is at most about ten seconds.
            // The first check comes only after the first delay; for example, a connection made
            // after 3.5 s is seen at the fourth check, about 4 s in.
            for (int i = 10; i > 0; i--)
            {
                await Task.Delay(1000);
                if (_app.BrokerClient.IsConnected)
                {
                    break;
                }
            }

            if (!_app.BrokerClient.IsConnected)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_connect"));
                return;
            }


            {
                System.Windows.Forms.SaveFileDialog s = new System.Windows.Forms.SaveFileDialog();
                s.Filter = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_Database_filterLabel") + @"|*.sdf";
                s.Title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:sfd_serverDatabase_title");
                s.CheckFileExists = false;
                // The overwrite prompt is off because the loop below refuses any existing file
                // itself.
                s.OverwritePrompt = false;
                var rslt = s.ShowDialog();
                // Loops while the name is empty or the file exists. Cancelling at any point stops
                // the client and returns; choosing an existing file shows a message and reopens
                // the dialog.
                while (string.IsNullOrEmpty(s.FileName) || File.Exists(s.FileName))
                {
                    if (rslt != System.Windows.Forms.DialogResult.OK)
                    {
                        await _app.BrokerClient.Stop();
                        return;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:db_overwrite_cancel"));

                        rslt = s.ShowDialog();
                    }
                }

                // Notifications are off while the new file is opened and emptied, and switched
                // back on before the serie is requested.
                GlobalListener.Instance.Notificate = false;
                _app.OpenDataBase(s.FileName);

                if (_app.DataBase != null)
                {
                    // The local Series and Competitions collections are cleared and saved, so the
                    // new file is empty when the server's serie arrives.
                    _app.DataBase.Context.dbsSeries.Local.Clear();
                    _app.DataBase.Context.dbsCompetitions.Local.Clear();
                    _app.DataBase.SaveAllowed = true;
                    _app.DataBase.SaveChanges(true);
                    try
                    {
                        // The NetworkDownload store line records NORRIRIO;client
                        // name;version;time, separated by semicolons. If writing it fails, this is
                        // only logged and the download continues.
                        string data = "NORRIRIO;" + _app.Settings.Clientname + ";" + _app.VersionString + ";" + DateTime.Now;
                        GenericStoreLine downloadInfo = new GenericStoreLine()
                        {
                            Key = "NetworkDownload",
                            Value = data
                        };
                        _app.DataBase.Context.dbsGenericStoreLines.Add(downloadInfo);
                        _app.DataBase.SaveChanges(true);

                    }
                    catch (Exception)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write Downloader Info to DB", GlobalLogLevel.Error);

                    }
                }

                GlobalListener.Instance.Notificate = true;

                // The serie is requested only after the target database has been opened and
                // prepared.
                await _app.BrokerClient.RequestSerie();
            }

        }

        private void butChangelog_Click(object sender, RoutedEventArgs e)
        {
            // The address comes with the update configuration; without one there is nothing to show.
            if (string.IsNullOrWhiteSpace(_app.ChangelogUrl))
            {
                _app.Notify(norririo.resources.Controls.NotificationLevel.Information, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:changelog") + ": -");
                return;
            }
            wdWebbrowser w = new wdWebbrowser();
            w.wb_Browser.Navigate(_app.ChangelogUrl);
            w.Title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:changelog_current");
            w.Owner = this;
            w.Show();
        }

        /// <summary>
        ///     Handel auf Prop.Changed, wenn andere Settings im Griff geladen werden
        ///     und deshalb das DockManager.Actiove.Content == null sein kann
        ///     
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DockManager_OnActiveContentChanged(object sender, EventArgs e)
        {
            // Applies the same networking rules as the menu buttons when one of three screens
            // becomes active through the dock manager. Fees is not included. When networking is
            // off, nothing happens here, because the screen is already shown.
            if (sender is Xceed.Wpf.AvalonDock.DockingManager dm)
            {
                if (dm.ActiveContent != null)
                {
                    if (dm.ActiveContent == ucCompetition_Settings || dm.ActiveContent == ucCompetition_Setup || dm.ActiveContent == ucRecords)
                    {
                        if (!_app.BrokerClient.IsConnected && _app.BrokerClient.ShouldBeConnected)
                        {
                            System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_network_not_connected"));
                        }
                        else if (_app.BrokerClient.ShouldBeConnected || _app.BrokerServer.RunState != BrokerServerRunState.NotRunning)
                        {
                            if (dm.ActiveContent == ucCompetition_Settings)
                            {
                                openSettingsInWindow();
                            }
                            else if (dm.ActiveContent == ucCompetition_Setup)
                            {
                                openSetupInWindow();
                            }
                            else if (dm.ActiveContent == ucRecords)
                            {
                                openRecordsInWindow();
                            }
                        }
                    }

                }

            }
        }


        private void btn_SwitchTab_Click(object sender, RoutedEventArgs e)
        {
            // The tab item's DataContext is the MainContentItem, so clicking a tab shows its
            // screen through the normal switch path.
            if (sender is NorririoTabItem b)
            {
                if (b.DataContext is MainContentItem m)
                {
                    addToAnchorablePane(m.NorririoBase);
                }
            }
        }

        /// <summary>
        /// The current width is saved before the column shrinks to Auto, and the splitter is
        /// disabled so the collapsed column cannot be dragged open. For example, a column 420 wide
        /// when collapsed comes back at 420.
        /// </summary>
        private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            sidepane_width = rightSideColumn.ActualWidth;
            rightSideColumn.Width = GridLength.Auto;

            sg_RightBlockSplitter.IsEnabled = false;
        }

        /// <summary>
        /// The splitter is enabled again and the width saved at collapse is restored (300 if the
        /// column was never collapsed).
        /// </summary>
        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            sg_RightBlockSplitter.IsEnabled = true;
            rightSideColumn.Width = new GridLength(sidepane_width);
        }

        private void butExecution_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucExecution);
        }

        private void butEnduranceExecution_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucEnduranceExecution);
        }

        private void butCallroomtimes_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucCallroomTimes);
        }

        private void butInterviews_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucInterviewOverview);
        }
        private void butOfficialCommunications_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucOfficialCommunicationOverview);
        }




    }
}
