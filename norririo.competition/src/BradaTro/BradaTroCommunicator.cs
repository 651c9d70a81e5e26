using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using norririo.resources.Exceptions;
using norririo.resources.Helper;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using BaseCompetitor = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor;
using BaseClub = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club;

namespace norririo.competition.BradaTro
{
    /// <summary>
    /// Client of the result portal's upload server: login, the definition files and the athlete
    /// register ("AtlVer"). Each request is a JSON body sent with PUT to "&lt;server&gt;&lt;script&gt;.php";
    /// the reply reads "id;payload;status;message" and any status other than "0" is a
    /// BradaTroException carrying the message (as LaOption and BradaTroBaseData read it).
    /// </summary>
    public class BradaTroCommunicator
    {
        /// <summary>
        /// The definition files: script name of each on the server and file name (".json") that
        /// BradaTro3Connector and DownloadDefinitions write and StaticJsonStore.LoadDefinitions reads.
        /// </summary>
        public static class Requestfiles
        {
            public const string Clas = "get_classes_culture";
            public const string Ev = "get_events_culture";
            public const string EvtClas = "get_eventsclasses_culture";
            public const string EvaClas = "get_evaluationclasses_culture";
            public const string EvaEvt = "get_evaluationevents_culture";
            public const string Mastersfactors = "get_mastersfactors";
            public const string Nations = "get_nations";
            public const string Pointtables = "get_pointtables";
            public const string Points = "get_points";
            public const string Countries = "get_ioc_codes";
            public const string IntermediateTimes = "get_intermediate_times";
        }

        /// <summary>Each file with the table that must be able to read it.</summary>
        private static readonly (string name, Func<JsonSettings> table)[] Files =
        {
            (Requestfiles.Clas, () => new JsonClasses()),
            (Requestfiles.Ev, () => new JsonEvents()),
            (Requestfiles.EvtClas, () => new JsonEventsClasses()),
            (Requestfiles.EvaClas, () => new JsonEvaluationClasses()),
            (Requestfiles.EvaEvt, () => new JsonEvaluationEvents()),
            (Requestfiles.Mastersfactors, () => new JsonMastersfactors()),
            (Requestfiles.Nations, () => new JsonNations()),
            (Requestfiles.Pointtables, () => new JsonPointtables()),
            (Requestfiles.Points, () => new JsonPoints()),
            (Requestfiles.Countries, () => new JsonCountries()),
            (Requestfiles.IntermediateTimes, () => new JsonIntermediateTimes()),
        };

        private const string Software = "Dradetra Track and Field";
        private const string Version = "0.0.1";

        public event Action OnDefinitionDownloadFinished;
        public event AtlVerDownloadFinished OnAtlVerDownloadFinished;

        public BradaTroServer ServerSelection { get; set; }

        /// <summary>
        /// Address of the live server (the callers pass Settings.BradaTro_Base_Url).
        /// </summary>
        public string Baseurl { get; set; }

        /// <summary>
        /// Addresses of the demo and development servers: the code names none, so they start empty.
        /// </summary>
        public string DemoBaseurl { get; set; } = "";
        public string DevelopBaseurl { get; set; } = "";

        public setStatusDelegate setStatus { get; set; }

        /// <summary>
        /// The failure of the last definition or register download; null after a success.
        /// </summary>
        public Exception LastException { get; private set; }

        public string Username { get; set; }
        public string Password { get; set; }
        public string Session { get; private set; }
        public string SettingsPath { get; set; }
        public string Culture { get; set; }

        private string ServerUrl
        {
            get
            {
                string url = ServerSelection == BradaTroServer.Demo ? DemoBaseurl : ServerSelection == BradaTroServer.Develop ? DevelopBaseurl : Baseurl;
                if (string.IsNullOrEmpty(url))
                    throw new BradaTroException("No address set for the BradaTro server " + ServerSelection);
                return url;
            }
        }

