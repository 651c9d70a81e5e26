/*
 * Stores a performance record: value, wind, date, place, event and class codes, and competitor
 * details, linked to a competition, a series and a single or multi entry. The static FromEntry
 * overloads build records from entries. FromEntryBase copies the common fields and registers the
 * links, and the typed overloads add value, date and wind. Several properties live in a generic
 * key-value store instead of mapped columns. Changing the competitor's name parts, infix or nation
 * rebuilds display-board and TV names in ExtraNames.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlTypes;
using System.Linq;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition
{
    [Serializable]
    [Table("Records")]
    public class Record : EntityBase
    {
        public Record() :this(null)
        {
        }

        public virtual Serie Serie { get; set; }

        #region Navigation
        [NotMapped]
        [JsonIgnore]
        public ExtraNames ExtraNames
        {
            // Read from and written to the generic store under a fixed key, not to a mapped
            // column, and excluded from JSON. The same holds for the other store-backed properties
            // below.
            get { return RetrieveGenericStoreItem<ExtraNames>("ExtraNames"); }
            set { UpsertGenericStoreItem(value, "ExtraNames");}
        }

        [NotMapped]
        [JsonIgnore]
        public TrackingRecordItem ResolverTracker
        {
            // Finds the competition's tracking item whose Code equals this record's Code. It
            // returns null when there is no competition or no match.
            get
            {
                if (Competition == null) return null;
                return Competition.TrackingRecordItems.FirstOrDefault(t=>t.Code== Code);
            }
        }
        #endregion

        private string _code;

        public string Code
        {
            get { return _code; }
            // Stored trimmed, and null stays null. This matters because ResolverTracker compares
            // Code with plain equality.
            set { SetProperty(ref _code, value?.Trim()); }
        }

        private int _competitorYob;

        public int CompetitorYob
        {
            get { return _competitorYob; }
            set { SetProperty(ref _competitorYob, value); }
        }
        [NotMapped]
        [JsonIgnore]
        public int CompetitorMob
        {
            get { return RetrieveGenericStoreItem<int>("CompetitorMob"); }
            set { UpsertGenericStoreItem(value, "CompetitorMob"); }
        }
        [NotMapped]
        [JsonIgnore]
        public string CompetitorWorldAthleticsId
        {
            get { return RetrieveGenericStoreItem<string>("CompetitorWorldAthleticsId"); }
            set { UpsertGenericStoreItem(value, "CompetitorWorldAthleticsId"); }
        }
        [NotMapped]
        [JsonIgnore]
        public int CompetitorDob
        {
            get { return RetrieveGenericStoreItem<int>("CompetitorDob"); }
            set { UpsertGenericStoreItem(value, "CompetitorDob"); }
        }

        public int Id { get; set; }

        private string _eventShortInternational;

        public string EventShortInternational
        {
            get { return _eventShortInternational; }
            set { SetProperty(ref _eventShortInternational, value?.Trim()); }
        }

        public virtual SingleEntry SingleEntry { get; set; }
        public virtual MultiEntry MultiEntry { get; set; }

        [NotMapped]
        [JsonIgnore]
        public Guid OriginalRecordSetId { get; set; }

        [NotMapped]
        [JsonIgnore]
        public Entry Entry
        {
            // SingleEntry wins when both links are set.
            get
            {
                if (SingleEntry != null) return SingleEntry;
                if (MultiEntry != null) return MultiEntry;
                return null;
            }
            // Only the property matching the value's runtime type is assigned. A null or other
            // value assigns neither property.
            set
            {
                if (value is SingleEntry)
                {
                    SingleEntry = value as SingleEntry;
                }

                if (value is MultiEntry)
                {
                    MultiEntry = value as MultiEntry;
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public Record MySelf
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Needs the entry's Round.Event.Competition, Class and Competitor to be non-null. The
        /// first name is copied only for single competitors. The location is copied from the
        /// competition's country and town. UpdateNavigation then adds the record to the Records of
        /// its competition, series and entry.
        /// </summary>
        public static Record FromEntryBase(Entry e)
        {
            Record record = new Record(e.Serie);
            record.Competition = e.Round.Event.Competition;
            record.EventShortInternational = e.Round.Event.InternationalShort;
            record.EventShort = e.Round.Event.Short;
            record.ClassShort = e.Class.Short;
            record.Gender = e.Competitor.Gender;
            if (e.Competitor.Type == CompetitorType.Single)
            {
                record.CompetitorFirstName = e.Competitor.Firstname;
            }

            record.CompetitorLastName = e.Competitor.Lastname;
            record.CompetitorNation = e.Competitor.Nation;
            record.CompetitorYob = e.Competitor.Yob;
            record.Environment = e.Round.Event.Competition.Environment;
            record.Entry = e;
            record.Location_Nation = record.Competition.Country;
            record.Location_Town = record.Competition.Town;
            record.UpdateNavigation();
            return record;
        }

        public string CompetitorFullname
        {
            get
            {
                // Empty when no competition is set, because the name order comes from the
                // competition's FirstnameFirst flag.
                if (Competition == null) return "";
                return NameGenerator.GenerateName(CompetitorFirstName, CompetitorLastName, CompetitorInfix, CompetitorNation,
                          Competition.FirstnameFirst, false, false, false, false);
            }
            
        }

        private string _locationTown;

        public string Location_Town
        {
            get { return _locationTown; }
            set { SetProperty(ref _locationTown, value); }
        }

        private string _locationNation;

        public string Location_Nation
        {
            get { return _locationNation; }
            set { SetProperty(ref _locationNation, value); }
        }

        private string _typeValue;

        public string TypeValue
        {
            get { return _typeValue; }
            set { SetProperty(ref _typeValue, value); }
        }

        private string _eventShort;

        public string EventShort
        {
            get { return _eventShort; }
            set { SetProperty(ref _eventShort, value?.Trim()); }
        }

        private double _value;

        public double Value
        {
            get { return _value; }
            set
            {
                if (SetProperty(ref _value, value))
                {
                    Notify("MySelf");
                }
            }
        }

        private Gender _gender;

        public Gender Gender
        {
            get { return _gender; }
            set { SetProperty(ref _gender, value); }
        }

        /// <summary>
        /// Dispatches on the entry's runtime type. bestResult is passed only for single entries,
        /// and any other entry type yields null.
        /// </summary>
        public static Record FromEntry(Entry e, Result bestResult = null)
        {
            SingleEntry s = e as SingleEntry;
            if (s != null)
            {
                return FromEntry(s, bestResult);
            }

            MultiEntry m = e as MultiEntry;
            if (m != null)
            {
                return FromEntry(m);
            }

            return null;
        }

        /// <summary>
        /// bestResult must not be null. The date combines the round's calendar day with the heat
        /// group's time of day. Wind is set only for events with Wind enabled: events whose
        /// Type.isRun() is true take the heat group's wind, and all others take the best result's
        /// wind.
        /// </summary>
        public static Record FromEntry(SingleEntry se, Result bestResult)
        {
            var record = FromEntryBase(se);
            record.Value = bestResult.RoundedValue;
            record.Date = new DateTime(se.Round.Date.Year, se.Round.Date.Month, se.Round.Date.Day,
                se.HeatGroup.Time.Hours, se.HeatGroup.Time.Minutes, se.HeatGroup.Time.Seconds);
            if (se.Round.Event.Wind)
            {
                if (se.Round.Event.Type.isRun())
                {
                    record.Wind = se.HeatGroup.Wind;
                }
                else
                {
                    record.Wind = bestResult.Wind;
                }
            }
            return record;
        }

        /// <summary>
        /// The value is the multi entry's BestValue. The date comes from the latest child round,
        /// ordered by date and then by time, with seconds fixed at 5. A multi entry without
        /// children makes lastRound null and throws when the date is built.
        /// </summary>
        public static Record FromEntry(MultiEntry e)
        {
            Record record = FromEntryBase(e);
            record.Value = e.BestValue;
            var lastRound = e.Children.Select(c => c.SingleEntry.Round).OrderBy(c => c.Date).ThenBy(c => c.Time).LastOrDefault();
            record.Date = new DateTime(lastRound.Date.Year, lastRound.Date.Month, lastRound.Date.Day,
                lastRound.Time.Hours, lastRound.Time.Minutes,5);
            return record;
        }

        public static string SWISS_YEARBEST_SHORT = "SL";

        /// <summary>
        /// Defaults go through the property setters, so trimming and change notices apply.
        /// SqlDateTime.MinValue gives the earliest date that SQL Server's datetime type accepts.
        /// </summary>
        public Record(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                Serie.Records.AddIfNotExists(this);
            }

            TypeValue = "";
            EventShort = "";
            EventShortInternational = "";
            Value = 0;
            Gender = Gender.Mixed;
            ClassShort = "";
            Wind = null;
            Date = SqlDateTime.MinValue.Value;
            Environment = CompetitionEnvironment.Indoor;
            CompetitorNation = "";
            Entry = null;
        }

        private string _classShort;

        public string ClassShort
        {
            get { return _classShort; }
            set { SetProperty(ref _classShort, value?.Trim()); }
        }

        /// <summary>
        /// Looks up the global class definitions by Shortname, ignoring case. It returns null for a
        /// blank class code, a missing competition or no match. The lookup itself does not use the
        /// competition.
        /// </summary>
        public norririo.jsondata.Class GetDefinitionClass()
        {
            if (string.IsNullOrWhiteSpace(ClassShort)) return null;
            if (Competition == null) return null;
            return StaticJsonStore.JGlobalClasses.Values.FirstOrDefault(c=> string.Equals(c.Shortname, ClassShort, StringComparison.InvariantCultureIgnoreCase));
        }


        private string _competitorFirstName;

        public string CompetitorFirstName
        {
            get { return _competitorFirstName; }
            set
            {
                // The display names are rebuilt only when SetProperty reports a change. The
                // last-name and nation setters follow the same rule.
                if (SetProperty(ref _competitorFirstName, value))
                {
                    EnsureExtraNames();
                    Notify("CompetitorFullname");
                }
            }
        }

        private string _competitorLastName;

        public string CompetitorLastName
        {
            get { return _competitorLastName; }
            set
            {
                if (SetProperty(ref _competitorLastName, value))
                {
                    EnsureExtraNames();
                    Notify("CompetitorFullname");
                }
            }
        }

        /// <summary>
        /// Creates any missing ExtraNames container, then regenerates the display-board name, the
        /// TV name and the TV short name from the current first name, last name, infix and nation,
        /// each in its own name style.
        /// </summary>
        private void EnsureExtraNames()
        {
            if (ExtraNames == null) ExtraNames = new ExtraNames();
            if (ExtraNames.DisplayBoard == null) ExtraNames.DisplayBoard = new ExtraName();
            if (ExtraNames.TVGfx == null) ExtraNames.TVGfx = new ExtraName();
            ExtraNames.DisplayBoard.Name = NameGenerator.GenerateName(CompetitorFirstName, CompetitorLastName, CompetitorInfix, CompetitorNation,
                NameStyles.DradeZa_Scoreboard_NameStyle);
            ExtraNames.TVGfx.Name = NameGenerator.GenerateName(CompetitorFirstName, CompetitorLastName, CompetitorInfix, CompetitorNation,
                NameStyles.DradeZa_TVG_NameStyle);
            ExtraNames.TVGfx.ShortName = NameGenerator.GenerateName(CompetitorFirstName, CompetitorLastName, CompetitorInfix, CompetitorNation,
                NameStyles.DradeZa_TVG_ShortNameStyle);
        }

        private string _competitorNation;

        public string CompetitorNation
        {
            get { return _competitorNation; }
            set
            {
                if (SetProperty(ref _competitorNation, value?.Trim()))
                {
                    EnsureExtraNames();
                    Notify("CompetitorFullname");
                }
            }
        }

        private decimal? _wind;

        [NotMapped]
        [JsonIgnore]
        public string CompetitorInfix
        {
            get { return RetrieveGenericStoreItemString("CompetitorInfix"); }
            // Unlike the other name setters, this always rebuilds the display names, even when the
            // value is the same, and it raises no CompetitorFullname change.
            set {
                UpsertGenericStoreItem(value, "CompetitorInfix");
                EnsureExtraNames();
            }
        }

        public virtual Competition Competition { get; set; }

        [NotMapped]
        [JsonIgnore]
        public decimal? HeightWeight
        {
            get { return RetrieveGenericStoreItem<decimal?>("HeightWeight"); }
            set { UpsertGenericStoreItem(value, "HeightWeight"); }
        }

        public decimal? Wind
        {
            get { return _wind; }
            set { SetProperty(ref _wind, value); }
        }

        private DateTime _date;

        public DateTime Date
        {
            get { return _date; }
            // The value passes through DateTimeHelper.GetValidDateTime before it is stored.
            set { SetProperty(ref _date, DateTimeHelper.GetValidDateTime(value)); }
        }

        private CompetitionEnvironment _environment;

        public CompetitionEnvironment Environment
        {
            get { return _environment; }
            set { SetProperty(ref _environment, value); }
        }

        /// <summary>
        /// "s", "m" and "h" format Value as a time through TextHelper. "d" uses the fixed-point "F"
        /// format, whose decimal count and separator follow the current culture, so 12.345 gives
        /// "12.35" under the invariant culture. Any other code falls back to the default ToString.
        /// </summary>
        public string OutputValue(string valueFormat)
        {
            if (valueFormat == "s")
            {
                return TextHelper.GetTimeSecondsString(Value);
            }
            else if (valueFormat == "m")
            {
                return TextHelper.GetTimeMinutesString(Value);
            }
            else if (valueFormat == "h")
            {
                return TextHelper.GetTimeHoursString(Value);
            }
            else if (valueFormat == "d")
            {
                return Value.ToString("F");
            }

            return Value.ToString();
        }

        #region Navigation

        /// <summary>
        /// Leaves the Records of the competition, series and entry before clearing each reference,
        /// and returns true in every case.
        /// </summary>
        public override bool DeleteNavigations()
        {
            Competition?.Records.Remove(this);
            Competition = null;
            Serie?.Records.Remove(this);
            Serie = null;
            Entry?.Records.Remove(this);
            Entry = null;
            return true;

        }

        /// <summary>
        /// Adds the record to the Records of whichever of the competition, series and entry are
        /// set, skipping null references.
        /// </summary>
        public override void UpdateNavigation()
        {
            Competition?.Records.AddIfNotExists(this);
            Serie?.Records.AddIfNotExists(this);
            Entry?.Records.AddIfNotExists(this);
        }
        #endregion

        public void UpdateRecord(SingleEntry ent)
        {

        }

        /// <summary>
        /// Prefixes the tracking item's Longname and a space when a tracker matches Code, then
        /// appends the full name. This is empty without a competition.
        /// </summary>
        public override string ToString()
        {
            string s = "";
            if (ResolverTracker != null)
            {
                s += ResolverTracker.Longname + " ";
            }

            s += CompetitorFullname;
            return s;
        }
    }
}
