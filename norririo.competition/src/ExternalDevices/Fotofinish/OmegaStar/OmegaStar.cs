/*
 * Exchanges data with a photo-finish timing system through semicolon-separated text files in two
 * configured folders. WriteFiles turns the run events of the current competition into start data.
 * It writes either a set of quoted lists (categories, competitors, lengths, nations, races, start
 * order, style, round titles) or, when UseCsvStartList is set, a single startlist.csv in which
 * each heat row is followed by its athlete rows. ReadFiles goes the other way: it loads an
 * optional status table, then the per-athlete result lines, then the per-heat lines, joins them by
 * event, round and heat numbers, and refills the inherited Results list. Event, round and heat
 * numbers on both sides come from DradeZaHelper id objects. SetExportIDs runs before any export
 * row is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using System.Globalization;
using MoreLinq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Fotofinish.OmegaStar
{
    /// <summary>
    /// Serializable and tagged with a display name through ExternalHardwareAttribute; the folders
    /// and automatic-write flags used below are inherited from FotofinishDevice, while the five
    /// bool options are plain auto-properties set by the settings control.
    /// </summary>
    [Serializable]
    [ExternalHardwareAttribute(DisplayName = "Omega Scan'O'Vision Star", Version = "1.0")]
    public class OmegaStar : FotofinishDevice
    {
        #region members
        /// <summary>
        /// Removes every character other than digits, dot, comma, plus and minus, so units or
        /// labels around the wind value fall away before parsing; for example "+1.2m/s" becomes
        /// "+1.2".
        /// </summary>
        readonly Regex numericRegex = new Regex("[^0-9.,+-]");
        /// <summary>
        /// Created in the constructor and used only in ReadFiles to turn the reaction-time text of
        /// lap 0 lines into a nullable decimal.
        /// </summary>
        GenericNumberConverter genericNumberConverter;
        #endregion members

        #region constructor

        /// <summary>
        /// Both folders default to the same directory, so results are read from where start files
        /// are written until the user changes one of them; SendsReactionTimes keeps its default of
        /// false.
        /// </summary>
        public OmegaStar()
        {
            Name = "Omega Scan'O'Vision Star";
            GivenName = "Omega OSV-Star";
            InputFolder = "C:\\temp";
            OutputFolder = "C:\\temp";

            // The settings control gets this instance as its DataContext, so its bindings read and
            // write the properties of this class directly.
            SettingsControl = new OmegaStarSetting();
            SettingsControl.DataContext = this;

            genericNumberConverter = new GenericNumberConverter();

            // Defaults: the combined startlist.csv is written instead of the separate lists, club
            // names fill the nation column without a nation prefix, and thousandth values in
            // result files are ignored.
            UseThousandth = false;
            UseCsvStartList = true;
            ExportClubName = true;
            ExportClubNameWithNation = false;

            // Automatic writing is offered and switched on by default; WriteFiles checks both
            // flags only when it is called with isAutomatic set.
            AutomaticWriteFilesAvailable = true;
            AutomaticWriteFilesEnabled = true;
        }

        #endregion constructor

        #region properties

        /// <summary>
        /// Copied onto every parsed single result and heat result; it does not decide whether lap 0
        /// reaction lines are read, because ReadFiles reads them either way.
        /// </summary>
        public bool SendsReactionTimes
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses the export format in WriteFiles: true writes only startlist.csv, false writes
        /// the eight Lst*.txt files and no CSV.
        /// </summary>
        public bool UseCsvStartList
        {
            get;
            set;
        }

        /// <summary>
        /// When true and a finish line has a non-blank thousandth field, ReadFiles lets
        /// SetThousandthTime replace the time parsed from the time text.
        /// </summary>
        public bool UseThousandth
        {
            get;
            set;
        }

        /// <summary>
        /// Affects only startlist.csv: when true and the competitor has a club name, the club goes
        /// into the nation column; otherwise the nation text is written there.
        /// </summary>
        public bool ExportClubName
        {
            get;
            set;
        }

        /// <summary>
        /// Takes effect only together with ExportClubName and a known club name, and then puts the
        /// nation text and " | " in front of the club.
        /// </summary>
        public bool ExportClubNameWithNation
        {
            get;
            set;
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Returns false without writing when writing is disabled, or on an automatic call when
        /// automatic writing is unavailable or off. It throws when the output folder is unset or
        /// missing or no competition is given. Otherwise it writes the files and returns true.
        /// Every file is overwritten, not appended, in code page 1252. Only events accepted by
        /// EventTypeHelper.isRun are exported.
        /// </summary>
        public override bool WriteFiles(HeatGroup currentHeatGroup,  Competition competition, bool isAutomatic)
        {
            if (!WriteFilesEnabled)
            {
                return false;
            }

            if (isAutomatic)
            {
                if (!AutomaticWriteFilesAvailable || !AutomaticWriteFilesEnabled)
                {
                    return false;
                }
            }

            // Stored before the checks, so Competition is replaced even when a folder exception
            // follows; the null check comes after the folder checks, so a missing folder is
            // reported first.
            Competition = competition;

            if (string.IsNullOrEmpty(OutputFolder))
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

            // Runs before any row is built, because every event, round and heat number written
            // below is taken from DradeZaHelper id objects.
            DradeZaHelper.SetExportIDs(Competition);

            var sb = new StringBuilder();

            // Separate-list format: each block fills the builder, writes one file and then starts
            // a new builder for the next list.
            if (!UseCsvStartList)
            {
                //LstCat

                sb.AppendLine("\"Category\";\"AbrevCat\"");
                // One row per class, holding its name and its short code; the short code is the
                // AbrevCat value used again in LstConc and LstRace.
                foreach (var c in Competition.Classes)
                {
                    sb.Append('"');
                    sb.Append(c.Name);
                    sb.Append("\";\"");
                    sb.Append(c.Short);
                    sb.Append('"');
                    sb.Append(Environment.NewLine);
                }

                // Passing false to StreamWriter overwrites an existing file; code page 1252 is the
                // Windows Western European encoding, so characters outside it cannot be written as
                // themselves.
                using (var sr = new StreamWriter(OutputFolder + "\\LstCat.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }

                // LSTConc

                sb = new StringBuilder();
                // The idBib column carries the entry's ShortID, which LstStart repeats to place
                // each competitor in a heat.
                sb.AppendLine("\"idBib\";\"Bib\";\"Forename\";\"Name\";\"AbrevNat\";\"AbrevCat\";\"BirthDate\";\"Licence\"");

                // Gathers the real competing single entries of all heat groups of all rounds of
                // the run events and sorts them by ShortID.
                var competitors = Competition.Serie.Events.Where(e => EventTypeHelper.isRun(e.Type)).SelectMany(e => e.Rounds).SelectMany(e => e.HeatGroups)
                    .SelectMany(ent => ent.RealCompetingSingleEntries).OrderBy(ent => ent.ShortID);
                
                foreach (var e in competitors)
                {
                    // Exports only heats whose state is at least RoundSet and below Finished,
                    // which relies on the declared order of RoundState; LstRace, LstStart and
                    // startlist.csv use the same window.
                    if (e.HeatGroup.RoundSquadState >= RoundState.RoundSet && e.HeatGroup.RoundSquadState < RoundState.Finished)
                    {
                        Competitor competitor = e.Competitor;

                        sb.Append('"');
                        sb.Append(e.ShortID);
                        sb.Append("\";\"");

                        var bib = "";
                        // A single uses its own Bib and a team uses the Bib of the last member
                        // returned by GetCompetingRelayMembersOrdered. An empty result falls back
                        // to the ShortID, so a relay with no members and ShortID 17 gets bib "17".
                        if (competitor.Type == CompetitorType.Single)
                        {
                            bib = competitor.Bib;
                        }
                        else if (competitor.Type == CompetitorType.Team)
                        {
                            var member = e.GetCompetingRelayMembersOrdered().LastOrDefault();
                            if (member != null) bib = member.Competitor.Bib;
                        }
                        if (String.IsNullOrEmpty(bib)) bib = "" + e.ShortID;

                        sb.Append(bib);
                        sb.Append("\";\"");
                        // Team rows leave the forename empty and put the team's InfixLastname in
                        // the Name column.
                        sb.Append(competitor.Type == CompetitorType.Single ? competitor.Firstname : "");
                        sb.Append("\";\"");
                        sb.Append(competitor.InfixLastname);
                        sb.Append("\";\"");
                        sb.Append(competitor.ToSelectedNationText());
                        sb.Append("\";\"");
                        // Writes a single space when the entry has no class, so the field is never
                        // empty.
                        if (e.Class != null) sb.Append(e.Class.Short);
                        else sb.Append(" ");
                        sb.Append("\";\"");
                        // The BirthDate column receives Yob and the Licence column receives Code.
                        sb.Append(competitor.Yob);
                        sb.Append("\";\"");
                        sb.Append(competitor.Code);
                        sb.Append('"');
                        sb.Append(Environment.NewLine);
                    }
                }

                using (var sr = new StreamWriter(OutputFolder + "\\LstConc.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }

                // LSTLong

                sb = new StringBuilder();
                // One row per run event, ordered by Order and then ShortID. idLong is the event
                // ShortID that LstRace refers to, the Length column gets the event name, Mlength
                // the course length and Relay the MinRelayMembers value.
                sb.AppendLine("\"idLong\";\"Length\";\"Mlength\";\"Relay\"");

                foreach (var e in Competition.Serie.Events.Where(e => EventTypeHelper.isRun(e.Type)).OrderBy(e => e.Order).ThenBy(e => e.ShortID))
                {
                    sb.Append('"');
                    sb.Append(e.ShortID);
                    sb.Append("\";\"");
                    sb.Append(e.Name);
                    sb.Append("\";\"");
                    sb.Append(e.CourseLength);
                    sb.Append("\";\"");
                    sb.Append(e.MinRelayMembers);
                    sb.Append('"');
                    sb.Append(Environment.NewLine);
                }

                using (var sr = new StreamWriter(OutputFolder + "\\LstLong.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }


                // LSTNat

                sb = new StringBuilder();
                sb.AppendLine("\"Nation\";\"AbrevNat\";\"Flag\"");

                // One row per country from StaticJsonStore.JCountries.ValuesByName, in the order
                // that collection yields, holding the name and the code.
                foreach (Country country in StaticJsonStore.JCountries.ValuesByName)
                {
                    sb.Append('"');
                    sb.Append(country.strName);
                    sb.Append("\";\"");
                    sb.Append(country.strCode);
                    sb.Append('"');
                    sb.Append(Environment.NewLine);
                }

                using (var sr = new StreamWriter(OutputFolder + "\\LstNat.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }

                // LSTRace

                sb = new StringBuilder();
                // One row per exportable heat, ordered by round date and then heat time; idStyle
                // is always "1" to match the single row in LstStyle, and both judge columns are
                // "0".
                sb.AppendLine("\"Event\";\"Round\";\"NbHeat\";\"idLong\";\"idStyle\";\"AbrevCat\";\"Date\";\"Time\";\"idJuge1\";\"idJuge2\"");

                foreach (var heats in Competition.Serie.Events.Where(e => EventTypeHelper.isRun(e.Type)).SelectMany(e => e.Rounds).SelectMany(h => h.HeatGroups).OrderBy(h => h.Round.Date).ThenBy(h => h.Time))
                {
                    if (heats.RoundSquadState >= RoundState.RoundSet && heats.RoundSquadState < RoundState.Finished)
                    {
                        // These event, round and heat numbers are the ones that ReadFiles later
                        // finds in the result files and maps back to a heat group through
                        // FromEventRoundHeat.
                        var ids = DradeZaHelper.DradeZaRaceId.FromHeatGroup(heats);

                        sb.Append('"');
                        sb.Append(ids.EventNr);
                        sb.Append("\";\"");
                        sb.Append(ids.RoundNr);
                        sb.Append("\";\"");
                        sb.Append(ids.HeatNr);
                        sb.Append("\";\"");
                        sb.Append(heats.Round.Event.ShortID);
                        sb.Append("\";\"");
                        sb.Append("1");
                        sb.Append("\";\"");
                        // First() throws when the round has no classes, so every exported round
                        // needs at least one class.
                        sb.Append(heats.Round.Classes.First().Short);
                        sb.Append("\";\"");
                        // The date is written as day.month.year with two-digit day and month; the
                        // colon in the time format is escaped so that it is written literally.
                        sb.Append(heats.Round.Date.ToString("dd.MM.yyyy"));
                        sb.Append("\";\"");
                        sb.Append(heats.Time.ToString(@"hh\:mm"));
                        sb.Append("\";\"");
                        sb.Append("0");
                        sb.Append("\";\"");
                        sb.Append("0");
                        sb.Append('"');
                        sb.Append(Environment.NewLine);
                    }
                }

                using (var sr = new StreamWriter(OutputFolder + "\\LstRace.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }

                // LSTStart

                sb = new StringBuilder();
                // Start-order list linking each competitor id to event, round, heat and lane.
                sb.AppendLine("\"Event\";\"Round\";\"Heat\";\"Lane\";\"NRelais\";\"idBib\"");

                // Ordered by the event's OmegaExportID, round Order, squad number (0 without a
                // squad), heat number, heat position and sub-position, so the rows of one heat
                // stay together in position order.
                foreach (var e in Competition.Serie.Events.Where(e => EventTypeHelper.isRun(e.Type)).SelectMany(e => e.Rounds).SelectMany(h => h.HeatGroups)
                    .SelectMany(ent => ent.RealCompetingSingleEntries).OrderBy(ent => ent.Round.Event.OmegaExportID).ThenBy(ent => ent.Round.Order).ThenBy(ent => ent.HeatGroup.Squad?.Number ?? 0).ThenBy(ent => ent.HeatGroup.HeatNr).ThenBy(ent => ent.HeatPosition).ThenBy(ent => ent.HeatSubPosition))
                {
                    if (e.HeatGroup.RoundSquadState >= RoundState.RoundSet && e.HeatGroup.RoundSquadState < RoundState.Finished)
                    {
                        var ids = DradeZaHelper.DradeZaRaceId.FromHeatGroup(e.HeatGroup);

                        sb.Append('"');
                        sb.Append(ids.EventNr);
                        sb.Append("\";\"");
                        sb.Append(ids.RoundNr);
                        sb.Append("\";\"");
                        sb.Append(ids.HeatNr);
                        sb.Append("\";\"");
                        // The Lane column receives SimplifiedPosition and NRelais is always "1".
                        sb.Append(e.SimplifiedPosition);
                        sb.Append("\";\"");
                        sb.Append("1");
                        sb.Append("\";\"");
                        sb.Append(e.ShortID);
                        sb.Append('"');
                        sb.Append(Environment.NewLine);
                    }
                }

                using (var sr = new StreamWriter(OutputFolder + "\\LstStart.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }

                // LSTStyle

                sb = new StringBuilder();
                sb.AppendLine("\"idStyle\";\"Style\";\"AbrevStyle\"");
                // The only style row, id 1, which every LstRace row refers to.
                sb.Append("\"1;\"\";\"\"");
                sb.Append(Environment.NewLine);

                using (var sr = new StreamWriter(OutputFolder + "\\LstStyle.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }

                // LSTTitPR

                sb = new StringBuilder();
                // One title row per round, or one per squad or timeslot when the round has them,
                // each with the event sponsor when it is set.
                sb.AppendLine("\"Event\";\"Round\";\"Title\";\"Sponsor\"");

                foreach (var round in Competition.Serie.Events.Where(e => EventTypeHelper.isRun(e.Type)).SelectMany(e => e.Rounds))
                {
                    // The cases are tried in order: round squads if any exist, then timeslots if
                    // any exist, then the round itself. A round "Heats" with squad "A" gets the
                    // title "Heats - A", and a squad without SquadStart gets "Heats - ".
                    if (round.RoundSquads != null && round.RoundSquads.Any())
                    {
                        var allSquads = round.RoundSquads.OrderBy(s => s.SquadStart?.Number);
                        foreach (var squad in allSquads)
                        {
                            // Only the lower state bound applies here, unlike the heat lists, so
                            // finished squads still receive a title row.
                            if (squad.State >= RoundState.RoundSet)
                            {
                                // Each squad gets its own event and round numbers from
                                // FromRoundSquad, so one round can yield several title rows.
                                DradeZaHelper.DradeZaRoundId ids = DradeZaHelper.DradeZaRoundId.FromRoundSquad(squad);

                                sb.Append('"');
                                sb.Append(ids.EventNr);
                                sb.Append("\";\"");
                                sb.Append(ids.RoundNr);
                                sb.Append("\";\"");
                                sb.Append(round.Name + " - " + squad.SquadStart?.Name);
                                sb.Append("\";\"");
                                if (!string.IsNullOrWhiteSpace(round.Event.SponsorName))
                                {
                                    sb.Append(round.Event.SponsorName);
                                }
                                sb.Append('"');
                                sb.Append(Environment.NewLine);
                            }
                        }
                    }
                    else if (round.Timeslots != null && round.Timeslots.Any())
                    {
                        // Timeslots are ordered by Order, and their numbers come from
                        // FromTimeslot.
                        var allSquads = round.Timeslots.OrderBy(s => s.Order);
                        foreach (var squad in allSquads)
                        {
                            if (squad.State >= RoundState.RoundSet)
                            {
                                DradeZaHelper.DradeZaRoundId ids = DradeZaHelper.DradeZaRoundId.FromTimeslot(squad);

                                sb.Append('"');
                                sb.Append(ids.EventNr);
                                sb.Append("\";\"");
                                sb.Append(ids.RoundNr);
                                sb.Append("\";\"");
                                sb.Append(round.Name + " - " + squad.Name);
                                sb.Append("\";\"");
                                if (!string.IsNullOrWhiteSpace(round.Event.SponsorName))
                                {
                                    sb.Append(round.Event.SponsorName);
                                }
                                sb.Append('"');
                                sb.Append(Environment.NewLine);
                            }
                        }
                    }
                    else
                    {
                        // Rounds without squads or timeslots need only RoundSet or a later state,
                        // and the title is the bare round name.
                        if (round.State >= RoundState.RoundSet)
                        {
                            DradeZaHelper.DradeZaRoundId ids = DradeZaHelper.DradeZaRoundId.FromRound(round);

                            sb.Append('"');
                            sb.Append(ids.EventNr);
                            sb.Append("\";\"");
                            sb.Append(ids.RoundNr);
                            sb.Append("\";\"");
                            sb.Append(round.Name);
                            sb.Append("\";\"");
                            if (!string.IsNullOrWhiteSpace(round.Event.SponsorName))
                            {
                                sb.Append(round.Event.SponsorName);
                            }
                            sb.Append('"');
                            sb.Append(Environment.NewLine);
                        }
                    }
                }

                using (var sr = new StreamWriter(OutputFolder + "\\LstTitPR.txt", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }
            }
            else
            {
                // startlist.csv
                sb = new StringBuilder();
                // Each exportable heat produces one heat row followed by one row per athlete; text
                // fields such as titles and names are quoted and fields are separated by
                // semicolons.
                sb.AppendLine(
                    "Event Code; Date; Time; Lane / order; Bib No; Name; First Name; Nation; Length; Title 1; Title 2; Sponsor; Record 1; Record 2; Record Code 1; Record Code 2; SCB text length; SCB category; SCB event; SCB heat; RSC code Record 3; Record Code 3; Athlete TV Name");

                // Same heat order and state window as LstRace, so the CSV lists heats by date and
                // then time.
                foreach (HeatGroup heats in Competition.Serie.Events.Where(e => EventTypeHelper.isRun(e.Type))
                    .SelectMany(e => e.Rounds).SelectMany(h => h.HeatGroups)
                    .OrderBy(h => h.Round.Date).ThenBy(h => h.Time))
                {
                    if (heats.RoundSquadState >= RoundState.RoundSet && heats.RoundSquadState < RoundState.Finished)
                    {
                        DradeZaHelper.DradeZaRaceId ids =
                            DradeZaHelper.DradeZaRaceId.FromHeatGroup(heats);

                        // Heat row: FullId as the event code, then date and time, then five empty
                        // columns for lane, bib, name, first name and nation, then the length.
                        sb.Append(ids.FullId);
                        sb.Append(";");

                        sb.Append(heats.Round.Date.ToString("dd.MM.yyyy"));
                        sb.Append(";");
                        sb.Append(heats.Time.ToString(@"hh\:mm"));
                        sb.Append(";");
                        sb.Append(";;;;;");
                        // The "####0" format writes whole numbers with at least one digit, for
                        // example 400 as "400" and 0 as "0".
                        sb.Append(heats.Round.Event.CourseLength.ToString("####0"));
                        sb.Append(";\"");
                        // Title 1 is the full heat name limited by Truncate(50), Title 2 stays
                        // empty, and the sponsor is limited by Truncate(25) or left empty.
                        sb.Append(FotofinishHelper.GetFullHeatName(heats).Truncate(50));
                        sb.Append("\";");
                        sb.Append(";");
                        if (!string.IsNullOrWhiteSpace(heats.Round.Event.SponsorName))
                        {
                            sb.Append(heats.Round.Event.SponsorName.Truncate(25));
                        }

                        sb.Append(";");
                        string code1 = "";
                        string code2 = "";
                        string value1 = "";
                        string value2 = "";
                        // Takes at most two records valid at the heat's start time, keeping the
                        // first record for each Code. The first fills Record 1 and Record Code 1,
                        // the second fills Record 2 and Record Code 2, and with none both stay
                        // empty.
                        List<Record> records = heats.Round.GetRecordsList(heats.StartDateTime, RecordTrackCaller.Other, false)
                            .DistinctBy(r => r.Code).Take(2).ToList();
                        for (int i = 0; i < records.Count; i++)
                        {
                            Record record = records[i];
                            if (i == 0)
                            {
                                code1 = record.ResolverTracker.PrintCode;
                                value1 = DisplayHelper.FormartValue( record.OutputValue(heats.Round.Event.ValueFormat), true);
                            }
                            else if (i == 1)
                            {
                                code2 = record.ResolverTracker.PrintCode;
                                value2 = DisplayHelper.FormartValue(record.OutputValue(heats.Round.Event.ValueFormat), true);
                            }
                        }

                        sb.Append(value1);
                        sb.Append(";");
                        sb.Append(value2);
                        sb.Append(";");
                        sb.Append(code1);
                        sb.Append(";");
                        sb.Append(code2);
                        sb.Append(";");
                        // The columns after Record Code 2 (scoreboard fields, third record and TV
                        // name) are left empty.
                        sb.Append(";;;;");
                        sb.Append(";");
                        sb.Append(";;");
                        sb.Append(Environment.NewLine);


                        // Athlete rows in heat position and sub-position order; the three leading
                        // empty columns make the position land in the Lane / order column.
                        foreach (SingleEntry entry in heats.RealCompetingSingleEntries
                            .OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition))
                        {
                            sb.Append(";;;");
                            sb.Append(entry.SimplifiedPosition);
                            sb.Append(";");
                            // Uses NumericBib rather than the text Bib used in LstConc; a team
                            // uses its last ordered relay member and stays empty when there is
                            // none, without the ShortID fallback that LstConc has.
                            var bib = "";
                            if (entry.Competitor.Type == CompetitorType.Single)
                            {
                                bib = "" + entry.Competitor.NumericBib;
                            }
                            else if (entry.Competitor.Type == CompetitorType.Team)
                            {
                                var member = entry.GetCompetingRelayMembersOrdered().LastOrDefault();
                                if (member != null) bib = "" + member.Competitor.NumericBib;
                            }

                            sb.Append(bib);
                            sb.Append(";\"");
                            // Last name and first name are each limited by Truncate(15), and teams
                            // get an empty first name.
                            sb.Append(entry.Competitor.Lastname.Truncate(15));
                            sb.Append("\";\"");
                            sb.Append(entry.Competitor.Type == CompetitorType.Single
                                ? entry.Competitor.Firstname.Truncate(15)
                                : "");
                            sb.Append("\";\"");
                            // Nation column: with ExportClubName off it holds the nation text;
                            // with it on and a club name present it holds the club, optionally
                            // prefixed by nation and " | "; without a club it holds the nation
                            // text. Only the club part goes through Truncate(25), not the prefix.
                            if (ExportClubName)
                            {
                                if (entry.Competitor?.Club?.Name != null)
                                {
                                    if (ExportClubNameWithNation)
                                    {
                                        sb.Append(entry.Competitor.ToSelectedNationText());
                                        sb.Append(" | ");
                                    }
                                    sb.Append(entry.Competitor.Club.Name.Truncate(25));
                                }
                                else
                                {
                                    sb.Append(entry.Competitor.ToSelectedNationText().Truncate(25));
                                }
                            }
                            else
                            {
                                sb.Append(entry.Competitor.ToSelectedNationText().Truncate(25));
                            }
                            sb.Append("\";");
                            sb.Append(";;;;;;;;;;;;;;;");
                            sb.Append(Environment.NewLine);
                        }
                    }
                }

                // The whole CSV is built in memory and written once, after all heats are done.
                using (var sr = new StreamWriter(OutputFolder + "\\startlist.csv", false, Encoding.GetEncoding(1252)))
                {
                    sr.Write(sb.ToString());
                }
            }



            return true;
        }

        /// <summary>
        /// Reads the files and set the results
        /// </summary>
        public override bool ReadFiles(Competition competition)
        {
            // Reads LSTStatu.txt (optional), LSTRslt.txt and LSTRRSLT.txt (both required,
            // DataFileNotFoundException otherwise) from InputFolder. It builds one heat result per
            // heat line with the matching finish lines attached, sorts Results and returns true.
            // Conversion errors in the two result files end the call with an exception.
            Competition = competition;

            if (string.IsNullOrEmpty(InputFolder))
            {
                throw new InputFolderNotSetException(this);
            }

            if (!PathExistsHelper.DirectoryExists(InputFolder))
            {
                throw new InputFolderNotFoundException(this, InputFolder);
            }

            // Maps the numeric status code of each result line to an EntryState.
            var statusDict = new Dictionary<int, EntryState>();

            string fileName = "LSTStatu.txt";
            string filePath = Path.Combine(InputFolder, fileName);

            bool containsStatusData = false;

            // Each status line has its spaces removed; quoted header lines are skipped, and the
            // line is split on ';' with '"' as the quote character. A line needs at least three
            // fields and a numeric first field. A later line with the same code overwrites an
            // earlier one. Any exception, such as on an empty line, skips only that line.
            if (PathExistsHelper.FileExists(filePath))
            {
                var srStatus = new StreamReader(filePath);
                string strStatusLine;

                while ((strStatusLine = srStatus.ReadLine()) != null)
                {
                    try
                    {
                        strStatusLine = strStatusLine.Replace(" ", "");

                        if (strStatusLine[0] == '"')
                        {
                            continue;
                        }

                        var strStatusParts = strStatusLine.ParseFields(';', '\"').ToArray();

                        if (strStatusParts.Length < 3 || !strStatusParts[0].IsNumeric())
                        {
                            continue;
                        }

                        containsStatusData = true;

                        var code = Convert.ToInt32(strStatusParts[0]);

                        var status = EntryState.Set;

                        // The third field is compared in upper case, so "ok" and "OK" both mean
                        // Finished; any text other than the four listed leaves the status at Set.
                        switch (strStatusParts[2]?.ToUpper())
                        {
                            case "OK":
                                status = EntryState.Finished;
                                break;
                            case "DNF":
                                status = EntryState.Dnf;
                                break;
                            case "DNS":
                                status = EntryState.Dns;
                                break;
                            case "DQ":
                                status = EntryState.Dsq;
                                break;
                        }

                        if (statusDict.ContainsKey(code))
                        {
                            statusDict[code] = status;
                        }
                        else
                        {
                            statusDict.Add(code, status);
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                srStatus.Close();
            }

            // Falls back to the fixed table only when no status line was accepted. A file with
            // usable rows replaces the table completely, so codes missing from it map to Set at
            // lookup.
            if (!containsStatusData)
            {
                statusDict.Clear();
                statusDict.Add(0, EntryState.Finished);  // 0	O.K.
                statusDict.Add(1, EntryState.Finished);  // 1	O.K. (This result replaces old O.K.)
                statusDict.Add(2, EntryState.Dns);       // 2	absent
                statusDict.Add(3, EntryState.Dnf);       // 3	Did not finish / retired
                statusDict.Add(4, EntryState.Dsq);        // 4	Disqualified
                statusDict.Add(5, EntryState.Set);   // 5	running
            }

            fileName = "LSTRslt.txt";
            string singleFilePath = Path.Combine(InputFolder, fileName);

            if (!PathExistsHelper.FileExists(singleFilePath))
            {
                throw new DataFileNotFoundException(this, InputFolder, fileName, "Single Results");
            }

            // Results is cleared before parsing, so an exception in either result file leaves it
            // empty.
            Results.Clear();
            var singleResults = new List<FotofinishSingleResult>();
            var srSingle = new StreamReader(singleFilePath);
            string strSingleLine;
            while ((strSingleLine = srSingle.ReadLine()) != null)
            {
                try
                {
                    // Every space is removed, even inside quoted values. Unlike the status file,
                    // lines are split with a plain Split(';'), so quotes stay in the fields and
                    // are stripped one field at a time below.
                    strSingleLine = strSingleLine.Replace(" ", "");
                    if (string.IsNullOrEmpty(strSingleLine))
                    {
                        continue;
                    }

                    if (strSingleLine[0] == '"')
                    {
                        continue;
                    }

                    var strSingleParts = strSingleLine.Split(';');

                    if (strSingleParts.Length < 4 || !strSingleParts[0].IsNumeric())
                    {
                        continue;
                    }

                    // A malformed number in the first four fields throws, and the catch below
                    // rethrows it, so ReadFiles stops rather than skipping the line.
                    var result = new FotofinishSingleResult
                    {
                        Eventnumber = Convert.ToInt32(strSingleParts[0]),
                        Roundnumber = Convert.ToInt32(strSingleParts[1]),
                        Heatnumber = Convert.ToInt32(strSingleParts[2]),
                        Lap = Convert.ToInt32(strSingleParts[3]),
                        ContainsReactionTime = SendsReactionTimes,
                    };

                    // only add final Runs
                    if (!((result.Lap == 9999) || (result.Lap == 0)))
                    {
                        // Only lines with lap 9999 or lap 0 are kept: 9999 lines carry the finish
                        // time and 0 lines carry a reaction time.
                        continue;
                    }

                    // Fields 4 to 8 are read only for kept lines, so these need at least nine
                    // fields; the bib stays text with its quotes removed.
                    result.Bib = strSingleParts[4].Replace("\"", "");
                    result.Lane = Convert.ToInt32(strSingleParts[5]);

                    var rawStatus = Convert.ToInt32(strSingleParts[6]);
                    // Status codes not in the table become Set.
                    result.Status = statusDict.ContainsKey(rawStatus) ? statusDict[rawStatus] : EntryState.Set;

                    // timeSource starts at 2 and is passed by reference to
                    // TimestringToMilliseconds; whatever it holds after parsing becomes the
                    // result's Resolution.
                    int timeSource = 2;
                    if (result.Lap == 9999)
                    {
                        result.ReactionTime = null;

                        var timeStr = strSingleParts[8].Replace("\"", "");
                        var timeVal = TextHelper.TimestringToMilliseconds(timeStr, ref timeSource);
                        // A time of zero or less counts as no time: Value stays unset, and only a
                        // Finished status is turned back into Set, so statuses such as Dnf or Dsq
                        // are kept.
                        if (timeVal > 0)
                        {
                            result.Value = timeVal;
                            result.Resolution = timeSource;

                            // für 1000k Wert holen
                            if (UseThousandth && !string.IsNullOrWhiteSpace(strSingleParts[7]))
                            {
                                SetThousandthTime(result, strSingleParts[7]);
                            }
                        }
                        else
                        {
                            if (result.Status == EntryState.Finished)
                            {
                                result.Status = EntryState.Set;
                            }
                        }
                    }

                    if (result.Lap == 0)
                    {
                        // Field 8 of a lap 0 line is read as a decimal reaction time in invariant
                        // culture, with 3 passed to the converter; Value stays unset, and the time
                        // is later copied onto the lap 9999 line of the same athlete.
                        var time = (decimal?) genericNumberConverter.ConvertBack(strSingleParts[8].Replace("\"", ""), typeof(decimal?), 3, CultureInfo.InvariantCulture);
                        result.ReactionTime = time;
                    }

                    // The rank is taken from an optional tenth field.
                    if (strSingleParts.Length >= 10)
                    {
                        result.Rank = Convert.ToInt32(strSingleParts[9]);
                    }

                    // Lap 0 and lap 9999 results both go into this list; only the 9999 ones are
                    // attached to heats later.
                    singleResults.Add(result);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            srSingle.Close();

            // Required per-heat file, one line per heat with date, start time, wind, temperature,
            // image file name and status.
            fileName = "LSTRRSLT.txt";
            var raceFilePath = Path.Combine(InputFolder, fileName);

            if (!PathExistsHelper.FileExists(raceFilePath))
            {
                throw new DataFileNotFoundException(this, InputFolder, fileName, "Race Results");
            }

            var srRace = new StreamReader(raceFilePath);
            string strRaceLine;

            while ((strRaceLine = srRace.ReadLine()) != null)
            {
                try
                {
                    strRaceLine = strRaceLine.Replace(" ", "");
                    if (string.IsNullOrEmpty(strRaceLine))
                    {
                        continue;
                    }

                    if (strRaceLine[0] == '"')
                    {
                        continue;
                    }

                    var strRaceParts = strRaceLine.Split(';');

                    // Lines need at least five fields to pass here, but fields 5 to 8 are read
                    // below, so an accepted line without nine fields throws.
                    if ((strRaceParts.Length < 5) || !strRaceParts[0].IsNumeric())
                    {
                        continue;
                    }

                    var res = new FotofinishHeatResult
                    {
                        Eventnumber = Convert.ToInt32(strRaceParts[0]),
                        Roundnumber = Convert.ToInt32(strRaceParts[1]),
                        Heatnumber = Convert.ToInt32(strRaceParts[2]),
                        ContainsReactionTimes = SendsReactionTimes
                    };

                    // Both parses use the current culture; a date that does not parse becomes
                    // today's date, and a start time that does not parse leaves Time unset.
                    if (DateTime.TryParse(strRaceParts[3].Replace("\"", ""), out var result))
                    {
                        res.Date = result;
                    }
                    else
                    {
                        res.Date = DateTime.Now.Date;
                    }

                    // start time
                    if (TimeSpan.TryParse(strRaceParts[4].Replace("\"", ""), out var timespanout))
                    {
                        res.Time = timespanout;
                    }

                    // wind speed
                    try
                    {
                        // Wind is cleaned with numericRegex, commas become dots, and the text is
                        // parsed in invariant culture; "-0,8" becomes -0.8. Text that does not
                        // parse leaves Wind unset.
                        string sWind = strRaceParts[5];

                        string rg = numericRegex.Replace(sWind, "");
                        rg = rg.Replace(",", ".").Trim();
                        if (!string.IsNullOrWhiteSpace(rg) && decimal.TryParse(rg, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal dWind))
                        {
                            res.Wind = dWind; ;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }

                    // temperature
                    try
                    {
                        // Removes the characters outside the bracket class and converts the rest
                        // in invariant culture; an empty remainder leaves Temperature unset.
                        var regex = new Regex(@"[^(-)?\d(.)?\d]");
                        var temp = regex.Replace(strRaceParts[6].Replace("\"", ""), "");

                        if (!string.IsNullOrEmpty(temp))
                        {
                            res.Temperature = Convert.ToDouble(temp, CultureInfo.InvariantCulture);
                        }
                    }
                    catch (ArgumentException)
                    {
                    }

                    // Only the outer quotes of the image file name are trimmed.
                    res.Filename = strRaceParts[7].TrimStart(new char[] { '"' }).TrimEnd(new char[] { '"' });
                    // Official only when the status field contains "official" but not
                    // "unofficial", in any case; "Official" gives true and "Unofficial" gives
                    // false.
                    res.Official = strRaceParts[8].ToLower().Contains("official") && !strRaceParts[8].ToLower().Contains("unofficial");
                    // Copies each lap 0 reaction time onto the lap 9999 result with the same bib,
                    // lane, event, round and heat. It runs again for every heat line over all
                    // single results, and each pass gives the same outcome.
                    var reactionTimes = singleResults.Where(sr => sr.ReactionTime.HasValue).ToList();
                    if (reactionTimes.Any())
                    {
                        foreach (FotofinishSingleResult reactionResult in reactionTimes)
                        {
                            var finalResult = singleResults.FirstOrDefault(sr => sr.Lap == 9999 && sr.Bib == reactionResult.Bib && sr.Lane == reactionResult.Lane && sr.Eventnumber == reactionResult.Eventnumber && sr.Roundnumber == reactionResult.Roundnumber && sr.Heatnumber == reactionResult.Heatnumber);
                            if (finalResult != null)
                            {
                                finalResult.ReactionTime = reactionResult.ReactionTime;
                            }
                        }
                    }

                    // A new list per heat line, holding only the finish lines of this event, round
                    // and heat.
                    res.SingleResults = new ObservableList<FotofinishSingleResult>(singleResults.Where(sr => sr.Lap == 9999 && sr.Eventnumber == res.Eventnumber && sr.Roundnumber == res.Roundnumber && sr.Heatnumber == res.Heatnumber));

                    // Maps the numbers from the file back to a heat group through the
                    // competition's Serie, the inverse of the ids used when writing; without a
                    // competition, null is passed as the Serie.
                    var ids = DradeZaHelper.DradeZaRaceId.FromEventRoundHeat(res.Eventnumber, res.Roundnumber, res.Heatnumber, Competition?.Serie);
                    res.HeatGroup = ids.HeatGroup;
                    // Every attached single result points to the same heat group as its heat
                    // result.
                    res.SingleResults.ForEach(sr => sr.HeatGroup = res.HeatGroup);

                    Results.Add(res);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            srRace.Close();

            // Sorted once, after all heat lines are read, so Results does not depend on the order
            // of lines in the file.
            FotofinishHelper.SortFotofinishHeatResultList(Results);

            return true;
        }


        /// <summary>
        /// Returns false and leaves the result untouched when UseThousandth is off, the result is
        /// null or its Value is not positive. Otherwise it parses the text as an integer, divides
        /// by 10 and rounds up, sets Value and sets Resolution to 3. Zero, a negative or
        /// non-numeric text returns false and keeps the earlier Value. The method is virtual so a
        /// derived device can read this field differently.
        /// </summary>
        protected virtual bool SetThousandthTime(FotofinishSingleResult res, string thousandthText)
        {
            if (!UseThousandth || res == null || res.Value <= 0)
            {
                return false;
            }

            // for some odd reason omega sends the thousandth value aber 1000
            if (Int32.TryParse(thousandthText, out int resolution1000))
            {
                // Math.Ceiling rounds any remainder up: "10234" gives 1023.4 and becomes 1024, and
                // "10231" also becomes 1024.
                var timeFromResolution1000 = Math.Ceiling((double)resolution1000 / 10);

                if (timeFromResolution1000 > 0)
                {
                    res.Value = timeFromResolution1000;
                    res.Resolution = 3;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion methods
    }
}