        private Match Put(string script, object request)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                string reply = wc.UploadString(ServerUrl + script + ".php", "PUT", JsonConvert.SerializeObject(request));
                Match m = Regex.Match(reply, "^([-0-9]*);(.*);(.*);(.*)$", RegexOptions.Singleline);
                if (!m.Success || m.Groups[3].Value != "0")
                    throw new BradaTroException(m.Success ? m.Groups[4].Value : reply);
                return m;
            }
        }

        /// <summary>
        /// Logs in with Username and Password; the reply's first field is the session. A refusal
        /// throws BradaTroException and leaves Session null. silent: no status lines.
        /// </summary>
        public void Login(bool silent)
        {
            Session = null;
            if (!silent) setStatus?.Invoke(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:defdownload_startinglogin"));
            Session = Put("login", new { User = Username, Password, Software, Version }).Groups[1].Value;
            if (!silent) setStatus?.Invoke(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:defdownload_loginsuccess"));
        }

        /// <summary>
        /// In the background: logs in unless a session exists, downloads every Requestfiles file for
        /// Culture, checks that its table reads it, then writes them all to SettingsPath\Culture
        /// (the folder LoadDefinitions reads). Then raises OnDefinitionDownloadFinished, with
        /// LastException set on failure (no file is written then).
        /// </summary>
        public void DownloadDefinitions()
        {
            var caller = SynchronizationContext.Current;
            Task.Run(() =>
            {
                LastException = null;
                try
                {
                    if (string.IsNullOrEmpty(Session))
                        Login(false);
                    var files = new List<(string name, string json)>();
                    foreach (var file in Files)
                    {
                        setStatus?.Invoke(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:defdownload_loadingfile"), file.name), 100 * files.Count / Files.Length);
                        string json = Put(file.name, new { Session, Culture, Software, Version }).Groups[2].Value;
                        file.table().BuildObject(JObject.Parse(json));
                        files.Add((file.name, json));
                    }
                    string folder = Path.Combine(SettingsPath, Culture);
                    Directory.CreateDirectory(folder);
                    foreach (var file in files)
                    {
                        setStatus?.Invoke(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:defdownload_copyfile"), file.name));
                        File.WriteAllText(Path.Combine(folder, file.name + ".json"), file.json);
                    }
                    setStatus?.Invoke(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:defdownload_success"), 100);
                }
                catch (Exception ex)
                {
                    LastException = ex;
                    setStatus?.Invoke(ex.Message);
                }
                Report(caller, () => OnDefinitionDownloadFinished?.Invoke());
            });
        }

        /// <summary>
        /// In the background: downloads the athletes and clubs of a region (e.g. "HE") as
        /// JsonBaseAtlVer, puts them into StaticJsonStore.JBaseAthletes/JBaseClubs in place of the
        /// former lists and saves them to SettingsPath. Then raises OnAtlVerDownloadFinished with
        /// the failure, or null.
        /// </summary>
        public void DownloadAtlVer(string regionCode)
        {
            var caller = SynchronizationContext.Current;
            Task.Run(() =>
            {
                Exception error = null;
                try
                {
                    setStatus?.Invoke(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_download") + " [" + regionCode + "]", 0);
                    string json = Put("get_ATLVER", new { Regions = regionCode, Software, Version }).Groups[2].Value;
                    setStatus?.Invoke(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_convertingdata"), 5);
                    JsonBaseAtlVer data = JsonConvert.DeserializeObject<JsonBaseAtlVer>(json);

                    var athletes = new JsonData.BaseData.JsonBaseAthletes();
                    foreach (JsonBaseAthlete a in data.Athletes ?? new List<JsonBaseAthlete>())
                    {
                        // An empty year stays 0 ("unknown" to the importers); sex 0/1/2 as Gender.
                        int.TryParse(a.intYob, out int yob);
                        athletes.Values.Add(new BaseCompetitor
                        {
                            LV = a.strLV, Code = a.intCode, Lastname = a.strLastName, Firstname = a.strFirstName,
                            Gender = int.TryParse(a.intSex, out int sex) ? (Gender)sex : Gender.Mixed, Yob = yob,
                            Nation = a.idNation, ClubCode = a.strIDVerein, ExternalId = a.BradaTroID, Bib = a.intBIB
                        });
                    }
                    setStatus?.Invoke(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_athletesfound"), athletes.Values.Count), 45);

                    var clubs = new JsonData.BaseData.JsonBaseClubs();
                    foreach (JsonBaseClub c in data.Clubs ?? new List<JsonBaseClub>())
                    {
                        clubs.Values.Add(new BaseClub
                        {
                            Name = c.strName, Code = c.strIDVerein, LV = c.strLV, Town = c.strTown, Nation = c.idNation,
                            AreaId = c.idArea, Area = c.strArea, DistrictId = c.idDistrict, District = c.strDistrict, ExternalId = c.BradaTroID
                        });
                    }
                    setStatus?.Invoke(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_clubsfound"), clubs.Values.Count), 85);

                    StaticJsonStore.JBaseAthletes = athletes;
                    StaticJsonStore.JBaseClubs = clubs;
                    StaticJsonStore.SaveAtlVer(SettingsPath);
                    setStatus?.Invoke(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:defdownload_success"), 100);
                }
                catch (Exception ex)
                {
                    error = ex;
                    setStatus?.Invoke(ex.Message);
                }
                LastException = error;
                Report(caller, () => OnAtlVerDownloadFinished?.Invoke(error));
            });
        }

        /// <summary>
        /// The finished reports run on the thread that started the download (the UI thread, whose
        /// lists the handlers merge into); without a synchronization context, on the worker.
        /// </summary>
        private static void Report(SynchronizationContext caller, Action report)
        {
            if (caller == null) report();
            else caller.Post(_ => report(), null);
        }
    }
}
