/*
 * A WPF user control that logs in to a BradaTro server through one BradaTroCommunicator, downloads
 * competition definitions or a regional register of athletes and clubs, and merges either into
 * App.CurrentPerformancelist. The constructor builds a fixed nation and region list for selection,
 * wires the two download-finished callbacks and routes the communicator's progress text through
 * setStatus. Definitions flow from the culture button through DownloadDefinitions to
 * lna_OnDefinitionDownloadFinished. That handler reloads StaticJsonStore and runs
 * DoMoveDefToSystem, whose passes run in a fixed order because later passes look up rows written
 * by earlier ones. The register flows from the region button through DownloadAtlVer to
 * Lna_OnAtlVerDownloadFinished and MergeAtlVer, which merges clubs first and then athletes with
 * their club memberships. Failures from both flows end in the message box of
 * DoMoveDefToSystem_RunWorkerCompleted.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using norririo.competition;
using norririo.competition.BradaTro;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Exceptions;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

using Statistica.Datamodel;
using Class = Statistica.Datamodel.Class;
using Club = Statistica.Datamodel.Club;
using Event = Statistica.Datamodel.Event;
using MeasurementType = norririo.resources.Enums.MeasurementType;
using Region = norririo.jsondata.Region;
// StaticJsonStore holds the register as norririo.resources' base-data records (JsonData.BaseData lists).
using JsonBaseAthlete = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor;
using JsonBaseClub = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club;
using Competitor = Statistica.Datamodel.Competitor;
using EventsClasses = Statistica.Datamodel.EventsClasses;
using Subevent = Statistica.Datamodel.Subevent;

namespace Statistica.UI
{
    /// <summary>
    /// Interaction logic for ucBradaTroUpDown.xaml
    /// </summary>
    public partial class ucBradaTroUpDown : ucPerformanceBase
    {
        #region DependencyProperties

        /// <summary>
        /// The backing store for the available nations.
        /// </summary>
        public static readonly DependencyProperty AvailableNationsProperty =
            DependencyProperty.Register("AvailableNations", typeof(ObservableList<Nation>), typeof(ucBradaTroUpDown),
                                        new PropertyMetadata(null));

        /// <summary>
        /// The Available nations
        /// </summary>
        public ObservableList<Nation> AvailableNations
        {
            get { return (ObservableList<Nation>) GetValue(AvailableNationsProperty); }
            set { SetValue(AvailableNationsProperty, value); }
        }


        /// <summary>
        /// The back store for the LoggedIn status
        /// </summary>
        public static readonly DependencyProperty LoggedInProperty =
            DependencyProperty.Register("LoggedIn", typeof(bool), typeof(ucBradaTroUpDown), new PropertyMetadata(false));

        /// <summary>
        /// Loginstatus, true, if logged in
        /// </summary>
        public bool LoggedIn
        {
            get { return (bool) GetValue(LoggedInProperty); }
            set { SetValue(LoggedInProperty, value); }
        }

        #endregion

        /// <summary>
        /// One communicator serves the login and both downloads. Username, Password,
        /// ServerSelection, SettingsPath and Culture are set by whichever button ran last, so each
        /// call sees the values the previous handler left behind.
        /// </summary>
        private readonly BradaTroCommunicator lna;



        /// <summary>
        /// Delay for deffered search actions
        /// </summary>
        private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);
        private DeferredAction deferredSearchAction;
        /// <summary>
        /// Session string copied from the communicator after a successful login and shown in
        /// lb_session.
        /// </summary>
        private string session;

        public ucBradaTroUpDown()
        {
            // LoggedIn starts false, so anything bound to it shows the logged-out state until
            // Btn_Login_OnClick succeeds.
            LoggedIn = false;

            //Definition of Available Nations and Regions
            AvailableNations = new ObservableList<Nation>();
            Nation nation = new Nation();
            AvailableNations.Add(nation);

            nation.IOCCode = "GER";
            nation.Longname = "Deutschland";

            // Each nation gets its own Regions list. A region's Code is the value
            // Btn_ImportAtlVer_OnClick later passes to DownloadAtlVer.
            nation.Regions = new ObservableList<Region>();
            nation.Regions.Add(new Region { Code = "HE", Name = "Hessen" });
            nation.Regions.Add(new Region { Code = "RH", Name = "Rheinhessen" });
            nation.Regions.Add(new Region { Code = "RL", Name = "Rheinland" });
            nation.Regions.Add(new Region { Code = "PF", Name = "Pfalz" });
            nation.Regions.Add(new Region { Code = "SL", Name = "Saarland" });
            nation.Regions.Add(new Region { Code = "NO", Name = "Nordrhein" });
            nation.Regions.Add(new Region { Code = "WE", Name = "Westfalen" });
            nation.Regions.Add(new Region { Code = "HH", Name = "Hamburg" });
            nation.Regions.Add(new Region { Code = "SH", Name = "Schleswig-Hostein" });
            nation.Regions.Add(new Region { Code = "TH", Name = "Thüringen" });
            nation.Regions.Add(new Region { Code = "SN", Name = "Sachsen" });


            nation = new Nation();
            AvailableNations.Add(nation);
            nation.IOCCode = "AUT";
            nation.Longname = "Österreich";

            nation.Regions = new ObservableList<Region>();
            nation.Regions.Add(new Region { Code = "SB", Name = "Salzburg" });
            nation.Regions.Add(new Region { Code = "VA", Name = "Vorarlberg" });
            InitializeComponent();

            // Both download-finished handlers are attached once, here. Server selection and base
            // URL are taken from App.Settings at construction, and ServerSelection is read again
            // on every login.
            lna = new BradaTroCommunicator();
            lna.OnDefinitionDownloadFinished += lna_OnDefinitionDownloadFinished;
            lna.OnAtlVerDownloadFinished += Lna_OnAtlVerDownloadFinished;
            lna.ServerSelection = App.Settings.BradaTroServerSelection;
            lna.Baseurl = App.Settings.BradaTro_Base_Url;

            // The four keys are matched by exact string in Btn_LoadDefinitions_OnClick. Index 0
            // preselects the first key, so a null selection there arises only if the selection is
            // cleared.
            cb_Culture.Items.Add("LANVITOR");
            cb_Culture.Items.Add("INT");
            cb_Culture.Items.Add("OeLV");
            cb_Culture.Items.Add("LUX");
            cb_Culture.SelectedIndex = 0;

            // Routes the communicator's progress messages into this control's status text, log
            // list and progress bar.
            lna.setStatus = setStatus;

        }

        /// <summary>
        /// Sets an infotext to the status field, (as long as connection is present)
        /// </summary>
        /// <param name="text"></param>

        private void setStatus(string text, int percent = -1)
        {
            // BeginInvoke at Background priority lets any thread call this: the controls are
            // updated later on the UI thread, after the caller has moved on. A percent below zero,
            // the default, leaves the progress bar where it was, so setStatus("Logging in")
            // changes only the text and adds a log line.
            App.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(
                delegate ()
                {
                    prg_Downloadinfo.Text = text;
                    lst_log.Items.Add(text);
                    if (percent >= 0)
                    {
                        prg_Downloadprogress.Value = percent;
                    }

                }
              ));

        }


        /// <summary>
        /// Sets username and password to the communicator
        /// </summary>
        private void setLoginData()
        {
            string usr = txt_username.Text;
            string pwd = txt_password.Password;

            // With either field empty, only the message is shown. The communicator keeps whatever
            // Username and Password it already held, and the calling handler still goes on to log
            // in.
            if (string.IsNullOrEmpty(usr) || string.IsNullOrEmpty(pwd))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:msg_userpass_empty"));
                return;
            }

            lna.Username = usr;
            lna.Password = pwd;
        }

        /// <summary>
        /// Tries to login
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Login_OnClick(object sender, RoutedEventArgs e)
        {
            lb_session.Text = "Not logged in";
            setLoginData();

            setStatus("Logging in");

            try
            {
                // ServerSelection is read again from App.Settings so that a settings change made
                // after construction takes effect. This also replaces the live server forced by an
                // earlier definition download.
                lna.ServerSelection = App.Settings.BradaTroServerSelection;
                lna.Login(false);
                // The session is kept only after Login returns without a BradaTroException. A failed
                // login leaves LoggedIn false and the label at "Not logged in".
                session = lna.Session;
            }
            catch (BradaTroException ex)
            {
                // Only BradaTroException is caught here. Any other exception from Login propagates
                // out of the click handler with the label still at "Not logged in".
                setStatus("Logging ERROR: " + ex.Message);
             

                MessageBox.Show(ex.Message);
                LoggedIn = false;
                return;
            }

            lb_session.Text = session;
            setStatus("Loggin success. Session: " + session);
            // LoggedIn becomes true only on this path, after the session label is written.
            LoggedIn = true;
        }

        /// <summary>
        /// Loads definitions für Chosen Manner/insertmode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_LoadDefinitions_OnClick(object sender, RoutedEventArgs e)
        {

            if (cb_Culture.SelectedItem == null)
            {
                MessageBox.Show("Please choose Culture!");
            }

            // Maps the selected key to the culture string kept in App.Settings.DefinitionCulture.
            // A null or unknown selection takes the default branch and keeps the previous culture.
            // For example, OeLV stores de-AT, which lna.Culture receives below and which the
            // download handler uses to reload the store.
            switch (cb_Culture.SelectedItem as string)
            {
                case "LANVITOR":
                    App.Settings.DefinitionCulture = "de-DE";
                    break;
                case "INT":
                    App.Settings.DefinitionCulture = "int-INT";
                    break;
                case "OeLV":
                    App.Settings.DefinitionCulture = "de-AT";
                    break;
                case "LUX":
                    App.Settings.DefinitionCulture = "de-LU";
                    break;
                default:
                    break;
            }

            // The definition download sets its own account and the live server on the
            // communicator, replacing any login data and server chosen for the login. Later calls
            // on lna keep these values until the next login or setLoginData overwrites them.
            lna.Username = "YOUR_BRADATRO_USER";
            lna.Password = "YOUR_BRADATRO_PASSWORD";
            lna.ServerSelection = BradaTroServer.Live;
            lna.SettingsPath = App.SettingsPath;
            lna.Culture = App.Settings.DefinitionCulture;

            // This only starts the download. The merge happens in lna_OnDefinitionDownloadFinished
            // once the communicator raises OnDefinitionDownloadFinished.
            lna.DownloadDefinitions();


        }

        /// <summary>
        /// Moves the definitions of BradaTro from JSON to SQL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoMoveDefToSystem(object sender, DoWorkEventArgs e)
        {
            // The percentages 10 to 100 mark the stages. Order matters: event-class links need the
            // merged events and classes, while evaluation data, subevents and team links need the
            // links.
            setStatus("Moving Events to SystemDB", 10);

            #region Events

            foreach (var x in StaticJsonStore.JEvents.Values)
            {
                // Stage events (not measured, points for the finish order only) are never copied into the performance list. The team-combined pass
                // below skips them too.
                if (x.Type == EventType.NonMeasuredEndurance)
                    continue;
                Event cur = null;
                // Events are matched by BradaTro id first. Only if that fails are they matched by
                // discipline, compared case-insensitively. This lets a locally created event adopt
                // the BradaTro definition instead of being duplicated.
                cur = App.CurrentPerformancelist.Events.FirstOrDefault(ev => ev.BradaTroId != null && ev.BradaTroId == x.BradaTroId);
                if (cur == null)
                {
                    // The fallback calls ToUpperInvariant on every existing Discipline, so a null
                    // Discipline there throws. An event matched by discipline keeps its old
                    // BradaTroId, because only newly created events receive the JSON id.
                    cur = App.CurrentPerformancelist.Events.FirstOrDefault(ev => ev.Discipline.ToUpperInvariant() == x.Shortname.ToUpperInvariant());
                }

                if (cur == null)
                {
                    // New events are marked Modified so the later SaveChanges persists them.
                    // Existing events keep their ChangeState while their fields are overwritten
                    // below.
                    cur = new Event();
                    cur.BradaTroId = x.BradaTroId;
                    cur.ChangeState = ChangeState.Modified;

                    App.CurrentPerformancelist.Events.AddWithoutNotificationIfNotExists(cur);
                    cur.Performancelist = App.CurrentPerformancelist;

                }

                cur.Discipline = x.Shortname;
                cur.InternationalShort = x.ShortnameInternational;
                cur.Name = x.Longname;
                cur.Type = x.Type;
                cur.Order = x.Order;
                cur.RelayMembers = x.RelayMembers;
                cur.EvalType = x.EvaluationType;
                cur.Length = x.Length;
                // Maps the one-letter measure code, with both m and d giving Distance. Any other
                // code leaves Measurement unchanged, which for a new event means its default
                // value.
                switch (x.strTypeMeasure)
                {
                    case "m":
                        cur.Measurement = MeasurementType.Distance;
                        break;
                    case "s":
                        cur.Measurement = MeasurementType.Seconds;
                        break;
                    case "h":
                        cur.Measurement = MeasurementType.Hours;
                        break;
                    case "d":
                        cur.Measurement = MeasurementType.Distance;
                        break;
                    case "p":
                        cur.Measurement = MeasurementType.Points;
                        break;
                }

            }
            // One refresh is sent for the whole pass, after all events are added and updated.
            App.CurrentPerformancelist.Events.SendGuiRefresh(false);

            #endregion Events

            #region Classes

            setStatus("Moving Classes to SystemDB", 20);

            foreach (norririo.jsondata.Class x in StaticJsonStore.JGlobalClasses.Values)
            {
                Class cur = null;
                cur = App.CurrentPerformancelist.Classes.FirstOrDefault(cl => cl.BradaTroId != null && cl.BradaTroId == x.BradaTroId);
                if (cur == null)
                {
                    // The fallback compares Short upper-cased. Because Short is always stored
                    // upper-cased below, a later run finds the same class again by id or by short
                    // name.
                    cur = App.CurrentPerformancelist.Classes.FirstOrDefault(cl => cl.Short.ToUpperInvariant() == x.Shortname.ToUpperInvariant());
                }

                if (cur == null)
                {
                    cur = new Class();
                    App.CurrentPerformancelist.Classes.AddWithoutNotificationIfNotExists(cur);
                    cur.Performancelist = App.CurrentPerformancelist;
                    cur.BradaTroId = x.BradaTroId;

                }

                // Unlike events, every matched class is marked Modified, not only newly created
                // ones.
                cur.ChangeState = ChangeState.Modified;
                // Storing Short upper-cased is what lets the event-class pass compare c.Short
                // directly against an upper-cased ClassCode without converting Short.
                cur.Short = x.Shortname.ToUpperInvariant();
                cur.Name = x.Longname;
                cur.Gender = x.Gender;
                cur.Start = x.From;
                cur.End = x.To;
                cur.Order = x.Order;
            }
            App.CurrentPerformancelist.Classes.SendGuiRefresh(false);

            #endregion Classes

            #region EventsClasses

            setStatus("Moving EventClasses to SystemDB", 30);

            foreach (norririo.jsondata.EventClass x in StaticJsonStore.JEventsClasses.Values)
            {
                // Links that lack an event or class code cannot be resolved and are skipped
                // without a log line.
                if (string.IsNullOrEmpty(x.EventCode) || string.IsNullOrEmpty(x.ClassCode))
                {
                    continue;
                }

                Statistica.Datamodel.EventsClasses cur = null;

                if (!String.IsNullOrEmpty(x.BradaTroId))
                {
                    cur = App.CurrentPerformancelist.EventsClasses
                          .FirstOrDefault(cl => cl.BradaTroId != null && cl.BradaTroId == x.BradaTroId);
                }


                if (cur == null)
                {
                    // The fallback matches by discipline and class short, both upper-cased. More
                    // than one candidate is ambiguous, so the entry is logged and skipped rather
                    // than attached to an arbitrary link.
                    var matches = App.CurrentPerformancelist.EventsClasses
                                  .Where(cl =>
                                      cl.Event != null
                                      && cl.Class != null
                                      && cl.Event.Discipline.ToUpperInvariant() == x.EventCode.ToUpperInvariant()
                                      && cl.Class.Short.ToUpperInvariant() == x.ClassCode.ToUpperInvariant()).ToList();
                    if (matches.Count > 1)
                    {
                        setStatus("Too much finds for " + x, 30);
                        continue;
                    }

                    cur = matches.FirstOrDefault();

                    if (cur != null)
                    {
                        // An existing link already carrying a different BradaTro id has its id
                        // overwritten. The log line flags that ids may be flipping between
                        // entries.
                        if (!string.IsNullOrEmpty(cur.BradaTroId) && cur.BradaTroId != x.BradaTroId)
                        {
                            setStatus("Possible ID-Ping/Pong on " + x, 30);
                        }
                        cur.BradaTroId = x.BradaTroId;
                    }
                }

                // Event and class are resolved here independently of cur, because a newly created
                // link has neither. If either name is unknown, the entry is skipped before any new
                // link is created.
                var matchingEvent = App.CurrentPerformancelist.Events.FirstOrDefault(ev => ev.Discipline.ToUpperInvariant() == x.EventCode.ToUpperInvariant());
                var matchingClass = App.CurrentPerformancelist.Classes.FirstOrDefault(c => c.Short == x.ClassCode.ToUpperInvariant());


                if (matchingClass == null || matchingEvent == null)
                {
                    setStatus("Error for Evcl, unable to resolve: " + x, 30);
                    continue;
                }
                if (cur == null)
                {
                    cur = new EventsClasses();
                    cur.ChangeState = ChangeState.Modified;
                    cur.BradaTroId = x.BradaTroId;
                    App.CurrentPerformancelist.EventsClasses.AddWithoutNotificationIfNotExists(cur);
                    cur.Performancelist = App.CurrentPerformancelist;
                }

                // Event and Class are assigned only when both are empty, and the link is then
                // registered in both sides' EventsClasses. An existing link keeps its current
                // event and class even if the codes now name others.
                if (cur.Event == null && cur.Class == null)
                {
                    cur.Event = matchingEvent;
                    cur.Class = matchingClass;
                    cur.Class.EventsClasses.AddWithoutNotificationIfNotExists(cur);
                    cur.Event.EventsClasses.AddWithoutNotificationIfNotExists(cur);
                }
                // The else branch is reached only by a link that has exactly one of Event or Class
                // set, since an empty link was filled just above.
                if (cur.Event != null && cur.Class != null)
                {
                    cur.WeightHeight = (int)x.WeightHeight;
                    cur.Wind = x.Wind;
                    // Wind measurement is forced off for multi and relay events, whatever the JSON
                    // entry says.
                    if (cur.Event.Type == EventType.Multi || cur.Event.IsRelayEvent)
                    {
                        cur.Wind = false;
                    }

                    cur.Best = x.Best;
                    cur.Worst = x.Worst;

                    
                }
                else
                {
                    setStatus("Error for Evcl, unable to resolve: " + x, 30);
                }


            }
            App.CurrentPerformancelist.EventsClasses.SendGuiRefresh(false);

            #endregion EventsClasses

            #region Evaluationclasses

            setStatus("Moving EvaluationClasses to SystemDB", 50);

            foreach (EvaluationClass jsonEvaluationClass in StaticJsonStore.JEvaluationClasses.Values)
            {
                // Unlike the case-insensitive matching above, Multi and Class are compared here by
                // exact string. Entries without a matching link are skipped with no log line.
                EventsClasses cur = App.CurrentPerformancelist.EventsClasses.FirstOrDefault(cl =>
                  cl.Event != null &&
                  cl.Class != null &&
                  cl.Event.Discipline == jsonEvaluationClass.Multi &&
                  cl.Class.Short == jsonEvaluationClass.Class);

                if (cur != null)
                {

                    // A failing assignment is logged, and the loop continues with the next
                    // evaluation class.
                    try
                    {
                        cur.PointtableId = jsonEvaluationClass.Pointstable;
                        cur.MastersFactors = jsonEvaluationClass.MastersFactors;
                        cur.EvaluatedMembers = jsonEvaluationClass.EvaluatedCompetitors;

                    }
                    catch (Exception ex)
                    {
                        setStatus("Error on EvalClass: " + ex, 50);
                    }

                }
            }

            #endregion Evaluationclasses

            #region evaluationevents

            setStatus("Moving EvaluationEvents to SystemDB", 70);
            // Everything merged so far is saved before the subevent pass. A failure from here on
            // still leaves events, classes, links and evaluation data stored.
            App.DataBase.SaveChanges(true);

            foreach (EvaluationEvent evaluationEvent in StaticJsonStore.JEvaluationEvents.Values)
            {
                {

                    EventsClasses mainEvCl = App.CurrentPerformancelist.EventsClasses.FirstOrDefault(ec =>
                      ec.Event != null &&
                      ec.Class != null &&
                      ec.Event.Discipline == evaluationEvent.Multi &&
                      ec.Class.Short == evaluationEvent.Class);

                    // The child link may be named either by its discipline or by its international
                    // short. The first link with the same class matching either name is used.
                    EventsClasses childEvCl = App.CurrentPerformancelist.EventsClasses.FirstOrDefault(ec =>
                      ec.Event != null &&
                      ec.Class != null &&
                      (ec.Event.Discipline == evaluationEvent.Event || ec.Event.InternationalShort == evaluationEvent.Event) &&
                      ec.Class.Short == evaluationEvent.Class);

                    if (mainEvCl != null && childEvCl != null)
                    {
                        // An existing subevent for this parent and child pair is reused, so a
                        // rerun updates Order and Day instead of adding a duplicate. A new
                        // subevent is wired both ways: into the parent's Children, and as the
                        // child's Parent.
                        Subevent subEvCl = mainEvCl.Children.FirstOrDefault(c => c.Child == childEvCl);
                        if (subEvCl == null)
                        {
                            subEvCl = new Subevent();
                            mainEvCl.Children.Add(subEvCl);
                            childEvCl.Parent = subEvCl;
                            subEvCl.Parent = mainEvCl;
                            subEvCl.Child = childEvCl;
                        }
                        subEvCl.Order = evaluationEvent.Order;
                        subEvCl.Day = evaluationEvent.Day;
                    }
                    else
                    {
                        setStatus("Unable to map EvaluationEvent: " + evaluationEvent, 70);
                    }

                }
            }

            #endregion evaluationevents

            #region Teamcombined


            // For each child event with a BradaTro parent, every child event-class is linked as
            // TeamChild to the parent's event-class of the same class. Children whose parent has
            // no such class stay unlinked.
            foreach (var ev in StaticJsonStore.JEvents.Values.Where(je => je.ParentId != null))
            {
                if (ev.Type == EventType.NonMeasuredEndurance)
                    continue;

                // Parent and child are found by BradaTroId only. Events matched earlier by
                // discipline that kept a different id are therefore not linked here.
                var child = App.CurrentPerformancelist.Events.FirstOrDefault(evt => evt.BradaTroId == ev.BradaTroId);
                if (child != null)
                {
                    var parent = App.CurrentPerformancelist.Events.FirstOrDefault(evt => evt.BradaTroId == ev.ParentId);
                    if (parent != null && child.EventsClasses != null && child.EventsClasses.Count > 0)
                    {
                        foreach (var childEvCl in child.EventsClasses)
                        {
                            // Classes are compared by object reference, not by Short.
                            var parEvCl = parent.EventsClasses.FirstOrDefault(ec => ec.Class == childEvCl.Class);
                            if (parEvCl != null)
                            {
                                childEvCl.TeamChild = parEvCl;
                            }
                        }
                    }
                }


            }
            #endregion Teamcombined


            setStatus("Saving Database", 90);
            // The second save persists the subevents and team links.
            App.DataBase.SaveChanges(true);

            // Setting the property to null and then back runs the App.CurrentPerformancelist
            // setter twice, ending on the same merged list, so whatever that setter triggers
            // happens again for the merged data.
            var performancelist = App.CurrentPerformancelist;
            App.CurrentPerformancelist = null;
            App.CurrentPerformancelist = performancelist;

            setStatus("Operation finished", 100);
        }

        /// <summary>
        /// After Moving the Definitions to system, Check for Error
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoMoveDefToSystem_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // Shows ExceptionHelper.GetAllMessages for the error. Both download flows end here,
            // and a run without error shows nothing, leaving the final status text as the only
            // sign of success.
            if (e.Error != null)
            {
                MessageBox.Show(ExceptionHelper.GetAllMessages(e.Error));
            }
        }

        /// <summary>
        /// Called, when the definition download has finished.
        /// </summary>
        private void lna_OnDefinitionDownloadFinished()
        {
            // If the download failed, nothing is loaded or merged; the failure is shown.
            Exception error = lna.LastException;
            if (error == null)
            {


                setStatus("Re-Initalizing NORRIRIO Defaults", 3);

                // The JSON store must be reloaded for the chosen culture before the merge, because
                // every section below reads only from StaticJsonStore (forced: the App loaded it at start).
                StaticJsonStore.LoadDefinitions(App.SettingsPath, App.Settings.DefinitionCulture, true);

                // Start the import
                setStatus("Download finished, Starting Mover", 5);
                // The communicator reports on the UI thread, which the merged lists are bound to.
                // The null event args are never read by DoMoveDefToSystem.
                try
                {
                    DoMoveDefToSystem(this, null);
                }
                catch (Exception ex)
                {
                    // A merge failure is handled like a download failure: both reach the same
                    // message box.
                    error = ex;
                }
            }
            // This is called after success as well. With a null error, the completion handler
            // shows nothing.
            DoMoveDefToSystem_RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(null, error, false));
        }

        #region OnKeyDown

        private void txt_UserPass_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Return in the username or password box behaves like the login button.
            if (e.Key == Key.Return)
            {
                Btn_Login_OnClick(this, e);
            }
        }

        #endregion OnKeyDown

        /// <summary>
        /// The register download has finished (reported on the UI thread): merge it, or show the
        /// failure of the download or of the merge.
        /// </summary>
        private void Lna_OnAtlVerDownloadFinished(Exception error)
        {
            try
            {
                // MergeAtlVer runs only when the download reported no error. A merge exception
                // replaces the null error so that it is shown as well.
                if (error == null) MergeAtlVer();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // Unlike the definition path, the completion handler is called here only on failure.
            if (error != null)
                DoMoveDefToSystem_RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(null, error, false));
        }

        private void MergeAtlVer()
        {
            foreach (JsonBaseClub jsonBaseClub in StaticJsonStore.JBaseClubs.Values)
            {
                // Clubs and athletes are matched only by BradaTro id. Entries without a match are
                // added as new rows.
                Club cur = App.CurrentPerformancelist.Clubs.FirstOrDefault(c => c.BradaTroId == jsonBaseClub.ExternalId);
                if (cur == null)
                {
                    cur = new Club();
                    App.CurrentPerformancelist.Clubs.Add(cur);
                }

                cur.Name = jsonBaseClub.Name;
                cur.Nation = jsonBaseClub.Nation;
                cur.Region = jsonBaseClub.LV;
                cur.BradaTroId = jsonBaseClub.ExternalId;
                cur.Town = jsonBaseClub.Town;
                // ImportId holds the register's club code. The athlete loop below matches ClubCode
                // against it, which is why all clubs are merged before any athlete.
                cur.ImportId = jsonBaseClub.Code;
            }


            foreach (JsonBaseAthlete jsonBaseAthlete in StaticJsonStore.JBaseAthletes.Values)
            {
                Competitor cur = App.CurrentPerformancelist.Competitors.FirstOrDefault(c =>
                  c.BradaTroId == jsonBaseAthlete.ExternalId);
                if (cur == null)
                {
                    cur = new Competitor();
                    App.CurrentPerformancelist.Competitors.Add(cur);
                }

                cur.Firstname = jsonBaseAthlete.Firstname;
                cur.Lastname = jsonBaseAthlete.Lastname;
                // A year of birth of zero or less keeps the stored value, so a register entry
                // without a year never erases one.
                if (jsonBaseAthlete.Yob > 0)
                    cur.Yob = jsonBaseAthlete.Yob;
                cur.BradaTroId = jsonBaseAthlete.ExternalId;
                cur.Code = jsonBaseAthlete.Code;
                cur.Nation = jsonBaseAthlete.Nation;
                cur.LV_Short = jsonBaseAthlete.LV;
                // The gender is switched on its numeric value written as a string: 0 gives Male, 1
                // gives Female, and 2 or any other value gives Mixed. For example, a value of 3
                // ends in the default branch as Mixed.
                switch (((int)jsonBaseAthlete.Gender).ToString())
                {
                    case "0":
                        {
                            cur.Gender = Gender.Male;
                            break;
                        }
                    case "1":
                        {
                            cur.Gender = Gender.Female;
                            break;
                        }
                    case "2":
                        {
                            cur.Gender = Gender.Mixed;
                            break;
                        }
                    default:
                        {
                            cur.Gender = Gender.Mixed;
                            break;
                        }
                }

                // An athlete whose club code matches no merged club keeps its club memberships
                // unchanged.
                Club club =
                    App.CurrentPerformancelist.Clubs.FirstOrDefault(c => c.ImportId == jsonBaseAthlete.ClubCode);
                if (club != null)
                {
                    // An existing membership in the same club is reused, so repeated imports do
                    // not duplicate it. A new one is added to both the club's and the competitor's
                    // collections through AddIfNotExists.
                    CompetitorClub compclub = cur.CompetitorClubs.FirstOrDefault(compclub2 => compclub2.Club == club);
                    if (compclub == null)
                    {
                        compclub = new CompetitorClub();
                        club.CompetitorClubs.AddIfNotExists(compclub);
                        cur.CompetitorClubs.AddIfNotExists(compclub);
                    }
                    // Every import restarts the membership: From becomes the current time and To
                    // is cleared, so the membership reads as open from the latest import.
                    compclub.From = DateTime.Now;
                    compclub.To = null;
                    compclub.Club = club;
                    compclub.Competitor = cur;
                }

            }

            // A single save persists clubs, competitors and memberships together.
            App.DataBase.SaveChanges(true);
        }


        private void Btn_ImportAtlVer_OnClick(object sender, RoutedEventArgs e)
        {
            // Without a selected region nothing is downloaded. The region Code chooses the
            // register that DownloadAtlVer fetches, and the result arrives in
            // Lna_OnAtlVerDownloadFinished.
            if (cb_Regions.SelectedItem == null)
                return;
            string vzk = "";

            vzk = ((Region)cb_Regions.SelectedItem).Code;

            lna.SettingsPath = App.SettingsPath;
            lna.DownloadAtlVer(vzk);

        }

        private void Cb_Country_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Resets the region choice to the first entry whenever the country selection changes.
            cb_Regions.SelectedIndex = 0;
        }

        private void Btn_ClearAtlVer_OnClick(object sender, RoutedEventArgs e)
        {
            // Only the answer No stops here; Yes goes on to clear the register.
            if (MessageBox.Show("Sollen alle Stammdaten gelöscht werden?", "Stammdaten löschen", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // Only the JSON register lists are emptied and written to base_athletes.json and
            // base_clubs.json in the settings folder. Clubs and competitors already merged into
            // the performance list remain.
            if (StaticJsonStore.JBaseAthletes.Values != null)
                StaticJsonStore.JBaseAthletes.Values.Clear();
            if (StaticJsonStore.JBaseClubs.Values != null)
                StaticJsonStore.JBaseClubs.Values.Clear();
            StaticJsonStore.JBaseAthletes.Save(Path.Combine(App.SettingsPath, "base_athletes.json"));
            StaticJsonStore.JBaseClubs.Save(Path.Combine(App.SettingsPath, "base_clubs.json"));


        }
    }
}
