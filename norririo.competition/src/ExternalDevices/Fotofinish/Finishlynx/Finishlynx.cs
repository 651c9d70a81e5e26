/*
 * Exchanges heat data with a FinishLynx photo-finish system through text files. WriteFiles turns
 * each run heat whose start list is set but not finished into comma-separated header and entry
 * lines, and overwrites Lynx.evt in the output folder. ReadFiles and the file-change handler parse
 * .lif result files through ReadFile. ReadFile reads one header line and one line per competitor,
 * then links the result to a heat with GetHeatGroup. GetHeatGroup matches on the same event, round
 * and heat numbers the export wrote. SetEncoding runs before each read or write, because both use
 * the fileEncoding field it sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MoreLinq;
using norririo.competition.Converter;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Fotofinish.Finishlynx
{
    /// <summary>
    /// Its public properties are edited through FinishlynxSetting, whose DataContext the
    /// constructor sets to this instance.
    /// </summary>
    [Serializable]
    [ExternalHardware(DisplayName = "FinishLynx", Version = "1.0")]
    public class Finishlynx : FotofinishDevice
    {
        /// <summary>
        /// Taken from Application.Current in the constructor; it is null when the running
        /// application does not implement IDatabaseHost, and then file-change imports get no Serie
        /// and link no heat.
        /// </summary>
        protected IDatabaseHost DbHost;
        /// <summary>
        /// Chooses UTF-16 instead of code page 1252, both for the exported .evt file and for the
        /// .lif files read, through SetEncoding.
        /// </summary>
        public bool UseUnicodeExport { get; set; }

        /// <summary>
        /// Each code property is a semicolon-separated list, but ReadFile tests the rank field with
        /// String.Contains on the whole string rather than splitting it at the semicolons.
        /// </summary>
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }

        /// <summary>
        /// When true, ReadFile parses column 9 of each result line as a reaction time and marks the
        /// heat result as containing reaction times.
        /// </summary>
        public bool SendsReactionTimes { get; set; }
        /// <summary>
        /// When true, the exported heat name starts with the heat time as hh:mm followed by " | ",
        /// and that prefix counts toward the 32-character limit.
        /// </summary>
        public bool ExportStartTime { get; set; }

        /// <summary>
        /// Wenn true, werden intermediate times aus der fehlerhaften Split Spalte eingelesen.
        /// Standard false (Verhindert fälsche Punktzahl wegen falschem Reaktionszeitformat)
        /// </summary>
        public bool ImportDecoderIntermediates { get; set; }

        /// <summary>
        /// Called at the start of WriteFiles and ReadFile, so a change to UseUnicodeExport takes
        /// effect with the next file handled.
        /// </summary>
        protected void SetEncoding()
        {
            this.fileEncoding = Encoding.GetEncoding(1252);
            if (this.UseUnicodeExport)
            {
                this.fileEncoding = Encoding.Unicode;
            }
        }

        public Finishlynx()
        {
            // Set base properties
            Name = "FinishLynx";
            GivenName = "FinishLynx";
            InputFolder = "C:\\temp";
            OutputFolder = "C:\\temp";
            ResultFilesExtensions = new string[] { "lif" };

            // Defaults hold several spellings per status; for example, a rank field of "DQ" or
            // "disq." yields a disqualification.
            Code_DSQ = "disq.;dq.;FS;DQ;DSQ";
            Code_DNF = "aufg.;DNF";
            Code_DNS = "n.a.;DNS";
            Code_CAN = "ab.;CAN";

            UseUnicodeExport = false;

            ExportStartTime = true;

            AutomaticWriteFilesAvailable = true;
            AutomaticWriteFilesEnabled = true;
            AutomaticReadFilesAvailable = true;
            AutomaticReadFilesEnabled = true;

            // Binding the settings panel to this instance lets it edit the public properties
            // directly.
            SettingsControl = new FinishlynxSetting();
            SettingsControl.DataContext = this;

            genericNumberConverter = new GenericNumberConverter();

            DbHost = System.Windows.Application.Current as IDatabaseHost;
        }

        private GenericNumberConverter genericNumberConverter;
        private Encoding fileEncoding;

        /// <summary>
        /// Returns false without writing when writing is disabled, or, for automatic calls, when
        /// automatic writing is unavailable or off. It throws when the output folder is unset or
        /// missing, or when no competition is given. Competition is stored before any of these
        /// checks.
        /// </summary>
        public override bool WriteFiles(HeatGroup currenthHeatGroup, Competition competition, bool isAutomatic)
        {
            SetEncoding();

            this.Competition = competition;

            if (!WriteFilesEnabled) return false;
            if (isAutomatic)
            {
                if (!AutomaticWriteFilesAvailable || !AutomaticWriteFilesEnabled) return false;
            }

            if (String.IsNullOrEmpty(OutputFolder))
            {
                throw new OutputFolderNotSetException(this);
            }
            if (!PathExistsHelper.DirectoryExists(OutputFolder))
            {
                throw new OutputFolderNotFoundException(this, OutputFolder);
            }
            if (Competition == null)
            {
                throw new CompetitionNotSetException(this);
            }

            StringBuilder sb = new StringBuilder();

            // Only run events are exported, and their heats are ordered by round date, then heat
            // time, so Lynx.evt lists heats in schedule order.
            foreach (HeatGroup hg in Competition.Serie.Events.Where(e => e.Type.isRun()).SelectMany(r => r.Rounds).SelectMany(h => h.HeatGroups).OrderBy(h => h.Round.Date).ThenBy(h => h.Time))
            {
                // Keeps heats whose state runs from StartlistSet up to but excluding Finished, so
                // a heat drops out of the export once it is finished.
                if (hg.RoundSquadState >= RoundState.StartlistSet && hg.RoundSquadState < RoundState.Finished)
                {
                    // Heats without real competing entries are skipped entirely rather than
                    // written as empty headers.
                    if (hg.Entries == null || hg.RealCompetingSingleEntries.Count == 0) continue;

                    // The header line holds the event ShortID, round number, heat number, heat
                    // name, five empty fields, course length, one empty field, and then the
                    // distance text chosen below.
                    sb.Append(hg.Round.Event.ShortID);
                    sb.Append(",");

                    // The round number is the squad number, else the timeslot order, else the
                    // round order; GetHeatGroup checks the same order to map result files back to
                    // heats.
                    if (hg.Squad != null)
                    {
                        sb.Append(hg.Squad.Number.ToString());
                    }
                    else if (hg.Timeslot != null)
                    {
                        sb.Append(hg.Timeslot.Order.ToString());
                    }
                    else
                    {
                        sb.Append(hg.Round.Order);
                    }
                    sb.Append(",");

                    sb.Append(hg.HeatNr);
                    sb.Append(",");

                    string heatName = "";
                    if (ExportStartTime)
                    {
                        heatName = hg.Time.ToString(@"hh\:mm") + " | ";
                    }

                    heatName += hg.Round.Event.Name + " " +
                        hg.Round.Event.getClassesString(false, true, true);
                    if (!hg.Round.Event.HasNoParent)
                    {
                        heatName += hg.Round.Event.ParentsShortList;
                    }
                    if (hg.Squad != null)
                    {
                        heatName += " " + hg.Squad.Name;
                    }
                    // Truncates to exactly 32 characters: a 40-character name keeps its first 29
                    // characters and gains "...".
                    if (heatName.Length > 32)
                    {
                        heatName = heatName.Substring(0, 29) + "...";
                    }
                    // Fields containing a comma are wrapped in double quotes so the comma is not
                    // read as a separator; names and clubs below get the same treatment.
                    if (heatName.Contains(","))
                    {
                        sb.Append("\"" + heatName + "\"");
                    }
                    else
                    {
                        sb.Append(heatName);
                    }
                    sb.Append(",");

                    sb.Append(",");
                    sb.Append(",");
                    sb.Append(",");
                    sb.Append(",");
                    sb.Append(",");

                    // The format "####0" prints the length without decimals; for example, 400
                    // becomes "400" and 0 becomes "0".
                    sb.Append(hg.Round.Event.CourseLength.ToString("####0"));
                    sb.Append(",");

                    sb.Append(",");

                    // Fixed texts are written for 100 m and for 110 m hurdles. Under the listed
                    // regulations, some distances get quoted Custom values; for example, a 60 m
                    // race under VariationFAR gets "Custom,0,5" because 60 < 75. Every other case
                    // leaves the field empty.
                    bool isCoded = false;
                    if (hg.Round.Event.CourseLength == 100)
                    {
                        sb.Append(hg.Round.Event.IsSprintHurdles ? "100M Hurdles" : "100M");
                        isCoded = true;
                    }
                    else if (hg.Round.Event.CourseLength == 110 && hg.Round.Event.IsSprintHurdles)
                    {
                        sb.Append("110M Hurdles");
                        isCoded = true;
                    }
                    else if (hg.Round.Event.Competition.Regulation == Regulations.VariationFAR || hg.Round.Event.Competition.Regulation == Regulations.VariationIAAFIAABindingTimesMeters2020)
                    {
                        if (hg.Round.Event.CourseLength == 200)
                        { 
                            sb.Append("\"Custom,10,10\"");
                            isCoded = true;
                        }
                        else if (hg.Round.Event.CourseLength < 75)
                        {
                            sb.Append("\"Custom,0,5\"");
                            isCoded = true;
                        }
                        else if (hg.Round.Event.CourseLength < 100)
                        {
                            sb.Append("\"Custom,0,10\"");
                            isCoded = true;
                        }
                    }
                    else if (hg.Round.Event.Competition.Regulation == Regulations.VariationIAAFIAAIndoorBindingTimes2025)
                    {
                        if (hg.Round.Event.CourseLength == 80)
                        { 
                            sb.Append("\"Custom,0,10\"");
                            isCoded = true;
                        }
                    }

                    sb.Append(Environment.NewLine);
                    // Entry lines follow the header in heat position order, then sub-position.
                    // Each starts with an empty field, followed by bib, position, last name, first
                    // name and club.
                    foreach (SingleEntry se in hg.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition))
                    {
                        sb.Append(",");

                        // Singles use their own bib, and relays use the bib of the last member
                        // returned by GetCompetingRelayMembersOrdered. When that bib is null or
                        // empty, or there is no member, the competitor's ShortID is written
                        // instead.
                        string bibOrShortID = "";
                        if (se.Competitor.Type == CompetitorType.Single)
                        {
                            bibOrShortID = se.Competitor.Bib;
                        }
                        else if (se.Competitor.Type == CompetitorType.Relay)
                        {
                            RelayMember rm = se.GetCompetingRelayMembersOrdered().LastOrDefault();
                            if (rm != null)
                            {
                                bibOrShortID = rm.Competitor.Bib;
                            }
                        }
                        if (String.IsNullOrEmpty(bibOrShortID))
                        {
                            bibOrShortID = se.Competitor.ShortID.ToString();
                        }

                        sb.Append(bibOrShortID);
                        sb.Append(",");

                        sb.Append(se.SimplifiedPosition.ToString());
                        sb.Append(",");

                        if (se.Competitor.InfixLastname.Contains(","))
                        {
                            sb.Append("\"" + se.Competitor.InfixLastname + "\"");
                        }
                        else
                        {
                            sb.Append(se.Competitor.InfixLastname);
                        }
                        sb.Append(",");

                        // Relays get an empty first name, so only their InfixLastname identifies
                        // them.
                        string firstname = se.Competitor.Type == CompetitorType.Single ? se.Competitor.Firstname : "";
                        if (firstname.Contains(","))
                        {
                            sb.Append("\"" + firstname + "\"");
                        }
                        else
                        {
                            sb.Append(firstname);
                        }
                        sb.Append(",");

                        if (se.Competitor.Club != null)
                        {
                            if (se.Competitor.Club.Name.Contains(","))
                            {
                                sb.Append("\"" + se.Competitor.Club.Name + "\"");
                            }
                            else
                            {
                                sb.Append(se.Competitor.Club.Name);
                            }
                        }
                        else
                        {
                            // A fixed placeholder fills the club column when no club is set.
                            sb.Append("- No Club -");
                        }

                        sb.Append(Environment.NewLine);
                    }
                    // A blank line ends each heat block.
                    sb.Append(Environment.NewLine);
                }
            }

            // Lynx.evt is overwritten on every call because append is false, so the file holds
            // only the latest export.
            using (System.IO.StreamWriter file = new System.IO.StreamWriter(OutputFolder + "\\Lynx.evt", false, fileEncoding))
            {
                file.Write(sb.ToString());
            }

            return true;
        }

        /// <summary>
        /// Rebuilds Results from scratch: it clears the list, parses every file in the input folder
        /// ending in .lif (compared in lower case), keeps non-null results and sorts them. An
        /// exception from one file stops the loop, leaving only the files read so far.
        /// </summary>
        public override bool ReadFiles(Competition competition)
        {
            this.Competition = competition;

            if (String.IsNullOrEmpty(InputFolder))
            {
                throw new InputFolderNotSetException(this);
            }
            if (!PathExistsHelper.DirectoryExists(InputFolder))
            {
                throw new InputFolderNotFoundException(this, InputFolder);
            }

            Results.Clear();
            List<String> lifFiles = Directory.EnumerateFiles(InputFolder).Where(f => f.ToLower().EndsWith(".lif")).ToList();
            foreach (String lifFile in lifFiles)
            {
                // competition may be null; the resulting null Serie leaves every result without a
                // HeatGroup.
                FotofinishHeatResult heatResult = ReadFile(lifFile, competition?.Serie);
                if (heatResult != null)
                {
                    Results.Add(heatResult);
                }
            }

            FotofinishHelper.SortFotofinishHeatResultList(Results);

            return true;
        }

        /// <summary>
        /// Returns null when the file does not exist; any other failure is rethrown wrapped in an
        /// exception that names the file. The first line is the heat header and each later line is
        /// one competitor, and the heat is linked only after all lines are read.
        /// </summary>
        public FotofinishHeatResult ReadFile(string lifFile, Serie serie)
        {
            try
            {
                SetEncoding();

                if (!BRARETEC.FileSystemHelper.FileExists(lifFile))
                {
                    return null;
                }
                StreamReader sr = new StreamReader(lifFile, fileEncoding);
                FotofinishHeatResult heatResult = new FotofinishHeatResult();
                heatResult.ContainsReactionTimes = this.SendsReactionTimes;
                heatResult.ImportDecoderIntermediates = this.ImportDecoderIntermediates;

                String r = sr.ReadLine();
                // Quoted fields may contain commas. The header columns used are 0 event, 1 round,
                // 2 heat, 4 wind and 10 start time, and numbers that do not parse leave their
                // defaults.
                var arr = StringFieldParser.ParseFields(r, ',', '"').ToArray();

                heatResult.Filename = Path.GetFileName(lifFile);

                int evNr;
                if (int.TryParse(arr[0], out evNr))
                {
                    heatResult.Eventnumber = evNr;
                }
                int rndNr;
                if (int.TryParse(arr[1], out rndNr))
                {
                    heatResult.Roundnumber = rndNr;
                }
                int heatNr;
                if (int.TryParse(arr[2], out heatNr))
                {
                    heatResult.Heatnumber = heatNr;
                }
                try
                {
                    if (!string.IsNullOrEmpty(arr[4]))
                    {
                        // Keeps only digits, '.', ',', '+' and '-' before parsing; for example
                        // "+1.2 m/s" becomes "+1.2" and "+1,2" becomes "+1.2". A field that does
                        // not parse, such as a not-measured marker, leaves Wind unset.
                        Regex rgx = new Regex("[^0-9.,+-]");
                        String sWind = rgx.Replace(arr[4], "").Replace(',', '.');

                        if (sWind.Length > 0)
                            heatResult.Wind = Convert.ToDecimal(sWind, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (ArgumentException) { }
                catch (FormatException) { }

                TimeSpan aTime;
                // The start time is optional: it needs more than ten fields and a value that
                // parses once the quotes are removed.
                if (arr.Length > 10 && !String.IsNullOrWhiteSpace(arr[10]) && TimeSpan.TryParse(arr[10].Replace("\"",""), out aTime))
                {
                    heatResult.Time = aTime;
                }

                // Each result line needs at least seven fields, or ten with SendsReactionTimes; a
                // shorter line throws, and the outer catch then fails the whole file.
                while ((r = sr.ReadLine()) != null)
                {
                    FotofinishSingleResult singleResult = new FotofinishSingleResult();

                    arr = StringFieldParser.ParseFields(r, ',', '"').ToArray();

                    // Set is the fallback: a rank code that matches none of the lists, or a rank
                    // without a positive time, stays Set.
                    singleResult.Status = EntryState.Set;

                    int singleValue;
                    if (int.TryParse(arr[0], out singleValue))
                    {
                        singleResult.Rank = singleValue;
                    }
                    else if (String.IsNullOrEmpty(arr[0]))    // kein rang: DNF
                    {
                        singleResult.Status = EntryState.Dnf;
                    }
                    else if (Code_DSQ.Contains(arr[0]))
                    {
                        singleResult.Status = EntryState.Dsq;
                    }
                    else if (Code_DNF.Contains(arr[0]))
                    {
                        singleResult.Status = EntryState.Dnf;
                    }
                    else if (Code_DNS.Contains(arr[0]))
                    {
                        singleResult.Status = EntryState.Dns;
                    }
                    else if (Code_CAN.Contains(arr[0]))
                    {
                        singleResult.Status = EntryState.Can;
                    }

                    if (!String.IsNullOrEmpty(arr[1]))
                    {
                        singleResult.Bib = arr[1];
                    }
                    // A non-numeric lane throws FormatException, which fails the whole file.
                    if (!String.IsNullOrEmpty(arr[2]))
                    {
                        singleResult.Lane = Convert.ToInt32(arr[2]);
                    }

                    // resolution starts at 2, is passed by ref to the time parser, and is stored
                    // with the value. Only a positive time sets Value and upgrades Set to
                    // Finished, so a disqualified athlete with a time keeps Dsq.
                    int resolution = 2;
                    int value = TextHelper.TimestringToMillisecondsInt(arr[6], ref resolution);
                    if (value > 0)
                    {
                        singleResult.Value = value;
                        singleResult.Resolution = resolution;
                        if (singleResult.Status == EntryState.Set) 
                            singleResult.Status = EntryState.Finished;
                    }

                    if (SendsReactionTimes)
                    {
                        decimal? reactionTime = (decimal?)this.genericNumberConverter.ConvertBack(arr[9], typeof(decimal?), 
                                                                                  3, System.Globalization.CultureInfo.InvariantCulture);
                        singleResult.ReactionTime = reactionTime;
                    }

                    // Split times are read only when ImportDecoderIntermediates is on and column
                    // 10 is not blank.
                    if (ImportDecoderIntermediates && arr.Length > 10 && !string.IsNullOrWhiteSpace(arr[10]))
                    {
                        ParseIntermediates(arr[10], singleResult);
                    }

                    // Comment takes column 12 when it exists and is not blank, otherwise an empty
                    // string, so it is never null.
                    if (arr.Length >= 13
                        && !String.IsNullOrWhiteSpace(arr[12]))
                    {
                        singleResult.Comment = arr[12];
                    }
                    else
                    {
                        singleResult.Comment = "";
                    }

                    heatResult.SingleResults.Add(singleResult);
                }

                // hg is null when serie is null or when no run event, round number and heat number
                // match; the heat result is still returned in that case.
                HeatGroup hg = GetHeatGroup(serie, heatResult.Eventnumber, heatResult.Roundnumber, heatResult.Heatnumber);
                heatResult.HeatGroup = hg;
                heatResult.SingleResults.ForEach(result => {result.HeatGroup = heatResult.HeatGroup;});
  
                
                sr.Close();

                return heatResult;
            }
            catch (Exception e)
            {
                // Wrapping adds the file path to the message and keeps the original exception as
                // InnerException.
                if (lifFile != null) throw new Exception("Error while reading " + lifFile, e);
                else throw;
            }
        }

        /// <summary>
        /// Splits the column at commas, cuts each piece at its first "(" and trims it, skips empty
        /// pieces, and adds only positive millisecond values. For example, "10.52 (1),21.03 (2)"
        /// gives the pieces "10.52" and "21.03".
        /// </summary>
        private static void ParseIntermediates(string splitColumn, FotofinishSingleResult singleResult)
        {
            var splitTimes = splitColumn.Split(',');

            foreach (var splitTime in splitTimes)
            {
                int index = splitTime.IndexOf('(');

                var cleanedTimeString = (index >= 0 ? splitTime.Substring(0, index) : splitTime).Trim();

                if (string.IsNullOrEmpty(cleanedTimeString))
                    continue;

                int time = TextHelper.TimestringToMillisecondsInt(cleanedTimeString);
                if (time > 0)
                    singleResult.Intermediates.Add(time);

            }
        }

        /// <summary>
        /// Accepts a round number that equals the squad number, else the timeslot order, else the
        /// round order, matching the start-list export. The first matching heat is returned.
        /// </summary>
        public static HeatGroup GetHeatGroup(Serie serie, int eventNr, int roundNr, int heatNr)
        {
            if (serie == null) return null;

            // Only run events are searched, the same filter WriteFiles uses, so an event of
            // another type with the same ShortID is never matched.
            Event e = serie?.Events?.FirstOrDefault(ev => ev.Type.isRun() && ev.ShortID == eventNr);
            if (e != null)
            {
                HeatGroup findHeatGroup = null;
                foreach (Round r in e.Rounds)
                {
                    foreach (HeatGroup hg in r.HeatGroups)
                    {
                        if (hg.HeatNr == heatNr && (hg.Squad != null ? hg.Squad.Number == roundNr : hg.Timeslot != null ? hg.Timeslot.Order == roundNr : hg.Round.Order == roundNr))
                        {
                            findHeatGroup = hg;
                            return findHeatGroup;
                        }
                    }
                }
                return findHeatGroup;
            }
            return null;
        }



        /// <summary>
        /// Handles one changed result file, and only while automatic reading is available and
        /// enabled. The heat is linked against the host's current competition, not against the
        /// Competition property.
        /// </summary>
        protected override void HandleResultFileChange(String path)
        {
            if (!AutomaticReadFilesAvailable || !AutomaticReadFilesEnabled) return;

            FotofinishHeatResult heatResult = ReadFile(path, DbHost?.CurrentCompetition?.Serie);

            if (heatResult == null) return;

            String fileName = Path.GetFileName(path);

            if (Results == null)
            {
                this.Results = new ObservableList<FotofinishHeatResult>();
            }
            // A result counts as already present when it has the same file name or the same event,
            // round and heat numbers. For example, a heat saved again under a new file name
            // replaces the old entry instead of adding a second one.
            FotofinishHeatResult existingResult = this.Results.FirstOrDefault(r => r.Filename == fileName ||
                                                    (r.Eventnumber == heatResult.Eventnumber && r.Roundnumber == heatResult.Roundnumber && r.Heatnumber == heatResult.Heatnumber));
            if (existingResult != null)
            {
                Results.Replace(existingResult, heatResult);
            }
            else
            {
                Results.Add(heatResult);
            }

            // Sorting after each change keeps Results in the order ReadFiles produces, and
            // listeners are notified only after the list is updated.
            FotofinishHelper.SortFotofinishHeatResultList(Results);

            OnHeatResultReceived(heatResult);

        }
    }
}
