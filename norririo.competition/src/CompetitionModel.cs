/*
 * Models one competition of a series: its settings, its collections of events, competitors, clubs,
 * classes, records and fees, and the queries built over them. Plain settings are stored fields
 * written through SetProperty. The NotMapped settings live in the entity's generic store and go
 * through RetrieveGenericStoreItem and UpsertGenericStoreItem. Several event lists are cached in
 * private fields and rebuilt on the next read once a caller sets them to null, while CatClasses
 * and SingleRounds change only through GenerateCatClasses and GenerateSingleRounds. Record, fee
 * and medal queries walk Events, Rounds and their entries on every call, and DeleteNavigations
 * tears down child links before the competition leaves its serie.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using norririo.resources.Helper;
using norririo.torrazo;
using Dradetra.Athletics.Enums;
using CompetitionEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment;
using CompetitionType = Dradetra.Athletics.Enums.CompetitionType;
using EntryState = Dradetra.Athletics.Enums.EntryState;
using EventType = Dradetra.Athletics.Enums.EventType;
using Gender = Dradetra.Athletics.Enums.Gender;
using NationPrintout = Dradetra.Athletics.Enums.NationPrintout;
using Regulations = Dradetra.Athletics.Enums.Regulations;
using RecordType = Dradetra.Athletics.Enums.RecordType;
using RecordSubType = Dradetra.Athletics.Enums.RecordSubType;
using RoundState = Dradetra.Athletics.Enums.RoundState;
using TimingDevice = Dradetra.Athletics.Enums.TimingDevice;
using EnduranceMeasurementDevice = Dradetra.Athletics.Enums.EnduranceMeasurementDevice;
using CommunicationType = Dradetra.Athletics.Enums.CommunicationType;
using EvaluationType = Dradetra.Athletics.Enums.EvaluationType;
using CompetitorType = Dradetra.Athletics.Enums.CompetitorType;

namespace norririo.competition
{
    /// <summary>
    /// A competition (meeting) of the series with its settings, its events, classes, clubs,
    /// competitors and records. The schedule (SingleRounds) is built by GenerateSingleRounds.
    /// </summary>
    [Serializable]
    [Table("Competitions")]
    public class Competition : EntityBase
    {
        /// <summary>
        /// Creates a competition outside any serie; it sits in no list until Serie is set and
        /// UpdateNavigation runs.
        /// </summary>
        public Competition() : this(null)
        {
        }

        public Competition(Serie serie)
        {
            Serie = serie;
            // AddIfNotExists keeps a later UpdateNavigation from adding the competition to the
            // serie twice.
            Serie?.Competitions.AddIfNotExists(this);
            // The handler below is attached to this list instance only; assigning a new list to
            // Events leaves the new one without it.
            Events = new ObservableList<Event>();
            // The squad pickers' cached lists are reset, and their change raised, when events come or go.
            Events.CollectionChanged += (s, e) => { TeamAndMultiEvents = null; PossibleSquadEvents = null; };
            Competitors = new ObservableList<Competitor>();
            Classes = new ObservableList<Class>();
            Clubs = new ObservableList<Club>();
            Records = new ObservableList<Record>();
            AlternativeEvaluations = new ObservableList<AlternativeEvaluation>();
            EventsClasses = new ObservableList<EventsClasses>();
            HardwareDevices = new ObservableList<ReportHardwareDevice>();
            FeeItems = new ObservableList<FeeItem>();
            FeeReductions = new ObservableList<FeeReduction>();
            Sessions = new ObservableList<Session>();
            TrackingRecordItems = new ObservableList<TrackingRecordItem>();
            ExtraFees = new ObservableList<ExtraFee>();
            Communications = new ObservableList<Communication>();
            ExternalIds = new ObservableList<CompetitionExternalId>();
            SquadStarts = new ObservableList<SquadStart>();
            Categories = new ObservableList<Category>();
            EvaluationGroups = new ObservableList<EvaluationGroup>();
            Subevents = new ObservableList<Subevent>();
            // SingleRounds starts as an empty list, so bindings have a list to show before
            // GenerateSingleRounds replaces it.
            SingleRounds = new ObservableList<RoundItem>();
            Name = "";
            // Start, End and Entrydate default to today's date with the time part cut off.
            Start = DateTime.Now.Date;
            End = DateTime.Now.Date;
            Entrydate = DateTime.Now.Date;
            // Both lane counts default to eight for a new competition.
            Roundlanes = 8;
            Sprintlanes = 8;
            // A new competition starts with ExportEntryInfos, HideRegCardState, BibsOfficial and
            // DetailedExecution set to true and an outdoor Environment.
            ExportEntryInfos = true;
            HideRegCardState = true;
            BibsOfficial = true;
            DetailedExecution = true;
            Environment = CompetitionEnvironment.Outdoor;
        }

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        #region collections
        public virtual ObservableList<Event> Events { get; set; }
        public virtual ObservableList<Competitor> Competitors { get; set; }
        public virtual ObservableList<Class> Classes { get; set; }
        public virtual ObservableList<Club> Clubs { get; set; }
        public virtual ObservableList<Record> Records { get; set; }
        public virtual ObservableList<AlternativeEvaluation> AlternativeEvaluations { get; set; }
        public virtual ObservableList<EventsClasses> EventsClasses { get; set; }
        public virtual ObservableList<ReportHardwareDevice> HardwareDevices { get; set; }
        public virtual ObservableList<FeeItem> FeeItems { get; set; }
        public virtual ObservableList<FeeReduction> FeeReductions { get; set; }
        public virtual ObservableList<Session> Sessions { get; set; }
        public virtual ObservableList<TrackingRecordItem> TrackingRecordItems { get; set; }
        public virtual ObservableList<ExtraFee> ExtraFees { get; set; }
        public virtual ObservableList<Communication> Communications { get; set; }
        public virtual ObservableList<CompetitionExternalId> ExternalIds { get; set; }
        public virtual ObservableList<SquadStart> SquadStarts { get; set; }
        public virtual ObservableList<Category> Categories { get; set; }
        public virtual ObservableList<EvaluationGroup> EvaluationGroups { get; set; }
        public virtual ObservableList<Subevent> Subevents { get; set; }
        #endregion

        #region stored values
        private bool _isInternationalPrintout;
        /// <summary>
        /// ApplyDefinitionDefaults sets this flag, and it is true only for the International
        /// federation.
        /// </summary>
        public bool IsInternationalPrintout { get => _isInternationalPrintout; set => SetProperty(ref _isInternationalPrintout, value); }
        private DateTime _start;
        /// <summary>
        /// Start is also the date for which Timezone takes the local UTC offset when no offset is
        /// stored.
        /// </summary>
        public DateTime Start { get => _start; set => SetProperty(ref _start, value); }
        private DateTime _end;
        public DateTime End { get => _end; set => SetProperty(ref _end, value); }
        private bool _detailedExecution;
        public bool DetailedExecution { get => _detailedExecution; set => SetProperty(ref _detailedExecution, value); }
        private string _country;
        /// <summary>
        /// Both ApplyLicenseDefaults and ApplyDefinitionDefaults write Country, so whichever runs
        /// last decides it.
        /// </summary>
        public string Country { get => _country; set => SetProperty(ref _country, value); }
        private CompetitionEnvironment _environment;
        public CompetitionEnvironment Environment { get => _environment; set => SetProperty(ref _environment, value); }
        private string _name;
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        private string _town;
        public string Town { get => _town; set => SetProperty(ref _town, value); }
        private bool _bibsOfficial;
        public bool BibsOfficial { get => _bibsOfficial; set => SetProperty(ref _bibsOfficial, value); }
        private bool _exportEntryInfos;
        public bool ExportEntryInfos { get => _exportEntryInfos; set => SetProperty(ref _exportEntryInfos, value); }
        private string _locationName;
        public string LocationName { get => _locationName; set => SetProperty(ref _locationName, value); }
        private Regulations _regulation;
        /// <summary>
        /// ApplyDefinitionDefaults chooses this from the federation; any federation without its own
        /// case gets International.
        /// </summary>
        public Regulations Regulation { get => _regulation; set => SetProperty(ref _regulation, value); }
        private bool _containsParaAthletics;
        public bool ContainsParaAthletics { get => _containsParaAthletics; set => SetProperty(ref _containsParaAthletics, value); }
        private string _area;
        public string Area { get => _area; set => SetProperty(ref _area, value); }
        private string _state;
        public string State { get => _state; set => SetProperty(ref _state, value); }
        private string _contact_Organisation;
        /// <summary>
        /// ApplyLicenseDefaults overwrites this when the licence names an organisation.
        /// </summary>
        public string Contact_Organisation { get => _contact_Organisation; set => SetProperty(ref _contact_Organisation, value); }
        private string _district;
        public string District { get => _district; set => SetProperty(ref _district, value); }
        private int _jurymembers;
        public int Jurymembers { get => _jurymembers; set => SetProperty(ref _jurymembers, value); }
        private int _managementpersons;
        public int Managementpersons { get => _managementpersons; set => SetProperty(ref _managementpersons, value); }
        private string _street;
        public string Street { get => _street; set => SetProperty(ref _street, value); }
        private int _workers;
        public int Workers { get => _workers; set => SetProperty(ref _workers, value); }
        private string _zip;
        public string Zip { get => _zip; set => SetProperty(ref _zip, value); }
        private string _contact_Country;
        public string Contact_Country { get => _contact_Country; set => SetProperty(ref _contact_Country, value); }
        private string _contact_Street;
        public string Contact_Street { get => _contact_Street; set => SetProperty(ref _contact_Street, value); }
        private string _contact_Town;
        public string Contact_Town { get => _contact_Town; set => SetProperty(ref _contact_Town, value); }
        private string _contact_Zip;
        public string Contact_Zip { get => _contact_Zip; set => SetProperty(ref _contact_Zip, value); }
        private NationPrintout _nationPrintout;
        public NationPrintout NationPrintout { get => _nationPrintout; set => SetProperty(ref _nationPrintout, value); }
        private string _contact_Firstname;
        public string Contact_Firstname { get => _contact_Firstname; set => SetProperty(ref _contact_Firstname, value); }
        private string _contact_Lastname;
        public string Contact_Lastname { get => _contact_Lastname; set => SetProperty(ref _contact_Lastname, value); }
        private string _defaultStartlistMode;
        public string DefaultStartlistMode { get => _defaultStartlistMode; set => SetProperty(ref _defaultStartlistMode, value); }
        private string _headerFirstline;
        public string HeaderFirstline { get => _headerFirstline; set => SetProperty(ref _headerFirstline, value); }
        private string _organisation_Firstname;
        public string Organisation_Firstname { get => _organisation_Firstname; set => SetProperty(ref _organisation_Firstname, value); }
        private string _organisation_Lastname;
        public string Organisation_Lastname { get => _organisation_Lastname; set => SetProperty(ref _organisation_Lastname, value); }
        private string _printing_text_left;
        public string Printing_text_left { get => _printing_text_left; set => SetProperty(ref _printing_text_left, value); }
        private int _roundlanes;
        public int Roundlanes { get => _roundlanes; set => SetProperty(ref _roundlanes, value); }
        private int _sprintlanes;
        public int Sprintlanes { get => _sprintlanes; set => SetProperty(ref _sprintlanes, value); }
        private string _tecDelegate_Firstname;
        public string TecDelegate_Firstname { get => _tecDelegate_Firstname; set => SetProperty(ref _tecDelegate_Firstname, value); }
        private string _tecDelegate_Lastname;
        public string TecDelegate_Lastname { get => _tecDelegate_Lastname; set => SetProperty(ref _tecDelegate_Lastname, value); }
        private string _comments;
        public string Comments { get => _comments; set => SetProperty(ref _comments, value); }
        private string _contact_Mail;
        /// <summary>
        /// ApplyLicenseDefaults fills this from the licence email, but only while it is blank.
        /// </summary>
        public string Contact_Mail { get => _contact_Mail; set => SetProperty(ref _contact_Mail, value); }
        private string _contact_Tel;
        public string Contact_Tel { get => _contact_Tel; set => SetProperty(ref _contact_Tel, value); }
        private DateTime _entrydate;
        public DateTime Entrydate { get => _entrydate; set => SetProperty(ref _entrydate, value); }
        private string _organisation_Town;
        public string Organisation_Town { get => _organisation_Town; set => SetProperty(ref _organisation_Town, value); }
        private string _printing_image_right;
        public string Printing_image_right { get => _printing_image_right; set => SetProperty(ref _printing_image_right, value); }
        private string _printing_image_underFooter;
        public string Printing_image_underFooter { get => _printing_image_underFooter; set => SetProperty(ref _printing_image_underFooter, value); }
        private string _tecDelegate_Town;
        public string TecDelegate_Town { get => _tecDelegate_Town; set => SetProperty(ref _tecDelegate_Town, value); }
        private string _apparatuscheckmanufacturer;
        public string Apparatuscheckmanufacturer { get => _apparatuscheckmanufacturer; set => SetProperty(ref _apparatuscheckmanufacturer, value); }
        private string _contact_Web;
        public string Contact_Web { get => _contact_Web; set => SetProperty(ref _contact_Web, value); }
        private string _headerSecondline;
        public string HeaderSecondline { get => _headerSecondline; set => SetProperty(ref _headerSecondline, value); }
        private string _organisation_Country;
        public string Organisation_Country { get => _organisation_Country; set => SetProperty(ref _organisation_Country, value); }
        private string _organisation_Street;
        public string Organisation_Street { get => _organisation_Street; set => SetProperty(ref _organisation_Street, value); }
        private string _organisation_Zip;
        public string Organisation_Zip { get => _organisation_Zip; set => SetProperty(ref _organisation_Zip, value); }
        private string _printing_image_center;
        public string Printing_image_center { get => _printing_image_center; set => SetProperty(ref _printing_image_center, value); }
        private string _printing_image_left;
        public string Printing_image_left { get => _printing_image_left; set => SetProperty(ref _printing_image_left, value); }
        private string _printing_image_overHeader;
        public string Printing_image_overHeader { get => _printing_image_overHeader; set => SetProperty(ref _printing_image_overHeader, value); }
        private string _printing_image_top;
        public string Printing_image_top { get => _printing_image_top; set => SetProperty(ref _printing_image_top, value); }
        private string _printing_text_right;
        public string Printing_text_right { get => _printing_text_right; set => SetProperty(ref _printing_text_right, value); }
        private string _scalemanufacturer;
        public string Scalemanufacturer { get => _scalemanufacturer; set => SetProperty(ref _scalemanufacturer, value); }
        private string _stateCode;
        public string StateCode { get => _stateCode; set => SetProperty(ref _stateCode, value); }
        private string _tecDelegate_Country;
        public string TecDelegate_Country { get => _tecDelegate_Country; set => SetProperty(ref _tecDelegate_Country, value); }
        private string _tecDelegate_Street;
        public string TecDelegate_Street { get => _tecDelegate_Street; set => SetProperty(ref _tecDelegate_Street, value); }
        private string _tecDelegate_Zip;
        public string TecDelegate_Zip { get => _tecDelegate_Zip; set => SetProperty(ref _tecDelegate_Zip, value); }
        private string _governingBody;
        /// <summary>
        /// ApplyLicenseDefaults takes this from the licence when the licence sets one.
        /// </summary>
        public string GoverningBody { get => _governingBody; set => SetProperty(ref _governingBody, value); }
        private bool _handtimed;
        public bool Handtimed { get => _handtimed; set => SetProperty(ref _handtimed, value); }
        private string _printing_text_center;
        public string Printing_text_center { get => _printing_text_center; set => SetProperty(ref _printing_text_center, value); }
        private string _printing_text_top;
        public string Printing_text_top { get => _printing_text_top; set => SetProperty(ref _printing_text_top, value); }
        private string _selleLixLink;
        public string SelleLixLink { get => _selleLixLink; set => SetProperty(ref _selleLixLink, value); }
        private string _uploaderEmail;
        public string UploaderEmail { get => _uploaderEmail; set => SetProperty(ref _uploaderEmail, value); }
        private int _callroomtime_hurdle;
        public int Callroomtime_hurdle { get => _callroomtime_hurdle; set => SetProperty(ref _callroomtime_hurdle, value); }
        private int _callroomtime_pole;
        public int Callroomtime_pole { get => _callroomtime_pole; set => SetProperty(ref _callroomtime_pole, value); }
        private string _contact_Fax;
        public string Contact_Fax { get => _contact_Fax; set => SetProperty(ref _contact_Fax, value); }
        private Dradetra.Athletics.Enums.EnduranceMeasurementDevice _enduranceMeasurementDevice;
        public Dradetra.Athletics.Enums.EnduranceMeasurementDevice EnduranceMeasurementDevice { get => _enduranceMeasurementDevice; set => SetProperty(ref _enduranceMeasurementDevice, value); }
        private string _enduranceMeasurementDeviceManufacturer;
        public string EnduranceMeasurementDeviceManufacturer { get => _enduranceMeasurementDeviceManufacturer; set => SetProperty(ref _enduranceMeasurementDeviceManufacturer, value); }
        private string _entry_Country;
        public string Entry_Country { get => _entry_Country; set => SetProperty(ref _entry_Country, value); }
        private string _entry_Firstname;
        public string Entry_Firstname { get => _entry_Firstname; set => SetProperty(ref _entry_Firstname, value); }
        private string _entry_Lastname;
        public string Entry_Lastname { get => _entry_Lastname; set => SetProperty(ref _entry_Lastname, value); }
        private string _entry_Mail;
        public string Entry_Mail { get => _entry_Mail; set => SetProperty(ref _entry_Mail, value); }
        private string _entry_Street;
        public string Entry_Street { get => _entry_Street; set => SetProperty(ref _entry_Street, value); }
        private string _entry_Tel;
        public string Entry_Tel { get => _entry_Tel; set => SetProperty(ref _entry_Tel, value); }
        private string _entry_Town;
        public string Entry_Town { get => _entry_Town; set => SetProperty(ref _entry_Town, value); }
        private string _entry_Zip;
        public string Entry_Zip { get => _entry_Zip; set => SetProperty(ref _entry_Zip, value); }
        private bool _printSbPb;
        public bool PrintSbPb { get => _printSbPb; set => SetProperty(ref _printSbPb, value); }
        private int _registrationtime_multi;
        public int Registrationtime_multi { get => _registrationtime_multi; set => SetProperty(ref _registrationtime_multi, value); }
        private int _registrationtime_pole;
        public int Registrationtime_pole { get => _registrationtime_pole; set => SetProperty(ref _registrationtime_pole, value); }
        private int _registrationtime_run;
        public int Registrationtime_run { get => _registrationtime_run; set => SetProperty(ref _registrationtime_run, value); }
        private int _registrationtime_tech;
        public int Registrationtime_tech { get => _registrationtime_tech; set => SetProperty(ref _registrationtime_tech, value); }
        private bool _useFalseStart;
        public bool UseFalseStart { get => _useFalseStart; set => SetProperty(ref _useFalseStart, value); }
        private bool _hideRegCardState;
        public bool HideRegCardState { get => _hideRegCardState; set => SetProperty(ref _hideRegCardState, value); }
        private int? _selleLixId;
        public int? SelleLixId { get => _selleLixId; set => SetProperty(ref _selleLixId, value); }
        #endregion

        #region settings kept in the generic store
        /// <summary>
        /// The members of this region are neither database columns nor part of the entity's JSON.
        /// Each getter reads the generic store, and each setter upserts the value there.
        /// </summary>
        [NotMapped, JsonIgnore]
        public CompetitionLevel? Level { get => RetrieveGenericStoreItem<CompetitionLevel?>(); set => UpsertGenericStoreItem(value); }
        /// <summary>The federation the competition belongs to (null: none), as Competitor.Tenant.</summary>
        [NotMapped, JsonIgnore]
        public TenantIdentifier? Tenant { get => RetrieveGenericStoreItem<TenantIdentifier?>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool AllowDuplicateEntries { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string ExternalId { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public Dictionary<string, string> Reportdata { get => RetrieveGenericStoreItem<Dictionary<string, string>>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public TimingDevice Timingdevice { get => RetrieveGenericStoreItem<TimingDevice>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string Timingdevicemanufacturer { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string Winddevicemanufacturerrun { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string Winddevicemanufacturerjump { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string PhotoFinishImagesFolderPath { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string VerilynxOutputPath { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string VtoImagePath { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public int SwissKidsQsCount { get => RetrieveGenericStoreItem<int>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool WorldRankingCompetition { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string DefaultTechStartlistMode { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string LastBrivaToPassword { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public int LastOmegaExportID { get => RetrieveGenericStoreItem<int>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string Printing_image_EventIcon { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string WorldAthletics_VenueId { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public DateTime DigiRegmanDeadlineDate { get => RetrieveGenericStoreItem<DateTime>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public LanvitorCompetitionCategory? GermanCompetitionCategory { get => RetrieveGenericStoreItem<LanvitorCompetitionCategory?>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool LockedCompetitionCategory { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string NED_ClubCompetition_Poule { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        /// <summary>Lanes the starter keeps free, per kind of lane race.</summary>
        [NotMapped, JsonIgnore]
        public Dictionary<BlocklaneType, List<int>> BlockedLanes
        {
            get
            {
                // A missing stored dictionary is replaced by an empty one. Then every
                // BlocklaneType without a key gets an empty list, so callers can index any lane
                // type without checking for the key.
                var d = RetrieveGenericStoreItem<Dictionary<BlocklaneType, List<int>>>() ?? new Dictionary<BlocklaneType, List<int>>();
                // The keys added here are not written to the store; only the setter stores the
                // dictionary, so a caller that wants a change kept assigns the dictionary back.
                foreach (BlocklaneType t in Enum.GetValues(typeof(BlocklaneType)))
                    if (!d.ContainsKey(t)) d[t] = new List<int>();
                return d;
            }
            set => UpsertGenericStoreItem(value);
        }
        /// <summary>Event types the competition holds (individual, combined, team, kids).</summary>
        [NotMapped, JsonIgnore]
        public ObservableList<CompetitionType> Types
        {
            get
            {
                // The list is built once per entity: the first read loads the stored list or
                // starts an empty one, and later reads return that same instance. The property has
                // no setter, so callers edit the list in place.
                if (_types == null)
                {
                    _types = RetrieveGenericStoreItem<ObservableList<CompetitionType>>() ?? new ObservableList<CompetitionType>();
                    // Every Add, Remove or other change writes a copy of the whole list back to
                    // the store under the name Types, so edits are kept without an assignment.
                    _types.CollectionChanged += (s, e) => UpsertGenericStoreItem(new ObservableList<CompetitionType>(_types), nameof(Types));
                }
                return _types;
            }
        }
        private ObservableList<CompetitionType> _types;

        /// <summary>Minutes of one award ceremony (default 5).</summary>
        [NotMapped, JsonIgnore]
        public double AwardCeremonyDuration { get => RetrieveGenericStoreItem<double?>() ?? 5; set => UpsertGenericStoreItem(value); }
        /// <summary>Default break between an event's end and its ceremony, for new events (minutes).</summary>
        [NotMapped, JsonIgnore]
        public int BreakToAwardCeremony { get => RetrieveGenericStoreItem<int?>() ?? 15; set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool LastnameUppercase { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// The value is read as a nullable bool, so an unset value gives true while a stored false
        /// stays false.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool FirstnameFirst { get => RetrieveGenericStoreItem<bool?>() ?? true; set => UpsertGenericStoreItem(value); }
        /// <summary>UTC offset as printed in exports ("+01:00"); the local one when not set.</summary>
        [NotMapped, JsonIgnore]
        public string Timezone
        {
            get
            {
                // A stored offset string is returned unchanged, and its format is not checked.
                var tz = RetrieveGenericStoreItemString();
                if (!string.IsNullOrEmpty(tz)) return tz;
                // The offset is taken for the local zone on the Start date, so daylight saving on
                // that date counts. A zone one hour ahead of UTC that switches to summer time
                // returns "+02:00" for a summer Start.
                var off = TimeZoneInfo.Local.GetUtcOffset(Start);
                // The hh and mm format prints the offset's hours and minutes without a sign, so
                // the sign is added in front. An offset of minus five and a half hours gives
                // "-05:30", and zero gives "+00:00".
                return (off < TimeSpan.Zero ? "-" : "+") + off.ToString("hh\\:mm");
            }
            set => UpsertGenericStoreItem(value);
        }
        [NotMapped, JsonIgnore]
        public bool UseOfficialTimestamping { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool AllowFreshSeasonBest { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool CalcKiLaTeamFeePerAthlete { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool CheckRecordHits { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool CountSimplifiedPosition { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool UseFullBirthdateIfAvailable { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool UseWaitinglist { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool ShowAllBreakableRecords { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        // Settings of the competition settings view (technical and portal tabs) that no code in the tree reads yet.
        [NotMapped, JsonIgnore]
        public int GenericLanes { get => RetrieveGenericStoreItem<int>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool ShowProtestState { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool UseIntermediateTimes { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool UseLapTimetableMode { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool UseLapCallroomtimes { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        #endregion

        #region event lists (cached; callers reset a list by setting it to null)
        /// <summary>
        /// Each field caches one of the lists below. Null means the list is rebuilt on the next
        /// read, and that is how callers and the Events handler reset them.
        /// </summary>
        private List<Event> _multiEvents, _multiEventsWithoutKiLa, _teamEvents, _teamEventsWithoutKiLa, _teamAndMultiEvents,
            _possibleSquadEvents, _possibleMultiTeamEventBaseEvents, _kiLaMultiEvents;

        /// <summary>
        /// Sorting is by Order, then by Name, so events that share an Order appear in alphabetical
        /// order.
        /// </summary>
        private List<Event> Ordered(IEnumerable<Event> evs) => evs.OrderBy(e => e.Order).ThenBy(e => e.Name).ToList();

        /// <summary>
        /// SingleEvents, SingleEventsWithoutRelay, RelayEvents and EnduranceEvents are not cached
        /// and build a new list on every read.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Event> SingleEvents => Ordered(Events.Where(e => EventTypeHelper.isSingleEvent(e.Type)));
        [NotMapped, JsonIgnore]
        public List<Event> SingleEventsWithoutRelay => SingleEvents.Where(e => !e.IsRelayEvent).ToList();
        [NotMapped, JsonIgnore]
        public List<Event> RelayEvents => SingleEvents.Where(e => e.IsRelayEvent).ToList();
        [NotMapped, JsonIgnore]
        public List<Event> EnduranceEvents => Ordered(Events.Where(e => EventTypeHelper.isEndurance(e.Type)));
        /// <summary>
        /// The list is cached until it is set to null; assigning null makes the next read filter
        /// Events again.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Event> MultiEvents { get => _multiEvents ??= Ordered(Events.Where(e => EventTypeHelper.isMultiEvent(e.Type))); set => _multiEvents = value; }
        /// <summary>
        /// This list is built from the MultiEvents cache. Resetting only MultiEvents leaves this
        /// list, and PossibleMultiTeamEventBaseEvents built from it, holding the old events until
        /// they are reset as well.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Event> MultiEventsWithoutKiLa { get => _multiEventsWithoutKiLa ??= MultiEvents.Where(e => !e.IsKiLaEvent).ToList(); set => _multiEventsWithoutKiLa = value; }
        /// <summary>
        /// Every event with IsKiLaEvent set and IsKiLaSingleEvent not set counts here, whatever its
        /// EventType.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Event> KiLaMultiEvents { get => _kiLaMultiEvents ??= Ordered(Events.Where(e => e.IsKiLaEvent && !e.IsKiLaSingleEvent)); set => _kiLaMultiEvents = value; }
        [NotMapped, JsonIgnore]
        public List<Event> TeamEvents { get => _teamEvents ??= Ordered(Events.Where(e => EventTypeHelper.isTeamEvent(e.Type))); set => _teamEvents = value; }
        /// <summary>
        /// This list depends on the TeamEvents cache in the same way MultiEventsWithoutKiLa depends
        /// on MultiEvents.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Event> TeamEventsWithoutKiLa { get => _teamEventsWithoutKiLa ??= TeamEvents.Where(e => !e.IsKiLaEvent).ToList(); set => _teamEventsWithoutKiLa = value; }
        /// <summary>
        /// Unlike most caches here, the setter also calls Notify. When the Events handler resets
        /// the list to null, bindings are told to read it again and so get the rebuilt list.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Event> TeamAndMultiEvents { get => _teamAndMultiEvents ??= Ordered(Events.Where(e => EventTypeHelper.isTeamOrMultiEvent(e.Type))); set { _teamAndMultiEvents = value; Notify(); } }
        /// <summary>Events that may be split into squads: combined and team events.</summary>
        [NotMapped, JsonIgnore]
        public List<Event> PossibleSquadEvents { get => _possibleSquadEvents ??= Ordered(Events.Where(e => e.IsSquadsApplicable)); set { _possibleSquadEvents = value; Notify(); } }
        /// <summary>Combined events that a multi-team evaluation can be built on.</summary>
        [NotMapped, JsonIgnore]
        public List<Event> PossibleMultiTeamEventBaseEvents { get => _possibleMultiTeamEventBaseEvents ??= MultiEventsWithoutKiLa.ToList(); set => _possibleMultiTeamEventBaseEvents = value; }
        /// <summary>Events an alternative evaluation can use: single events without parent and combined events.</summary>
        [NotMapped, JsonIgnore]
        public List<Event> PossibleAlternativeEvaluationBaseEvents => Ordered(Events.Where(e => (EventTypeHelper.isSingleEvent(e.Type) && e.HasNoParent) || EventTypeHelper.isMultiEvent(e.Type)));
        /// <summary>Combined events without parent; kids' events after a separator entry (null).</summary>
        [NotMapped, JsonIgnore]
        public List<Event> ParentlessMultiEventsWithSeperator
        {
            get
            {
                // Example: combined events A and B plus KiLa event K, all without a parent, give
                // [A, B, null, K]. With no KiLa events there is no null, and readers of the list
                // must handle the null item.
                var list = MultiEvents.Where(e => e.HasNoParent && !e.IsKiLaEvent).ToList();
                var kila = MultiEvents.Where(e => e.HasNoParent && e.IsKiLaEvent).ToList();
                if (kila.Any()) { list.Add(null); list.AddRange(kila); }
                return list;
            }
        }
        /// <summary>Technical event heat groups that are not kids' athletics (for the live link).</summary>
        [NotMapped, JsonIgnore]
        public List<HeatGroup> NonKiLaTechnicalGroups => Events.Where(e => EventTypeHelper.isTechnicalEvent(e.Type) && !e.IsKiLaEvent)
            .SelectMany(e => e.Rounds).SelectMany(r => r.HeatGroups).ToList();
        /// <summary>Events on the time schedule: events without parent plus children that have their own rounds.</summary>
        [NotMapped, JsonIgnore]
        public List<Event> ScheduledEvents => Ordered(Events.Where(e => e.Rounds.Any() && (e.HasNoParent || EventTypeHelper.isSingleEvent(e.Type))));
        #endregion

        /// <summary>
        /// Print, board and TV names of every event, round, heat and evaluation of the competition
        /// (their EnsureExtraNames); force overwrites names already set. Saving is the caller's.
        /// </summary>
        public void EnsureAllExtraNames(bool force)
        {
            // Events, rounds and heat groups are walked through copies, so an EnsureExtraNames
            // call that changes these collections does not break the loops. Heat groups take no
            // force flag and are handled the same way either way.
            foreach (var ev in Events.ToList())
            {
                ev.EnsureExtraNames(force);
                foreach (var round in ev.Rounds.ToList())
                {
                    round.EnsureExtraNames(force);
                    foreach (var hg in round.HeatGroups.ToList()) hg.EnsureExtraNames();
                }
            }
            foreach (var ae in AlternativeEvaluations.ToList()) ae.EnsureExtraNames(force);
        }

        #region classes / categories
        /// <summary>The class filter entries (CategoryClass): all, each class, each category.</summary>
        [NotMapped, JsonIgnore]
        public List<CategoryClass> CatClasses => _catClasses ??= GenerateCatClasses();
        private List<CategoryClass> _catClasses;

        /// <summary>
        /// Rebuilds CatClasses, the class filter entries: the "all" entry first, then every class of
        /// the competition in class order, then every category.
        /// </summary>
        public List<CategoryClass> GenerateCatClasses()
        {
            // The first entry has neither cls nor cat set and stands for all classes.
            var list = new List<CategoryClass> { new CategoryClass() };
            // Classes come in RankingAndOrdering's class order, and categories follow in their
            // list order.
            list.AddRange(RankingAndOrdering.GetClassesOrdered(Classes).Select(c => new CategoryClass { cls = c }));
            list.AddRange(Categories.Select(c => new CategoryClass { cat = c }));
            // CatClasses has no setter, so storing the list here and notifying is the only way it
            // refreshes. Call this method after classes or categories change.
            _catClasses = list;
            Notify(nameof(CatClasses));
            return list;
        }
        #endregion

        #region schedule
        /// <summary>The schedule: one item per round of a single event, per squad when the round has squads, per timeslot when it has timeslots.</summary>
        [NotMapped, JsonIgnore]
        public ObservableList<RoundItem> SingleRounds { get; private set; }

        /// <summary>
        /// Rebuilds SingleRounds from the rounds of the scheduled events (squads, else
        /// timeslots, else the round), ordered by date and start time.
        /// </summary>
        public void GenerateSingleRounds()
        {
            var items = new List<RoundItem>();
            // Every event that has rounds is included, child events too; the parent filter of
            // ScheduledEvents is not applied here.
            foreach (var ev in Events.Where(e => e.Rounds.Any()))
            {
                foreach (var r in ev.Rounds)
                {
                    // Squads take precedence: a round with squads gives one item per squad and
                    // ignores its timeslots. A round with three squads yields three items, one
                    // with two timeslots and no squads yields two, and one with neither yields
                    // one.
                    if (r.RoundSquads.Any())
                        items.AddRange(r.RoundSquads.Select(rs => new RoundItem { Round = r, Squad = rs.SquadStart }));
                    else if (r.Timeslots.Any())
                        items.AddRange(r.Timeslots.Select(ts => new RoundItem { Round = r, Timeslot = ts }));
                    else
                        items.Add(new RoundItem { Round = r });
                }
            }
            // The whole collection is replaced rather than edited, so anyone still holding the old
            // SingleRounds keeps the old items; the Notify call lets bindings fetch the new one.
            // Items with the same date and start time are ordered by their event's Order.
            SingleRounds = new ObservableList<RoundItem>(items.OrderBy(i => i.Date).ThenBy(i => i.StartTime).ThenBy(i => i.Round.Event.Order));
            Notify(nameof(SingleRounds));
            // Round dates can change along with the schedule, so RoundDates is announced as well.
            NotifyRoundDatesChange();
        }

        /// <summary>Days with rounds (or round squads), in order.</summary>
        [NotMapped, JsonIgnore]
        public List<DateTime> RoundDates => Events.SelectMany(e => e.Rounds).Select(r => r.Date.Date)
            .Concat(Events.SelectMany(e => e.Rounds).SelectMany(r => r.RoundSquads).Where(rs => rs.DateOverride.HasValue).Select(rs => rs.DateOverride.Value.Date))
            .Distinct().OrderBy(d => d).ToList();

        /// <summary>
        /// RoundDates is computed on every read, so this only tells bindings to read it again. It
        /// is needed after a round's date or a squad's DateOverride changes.
        /// </summary>
        public void NotifyRoundDatesChange() => Notify(nameof(RoundDates));
        #endregion

        #region external ids
        /// <summary>
        /// Returns the first id stored for the provider, or null when there is none.
        /// </summary>
        public string GetExternalId(ExternalIdProvider provider) => ExternalIds.FirstOrDefault(e => e.Provider == provider)?.ExternalId;

        /// <summary>Sets (or, with an empty id, removes) the id of an outside system.</summary>
        public void SetExternalId(ExternalIdProvider provider, string id)
        {
            // At most the first record for the provider is considered; any later record for the
            // same provider is neither updated nor removed.
            var existing = ExternalIds.FirstOrDefault(e => e.Provider == provider);
            if (string.IsNullOrWhiteSpace(id))
            {
                // A blank or whitespace id removes the stored record through its
                // DeleteNavigations; when there is no record, nothing happens.
                existing?.DeleteNavigations();
                return;
            }
            if (existing == null)
            {
                // A new record is made for the serie with this competition and provider, and its
                // UpdateNavigation links it into the lists it belongs to before the id is set.
                existing = new CompetitionExternalId(Serie) { Competition = this, Provider = provider };
                existing.UpdateNavigation();
            }
            // An existing record keeps its object identity and only has its id string replaced.
            existing.ExternalId = id;
        }
        #endregion

        #region defaults
        /// <summary>Country, governing body and organiser from the licence.</summary>
        public void ApplyLicenseDefaults(NorririoLicense license)
        {
            // A null licence changes nothing.
            if (license == null) return;
            // Licence values overwrite Country, GoverningBody and Contact_Organisation only when
            // they are not blank, so empty licence fields keep the current values.
            if (!string.IsNullOrWhiteSpace(license.Country)) Country = license.Country;
            if (!string.IsNullOrWhiteSpace(license.GoverningBody)) GoverningBody = license.GoverningBody;
            if (!string.IsNullOrWhiteSpace(license.Organisation)) Contact_Organisation = license.Organisation;
            // The mail works the other way round: it is filled only when the competition has none,
            // and it then takes the licence email even if that is blank.
            if (string.IsNullOrWhiteSpace(Contact_Mail)) Contact_Mail = license.Email;
        }

        /// <summary>Regulations and country of the federation whose definitions are used.</summary>
        public void ApplyDefinitionDefaults(DefinitionFederation federation)
        {
            switch (federation)
            {
                case DefinitionFederation.Germany: Regulation = Regulations.Lanvitor; Country = "GER"; break;
                case DefinitionFederation.Austria: Regulation = Regulations.Oelv; Country = "AUT"; break;
                case DefinitionFederation.Luxembourg: Regulation = Regulations.LuxFLA; Country = "LUX"; break;
                // Switzerland and SwissPara share one case, and both give Garnemex and "SUI".
                case DefinitionFederation.Switzerland:
                case DefinitionFederation.SwissPara: Regulation = Regulations.Garnemex; Country = "SUI"; break;
                case DefinitionFederation.Netherlands: Regulation = Regulations.Knau; Country = "NED"; break;
                case DefinitionFederation.Sweden: Regulation = Regulations.International; Country = "SWE"; break;
                case DefinitionFederation.Norway: Regulation = Regulations.International; Country = "NOR"; break;
                case DefinitionFederation.India: Regulation = Regulations.International; Country = "IND"; break;
                case DefinitionFederation.BelgiumFrancophone: Regulation = Regulations.International; Country = "BEL"; break;
                // Unlisted federations, International included, get International regulations and
                // leave Country as it was.
                default: Regulation = Regulations.International; break;
            }
            // The printout flag is set on every call, so switching to a federation other than
            // International clears it.
            IsInternationalPrintout = federation == DefinitionFederation.International;
        }

        /// <summary>
        /// Takes the entry values of all entries from their competitors' season/personal bests;
        /// overrule also replaces values typed by hand.
        /// </summary>
        public void UpdateAllEntryValues(bool overrule)
        {
            // Only single entries of rounds are visited, and multi entries are not touched. The
            // entries are copied into a list before the loop.
            foreach (var se in Events.SelectMany(e => e.Rounds).SelectMany(r => r.SingleEntries).ToList())
            {
                if (se.EntryValueIsManual && !overrule) continue;
                // The season best is used when it is above zero, otherwise the personal best, and
                // the two are never compared. Season best 0 with personal best 12.34 gives 12.34;
                // season best 12.50 beats personal best 12.34 whatever the event.
                double best = se.Seasonbest > 0 ? se.Seasonbest : se.Personalbest;
                // When neither best is above zero, the entry keeps its value and its manual flag.
                if (best > 0)
                {
                    se.EntryValue = best;
                    se.EntryValueIsManual = false;
                }
            }
        }

        /// <summary>The extra fee for a fee item in an event/class: exact match first, then event only, class only, neither.</summary>
        public ExtraFee GetExtraFee(FeeItem feeItem, Class cls, Event ev)
        {
            // Only fees for this fee item are considered.
            var fees = ExtraFees.Where(f => f.FeeItem == feeItem).ToList();
            // Example: given fees for (ev, no class) and (no event, no class), a query for ev and
            // class X fails the exact rule and returns the (ev, no class) fee. Only the last
            // fallback requires the fee to have no alternative evaluation.
            return fees.FirstOrDefault(f => f.Event == ev && f.Class == cls)
                ?? fees.FirstOrDefault(f => f.Event == ev && f.Class == null)
                ?? fees.FirstOrDefault(f => f.Event == null && f.Class == cls)
                ?? fees.FirstOrDefault(f => f.Event == null && f.Class == null && f.AlternativeEvaluation == null);
        }
        #endregion

        #region interviews, records, medals
        /// <summary>
        /// Interviews are the Communications whose type is Interview, kept in list order.
        /// </summary>
        public List<Communication> GetInterviews() => Communications.Where(c => c.CommunicationType == CommunicationType.Interview).ToList();

        /// <summary>Records set in this competition (those linked to one of its entries), by date.</summary>
        public List<Record> GetRecordsSetList() => Records.Where(r => r.Entry != null).OrderBy(r => r.Date).ToList();

        /// <summary>
        /// Records that apply to the events/classes at the given moment: same event (short or
        /// international short) and class, set before the moment, with a tracker that outputs
        /// for the caller; per tracker and class only the best (latest) one.
        /// </summary>
        public List<Record> GetRecordsList(List<EventsClasses> eventsClasses, DateTime searchStart, RecordTrackCaller caller)
        {
            // Both the event's short and its international short are collected, with blanks
            // dropped, so a record matches through either form.
            var evShorts = eventsClasses.Where(ec => ec.Event != null).SelectMany(ec => new[] { ec.Event.Short, ec.Event.InternationalShort }).Where(s => !string.IsNullOrEmpty(s)).ToList();
            // These are the class shorts of the requested pairs; a pair without a class adds
            // nothing here.
            var clShorts = eventsClasses.Where(ec => ec.Class != null).Select(ec => ec.Class.Short).ToList();
            // A record without a class short applies to every class. Its date must lie strictly
            // before searchStart, so a record set at that exact moment is not returned.
            var list = Records.Where(r => (evShorts.Contains(r.EventShort) || evShorts.Contains(r.EventShortInternational))
                                          && (string.IsNullOrEmpty(r.ClassShort) || clShorts.Contains(r.ClassShort))
                                          && r.Date < searchStart
                                          && OutputsFor(r.ResolverTracker, caller)).ToList();
            // For each tracker, class short and TypeValue, only the record with the latest date is
            // kept. Two records with the same tracker, class and type from different days leave
            // only the later one. The result is sorted by tracker priority, with records that have
            // no tracker last.
            return list.GroupBy(r => new { r.ResolverTracker, r.ClassShort, r.TypeValue })
                .Select(g => g.OrderByDescending(r => r.Date).First())
                .OrderBy(r => r.ResolverTracker?.Priority ?? int.MaxValue).ToList();
        }

        private static bool OutputsFor(TrackingRecordItem t, RecordTrackCaller caller)
        {
            // A record without a tracker is shown for every caller.
            if (t == null) return true;
            switch (caller)
            {
                case RecordTrackCaller.Gfx: return t.Output_TVRecord;
                case RecordTrackCaller.GfxTime: return t.Output_TVRecordTime;
                case RecordTrackCaller.Cis: return t.Output_ViewCIS;
                // PrintHeader and PrintTag share the print flag, and any caller value not listed
                // returns true.
                case RecordTrackCaller.PrintHeader:
                case RecordTrackCaller.PrintTag: return t.Output_PrintRecord;
                case RecordTrackCaller.RulerBoard: return t.Output_RulerBoard;
                default: return true;
            }
        }

        /// <summary>
        /// One tracker per record code held (WR, NR, CR ...) that has none yet (records find
        /// their tracker by code).
        /// </summary>
        public void GenerateRecordTrackers()
        {
            // Records with a blank code are skipped, and each distinct code is handled once.
            foreach (var g in Records.Where(r => !string.IsNullOrEmpty(r.Code)).GroupBy(r => r.Code))
            {
                // An existing tracker with the code is kept unchanged.
                var tracker = TrackingRecordItems.FirstOrDefault(t => t.Code == g.Key);
                if (tracker == null)
                {
                    // A new tracker uses the code for every name. Its priority is one more than
                    // the current count of TrackingRecordItems, which puts it after the trackers
                    // already there.
                    tracker = new TrackingRecordItem(Serie) { Competition = this, Code = g.Key, PrintCode = g.Key, Shortname = g.Key, Longname = g.Key, Priority = TrackingRecordItems.Count + 1 };
                    tracker.UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Medals (ranks 1-3 of the last round of medal events, by round or class rank) per club,
        /// split by gender of the event; ranked by gold, silver, bronze. onlyOfficial counts only
        /// rounds with official results.
        /// </summary>
        public List<MedalStanding> GetMedalStandings(bool useClassRank, bool onlyOfficial)
        {
            // Standings are keyed by the Club object, so two club objects with the same name are
            // counted apart.
            var standings = new Dictionary<Club, MedalStanding>();
            // Only medal events without a parent count, and only their last round.
            foreach (var ev in Events.Where(e => e.IsMedalEvent && e.HasNoParent))
            {
                var round = ev.LastRound;
                // With onlyOfficial, a last round whose State comes before Finished in the enum is
                // skipped.
                if (round == null || (onlyOfficial && round.State < RoundState.Finished)) continue;
                // Single events take the round's really competing single entries; other events
                // take its multi entries.
                IEnumerable<Entry> entries = EventTypeHelper.isSingleEvent(ev.Type) ? round.RealCompetingSingleEntries.Cast<Entry>() : round.MultiEntries;
                // Entries in a fail state are never counted for a medal.
                foreach (var e in entries.Where(x => !x.HasFailState()))
                {
                    int? rank = useClassRank ? e.Classrank : e.Roundrank;
                    // A missing rank, or any rank outside 1 to 3, is skipped.
                    if (rank == null || rank < 1 || rank > 3) continue;
                    // The entry's own club wins over the competitor's club, and entries with
                    // neither are left out.
                    var club = e.Club ?? e.Competitor?.Club;
                    if (club == null) continue;
                    // A club gets its standing row only when it wins its first medal, so clubs
                    // without medals never appear.
                    if (!standings.TryGetValue(club, out var ms)) standings[club] = ms = new MedalStanding { Club = club };
                    // Any event gender other than Male or Female is booked under Mixed.
                    var g = ev.Gender;
                    if (rank == 1) { ms.Gold++; if (g == Gender.Male) ms.Male_Gold++; else if (g == Gender.Female) ms.Female_Gold++; else ms.Mixed_Gold++; }
                    if (rank == 2) { ms.Silver++; if (g == Gender.Male) ms.Male_Silver++; else if (g == Gender.Female) ms.Female_Silver++; else ms.Mixed_Silver++; }
                    if (rank == 3) { ms.Bronze++; if (g == Gender.Male) ms.Male_Bronze++; else if (g == Gender.Female) ms.Female_Bronze++; else ms.Mixed_Bronze++; }
                }
            }
            // Inside a tie the club name decides the order, but it does not decide the rank.
            var ordered = standings.Values.OrderByDescending(s => s.Gold).ThenByDescending(s => s.Silver).ThenByDescending(s => s.Bronze).ThenBy(s => s.Club.Name).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                // Tied clubs share a rank and the next club skips ahead. Counts of gold, silver
                // and bronze (3,0,0), (2,1,0), (2,1,0), (1,0,0) give ranks 1, 2, 2 and 4.
                bool tie = i > 0 && ordered[i].Gold == ordered[i - 1].Gold && ordered[i].Silver == ordered[i - 1].Silver && ordered[i].Bronze == ordered[i - 1].Bronze;
                ordered[i].Rank = tie ? ordered[i - 1].Rank : i + 1;
            }
            // RankUnique is false for every club that shares its rank.
            foreach (var s in ordered)
                s.RankUnique = ordered.Count(o => o.Rank == s.Rank) == 1;
            return ordered;
        }

        /// <summary>Competitors with more than one medal (ranks 1-3 in medal events), ranked by gold, silver, bronze.</summary>
        public List<Medalist> GetMultiMedalistStandings()
        {
            // Medalists are keyed by the Competitor object. No official-state filter applies here,
            // and the round rank is always used.
            var medalists = new Dictionary<Competitor, Medalist>();
            foreach (var ev in Events.Where(e => e.IsMedalEvent && e.HasNoParent))
            {
                var round = ev.LastRound;
                if (round == null) continue;
                IEnumerable<Entry> entries = EventTypeHelper.isSingleEvent(ev.Type) ? round.RealCompetingSingleEntries.Cast<Entry>() : round.MultiEntries;
                foreach (var e in entries.Where(x => !x.HasFailState() && x.Roundrank >= 1 && x.Roundrank <= 3 && x.Competitor != null))
                {
                    // For a team or relay entry, each relay member that has a competitor gets the
                    // medal; the team competitor itself is not counted.
                    var people = e.Competitor.Type == CompetitorType.Single ? new List<Competitor> { e.Competitor } : e.RelayMembers.Select(rm => rm.Competitor).Where(c => c != null).ToList();
                    foreach (var c in people)
                    {
                        if (!medalists.TryGetValue(c, out var m)) medalists[c] = m = new Medalist { Competitor = c, MedalEvents = new List<MedalistEvent>() };
                        // One MedalistEvent is added per medal, so a competitor who wins in two
                        // events holds two items.
                        m.MedalEvents.Add(new MedalistEvent { Event = ev, Rank = e.Roundrank.Value });
                    }
                }
            }
            // Only competitors whose Total is above one are kept, and there is no name tiebreak.
            var ordered = medalists.Values.Where(m => m.Total > 1).OrderByDescending(m => m.Gold).ThenByDescending(m => m.Silver).ThenByDescending(m => m.Bronze).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                // Ties are ranked with the same shared-rank scheme as in GetMedalStandings.
                bool tie = i > 0 && ordered[i].Gold == ordered[i - 1].Gold && ordered[i].Silver == ordered[i - 1].Silver && ordered[i].Bronze == ordered[i - 1].Bronze;
                ordered[i].Rank = tie ? ordered[i - 1].Rank : i + 1;
            }
            foreach (var m in ordered) m.RankUnique = ordered.Count(o => o.Rank == m.Rank) == 1;
            return ordered;
        }
        #endregion

        #region navigation
        public override void UpdateNavigation()
        {
            // Adds the competition to its serie's Competitions unless it is already there;
            // children are not re-linked here.
            Serie?.Competitions.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            // Children are torn down through copies, because their DeleteNavigations can remove
            // them from these lists, as Club's removes itself from Competition.Clubs.
            foreach (var e in Events.ToList()) e.DeleteNavigations();
            foreach (var c in Competitors.ToList()) c.DeleteNavigations();
            foreach (var c in Clubs.ToList()) c.DeleteNavigations();
            foreach (var c in Classes.ToList()) c.DeleteNavigations();
            foreach (var a in AlternativeEvaluations.ToList()) a.DeleteNavigations();
            foreach (var x in ExternalIds.ToList()) x.DeleteNavigations();
            // When the serie's current competition is this one, it is cleared before the
            // competition leaves the serie. The method always returns true.
            if (Serie?.CurrentCompetition == this) Serie.CurrentCompetition = null;
            Serie?.Competitions.Remove(this);
            Serie = null;
            return true;
        }

        public override string ToString() => Name;
        #endregion
    }
}
