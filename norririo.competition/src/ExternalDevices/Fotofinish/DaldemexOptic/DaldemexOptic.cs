/*
 * Exchanges tab-separated text files with the photo-finish system. WriteFiles takes one heat group
 * whose start list is set but which is not yet in progress, and writes a .rac race information
 * file and a .txt athlete list under a shared name; it records that .txt name on the heat group.
 * ReadFiles scans the input folder for .txt result files and reads wind and start time from the
 * .rac file of the same name. It maps each result line to a rank, bib, lane and a time or status,
 * then links the heat back to the heat group whose recorded file name matches.
 */
using System;
using System.Linq;
using System.Text;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using BRARETEC;
using MoreLinq;
using System.IO;
using norririo.resources;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using norririo.competition.Helper;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOptic
{
    [Serializable]
    [ExternalHardware(DisplayName = "Daldemex OPTIc", Version = "1.0")]
    public class DaldemexOptic : FotofinishDevice
    {
        /// <summary>
        /// Each holds semicolon-separated texts. ReadFiles tests a status text with Contains
        /// against the whole list, so a text matches when it occurs anywhere in it; for example,
        /// "DQ" and "DISQ" both give Dsq.
        /// </summary>
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }

        /// <summary>
        /// Matches every character other than digits, dot, comma, plus and minus; ReadFiles strips
        /// these characters from wind values.
        /// </summary>
        private Regex WindRegex;
        private Encoding fileEncoding;

        public DaldemexOptic()
        {
            Name = "Daldemex OPTIc";
            GivenName = "Daldemex OPTIc";
            InputFolder = @"C:\temp";
            OutputFolder = @"C:\temp";
            // Windows-1252 code page, used when writing the .rac and .txt files.
            fileEncoding = Encoding.GetEncoding(1252); //Alternative: Encoding.Default
            Code_DNF = "Nicht im Ziel;aufgegeben;gestürzt;DNF;surrender;fall";
            Code_DNS = "Nicht am Start;DNS";
            Code_CAN = "abgemeldet;checkout;CAN";
            Code_DSQ = "DISQ.;disqualifiziert;DISQ;DSQ;DQ";

            this.SettingsControl = new DaldemexOpticSetting();
            ((DaldemexOpticSetting)this.SettingsControl).DataContext = this;

            WindRegex = new Regex(@"[^0-9.,+-]");
        }

        /// <summary>
        /// Returns false without writing in four cases: writing is disabled; an automatic call
        /// arrives while automatic writing is unavailable or off; the round state is before
        /// StartlistSet or at InProgress or later; or there are no real competing entries. A
        /// missing folder or heat group throws instead.
        /// </summary>
        public override bool WriteFiles(HeatGroup currentHeatGroup, Competition competition, bool isAutomatic)
        {
            this.Competition = competition;

            if (!WriteFilesEnabled) { return false; }
            if (isAutomatic && !(AutomaticWriteFilesAvailable && AutomaticWriteFilesEnabled)) { return false; }

            if (string.IsNullOrEmpty(OutputFolder)) { throw new OutputFolderNotSetException(this); };
            if (!PathExistsHelper.DirectoryExists(OutputFolder)) { throw new OutputFolderNotFoundException(this, OutputFolder); };
            if (currentHeatGroup is null) { throw new HeatNotSetException(this); }

            StringBuilder str = new StringBuilder();

            var hrg = currentHeatGroup;
            if (hrg.RoundSquadState < RoundState.StartlistSet) return false;
            if (hrg.RoundSquadState >= RoundState.InProgress) return false;
            if (hrg.Entries == null || hrg.RealCompetingSingleEntries.Count == 0) return false;
            
            // Example: a heat at 14:30 gives "14_30_", followed by the event short name and its
            // class string. Appending the heat name then forms the base file name.
            var CompetitionCode = hrg.Time.ToString(@"hh\_mm") + "_" + hrg.Round.Event.Short + "_" + hrg.Round.Event.getClassesString(false, true, true);
            var name = CompetitionCode + "_" + hrg.Name;
            string filepath = OutputFolder + "\\" + name;
            // Only the .txt file is checked for a clash. The first free suffix from _1 to _99 is
            // appended; if all are taken, the name stays unchanged and both files are overwritten.
            if (File.Exists(filepath + ".txt"))
            {
                for (int i = 1; i < 100; i++)
                {
                    if (!File.Exists(filepath + "_" + i.ToString() + ".txt"))
                    {
                        name = name + "_" + i.ToString();
                        break;
                    }
                }
            }

            str.Append(@"[RaceInfo]");
            str.Append(Environment.NewLine);
            str.Append(@"Meeting=");
            str.Append(hrg.Round.Event.Competition.Name);
            str.Append(Environment.NewLine);
            str.Append(@"Place=");
            str.Append(hrg.Round.Event.Competition.LocationName);
            str.Append(Environment.NewLine);
            str.Append(@"CompType=");
            str.Append(CompetitionCode);
            str.Append(Environment.NewLine);
            // CompNo joins the event short ID, the round order and then either the squad number
            // or, without a squad, the timeslot name, with no separators.
            str.Append(@"CompNo=");
            str.Append(hrg.Round.Event.ShortID);
            str.Append(hrg.Round.Order);
            if (hrg.Squad != null)
            {
                str.Append(hrg.Squad.Number);
            }
            else if (hrg.Timeslot != null)
            {
                str.Append(hrg.Timeslot.Name);
            }
            str.Append(Environment.NewLine);
            str.Append(@"Distance=");
            str.Append(hrg.Round.Event.CourseLength);
            str.Append(Environment.NewLine);
            str.Append(@"RaceNo=");
            str.Append(hrg.VirtualOutputHeatNr.ToString());
            str.Append(Environment.NewLine);
            str.Append(@"Prepared=1");
            str.Append(Environment.NewLine);
            str.Append(@"Windmode=");
            // Windmode depends on the course length, matched within 0.1: 200 gives 3, 110 and 100
            // give 5, and 60 and 50 give 6. Any other length, or an event without wind, gives 7.
            if (hrg.Round.Event.Wind)
            {
                if (Math.Abs(hrg.Round.Event.CourseLength - 200) < 0.1) { str.Append("3");}
                else if (Math.Abs(hrg.Round.Event.CourseLength - 110) < 0.1) { str.Append("5");}
                else if (Math.Abs(hrg.Round.Event.CourseLength - 100) < 0.1) { str.Append("5");}
                else if (Math.Abs(hrg.Round.Event.CourseLength - 60) < 0.1) { str.Append("6");}
                else if (Math.Abs(hrg.Round.Event.CourseLength - 50) < 0.1) { str.Append("6"); }
                else {str.Append("7");}
            } else { str.Append("7");}
            str.Append(Environment.NewLine);
            str.Append(@"[Files]");
            str.Append(Environment.NewLine);
            str.Append(@"Name=");
            // This is the same base name used for the .rac and .txt files, including any numeric
            // suffix.
            str.Append(name);
            str.Append(Environment.NewLine);
            // .RAC file "Race Information" goes to OUT folder
            using (StreamWriter sw = new StreamWriter(OutputFolder + "\\" + name + ".rac", false, fileEncoding))
            {
                sw.Write(str.ToString());
            }

            //TXT file
            str = new StringBuilder();
            // Writes one tab-separated line per real competing entry, ordered by heat position and
            // then sub-position. Each line begins with a tab, so the organizer code sits in the
            // second column.
            foreach (var he in hrg.RealCompetingSingleEntries.OrderBy(he => he.HeatPosition).ThenBy(he => he.HeatSubPosition))
            {
                str.Append("\t"); //Organ.-No.
                string organizerCode = "";
                if (he.Competitor.Type == CompetitorType.Single)
                {
                    organizerCode = he.Competitor.Bib;
                }
                else if (he.Competitor.Type == CompetitorType.Relay)
                {
                    var lastMember = he.GetCompetingRelayMembersOrdered().LastOrDefault();
                    if (lastMember != null) organizerCode = lastMember.Competitor.Bib;
                }
                // Relays use the bib of the last member in competing order. When that bib is
                // empty, or the entry is neither single nor relay, the competitor's short ID is
                // used.
                if (string.IsNullOrEmpty(organizerCode)) { organizerCode = he.Competitor.ShortID.ToString(); }
                str.Append(organizerCode);
                str.Append("\t"); //Lane
                str.Append(he.SimplifiedPosition.ToString());
                str.Append("\t"); //Nachname
                str.Append(he.Competitor.InfixLastname);
                str.Append("\t"); //Vorname
                str.Append(he.Competitor.Type == CompetitorType.Single ? he.Competitor.Firstname : "");
                str.Append("\t"); //Verein
                // Club names are cut to 29 characters by StringExt.Truncate; a missing club writes
                // a placeholder.
                str.Append(he.Competitor.Club == null ? "- No Club -" : StringExt.Truncate(he.Competitor.Club.Name, 29));
                str.Append("\t"); //Jahrgang
                str.Append(he.Competitor.Yob);
                // The remaining columns are fixed values and empty fields, written the same way
                // for every athlete.
                str.Append("\t");
                str.Append("\t");
                str.Append("\t");
                str.Append("999999999");
                str.Append("\t");
                str.Append("1");
                str.Append("\t");
                str.Append("3");
                str.Append("\t");
                str.Append("\t");
                str.Append("\t");
                str.Append("\t");
                str.Append("\t");
                str.Append("999999999");
                str.Append("\t");
                str.Append("\t");
                str.Append("\t");
                str.Append("\t");
                str.Append(Environment.NewLine);
            }

            // .TXT file "Athletes List" goes to OUT folder
            using (StreamWriter sw = new StreamWriter(OutputFolder + "\\" + name + ".txt", false, fileEncoding))
            {
                sw.Write(str.ToString());
            }
            // Recorded so that ReadFiles can later link a result file with this name back to this
            // heat group.
            hrg.FotofinishFile = name + ".txt";
            return true;
        }

        /// <summary>
        /// Rebuilds Results from every .txt file in the input folder except those ending in
        /// _logfile.txt, compared without regard to case.
        /// </summary>
        public override bool ReadFiles(Competition competition)
        {
            this.Competition = competition;
            if (string.IsNullOrEmpty(InputFolder)) { throw new InputFolderNotSetException(this); };
            if (!PathExistsHelper.DirectoryExists(InputFolder)) { throw new InputFolderNotFoundException(this, InputFolder); };

            Results.Clear();
            foreach (var file in Directory.EnumerateFiles(InputFolder, "*.txt"))
            {
                if (!file.ToLower().EndsWith("_logfile.txt")) {
                    StreamReader reader = new StreamReader(file);
                    var heatResult = new FotofinishHeatResult();
                    heatResult.Filename = System.IO.Path.GetFileName(file);
                    heatResult.UseFilenameForOutput = true;
                    var infoFile = System.IO.Path.GetFileNameWithoutExtension(file)+ ".rac";
                    var rslt = InputFolder + "\\"+ infoFile;
                    // Reads the optional .rac file with the same base name. Only Wind and
                    // StartTime lines are used, and section headers starting with '[' are skipped.
                    if (File.Exists(rslt))
                    {
                        StreamReader rd = new StreamReader(rslt);
                        string line;
                        while ((line = rd.ReadLine()) != null)
                        {
                            if (!string.IsNullOrEmpty(line) && line[0] != '[')
                            {
                                // The line is split on every '=', so parts[1] is the text between
                                // the first and second '='.
                                string[] parts = line.Split('=');
                                if (parts.Length >= 2 && parts[0] == "Wind")
                                {
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(parts[1]))
                                        {
                                            // Example: "+1,2 m/s" loses the letters, slash and
                                            // space to become "+1,2", then "+1.2", which is parsed
                                            // as 1.2 with the invariant culture. A value that
                                            // cannot be parsed leaves Wind unset.
                                            var cleanWind = WindRegex.Replace(parts[1], "");
                                            cleanWind = cleanWind.Replace(",", ".");
                                            heatResult.Wind = Convert.ToDecimal(cleanWind, CultureInfo.InvariantCulture);
                                        }
                                    }
                                    catch (ArgumentException) { }
                                    catch (FormatException) { }
                                }
                                if (parts.Length >= 2 && parts[0] == "StartTime")
                                {
                                    try
                                    {
                                        // StartTime must parse as a TimeSpan, such as "14:30:05";
                                        // otherwise Time stays unset.
                                        if (!string.IsNullOrWhiteSpace(parts[1]) && TimeSpan.TryParse(parts[1], out var dt))
                                        {
                                            heatResult.Time = dt;
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                        rd.Close();
                    }
                    string resultLine;
                    while ((resultLine = reader.ReadLine()) != null)
                    {
                        var singleResult = new FotofinishSingleResult();
                        // Columns read: 0 rank, 1 bib, 2 lane, 7 time or status text. A line with
                        // fewer than 8 columns is skipped, and a non-numeric
                        // lane throws FormatException.
                        var res = resultLine.Split('\t');
                        if (res.Length < 8) continue;
                        singleResult.Status = EntryState.None;
                        // An empty or non-numeric rank leaves Rank at its default.
                        if (!string.IsNullOrEmpty(res[0]) && Int32.TryParse(res[0], out var rnk))
                        {
                            singleResult.Rank = rnk;
                        }
                        if (!string.IsNullOrEmpty(res[1]))
                        {
                            singleResult.Bib = res[1];
                        }
                        if (!string.IsNullOrEmpty(res[2]))
                        {
                            singleResult.Lane = Convert.ToInt32(res[2]);
                        }
                        // The helper starts from a resolution of 2 and may change it through ref;
                        // the final value is stored with the time.
                        int res_res = 2;
                        var timeval = TextHelper.TimestringToMilliseconds(res[7], ref res_res);
                        // Only a positive parsed time gives Finished; otherwise the column is
                        // treated as a status text.
                        if (timeval > 0)
                        {
                            singleResult.Value = timeval;
                            singleResult.Resolution = res_res;
                            singleResult.Status = EntryState.Finished;
                        }
                        else if(string.IsNullOrEmpty(res[7]))
                        {
                            singleResult.Status = EntryState.None; //Bei RS and DNF Läufen
                        }
                        else if (Code_DSQ.Contains(res[7]))
                        {
                            singleResult.Status = EntryState.Dsq;
                        }
                        else if (Code_DNF.Contains(res[7]))
                        {
                            singleResult.Status = EntryState.Dnf;
                        }
                        else if (Code_DNS.Contains(res[7]))
                        {
                            singleResult.Status = EntryState.Dns;
                        }
                        else if (Code_CAN.Contains(res[7]))
                        {
                            singleResult.Status = EntryState.Can;
                        }

                        heatResult.SingleResults.Add(singleResult);
                    }
                    // Links the heat to the first heat group of a running event whose recorded
                    // FotofinishFile equals this file name, as set by WriteFiles. Without a match,
                    // or without a competition, HeatGroup stays null.
                    var heatGroup = Competition?.Serie?.Events?.
                        Where(e => EventTypeHelper.isRun(e.Type)).
                        SelectMany(e => e.Rounds).
                        SelectMany(r => r.HeatGroups).
                        FirstOrDefault(hg => hg.FotofinishFile == heatResult.Filename);
                    heatResult.HeatGroup = heatGroup;
                    // Every single result carries the same heat group as its heat.
                    heatResult.SingleResults.ForEach(sr => { sr.HeatGroup = heatResult.HeatGroup; });
                    reader.Close();
                    Results.Add(heatResult);
                }
            }
            // Sorting runs once, after all files have been added.
            FotofinishHelper.SortFotofinishHeatResultList(Results);

            return true;
        }
    }
}
