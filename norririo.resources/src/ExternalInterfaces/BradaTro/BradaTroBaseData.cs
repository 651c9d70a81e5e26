/*
 * Downloads athlete and club base data from the BradaTro2 service and turns it into the program's
 * Competitor and Club records; it also defines the competition summary type for that provider.
 * GetDataFromBradaTro sends a JSON request through UploadString, which PUTs it and rejects any
 * reply whose status field is not 0. The payload between the leading number and ";0;OK" is then
 * deserialized into BradatroBaseData. Each athlete and club in it is copied into a new Competitor
 * or Club, and entries that fail are logged and skipped. Progress goes to the BackgroundWorker
 * given to the constructor, and the results stay in the Competitors and Clubs properties after the
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.resources.Exceptions;
using Newtonsoft.Json;
using WPFLocalizeExtension.Extensions;
using System.Text.RegularExpressions;
using norririo.torrazo;
using Dradetra.Athletics.Enums;



namespace norririo.resources.ExternalInterfaces.BradaTro
{
    /// <summary>
    /// JSON shape of the payload; Json.NET fills Athletes and Clubs by property name.
    /// </summary>
    [Serializable]
    public class BradatroBaseData
    {
        public List<BradatroBaseAthlete> Athletes { get; set; }
        public List<BradatroBaseClub> Clubs { get; set; }
    }

    /// <summary>
    /// One athlete as the service sends it. The numeric-looking fields are declared as strings and
    /// are parsed only when copied into a Competitor, so a bad value fails there rather than during
    /// deserialization.
    /// </summary>
    [Serializable]
    public class BradatroBaseAthlete
    {
        public string strLV { get; set; }
        public string intCode { get; set; }
        public string strLastName { get; set; }
        public string strFirstName { get; set; }
        public string intSex { get; set; }
        public string intYob { get; set; }
        public string idNation { get; set; }
        public string strIDVerein { get; set; }
        public string BradaTroID { get; set; }
        public string intBIB { get; set; }
        public Guid? PersonGUID { get; set; }
        /// <summary>
        /// Last name, a space, then first name; this text goes into the log line when the athlete
        /// cannot be imported.
        /// </summary>
        public override string ToString()
        {
            return strLastName + " " + strFirstName;
        }
    }

    [Serializable]
    public class BradatroBaseClub
    {
        public string strLV { get; set; }
        public string strIDVerein { get; set; }
        public string strName { get; set; }
        public string strTown { get; set; }
        public string BradaTroID { get; set; }
        public string idNation { get; set; }
        public string idArea { get; set; }
        public string strArea { get; set; }
        public string idDistrict { get; set; }
        public string strDistrict { get; set; }
        /// <summary>
        /// Club name only; this is what the log shows when a club fails to import.
        /// </summary>
        public override string ToString()
        {
            return strName;
        }
    }

    /// <summary>
    /// Competition summary for the same provider; Provider is fixed to BradaTro2 whatever data is
    /// loaded.
    /// </summary>
    public class BradaTroCompetition : IExternalCompetition
    {
        public ExternalIdProvider? Provider { get { return ExternalIdProvider.BradaTro2; } }
        public string id { get; set; }
        public string strName { get; set; }
        public DateTime? datStart { get; set; }
        public DateTime? datEnd { get; set; }
        public string strTown { get; set; }
        public int? intCompetitionState { get; set; }
        public int? intLocation { get; set; }
        public DateTime? datResultsUploaded { get; set; }
        public int? intEntries { get; set; }
        public DateTime? datEntryEnd { get; set; }
        /// <summary>
        /// Results uploaded gives green; otherwise red once more than 7 days have passed since
        /// datEnd, else yellow. Example: no upload and an end 10 days ago gives red, 3 days ago
        /// gives yellow. A null datEnd makes the difference null, the comparison false, and the
        /// brush yellow.
        /// </summary>
        public System.Windows.Media.SolidColorBrush Coloring => this.datResultsUploaded == null ?
            (DateTime.Now - this.datEnd > TimeSpan.FromDays(7) ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red) : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow))
            : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
    }

    public class BradaTroToBaseDataAdapter
    {
        /// <summary>
        /// Must have WorkerReportsProgress enabled, because BackgroundWorker.ReportProgress throws
        /// InvalidOperationException otherwise.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Written as-is into the Regions value of the request JSON and appended to each progress
        /// message.
        /// </summary>
        private string _regions;

        /// <summary>
        /// Both lists are recreated at the start of each GetDataFromBradaTro call, so results from
        /// an earlier call are dropped.
        /// </summary>
        public List<Competitor> Competitors { get; set; }
        public List<Club> Clubs { get; set; }

        public BradaTroToBaseDataAdapter(BackgroundWorker worker, string regions)
        {
            _worker = worker;
            _regions = regions;
        }

        /// <summary>
        /// Sends the request body with the HTTP PUT method and returns the raw reply only when its
        /// status field reads 0.
        /// </summary>
        private string UploadString(string uri, string request)
        {
            using (System.Net.WebClient wc = new System.Net.WebClient())
            {
                // Uses the system default proxy, when one is set, with the current user's default
                // credentials so that a proxy asking for authentication accepts the request.
                System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;

                if (proxy != null)
                {
                    proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    wc.Proxy = proxy;
                }

                wc.Encoding = System.Text.Encoding.UTF8;
                string reply = wc.UploadString(uri, "PUT", request);
                // The greedy groups split on the last two semicolons. Example: "12;{a;b};0;OK"
                // gives group 1 "12", group 2 "{a;b}", group 3 "0" and group 4 "OK", so semicolons
                // inside the payload stay in group 2.
                Regex regex = new Regex("(\\d*);(.*);(.*);(.*)");
                var match = regex.Match(reply);
                // Any status other than "0", including a reply that does not match at all and
                // leaves an empty group, raises BradaTroException carrying the message group.
                if (match.Groups[3].Value != "0")
                {
                    throw new BradaTroException(match.Groups[4].Value);
                }
                return reply;

            }
        }

        public bool GetDataFromBradaTro()
        {
            Competitors = new List<Competitor>();
            Clubs = new List<Club>();
            // Built by string concatenation, so the regions text lands inside the JSON string
            // literal exactly as given.
            string req = "{\"Regions\":\"" + _regions + "\",\"Software\":\"Dradetra Track and Field\",\"Version\":\"0.0.1\"}";
            _worker.ReportProgress(0, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_download") + " [" + _regions + "]");

            //HTTP Webrequest
            var reply = UploadString("http://upload.bradatro2.de/" + "get_ATLVER.php", req);

            // The lazy group stops at the first ";0;OK". Example: "-1;{\"Athletes\":[]};0;OK"
            // yields group 1 "{\"Athletes\":[]}". The leading part accepts digits and minus signs
            // only.
            Regex regex = new Regex("^[-0-9]*;(.*?);0;OK.*");
            var match = regex.Match(reply);

            if (!match.Success)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error importing BradaTro Base: Session Error while downloading", GlobalLogLevel.Core);
                return false;
            }

            if (match.Groups == null || match.Groups.Count < 2)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error importing BradaTro Base: Wrong response format", GlobalLogLevel.Core);
                return false;
            }

            // From here on reply holds only the JSON payload, without the status prefix and
            // suffix.
            reply = match.Groups[1].Value;

            _worker.ReportProgress(5, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_convertingdata"));
            BradatroBaseData data;
            try
            {
                data = JsonConvert.DeserializeObject<BradatroBaseData>(reply);
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error parsing BradaTro BaseData", GlobalLogLevel.Core);
                return false;
            }

            if (data == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error importing BradaTro Base: No Data", GlobalLogLevel.Core);
                return false;
            }

            _worker.ReportProgress(10, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_loadingathletes") + " [" + _regions + "]");
            // Each athlete is converted inside its own try block, so a single bad record is logged
            // and skipped while the rest still load.
            foreach (var lAthlete in data.Athletes)
            {
                try
                {
                    Competitor competitor = new Competitor();
                    competitor.LV = lAthlete.strLV;
                    competitor.Code = lAthlete.intCode;
                    competitor.Lastname = lAthlete.strLastName;
                    competitor.Firstname = lAthlete.strFirstName;
                    // int.Parse throws on a null or non-numeric value, which sends the athlete to
                    // the catch block. The enum cast itself accepts any integer without a range
                    // check.
                    competitor.Gender = (Dradetra.Athletics.Enums.Gender)int.Parse(lAthlete.intSex);
                    competitor.Yob = int.Parse(lAthlete.intYob);
                    competitor.Nation = lAthlete.idNation;
                    competitor.ClubCode = lAthlete.strIDVerein;
                    // ExternalId is set only when the service supplied a GUID; otherwise it keeps
                    // whatever value Competitor starts with.
                    if(lAthlete.PersonGUID != null)
                    {
                        competitor.ExternalId = lAthlete.PersonGUID.ToString();
                    }

                    competitor.Bib = lAthlete.intBIB;
                    Competitors.Add(competitor);
                }
                catch (Exception)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error importing BradaTro Base Athlete: " + lAthlete, GlobalLogLevel.Core);
                }
            }
            // Progress moves through 0, 5, 10, 45, 50 and 85; this method never reports 100.
            _worker.ReportProgress(45, string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_athletesfound"), this.Competitors.Count) + " [" + _regions + "]");

            _worker.ReportProgress(50, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_loadingclubs") + " [" + _regions + "]");

            // Club fields are copied as strings without parsing. The club's ExternalId comes from
            // BradaTroID, whereas athletes take theirs from PersonGUID.
            foreach (var lClub in data.Clubs)
            {
                try
                {
                    Club clubEntry = new Club();
                    clubEntry.Name = lClub.strName;
                    clubEntry.Code = lClub.strIDVerein;
                    clubEntry.LV = lClub.strLV;
                    clubEntry.Town = lClub.strTown;
                    clubEntry.Nation = lClub.idNation;
                    clubEntry.AreaId = lClub.idArea;
                    clubEntry.Area = lClub.strArea;
                    clubEntry.DistrictId = lClub.idDistrict;
                    clubEntry.District = lClub.strDistrict;
                    clubEntry.ExternalId = lClub.BradaTroID;
                    Clubs.Add(clubEntry);
                }
                catch (Exception)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error importing BradaTro Base Club: " + lClub, GlobalLogLevel.Core);
                }
            }
            _worker.ReportProgress(85, string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:basedownload_bradatro_clubsfound"), this.Clubs.Count) + " [" + _regions + "]");
            // True means the download and parse succeeded, even if every single record was
            // skipped; check the list counts for the actual result.
            return true;
        }
    }
}
