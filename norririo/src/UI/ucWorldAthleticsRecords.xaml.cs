/*
 * Lets a user pull athletics records into a bindable list and then attach them to the current
 * competition. The pull button shows a splash window, empties RecordDbRecords and runs
 * PullRecords. PullRecords builds a list of record categories (world, area, throwing-cup and
 * per-nation ones, each with a code and an optional U23 class). For every category and competition
 * event with a known event definition, it converts a matching record root through
 * WaToNorririoRecord and adds the result unless the shared comparer finds an equal one. The
 * transmit button then links each collected record not already in App.CurrentCompetition.Records
 * to that competition and its series.
 */
using ExternalInterfaces.WorldAthletics;
using ExternalInterfaces.WorldAthletics.Records;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucWorldAthleticsRecords.xaml
    /// </summary>
    public partial class ucWorldAthleticsRecords : ucNorririoBase
    {


        public ucWorldAthleticsRecords()
        {
            // The registered default for this property is null, so each control gets its own empty
            // list here; both button handlers iterate or clear it without a null check.
            RecordDbRecords = new ObservableList<competition.Record>();
            InitializeComponent();
        }

        /// <summary>
        /// PullRecords reads Competitors and Events from this value, so it has to be set before the
        /// pull button is used.
        /// </summary>
        public static readonly DependencyProperty CompetitionProperty = DependencyProperty.Register(
            nameof(Competition), typeof(competition.Competition), typeof(ucWorldAthleticsRecords), new PropertyMetadata(default(competition.Competition)));
        public competition.Competition Competition
        {
            get { return (competition.Competition)GetValue(CompetitionProperty); }
            set { SetValue(CompetitionProperty, value); }
        }



        /// <summary>
        /// Works on App.CurrentCompetition rather than on the Competition property, so the two can
        /// differ if they are bound to different objects.
        /// </summary>
        private void btn_TransmitRecords_Click(object sender, RoutedEventArgs e)
        {

            foreach (competition.Record r in RecordDbRecords)
            {
                // Membership is decided by the shared RecordEqualityComparer, not by reference, so
                // a record equal to one already in the competition is left untouched.
                if (!App.CurrentCompetition.Records.Contains(r, rec))
                {
                    r.Serie = App.CurrentCompetition.Serie;
                    r.Competition = App.CurrentCompetition;
                    // Called only after Serie and Competition are assigned, so the navigation
                    // update sees the new links.
                    r.UpdateNavigation();
                }
            }

            MessageBox.Show("All transmitted!");
        }


        public static readonly DependencyProperty RecordDbRecordsProperty = DependencyProperty.Register(
           nameof(RecordDbRecords), typeof(ObservableList<competition.Record>), typeof(ucWorldAthleticsRecords), new PropertyMetadata(default(ObservableList<competition.Record>)));
        public ObservableList<competition.Record> RecordDbRecords
        {
            get { return (ObservableList<competition.Record>)GetValue(RecordDbRecordsProperty); }
            set { SetValue(RecordDbRecordsProperty, value); }
        }

        /// <summary>
        /// Shared by the transmit and pull handlers so that "already present" means the same thing
        /// in both; inside PullRecords a local named rec shadows it, hence this.rec there.
        /// </summary>
        private RecordEqualityComparer rec = new RecordEqualityComparer();

        private async void btn_PullRecords_Click(object sender, RoutedEventArgs e)
        {
            wdSplash wds = new wdSplash();

            // Owning the splash by the main window keeps it above that window while the pull runs.
            wds.Owner = App.MainWindow;
            wds.SetInfo(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:loading_records"));
            wds.Show();

            try
            {
                // Cleared before the pull, so each pull replaces the list instead of adding to the
                // previous result.
                RecordDbRecords.Clear();
                await PullRecords(wds);
            }
            catch (Exception ex)
            {
                // Any exception from PullRecords, including parse failures inside
                // WaToNorririoRecord, ends up here and is written to the global log at error level
                // instead of reaching the UI thread.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
            finally
            {
                // Runs on success and on failure, so the splash never stays open after the pull
                // ends.
                wds.Close();
            }



            
        }

        private async System.Threading.Tasks.Task PullRecords(wdSplash wdSplash)
        {
            // The event definition table must be loaded before the GetDefinition lookups in the
            // category loop below.
            WorldAthleticsEventDefinitionTable.EnsureLoadFile("waevents.json");

            List<WaRecordCategory> WaRecordCategories = new List<WaRecordCategory>();

            List<WaRecordCategoryMap> caterogies = new List<WaRecordCategoryMap>();
            // Prio increases with each category added, 1 for WR up to 10 for national U23 records.
            caterogies.Add(new WaRecordCategoryMap() { id = WaRecordCategories.FirstOrDefault(a => a.urlSlug == "world-records").id, Code = "WR", Prio = 1 });
            caterogies.Add(new WaRecordCategoryMap() { id = WaRecordCategories.FirstOrDefault(a => a.urlSlug == "world-leading-2025").id, Code = "WL", Prio = 2 });
            List<WaRecordCategory> areaRecords = WaRecordCategories.FirstOrDefault(d => d.name == "Area Records").items;
            // Area categories carry SubType "1", while the national categories below carry the
            // nation code in SubType instead.
            caterogies.Add(new WaRecordCategoryMap()
            {
                id = areaRecords.FirstOrDefault(f => f.name == "Europe").id,
                Code = "ER",
                Prio = 3,
                SubType = 1.ToString()
            });
            caterogies.Add(new WaRecordCategoryMap()
            {
                id = areaRecords.FirstOrDefault(f => f.name == "European Leading 2025").id,
                Code = "EL",
                Prio = 4,
                SubType = 1.ToString()
            });

            // Categories with Class "U23" later produce class codes such as "MU23" or "WU23"
            // depending on the event gender.
            List<WaRecordCategory> areaU23Records = WaRecordCategories.FirstOrDefault(d => d.name == "Area U23 Records").items;
            caterogies.Add(new WaRecordCategoryMap()
            {
                id = areaU23Records.FirstOrDefault(f => f.name == "Europe U23").id,
                Code = "EU23R",
                Prio = 5,
                Class = "U23",
                SubType = 1.ToString()
            });
            caterogies.Add(new WaRecordCategoryMap()
            {
                id = areaU23Records.FirstOrDefault(f => f.name == "European U23 Leading 2025").id,
                Code = "EU23L",
                Prio = 6,
                Class = "U23",
                SubType = 1.ToString()
            });

            caterogies.Add(new WaRecordCategoryMap() { id = WaRecordCategories.FirstOrDefault(a => a.urlSlug == "european-throwing-cup-records").id, Code = "CR", Prio = 7 });
            caterogies.Add(new WaRecordCategoryMap() { id = WaRecordCategories.FirstOrDefault(a => a.urlSlug == "european-throwing-cup-u23-records").id, Code = "CU23R", Class = "U23", Prio = 8 });

            List<WaRecordCategory> nat = WaRecordCategories.FirstOrDefault(d => d.name == "National Records").items;
            // Each distinct competitor nation is checked once; a nation gets an NR category only
            // if a national record entry with the same countryCode exists, so nations without one
            // are skipped silently.
            foreach (string nationIoc in Competition.Competitors.Select(c => c.Nation).DistinctBy(g => g))
            {
                var catCompetition = nat.FirstOrDefault(f => f.countryCode == nationIoc);

                if (catCompetition != null)
                {
                    caterogies.Add(new WaRecordCategoryMap() { id = catCompetition.id, Code = "NR", Prio = 9, SubType = nationIoc });
                }
            }

            nat = WaRecordCategories.FirstOrDefault(d => d.name == "National U23 Records").items;
            foreach (string nationIoc in Competition.Competitors.Select(c => c.Nation).DistinctBy(g => g))
            {
                var catCompetition = nat.FirstOrDefault(f => f.countryCode == nationIoc);

                if (catCompetition != null)
                {
                    caterogies.Add(new WaRecordCategoryMap() { id = catCompetition.id, Code = "NU23R", Prio = 10, Class = "U23", SubType = nationIoc });
                }
            }


            // Every category is crossed with every competition event, so record roots are looked
            // up per category and event pair.
            foreach (var category in caterogies)
            {
                List<WorldAthleticsRecordRoot> wars = new List<WorldAthleticsRecordRoot>();
                foreach (var defEvent in Competition.Events)
                {
                    // Events whose short name, indoor flag and gender have no definition are
                    // skipped.
                    var def = WorldAthleticsEventDefinitionTable.GetDefinition(defEvent.InternationalShort, defEvent.DynamicCompetitionEnvironment == CompetitionEnvironment.Indoor,
                        defEvent.Gender);
                    if (def != null)
                    {
                        // Record roots are matched to events by the definition id, not by the
                        // competition event itself.
                        var war = wars.FirstOrDefault(r => r.eventId == def.id);
                        if (war != null)
                        {
                            string classCode = null;
                            // Without a class in the category, classCode stays null and
                            // WaToNorririoRecord falls back to plain "M" or "W"; for example a
                            // female event in a U23 category gives "WU23".
                            if (!string.IsNullOrWhiteSpace(category.Class))
                            {
                                if (defEvent.Gender == Gender.Male) classCode = "M" + category.Class;
                                if (defEvent.Gender == Gender.Female) classCode = "W" + category.Class;
                            }

                            var rec = WaToNorririoRecord(war, defEvent, defEvent.Gender, classCode);
                            rec.Code = category.Code;
                            // Code and TypeValue are set before the duplicate check, so the same
                            // performance under two categories counts as two records if the
                            // comparer looks at these fields.
                            rec.TypeValue = category.SubType;

                            if (!RecordDbRecords.Contains(rec, this.rec))
                            {
                                RecordDbRecords.Add(rec);
                            }

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds a new record from one record root; fields whose source text fails to parse are
        /// left at their defaults rather than raising.
        /// </summary>
        private competition.Record WaToNorririoRecord(WorldAthleticsRecordRoot record, competition.Event defEvent, Gender gender, string classCode)
        {
            competition.Record dbRec = new competition.Record();

            dbRec.Gender = gender;
            dbRec.EventShortInternational = defEvent.InternationalShort;
            dbRec.EventShort = defEvent.Short;
            if (classCode != null)
            {
                dbRec.ClassShort = classCode;
            }
            else
            {
                // If the gender is neither male nor female and no class code was given, ClassShort
                // is not set at all.
                if (gender == Gender.Male) dbRec.ClassShort = "M";
                if (gender == Gender.Female) dbRec.ClassShort = "W";
            }
           
            dbRec.CompetitorFirstName = record.competitor.firstName;
            dbRec.CompetitorLastName = record.competitor.lastName;
            dbRec.CompetitorNation = record.competitor.nationality;
            // Only the exact "yyyy-MM-dd" form is accepted, for example "1999-04-07" gives year
            // 1999, month 4, day 7; any other form leaves all three birth fields unset.
            if (DateTime.TryParseExact(record.competitor.birthDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out DateTime dob))
            {
                dbRec.CompetitorYob = dob.Year;
                dbRec.CompetitorMob = dob.Month;
                dbRec.CompetitorDob = dob.Day;
            }
            dbRec.Environment = record.setIndoor ? CompetitionEnvironment.Indoor : CompetitionEnvironment.Outdoor;
            if (DateTime.TryParseExact(record.date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out DateTime dt))
            {
                dbRec.Date = dt;
            }

            // Matches a three-character word code in parentheses, for example "Oslo (NOR)" gives
            // town "Oslo" and nation "NOR".
            Regex r = new Regex(@"\(\w{3}\)");
            var regResult = r.Matches(record.venue);
            // With no match or with more than one match, the whole venue text is kept as the town
            // and no nation is set.
            if (regResult.Count == 1)
            {
                var regVal = regResult[0].Value;
                dbRec.Location_Town = record.venue.Replace(regVal, "").Trim();
                dbRec.Location_Nation = regVal.Replace("(", "").Replace(")", "").Trim();
            }
            else
            {
                dbRec.Location_Town = record.venue;
            }

            // The event type selects the parser: run events are converted as times, single
            // technical events use the event's value format, and everything else is read as
            // points.
            if (norririo.resources.Helper.EventTypeHelper.isRun(defEvent.Type))
            {
                // Passed by reference because TimestringToMilliseconds takes a ref argument; the
                // value it holds afterwards is not used here.
                var cat = 2;
                dbRec.Value = TextHelper.TimestringToMilliseconds(record.performance, ref cat);
            }
            else if (norririo.resources.Helper.EventTypeHelper.isSingleEvent(defEvent.Type))
            {
                dbRec.Value = TextHelper.TechStringToValue(record.performance, defEvent.ValueFormat);
            }
            else
            {
                dbRec.Value = TextHelper.PointsToValue(record.performance);
            }

            if (!string.IsNullOrWhiteSpace(record.wind))
            {
                // Parsed with the invariant culture so "-0.5" reads as minus one half regardless
                // of the machine's decimal separator; non-numeric wind text throws and aborts the
                // whole pull.
                dbRec.Wind = decimal.Parse(record.wind, System.Globalization.CultureInfo.InvariantCulture);
            }

            return dbRec;
        }

        /// <summary>
        /// Describes one record category to query: its id, the record code written to each result,
        /// an optional age class, a priority and a sub type that holds "1" or a nation code.
        /// </summary>
        class WaRecordCategoryMap
        {

            public int id { get; set; }
            public string Code { get; set; }
            public string Class { get; set; }
            public int Prio { get; set; }
            public string SubType { get; set; }

        }

    }
}
