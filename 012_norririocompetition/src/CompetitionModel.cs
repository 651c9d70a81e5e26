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
using CompetitionEnvironment = norririo.resources.Enums.CompetitionEnvironment;
using CompetitionType = norririo.resources.Enums.CompetitionType;
using EntryState = norririo.resources.Enums.EntryState;
using EventType = norririo.resources.Enums.EventType;
using Gender = norririo.resources.Enums.Gender;
using NationPrintout = norririo.resources.Enums.NationPrintout;
using Regulations = norririo.resources.Enums.Regulations;
using RecordType = norririo.resources.Enums.RecordType;
using RecordSubType = norririo.resources.Enums.RecordSubType;
using RoundState = norririo.resources.Enums.RoundState;
using TimingDevice = norririo.resources.Enums.TimingDevice;
using EnduranceMeasurementDevice = norririo.resources.Enums.EnduranceMeasurementDevice;
using CommunicationType = norririo.resources.Enums.CommunicationType;
using EvaluationType = Dradetra.Athletics.Enums.EvaluationType;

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
        public Competition() : this(null)
        {
        }

        public Competition(Serie serie)
        {
            Serie = serie;
            Serie?.Competitions.AddIfNotExists(this);
            Events = new ObservableList<Event>();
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
            SingleRounds = new ObservableList<RoundItem>();
            Name = "";
            Start = DateTime.Now.Date;
            End = DateTime.Now.Date;
            Entrydate = DateTime.Now.Date;
            Roundlanes = 8;
            Sprintlanes = 8;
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
        public bool IsInternationalPrintout { get => _isInternationalPrintout; set => SetProperty(ref _isInternationalPrintout, value); }
        private DateTime _start;
        public DateTime Start { get => _start; set => SetProperty(ref _start, value); }
        private DateTime _end;
        public DateTime End { get => _end; set => SetProperty(ref _end, value); }
        private bool _detailedExecution;
        public bool DetailedExecution { get => _detailedExecution; set => SetProperty(ref _detailedExecution, value); }
        private string _country;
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
        public Regulations Regulation { get => _regulation; set => SetProperty(ref _regulation, value); }
        private bool _containsParaAthletics;
        public bool ContainsParaAthletics { get => _containsParaAthletics; set => SetProperty(ref _containsParaAthletics, value); }
        private string _area;
        public string Area { get => _area; set => SetProperty(ref _area, value); }
        private string _state;
        public string State { get => _state; set => SetProperty(ref _state, value); }
        private string _contact_Organisation;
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
