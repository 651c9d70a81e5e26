/*
 * Downloads the gzip-compressed Alabus master data export, unpacks it to a temporary XML file and
 * deserializes it into a WatDataset. It then converts the athletes into Competitor objects and the
 * accounts into Club, Relay and Team lists, exposed as public properties. GetDataFromAlabus is the
 * single entry point and runs the steps in a fixed order: download, check, athletes, clubs. The
 * steps share the downloaded dataset through the _watDataset field. Progress is reported through
 * the worker callback as a percentage and a localized text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.resources.ExternalInterfaces.GARNEMEX.AlabusBaseData;
using norririo.resources.Helper;
using MoreLinq;
using WPFLocalizeExtension.Extensions;
using Relay = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Relay;
using Team = norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Team;

namespace norririo.resources.ExternalInterfaces.GARNEMEX.BaseData
{
    public class AlabusToBaseDataAdapter
    {
        #region Fields

        /// <summary>
        /// Set by _downloadData and read by both conversion methods, so the conversions depend on a
        /// successful download having filled it first.
        /// </summary>
        private WatDataset _watDataset;

        /// <summary>
        /// Progress callback taking a percentage and a message; the download reports 1, 5 and 10,
        /// and the conversions report 15 and 17 plus running percentages.
        /// </summary>
        private Action<int, string> _worker;

        #endregion

        #region Properties

        /// <summary>
        /// Each list is replaced with a new instance at the start of its conversion, so the values
        /// from a previous load are discarded.
        /// </summary>
        public List<Competitor> Competitors { get; set; }
        public List<Club> Clubs { get; set; }
        public List<Relay> Relays { get; set; }
        public List<Team> Teams { get; set; }

        #endregion

        #region Methods

        public AlabusToBaseDataAdapter(Action<int, string> worker)
        {
            _worker = worker;
        }

        /// <summary>
        /// Returns true only when the download produced a dataset with at least one athlete and
        /// both conversions finished. Any exception, including one thrown inside a conversion, is
        /// logged and turned into false.
        /// </summary>
        public bool GetDataFromAlabus(AlabusServer server, string user, string pass)
        {
            try
            {

                GlobalListener.Instance.NotifyGlobalLog(this, "Begin loading from Alabus", GlobalLogLevel.Core);
                // The return value is ignored; the result is read from _watDataset, which this
                // call sets.
                _downloadData(server, user, pass);

                if (_watDataset == null)
                {
                    return false;
                }

                if (_watDataset.Athletes == null || _watDataset.Athletes.Athlete == null || _watDataset.Athletes.Athlete.Count == 0)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "No Athletes transmitted from Alabus. XML is Empty!", GlobalLogLevel.Critical);

                    return false;
                }

                _worker.Invoke(15, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_convert_athletes"));
                // Athletes are converted before clubs. Each conversion rebuilds its own lists
                // independently.
                _convertCompetitors();

                _worker.Invoke(17, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_convert_clubs"));
                _convertClubs();

                return true;

            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "GetData Alabus Error: " + ex.ToString(), GlobalLogLevel.Core);
                return false;
            }

        }

        /// <summary>
        /// Returns null if the temporary folder cannot be set up, or if any step of the download,
        /// decompression or deserialization throws. On success it returns the dataset and also
        /// stores it in _watDataset.
        /// </summary>
        private WatDataset _downloadData(AlabusServer server, string user, string pass)
        {
            var tempFolder = "";
            GlobalListener.Instance.NotifyGlobalLog(this, "Trying to Download Alabus Data, finding writeable Folder", GlobalLogLevel.Core);
            try
            {
                // Files go to NORRIRIO/Temporary under the user's Personal folder, and the folder
                // is created on first use.
                tempFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "NORRIRIO", "Temporary");
                GlobalListener.Instance.NotifyGlobalLog(this, "Set Temporary Folder to: " + tempFolder, GlobalLogLevel.Core);

                if (!Directory.Exists(tempFolder))
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Folder " + tempFolder + " not exisiting, creating", GlobalLogLevel.Core);
                    Directory.CreateDirectory(tempFolder);
                }
                GlobalListener.Instance.NotifyGlobalLog(this, "Probing temporary folder now...", GlobalLogLevel.Core);
                // A failed write probe is only logged; the download is still attempted.
                if (!FilesystemPermissionHelper.hasWriteAccessToFolder(tempFolder))
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Temporary Folder NOT Writeable, maybe Alabus Download will fail. Trying anyway...", GlobalLogLevel.Core);
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Temporary Folder is writeable and exists, starting WebEngines...", GlobalLogLevel.Core);

                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find Temporary Folder to write to: " + ex.ToString(), GlobalLogLevel.Core);
                return null;
            }

            using (WebClient client = new WebClient())
            {
                try
                {
                    // Uses the system default proxy, when one exists, authenticated with the
                    // current user's default credentials. The server itself gets the user and pass
                    // passed in.
                    var wp = WebRequest.DefaultWebProxy;

                    if (wp != null)
                    {

                        wp.Credentials = CredentialCache.DefaultCredentials;
                        client.Proxy = wp;
                    }

                    client.Encoding = Encoding.UTF8;
                    var cre = new NetworkCredential(user, pass);
                    client.Credentials = cre;
                    _worker.Invoke(1, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_loading_data"));

                    var gzipFileName = Path.Combine(tempFolder, "AlabusBase.gz");
                    var xmlFileName = Path.Combine(tempFolder, "AlabusBase.xml");

                    // The compressed export is saved as AlabusBase.gz and then decompressed to
                    // AlabusBase.xml. Both files are overwritten on every call.
                    client.DownloadFile(AlabusServerHelper.ToBaseUrl(server) + "/rest/License/Athletica/ExportStammDataFull", gzipFileName);
                    _worker.Invoke(5, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_decompression"));
                    using (FileStream originalFileStream = new FileInfo(gzipFileName).OpenRead())
                    {
                        using (FileStream decompressedFileStream = File.Create(xmlFileName))
                        {
                            using (GZipStream decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                            {
                                try
                                {
                                    decompressionStream.CopyTo(decompressedFileStream);
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(ex.Message);
                                }


                            }


                        }
                    }
                    _worker.Invoke(10, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_decompression_finished"));

                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WatDataset));
                    // The XML is read as ISO-8859-1 unless the file starts with a byte order mark,
                    // because detectEncodingFromByteOrderMarks is true.
                    using (StreamReader reader = new StreamReader(xmlFileName, Encoding.GetEncoding("iso-8859-1"), true))
                    {
                        _watDataset = (WatDataset)xmlSerializer.Deserialize(reader);
                    }
                    _worker.Invoke(10, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_read_finished"));

                    return _watDataset;


                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Alabus Error: " + ex.ToString(), GlobalLogLevel.Core);
                }
            }
            return null;


        }

        /// <summary>
        /// Returns null when the effort text is blank, so callers skip that performance entirely.
        /// The value is taken as milliseconds when the text is a time in HH:mm:ss:fff form; for
        /// example, 00:01:52:340 becomes 112340. Otherwise the text is read as an invariant-culture
        /// number, for example 7.85. If neither parse works, Value keeps its default.
        /// </summary>
        private CompetitorPerformance _effortToPerformance(Effort eff, CompetitorPerformanceType type)
        {
            if (string.IsNullOrWhiteSpace(eff.Text))
            {
                return null;
            }

            var r = new CompetitorPerformance
            {
                Competition = eff.Event,
                Type = type,

            };

            // Dates are month-first. A date that does not parse leaves Date unset rather than
            // failing.
            if (DateTime.TryParseExact(eff.Date, "MM.dd.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var resultDate))
            {
                r.Date = resultDate;
            }

            if (DateTime.TryParseExact(eff.Text, "HH:mm:ss:fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out var resultTime))
            {
                r.Value = resultTime.TimeOfDay.TotalMilliseconds;
            }
            else if (double.TryParse(eff.Text, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out var d))
            {
                r.Value = d;
            }
            if (!string.IsNullOrWhiteSpace(eff.Wind))
            {
                r.Wind = decimal.Parse(eff.Wind);
            }

            return r;


        }

        /// <summary>
        /// Builds one Club per account, with Nation fixed to SUI and the account code used as both
        /// Code and ExternalId. It also builds the club's relays and svm teams, which are linked
        /// back through ClubCode.
        /// </summary>
        private void _convertClubs()
        {

            this.Clubs = new List<Club>();
            this.Relays = new List<Relay>();
            this.Teams = new List<Team>();
            foreach (var wathAccount in _watDataset.Accounts.Account)
            {
                var newC = new Club
                {
                    Name = wathAccount.AccountName,
                    Code = wathAccount.AccountCode,
                    ShortName = wathAccount.AccountShort,
                    ExternalId = wathAccount.AccountCode,
                    Nation = "SUI",

                };

                // The town is guessed from the short name. If the last word is longer than three
                // characters, it is the town. Otherwise the word before it is used, so a short
                // name of ABC Town XY gives Town. A single short word gives an empty town.
                var split = newC.ShortName.Split(' ');
                if (split.Last().Length > 3)
                {
                    newC.Town = split.Last();
                }
                else
                {
                    if (split.Count() > 1)
                    {
                        newC.Town = split[split.Length - 2];

                    }
                    else
                    {
                        newC.Town = "";
                    }
                }

                // The comparison is exact and case-sensitive; any other account type is treated as
                // Stammverein.
                if (wathAccount.AccountType == "LG")
                {
                    newC.Type = ClubType.Lg;
                }
                else
                {
                    newC.Type = ClubType.Stammverein;
                }

                this.Clubs.Add(newC);

                if (wathAccount.Relays?.Relay != null)
                {

                    foreach (var wathRelay in wathAccount.Relays.Relay)
                    {
                        var newR = new Relay
                        {
                            ClubCode = newC.Code,
                            Nation = newC.Nation,
                            ExternalId = wathRelay.Id,
                            Code = wathRelay.Id,
                            Name = wathRelay.RelayName,
                        };
                        // A trailing number in the relay name becomes Number, so a name ending in
                        // 2 gives 2. Names of a single word, or ending in non-numeric text, leave
                        // Number unset.
                        var spl = newR.Name.Split();
                        if (spl.Length >= 2 && int.TryParse(spl.Last().Trim(), out int parse))
                        {
                            newR.Number = parse;
                        }

                        // Takes the first table row with a matching Alabus code, ignoring that
                        // row's environment and height or weight.
                        var eve = AlabusEventMappingTable.eventcodeMap.FirstOrDefault(f => f.Alabus == wathRelay.SportDiscipline);
                        if (eve != null)
                        {
                            newR.EventCode = eve.Norririo;
                        }

                        // Falls back to the LiceseCategory field when LicenseCategory is blank.
                        // Underscores are removed, so U18_M becomes U18M.
                        string cat = wathRelay.LicenseCategory;
                        if (string.IsNullOrWhiteSpace(cat))
                        {
                            cat = wathRelay.LiceseCategory;
                        }
                        newR.ClassCode = cat.Replace("_", "");

                        // Relays without a class code are dropped, whereas svm teams below are
                        // always added.
                        if (!string.IsNullOrWhiteSpace(newR.ClassCode))

                        {
                            this.Relays.Add(newR);
                        }



                    }
                }

                if (wathAccount.Svms?.Svm != null)
                {
                    foreach (var wathSVM in wathAccount.Svms.Svm)
                    {
                        var newT = new Team
                        {
                            ClubCode = newC.Code,
                            Nation = newC.Nation,
                            ExternalId = wathSVM.Id,
                            Code = wathSVM.Id,
                            Name = wathSVM.SvmName,
                        };
                        var spl = newT.Name.Split();
                        if (spl.Length >= 2 && int.TryParse(spl.Last().Trim(), out int parse))
                        {
                            newT.Number = parse;
                        }

                        // The team's class comes from the mapping row's ClassOnly. When no row
                        // matches, both the event and the class stay unset.
                        var eve = AlabusEventMappingTable.eventcodeMap.FirstOrDefault(f => f.Alabus == wathSVM.SvmCategory);
                        if (eve != null)
                        {
                            newT.EventCode = eve.Norririo;
                            newT.ClassCode = eve.ClassOnly;
                        }
                        this.Teams.Add(newT);
                    }
                }

            }

        }

        /// <summary>
        /// Maps one Alabus performance entry to a discipline. The event code comes from the first
        /// mapping row whose Alabus code matches. Codes with no match are kept as UNRESOLVED
        /// followed by the Alabus code, so they stay visible downstream.
        /// </summary>
        private CompetitorDiscipline _createCompDis(Performance wathPerformance)
        {
            var comp = new CompetitorDiscipline();
            var mapping = AlabusEventMappingTable.eventcodeMap.FirstOrDefault(f => f.Alabus == wathPerformance.SportDiscipline);
            if (mapping != null)
            {
                comp.EventCode = mapping.Norririo;


                if (mapping.HeightWeight != null)
                {

                    // Only a positive height or weight is copied; null or zero leaves the
                    // discipline's default.
                    if (mapping.HeightWeight > 0)
                    {
                        comp.HeightWeight = mapping.HeightWeight.Value;
                    }

                }

            }
            else
            {
                comp.EventCode = "UNRESOLVED " + wathPerformance.SportDiscipline;
            }

            comp.ClassCode = wathPerformance.LicenseCategory;

            // Adds the personal best, then the season best, then the entry value. Each is added
            // only when its effort exists and has non-blank text.
            if (wathPerformance.BestEffort != null)
            {
                var pb = _effortToPerformance(wathPerformance.BestEffort, CompetitorPerformanceType.Personalbest);
                if (pb != null)
                {
                    comp.Performances.Add(pb);
                }
            }
            if (wathPerformance.SeasonEffort != null)
            {
                var seasonBest = _effortToPerformance(wathPerformance.SeasonEffort, CompetitorPerformanceType.Seasonbest);
                if (seasonBest != null)
                {
                    comp.Performances.Add(seasonBest);
                }
            }
            if (wathPerformance.NotificationEffort != null)
            {
                var entryValue = _effortToPerformance(wathPerformance.NotificationEffort, CompetitorPerformanceType.EntryValue);
                if (entryValue != null)
                {
                    comp.Performances.Add(entryValue);
                }
            }

            return comp;


        }

        /// <summary>
        /// Converts each athlete into a Competitor keyed by license number and attaches its outdoor
        /// and indoor disciplines.
        /// </summary>
        private void _convertCompetitors()
        {

            this.Competitors = new List<Competitor>();

            var count = _watDataset.Athletes.Athlete.Count;
            foreach (var indexed in _watDataset.Athletes.Athlete.Index())
            {
                var wath = indexed.Value;
                var step = (((double)indexed.Key) / (((double)count) * 1d) * 100);
                // Progress is reported for indexes 0, 1500, 3000 and so on. With 4000 athletes,
                // index 1500 reports 37 and the text ~37.5%.
                if (indexed.Key % 1500 == 0)
                {
                    _worker.Invoke((int)step, "~" + step.ToString("##.##") + "%");
                }

                // An athlete whose license matches an already converted competitor reuses that
                // object, so its disciplines are added to the first one.
                var newC = this.Competitors.FirstOrDefault(cc => cc.Code == wath.License);
                if (newC == null)
                {
                    newC = new Competitor
                    {

                        Lastname = wath.LastName,
                        Firstname = wath.FirstName,
                        Nation = wath.Nationality,
                        Code = wath.License,
                        SecondaryCode = wath.SecondaccountCode,
                        ClubCode = wath.AccountCode,
                        ExternalId = wath.License,
                        ActiveLicense = wath.LicensePaid != "0",

                    };

                    // The nationality value 99 is cleared to an empty string.
                    if (newC.Nation == "99")
                    {
                        newC.Nation = "";
                    }

                    // W maps to Female and M to Male; any other value, including null, becomes
                    // Mixed.
                    switch (wath.Sex)
                    {

                        case "W":
                            newC.Gender = Gender.Female;
                            break;

                        case "M":
                            newC.Gender = Gender.Male;
                            break;

                        default:
                            newC.Gender = Gender.Mixed;
                            break;
                    }
                    if (DateTime.TryParseExact(wath.BirthDate, "MM.dd.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dtBirthdate))
                    {

                        newC.Yob = dtBirthdate.Year;
                        newC.Mob = dtBirthdate.Month;
                        newC.Dob = dtBirthdate.Day;
                    }
                }

                // Entries from the Performance list are tagged Outdoor and entries from the
                // IndoorPerformance list are tagged Indoor. The same event can therefore appear
                // twice, once per environment.
                foreach (var perf in wath.Performances.Performance)
                {
                    var conv = _createCompDis(perf);
                    if (conv != null)
                    {
                        conv.Environment = CompetitionEnvironment.Outdoor;
                        newC.Disciplines.Add(conv);
                    }

                }
                foreach (var perf in wath.Performances.IndoorPerformance)
                {
                    var conv = _createCompDis(perf);
                    if (conv != null)
                    {
                        conv.Environment = CompetitionEnvironment.Indoor;
                        newC.Disciplines.Add(conv);
                    }
                }
                this.Competitors.Add(newC);

            }

        }

        #endregion

    }
}
