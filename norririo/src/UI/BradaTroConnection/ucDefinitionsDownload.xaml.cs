/*
 * Lets the user download definitions and athlete, club, relay and team base data, and merge that
 * data into the local JSON stores. Definitions go through the norteNo connector. Its completion
 * callback reloads the JSON data and offers a restart. Base data is fetched for a chosen nation
 * and region: the "SUI" region uses an Alabus adapter with typed credentials, and every other
 * region uses a fresh BradaTro3Connector. The import runs on a pool thread while a splash window
 * runs on its own STA thread. Status text reaches the UI through setStatus, which marshals onto
 * App.Dispatcher and appends to LogLines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using norririo.competition;
using norririo.competition.BradaTro;
using norririo.torrazo;
using norririo.ExternalInterface;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.resources.ExternalInterfaces.GARNEMEX;
using norririo.resources.ExternalInterfaces.GARNEMEX.BaseData;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using Control = System.Windows.Controls.Control;
using DataFormats = System.Windows.DataFormats;
using Point = System.Windows.Point;
using Competitor = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor;
using Club = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club;

namespace norririo.UI.BradaTroConnection
{
    /// <summary>
    /// Interaktionslogik für ucDefinitionsDownload.xaml
    /// </summary>
    public partial class ucDefinitionsDownload
    {
        #region Depranges

        /// <summary>
        /// Feeds the country box. It stays null until FillNationsList assigns a fresh list, which
        /// happens in the constructor and on every license change.
        /// </summary>
        public ObservableList<Nation> AvailableNations
        {
            get => (ObservableList<Nation>) GetValue(AvailableNationsProperty);
            set => SetValue(AvailableNationsProperty, value);
        }
        public static readonly DependencyProperty AvailableNationsProperty =
            DependencyProperty.Register("AvailableNations", typeof(ObservableList<Nation>),
                typeof(ucDefinitionsDownload),
                new PropertyMetadata(default(ObservableList<Nation>)));
        #endregion Depranges

        /// <summary>
        /// Collects every status text passed to setStatus. The constructor creates it before
        /// anything can call setStatus, because setStatus appends to it without a null check.
        /// </summary>
        public ObservableList<string> LogLines
        {
            get => (ObservableList<string>)GetValue(LogLinesProperty);
            set => SetValue(LogLinesProperty, value);
        }
        public static readonly DependencyProperty LogLinesProperty =
            DependencyProperty.Register("LogLines", typeof(ObservableList<string>),
                typeof(ucDefinitionsDownload),
                new PropertyMetadata(default(ObservableList<string>)));


        /// <summary>
        /// Read by DoDownloadAtlVer for the Swiss import. The registered default is
        /// AlabusServer.Live, but the constructor overwrites it with
        /// AlabusServerHelper.DefaultServer.
        /// </summary>
        public AlabusServer AlabusServer
        {
            get => (AlabusServer)GetValue(AlabusServerProperty);
            set => SetValue(AlabusServerProperty, value);
        }

        public static readonly DependencyProperty AlabusServerProperty =
            DependencyProperty.Register("AlabusServer", typeof(AlabusServer), typeof(ucDefinitionsDownload), new PropertyMetadata(AlabusServer.Live));

        private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);
        /// <summary>
        /// lna provides the definition-finished event and the LastException that the finish handler
        /// checks. In the constructor it also receives the server selection, the base url and
        /// setStatus from settings.
        /// </summary>
        readonly BradaTroCommunicator lna;
        /// <summary>
        /// Runs the definitions download. Base-data imports create their own connector instead of
        /// using this one.
        /// </summary>
        readonly BradaTro3Connector norteNo;
        private DeferredAction deferredSearchAction;
        private string session;

        public ucDefinitionsDownload()
        {
            // Must come before FillNationsList, which sets the selection on cb_Country, and
            // cb_Country is created here.
            InitializeComponent();
            // Two hooks: App reports that its License property was replaced, or the current
            // license object reports any change of its own. Both rebuild the nation list.
            App.PropertyChanged += License_PropertyChanged;
            App.License.PropertyChanged += License_PropertyChanged1;
            // Created before any status call, because setStatus appends to this list.
            LogLines = new ObservableList<string>();
            FillNationsList();
            AlabusServer = AlabusServerHelper.DefaultServer;
            lna = new BradaTroCommunicator();
            norteNo = new BradaTro3Connector();
            // The same handler is also passed as the callback to norteNo.DownloadDefinitions in
            // Btn_LoadDefinitions_OnClick.
            lna.OnDefinitionDownloadFinished += lna_OnDefinitionDownloadFinished;
            lna.ServerSelection = App.Settings.BradaTroServerSelection;
            lna.Baseurl = App.Settings.BradaTro_Base_Url;
            // Gives lna the same status routine as the rest of the control, so its messages also
            // reach the progress text and LogLines.
            lna.setStatus = setStatus;
        }



        /// <summary>
        /// Fires for every property of the current license object, with no filter on the property
        /// name.
        /// </summary>
        private void License_PropertyChanged1(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FillNationsList();
        }
        private void License_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only when App's License property itself changes, not when other App
            // properties change.
            if (e.PropertyName == nameof(App.License))
            {
                FillNationsList();
            }
        }


        /// <summary>
        /// Rebuilds the nation list whenever the license changes, so Switzerland appears only while
        /// the GARNEMEX module is licensed. The list is replaced, not edited, so the binding picks up a
        /// new instance.
        /// </summary>
        private void FillNationsList()
        {
            // A new instance on every call, so the earlier nations and any selection bound to them
            // are dropped.
            AvailableNations = new ObservableList<Nation>();
            var d = new Nation();
            AvailableNations.Add(d);
            d.IOCCode = "GER";
            d.Longname = "Deutschland";
            d.Regions = new ObservableList<Region>();
            // "$$" marks the all-regions entry. DoDownloadAtlVer treats Germany with "$$" by
            // offering to clear the base data and then requesting no region.
            d.Regions.Add(new Region { Code = "$$", Name = "Alle" });
            d.Regions.Add(new Region { Code = "BA", Name = "Baden" });
            d.Regions.Add(new Region { Code = "BY", Name = "Bayern" });
            d.Regions.Add(new Region { Code = "BE", Name = "Berlin" });
            d.Regions.Add(new Region { Code = "BB", Name = "Brandenburg" });
            d.Regions.Add(new Region { Code = "BR", Name = "Bremen" });
            d.Regions.Add(new Region { Code = "HH", Name = "Hamburg" });
            d.Regions.Add(new Region { Code = "HE", Name = "Hessen" });
            d.Regions.Add(new Region { Code = "MV", Name = "Mecklenburg Vorpommern" });
            d.Regions.Add(new Region { Code = "NI", Name = "Niedersachsen" });
            d.Regions.Add(new Region { Code = "NO", Name = "Nordrhein" });
            d.Regions.Add(new Region { Code = "PF", Name = "Pfalz" });
            d.Regions.Add(new Region { Code = "RH", Name = "Rheinhessen" });
            d.Regions.Add(new Region { Code = "RL", Name = "Rheinland" });
            d.Regions.Add(new Region { Code = "SL", Name = "Saarland" });
            d.Regions.Add(new Region { Code = "SN", Name = "Sachsen" });
            d.Regions.Add(new Region { Code = "ST", Name = "Sachsen Anhalt" });
            d.Regions.Add(new Region { Code = "SH", Name = "Schleswig Holstein" });
            d.Regions.Add(new Region { Code = "TH", Name = "Thüringen" });
            d.Regions.Add(new Region { Code = "WE", Name = "Westfalen" });
            d.Regions.Add(new Region { Code = "WÜ", Name = "Württemberg" });
            // Sorting by Name puts "Alle" before "Baden", so index 0 of Germany's regions is the
            // "$$" entry, and that is the entry Cb_Country_OnSelectionChanged selects. The sorted
            // copy replaces the list rather than reordering it.
            d.Regions = new ObservableList<Region>(d.Regions.OrderBy(r => r.Name));

            d = new Nation();
            AvailableNations.Add(d);
            d.IOCCode = "AUT";
            d.Longname = "Österreich";
            d.Regions = new ObservableList<Region>();
            // Austria's regions are not sorted; they are simply added in name order.
            d.Regions.Add(new Region { Code = "SB", Name = "Salzburg" });
            d.Regions.Add(new Region { Code = "VA", Name = "Vorarlberg" });

            d = new Nation();
            AvailableNations.Add(d);
            d.IOCCode = "LUX";
            d.Longname = "Luxemburg";
            d.Regions = new ObservableList<Region>();
            // Luxembourg's only region. DoDownloadAtlVer sends no region code for LUX, whatever
            // this entry holds.
            d.Regions.Add(new Region { Code = "LUX", Name = "Luxemburg" });
            // Germany is selected by default. With an GARNEMEX license, the selection is then moved to
            // Switzerland below.
            cb_Country.SetValue(Selector.SelectedIndexProperty, 0);
            if (App.License.IsModuleLicensed(NorririoModule.GARNEMEX))
            {
                d = new Nation();
                AvailableNations.Add(d);
                d.IOCCode = "SUI";
                d.Longname = "Schweiz";
                d.Regions = new ObservableList<Region>();
                // The region code "SUI" is what sends DoDownloadAtlVer down the Alabus route
                // instead of the BradaTro download.
                d.Regions.Add(new Region { Code = "SUI", Name = "Schweiz" });
                cb_Country.SetValue(Selector.SelectedItemProperty, d);
            }
        }

        /// <summary>
        /// BeginInvoke queues the update on App.Dispatcher and returns at once, so callers on
        /// background threads never touch controls themselves and do not wait. A percent below zero
        /// leaves the bar as it is: setStatus("x") changes only the text and log, while
        /// setStatus("x", 40) also moves the bar to 40.
        /// </summary>
        private void setStatus(string text, int percent = -1)
        {
            App.Dispatcher.BeginInvoke(new Action(() =>
                                                  {
                                                      prg_Downloadinfo.Text = text;
                                                      LogLines.Add(text);
                                                      if (percent >= 0)
                                                      {
                                                          prg_Downloadprogress.Value = percent;
                                                      }
                                                  }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Without a culture choice it shows a localized hint and stops. The button stays disabled
        /// while the awaited download runs, so it cannot start twice. The culture, culture name and
        /// settings path passed on come from App.Settings, not from the combo box.
        /// </summary>
        private async void Btn_LoadDefinitions_OnClick(object sender, RoutedEventArgs e)
        {
            if ( cb_Culture.SelectedItem == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_Please_choose_Culture"));
                return;
            }

            btn_DefinitionsDownload.IsEnabled = false;
            await norteNo.DownloadDefinitions(this.App.SettingsPath,this.App.Settings.DefinitionCulture,this.App.Settings.DefinitionCultureName, this.setStatus, this.lna_OnDefinitionDownloadFinished);
            btn_DefinitionsDownload.IsEnabled = true;

        }

        /// <summary>
        /// Checks lna.LastException, not anything from norteNo. When it is null, the handler
        /// reloads the JSON data through App.loadJSON, writes status texts with progress 3 and then
        /// 7, and calls App.Restart only if the user answers Yes. When an exception is recorded,
        /// nothing happens here.
        /// </summary>
        private void lna_OnDefinitionDownloadFinished()
        {
            if (lna.LastException == null)
            {
                setStatus(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ReInitalizing_NORRIRIO_Defaults"), 3);
                App.loadJSON();
                setStatus(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:done"), 7);

                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:definitions_download_restart_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:definitions_download_restart_caption"), System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    App.Restart();
                }
            }
        }

        /// <summary>
        /// Merges downloaded base data into the local stores, then saves them once at the end. A
        /// null list leaves that category untouched, while an empty list changes nothing but still
        /// goes through that category's step. Athletes and clubs match by DradetraGuid first and
        /// ExternalId second; relays and teams match only by ExternalId. ExternalId keys are
        /// compared ordinally, so case matters, and blank ids never match.
        /// </summary>
        private void UpdateLocalBasedata(List<Competitor> competitors, List<Club> clubs, List<Relay> relays, List<Team> teams, Action<int, string> ProgressUpdate)
        {
            // The progress values passed in this method are 50 for the start and for athletes, and
            // 70 for clubs, relays and teams. They reach the caller's ProgressUpdate exactly as
            // given.
            ProgressUpdate(50, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_converting_begin"));
            if (competitors != null)
            {
                ProgressUpdate(50, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_converting_athletes"));
                // This is the store's own list, so every change below acts directly on
                // StaticJsonStore.
                ObservableList<Competitor> compList = StaticJsonStore.JBaseAthletes.Values;

                // Lookups from key to list position
                var guidLookup = new Dictionary<Guid, int>();
                var externalIdLookup = new Dictionary<string, int>(StringComparer.Ordinal);
                // The snapshot is taken before any change, so index i is also the position in
                // compList, and both lookups map keys to those positions.
                var snapshot = compList.ToList();
                for (int i = 0; i < snapshot.Count; i++)
                {
                    var existing = snapshot[i];
                    if (existing == null) continue;
                    // Prefer the earliest index for a given key
                    if (existing.DradetraGuid.HasValue && !guidLookup.ContainsKey(existing.DradetraGuid.Value))
                        guidLookup[existing.DradetraGuid.Value] = i;
                    if (!string.IsNullOrWhiteSpace(existing.ExternalId) && !externalIdLookup.ContainsKey(existing.ExternalId))
                        externalIdLookup[existing.ExternalId] = i;
                }

                foreach (var item in competitors)
                {
                    // Null incoming entries are skipped and never stored.
                    if (item == null) continue;

                    int foundIndex = -1;
                    // A match by DradetraGuid wins over a match by ExternalId. If an incoming
                    // athlete has both and they point at different stored entries, the entry with
                    // the matching guid is replaced.
                    if (item.DradetraGuid.HasValue && guidLookup.TryGetValue(item.DradetraGuid.Value, out var byGuid))
                        foundIndex = byGuid;
                    if (foundIndex == -1 && !string.IsNullOrWhiteSpace(item.ExternalId) && externalIdLookup.TryGetValue(item.ExternalId, out var byExternalId))
                        foundIndex = byExternalId;

                    // Example: the store holds A at 0 with guid G1 and ExternalId "7". Incoming B
                    // has guid G2 and ExternalId "7": the guid misses and the ExternalId hits, so
                    // B replaces slot 0 and G2 is recorded for 0. A later incoming C with guid G1
                    // also replaces slot 0, because the lookups keep the keys of replaced entries.
                    if (foundIndex == -1)
                    {
                        compList.AddWithoutNotification(item);
                        // A new item takes the last slot. Recording that position below means a
                        // later duplicate in the same batch updates this item instead of adding a
                        // second copy.
                        foundIndex = compList.Count - 1;
                    }
                    else
                    {
                        compList.UpdateAtPositionWithoutNotification(foundIndex, item);
                    }

                    // Keep lookups correct for duplicates inside the competitors list
                    if (item.DradetraGuid.HasValue && !guidLookup.ContainsKey(item.DradetraGuid.Value))
                        guidLookup[item.DradetraGuid.Value] = foundIndex;
                    if (!string.IsNullOrWhiteSpace(item.ExternalId) && !externalIdLookup.ContainsKey(item.ExternalId))
                        externalIdLookup[item.ExternalId] = foundIndex;
                }
                StaticJsonStore.JBaseAthletes.Values.Count = 0;
            }

            // Clubs use the same guid-then-ExternalId matching as athletes, against the club
            // store.
            if (clubs != null)
            {
                ProgressUpdate(70, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_converting_clubs"));
                ObservableList<Club> clubList = StaticJsonStore.JBaseClubs.Values;

                var guidLookup = new Dictionary<Guid, int>();
                var externalIdLookup = new Dictionary<string, int>(StringComparer.Ordinal);
                var snapshot = clubList.ToList();
                for (int i = 0; i < snapshot.Count; i++)
                {
                    var existing = snapshot[i];
                    if (existing == null) continue;
                    if (existing.DradetraGuid.HasValue && !guidLookup.ContainsKey(existing.DradetraGuid.Value))
                        guidLookup[existing.DradetraGuid.Value] = i;
                    if (!string.IsNullOrWhiteSpace(existing.ExternalId) && !externalIdLookup.ContainsKey(existing.ExternalId))
                        externalIdLookup[existing.ExternalId] = i;
                }

                foreach (var item in clubs)
                {
                    if (item == null) continue;

                    int foundIndex = -1;
                    if (item.DradetraGuid.HasValue && guidLookup.TryGetValue(item.DradetraGuid.Value, out var byGuid))
                        foundIndex = byGuid;
                    if (foundIndex == -1 && !string.IsNullOrWhiteSpace(item.ExternalId) && externalIdLookup.TryGetValue(item.ExternalId, out var byExternalId))
                        foundIndex = byExternalId;

                    if (foundIndex == -1)
                    {
                        clubList.AddWithoutNotification(item);
                        foundIndex = clubList.Count - 1;
                    }
                    else
                    {
                        clubList.UpdateAtPositionWithoutNotification(foundIndex, item);
                    }

                    if (item.DradetraGuid.HasValue && !guidLookup.ContainsKey(item.DradetraGuid.Value))
                        guidLookup[item.DradetraGuid.Value] = foundIndex;
                    if (!string.IsNullOrWhiteSpace(item.ExternalId) && !externalIdLookup.ContainsKey(item.ExternalId))
                        externalIdLookup[item.ExternalId] = foundIndex;
                }
                StaticJsonStore.JBaseClubs.Values.Count = 0;
            }

            // Relays have no guid step, so only a non-blank ExternalId can match. A relay without
            // one is always appended.
            if (relays != null)
            {
                ProgressUpdate(70, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_converting_relays"));
                ObservableList<Relay> relayList = StaticJsonStore.JBaseRelays.Values;

                var externalIdLookup = new Dictionary<string, int>(StringComparer.Ordinal);
                var snapshot = relayList.ToList();
                for (int i = 0; i < snapshot.Count; i++)
                {
                    var existing = snapshot[i];
                    if (existing == null) continue;
                    if (!string.IsNullOrWhiteSpace(existing.ExternalId) && !externalIdLookup.ContainsKey(existing.ExternalId))
                        externalIdLookup[existing.ExternalId] = i;
                }

                foreach (var item in relays)
                {
                    if (item == null) continue;

                    int foundIndex = -1;
                    if (!string.IsNullOrWhiteSpace(item.ExternalId) && externalIdLookup.TryGetValue(item.ExternalId, out var byExternalId))
                        foundIndex = byExternalId;

                    if (foundIndex == -1)
                    {
                        relayList.AddWithoutNotification(item);
                        foundIndex = relayList.Count - 1;
                    }
                    else
                    {
                        relayList.UpdateAtPositionWithoutNotification(foundIndex, item);
                    }

                    if (!string.IsNullOrWhiteSpace(item.ExternalId) && !externalIdLookup.ContainsKey(item.ExternalId))
                        externalIdLookup[item.ExternalId] = foundIndex;
                }
                StaticJsonStore.JBaseRelays.Values.Count = 0;
            }
            // Teams match exactly like relays, by ExternalId only.
            if (teams != null)
            {
                ProgressUpdate(70, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_converting_teams"));
                ObservableList<Team> teamList = StaticJsonStore.JBaseTeams.Values;

                var externalIdLookup = new Dictionary<string, int>(StringComparer.Ordinal);
                var snapshot = teamList.ToList();
                for (int i = 0; i < snapshot.Count; i++)
                {
                    var existing = snapshot[i];
                    if (existing == null) continue;
                    if (!string.IsNullOrWhiteSpace(existing.ExternalId) && !externalIdLookup.ContainsKey(existing.ExternalId))
                        externalIdLookup[existing.ExternalId] = i;
                }

                foreach (var item in teams)
                {
                    if (item == null) continue;

                    int foundIndex = -1;
                    if (!string.IsNullOrWhiteSpace(item.ExternalId) && externalIdLookup.TryGetValue(item.ExternalId, out var byExternalId))
                        foundIndex = byExternalId;

                    if (foundIndex == -1)
                    {
                        teamList.AddWithoutNotification(item);
                        foundIndex = teamList.Count - 1;
                    }
                    else
                    {
                        teamList.UpdateAtPositionWithoutNotification(foundIndex, item);
                    }

                    if (!string.IsNullOrWhiteSpace(item.ExternalId) && !externalIdLookup.ContainsKey(item.ExternalId))
                        externalIdLookup[item.ExternalId] = foundIndex;
                }
                StaticJsonStore.JBaseTeams.Values.Count = 0;
            }
  
            // One save covers all categories after merging. Nothing is written here if an
            // exception occurs earlier in the method.
            StaticJsonStore.SaveAtlVer(App.SettingsPath);
        }

        /// <summary>
        /// Runs on SplashThread. It creates and shows the window, then signals ResetSplashCreated
        /// so the waiting caller may use _splash. Dispatcher.Run then keeps this thread pumping
        /// messages for the window until its dispatcher shuts down.
        /// </summary>
        private void ShowSplash()
        {
            //Create the source
            _splash = new wdSplash();
            //Show Window
            _splash.Show();
            //Signal the creation
            ResetSplashCreated.Set();
            //Create a normal message loop for this thread
            Dispatcher.Run();
        }

        /// <summary>
        /// Set by ShowSplash once _splash exists. DoDownloadAtlVer creates a new one for each
        /// import.
        /// </summary>
        ManualResetEvent ResetSplashCreated;
        Thread SplashThread;
        /// <summary>
        /// Static, so it is shared by every instance of this control and holds the most recently
        /// created splash window.
        /// </summary>
        public static wdSplash _splash;
        private async Task DoDownloadAtlVer(Nation nat, Region reg, Action<int, string> ProgressUpdate)
        {
            // The splash gets its own STA thread and dispatcher, so it keeps responding while this
            // method works. WaitOne blocks until ShowSplash has assigned _splash, so SetInfo below
            // never finds the window unset. IsBackground lets the process exit without waiting for
            // this thread.
            ResetSplashCreated = new ManualResetEvent(false);
            SplashThread = new Thread(ShowSplash);
            SplashThread.SetApartmentState(ApartmentState.STA);
            SplashThread.IsBackground = true;
            SplashThread.Name = "Splash";
            SplashThread.Start();
            ResetSplashCreated.WaitOne();
            _splash.SetInfo(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:please_wait_operation"));

            try {
                ProgressUpdate(0, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_begin"));
                // The "SUI" region exists only while GARNEMEX is licensed. Its route ends with a
                // return, so it never reaches the BradaTro route below.
                if (reg.Code == "SUI")
                {
                    string user = "", pass = "";
                    AlabusServer server = AlabusServerHelper.DefaultServer;
                    // This method runs on a pool thread, so the credentials and AlabusServer are
                    // read on App.Dispatcher. Invoke blocks until the lambda has copied them into
                    // the locals.
                    App.Dispatcher.Invoke(new Action(() => {
                        user = tb_base_user.Text;
                        pass = tb_base_pass.Password;
                        server = AlabusServer;
                    }), DispatcherPriority.Normal);

                    AlabusToBaseDataAdapter garnemex = new AlabusToBaseDataAdapter(ProgressUpdate);
                    // On a true result, all four stores are cleared and saved empty first. The
                    // merge then fills the empty stores with the adapter's competitors, clubs,
                    // relays and teams.
                    if (garnemex.GetDataFromAlabus(server,user, pass))
                    {
                        ProgressUpdate(20, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_alabus_clear"));
                        ClearBaseData();
                        ProgressUpdate(25, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_move_update"));
                        UpdateLocalBasedata(garnemex.Competitors, garnemex.Clubs, garnemex.Relays, garnemex.Teams, ProgressUpdate);
                        // With an open competition, the user answers a Yes/No question, and the
                        // answer is passed to UpdateAllEntryValues before the database is saved.
                        // Failures in that step are only logged, and the import still reports
                        // success.
                        if (App.CurrentCompetition != null)
                        {
                            ProgressUpdate(90, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_update_database"));
                            bool foroptimze = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_evs_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_evs_caption"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Yes,
                                System.Windows.MessageBoxOptions.DefaultDesktopOnly) == System.Windows.MessageBoxResult.Yes;
                            try
                            {
                                App.CurrentCompetition.UpdateAllEntryValues(foroptimze);
                                App.DataBase.SaveChangesIfOlder(0);
                            }
                            catch (Exception ex)
                            {
                                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                            }
                        }
                        ProgressUpdate(100, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_finished"));
                        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_finished"),
                            LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_finished"),
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Information,
                            System.Windows.MessageBoxResult.OK,
                            System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                    }
                    else
                    {
                        // A false result from GetDataFromAlabus leaves the stores untouched and
                        // resets the progress bar to 0 with an error text.
                        ProgressUpdate(0,  LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_error_general"));
                        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_error_general"),
                            LocExtension.GetLocalizedValue<string>("norririo.resources:ui:error"),
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Error,
                            System.Windows.MessageBoxResult.OK,
                            System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                    }

                    // Returning here still runs the finally block below, which calls
                    // _splash.LoadComplete.
                    return;
                }

                string sregion = reg.Code;
                // Clearing is optional for Germany with "$$": if the user declines, existing data
                // stays and the all-regions download merges over it. sregion becomes null either
                // way, so no region code is sent.
                if (nat.IOCCode == "GER" && reg.Code == "$$")
                {
                    // Delete all base data before appending all states
                    if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_deleteAllBaseData_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_deleteAllBaseData_caption"),
                            System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Yes,
                            System.Windows.MessageBoxOptions.DefaultDesktopOnly) == System.Windows.MessageBoxResult.Yes)
                    {
                        ClearBaseData();
                    }

                    sregion = null;
                }

                // Luxembourg always requests without a region code.
                if (nat.IOCCode == "LUX")
                {
                    sregion = null;
                }

                // The license's Filecode is sent along with the base-data request.
                string productcode = App.License.Filecode;
                // This local connector shadows the norteNo field, so this download does not share
                // that instance with the definitions download.
                var norteNo = new BradaTro3Connector();
                try { 
                    // BaseDataFederations maps the IOC code to a federation, and a code missing
                    // from the map throws KeyNotFoundException into the catch below. Only
                    // competitors and clubs come back, and null for relays and teams leaves those
                    // stores as they are.
                    var (competitors, clubs) = await norteNo.GetBaseData(BaseDataFederations[nat.IOCCode], nat.IOCCode, sregion, productcode, ProgressUpdate);

                    UpdateLocalBasedata(competitors, clubs, null, null, ProgressUpdate);

                    ProgressUpdate(100, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_finished"));

                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_finished"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_finished"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Information,
                        System.Windows.MessageBoxResult.OK,
                        System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                }
                catch (Exception ex)
                {
                    // A failure in the download or the merge shows a general error, resets
                    // progress to 0 and logs the full exception text.
                    ProgressUpdate(0,  LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_error_general"));

                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_error_general"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:error"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error,
                        System.Windows.MessageBoxResult.OK,
                        System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                    GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                }
            }
            catch (Exception ex)
            {
                // Catches anything that escapes the steps above, including failures on the Alabus
                // route, and only logs it, with no message to the user.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
            finally
            {
                // Runs after success, after failure and after the early return alike.
                if (_splash != null)
                {
                    _splash.LoadComplete();
                }
            }
        }
        /// <summary>
        /// Needs a selection in both combo boxes. The pattern match also requires a Region and a
        /// Nation. Task.Run with an async lambda returns the inner task, so the await lasts until
        /// the import has finished. ProgressUpdate(count, text) is forwarded as setStatus(text,
        /// count), with the arguments swapped.
        /// </summary>
        private async void Btn_ImportAtlVer_OnClick(object sender, RoutedEventArgs e)
        {
            if (cb_Country.SelectedItem == null)
            {
                return;
            }

            if (cb_Regions.SelectedItem == null)
            {
                return;
            }

            if (cb_Regions.SelectedItem is Region reg && cb_Country.SelectedItem is Nation nat)
            {
                await Task.Run(() => DoDownloadAtlVer(nat, reg, (cnt, text) => setStatus(text, cnt)));
            }
        }


        /// <summary>
        /// Every change of country selects the first region in the list, which for Germany is
        /// "Alle". The null check covers a call made before cb_Regions is assigned.
        /// </summary>
        private void Cb_Country_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Regions != null)
            {
                cb_Regions.SelectedIndex = 0;
            }
        }


        /// <summary>
        /// The keys match the IOCCode values built in FillNationsList. A lookup with any other code
        /// throws.
        /// </summary>
        private static readonly Dictionary<string, DefinitionFederation> BaseDataFederations = new Dictionary<string, DefinitionFederation>
        {
            { "GER", DefinitionFederation.Germany },
            { "AUT", DefinitionFederation.Austria },
            { "LUX", DefinitionFederation.Luxembourg},
            { "SUI", DefinitionFederation.Switzerland}
        };

        /// <summary>
        /// Asks the user first. Only a No answer stops here; otherwise every store is wiped and
        /// saved.
        /// </summary>
        private void Btn_ClearAtlVer_OnClick(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_deleteAllBaseData_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_deleteAllBaseData_caption"), System.Windows.MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }
            ClearBaseData();
        }
        /// <summary>
        /// Clears each store that has a list and saves it at once to its own JSON file under
        /// App.SettingsPath. A store whose Values is null is skipped and not saved. Unlike
        /// UpdateLocalBasedata, this writes each file separately instead of making one combined
        /// save.
        /// </summary>
        private void ClearBaseData()
        {
            if (StaticJsonStore.JBaseAthletes.Values != null)
            {
                StaticJsonStore.JBaseAthletes.Values.Clear();
                StaticJsonStore.JBaseAthletes.Save(Path.Combine(App.SettingsPath, "base_athletes.json"));
            }

            if (StaticJsonStore.JBaseClubs.Values != null)
            {
                StaticJsonStore.JBaseClubs.Values.Clear();
                StaticJsonStore.JBaseClubs.Save(Path.Combine(App.SettingsPath, "base_clubs.json"));
            }

            if (StaticJsonStore.JBaseRelays.Values != null)
            {
                StaticJsonStore.JBaseRelays.Values.Clear();
                StaticJsonStore.JBaseRelays.Save(Path.Combine(App.SettingsPath, "base_relays.json"));
            }

            if (StaticJsonStore.JBaseTeams.Values != null)
            {
                StaticJsonStore.JBaseTeams.Values.Clear();
                StaticJsonStore.JBaseTeams.Save(Path.Combine(App.SettingsPath, "base_teams.json"));
            }
        }


        /// <summary>
        /// Pressing Return in the attached control starts the same import as the button. That
        /// handler ignores its sender and event arguments, so passing null is harmless.
        /// </summary>
        private void txt_UserPass_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Btn_ImportAtlVer_OnClick(this,null);
            }
        }
    }
}
