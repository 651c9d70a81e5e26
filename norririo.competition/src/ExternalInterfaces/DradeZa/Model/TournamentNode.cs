/*
 * Holds the data of one tournament node, with each of its 34 fields kept twice: an Option-wrapped
 * value that the constructor fills, and a plain public property that reads through that Option and
 * replaces it on every assignment. System.Text.Json sees only the plain properties, under the
 * camel-case names in their JsonPropertyName attributes, because every Option property is marked
 * JsonIgnore and hidden from the editor. The Option properties have private setters, so after
 * construction the only way to change one is through its plain counterpart. ToString lays the
 * values out as indented text, and the IValidatableObject hook reports no errors for any field
 * values.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// TournamentNode
    /// </summary>
    public class TournamentNode : IValidatableObject
    {
        /// <summary>
        /// Marks this as the constructor System.Text.Json is told to use when it builds instances.
        /// Every parameter is optional and defaults to the default value of its Option type, so a
        /// caller passes only the fields it has. For example, new TournamentNode(id: new
        /// Option&lt;string&gt;("N1")) sets IdOption and leaves the other 33 Options at their
        /// defaults. The parameter order here is also the order ToString prints in.
        /// </summary>
        [JsonConstructorAttribute]
        public TournamentNode(Option<string> id = default, Option<Dictionary<string, string>> otherId = default, Option<TournamentNodeType?> type = default, Option<TournamentNodeRelatedId> relatedId = default, Option<string> genderId = default, Option<AthEventType?> eventType = default, Option<AthDetailedEventType?> detailedEventType = default, Option<CupType?> cupType = default, Option<bool?> isRoadEvent = default, Option<bool?> isParalympicEvent = default, Option<bool?> isWithGuides = default, Option<bool?> isMultipleClasses = default, Option<bool?> isWithReactionTimes = default, Option<bool?> isWithWind = default, Option<bool?> isCombinedSubEvent = default, Option<int?> combinedSubEventNo = default, Option<TournamentNodeStatus?> scheduleStatus = default, Option<string> scheduledStartTime = default, Option<string> actualStartTime = default, Option<string> scheduledFinishTime = default, Option<string> actualFinishTime = default, Option<string> varTimeZone = default, Option<string> callTime = default, Option<bool?> hasResultsDocument = default, Option<string> scheduleDisplayType = default, Option<TournamentNodeNames> names = default, Option<string> nameNoGender = default, Option<string> venueCode = default, Option<string> locationCode = default, Option<string> sessionCode = default, Option<MedalType?> medalType = default, Option<int?> worldAthleticsOrder = default, Option<List<AdvancePhaseInformation>> nextPhases = default, Option<TournamentNodeRecordHeaderConfig> recordHeaderConfig = default)
        {
#pragma warning disable CS8601
            IdOption = id;
            OtherIdOption = otherId;
            // type, like eventType, detailedEventType, cupType, scheduleStatus and medalType, is
            // an Option of a nullable enum, so it can carry null as well as a real enum member.
            TypeOption = type;
            // relatedId is a nested model object stored as is. Nothing in this class looks inside
            // it, and ToString prints it through that object's own ToString.
            RelatedIdOption = relatedId;
            GenderIdOption = genderId;
            EventTypeOption = eventType;
            DetailedEventTypeOption = detailedEventType;
            CupTypeOption = cupType;
            // The seven nullable-bool flags from isRoadEvent to isCombinedSubEvent are stored
            // independently. Nothing here ties them together; for example, isCombinedSubEvent true
            // does not require combinedSubEventNo to be set.
            IsRoadEventOption = isRoadEvent;
            IsParalympicEventOption = isParalympicEvent;
            IsWithGuidesOption = isWithGuides;
            IsMultipleClassesOption = isMultipleClasses;
            IsWithReactionTimesOption = isWithReactionTimes;
            IsWithWindOption = isWithWind;
            IsCombinedSubEventOption = isCombinedSubEvent;
            // combinedSubEventNo gets no range check, so zero, negative or very large numbers are
            // kept as passed.
            CombinedSubEventNoOption = combinedSubEventNo;
            ScheduleStatusOption = scheduleStatus;
            // All four start and finish times, and callTime, are plain strings. This class neither
            // parses them nor compares them, so a finish before a start or an unreadable time is
            // kept unchanged.
            ScheduledStartTimeOption = scheduledStartTime;
            ActualStartTimeOption = actualStartTime;
            ScheduledFinishTimeOption = scheduledFinishTime;
            ActualFinishTimeOption = actualFinishTime;
            // varTimeZone backs the VarTimeZone property, which System.Text.Json writes and reads
            // under "timeZone" rather than "varTimeZone". When renaming, keep the parameter, the
            // property and the JSON name in step.
            VarTimeZoneOption = varTimeZone;
            CallTimeOption = callTime;
            HasResultsDocumentOption = hasResultsDocument;
            // scheduleDisplayType is a free string, not an enum, so any text is accepted.
            ScheduleDisplayTypeOption = scheduleDisplayType;
            // names is another nested model, stored by the same plain assignment as the scalar
            // fields.
            NamesOption = names;
            NameNoGenderOption = nameNoGender;
            VenueCodeOption = venueCode;
            LocationCodeOption = locationCode;
            SessionCodeOption = sessionCode;
            MedalTypeOption = medalType;
            // worldAthleticsOrder is an unchecked int; duplicates across nodes are not detected
            // here.
            WorldAthleticsOrderOption = worldAthleticsOrder;
            // nextPhases and otherId are collections. This class does not copy, sort or check
            // them, so their contents and order are whatever the caller or the JSON supplied.
            NextPhasesOption = nextPhases;
            RecordHeaderConfigOption = recordHeaderConfig;
#pragma warning restore CS8601
        }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<TournamentNodeType?> TypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [JsonPropertyName("type")]
        public TournamentNodeType? Type { get { return this.TypeOption; } set { this.TypeOption = new Option<TournamentNodeType?>(value); } }

        /// <summary>
        /// Gets or Sets EventType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<AthEventType?> EventTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets EventType
        /// </summary>
        [JsonPropertyName("eventType")]
        public AthEventType? EventType { get { return this.EventTypeOption; } set { this.EventTypeOption = new Option<AthEventType?>(value); } }

        /// <summary>
        /// Gets or Sets DetailedEventType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<AthDetailedEventType?> DetailedEventTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets DetailedEventType
        /// </summary>
        [JsonPropertyName("detailedEventType")]
        public AthDetailedEventType? DetailedEventType { get { return this.DetailedEventTypeOption; } set { this.DetailedEventTypeOption = new Option<AthDetailedEventType?>(value); } }

        /// <summary>
        /// Gets or Sets CupType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CupType?> CupTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets CupType
        /// </summary>
        [JsonPropertyName("cupType")]
        public CupType? CupType { get { return this.CupTypeOption; } set { this.CupTypeOption = new Option<CupType?>(value); } }

        /// <summary>
        /// Gets or Sets ScheduleStatus
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<TournamentNodeStatus?> ScheduleStatusOption { get; private set; }

        /// <summary>
        /// Gets or Sets ScheduleStatus
        /// </summary>
        [JsonPropertyName("scheduleStatus")]
        public TournamentNodeStatus? ScheduleStatus { get { return this.ScheduleStatusOption; } set { this.ScheduleStatusOption = new Option<TournamentNodeStatus?>(value); } }

        /// <summary>
        /// Gets or Sets MedalType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<MedalType?> MedalTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets MedalType
        /// </summary>
        [JsonPropertyName("medalType")]
        public MedalType? MedalType { get { return this.MedalTypeOption; } set { this.MedalTypeOption = new Option<MedalType?>(value); } }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> IdOption { get; private set; }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonPropertyName("id")]
        public string Id { get { return this.IdOption; } set { this.IdOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets OtherId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Dictionary<string, string>> OtherIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets OtherId
        /// </summary>
        [JsonPropertyName("otherId")]
        public Dictionary<string, string> OtherId { get { return this.OtherIdOption; } set { this.OtherIdOption = new Option<Dictionary<string, string>>(value); } }

        /// <summary>
        /// Gets or Sets RelatedId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<TournamentNodeRelatedId> RelatedIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets RelatedId
        /// </summary>
        [JsonPropertyName("relatedId")]
        public TournamentNodeRelatedId RelatedId { get { return this.RelatedIdOption; } set { this.RelatedIdOption = new Option<TournamentNodeRelatedId>(value); } }

        /// <summary>
        /// Gets or Sets GenderId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> GenderIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets GenderId
        /// </summary>
        [JsonPropertyName("genderId")]
        public string GenderId { get { return this.GenderIdOption; } set { this.GenderIdOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets IsRoadEvent
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsRoadEventOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsRoadEvent
        /// </summary>
        [JsonPropertyName("isRoadEvent")]
        public bool? IsRoadEvent { get { return this.IsRoadEventOption; } set { this.IsRoadEventOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsParalympicEvent
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsParalympicEventOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsParalympicEvent
        /// </summary>
        [JsonPropertyName("isParalympicEvent")]
        public bool? IsParalympicEvent { get { return this.IsParalympicEventOption; } set { this.IsParalympicEventOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsWithGuides
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsWithGuidesOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsWithGuides
        /// </summary>
        [JsonPropertyName("isWithGuides")]
        public bool? IsWithGuides { get { return this.IsWithGuidesOption; } set { this.IsWithGuidesOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsMultipleClasses
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsMultipleClassesOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsMultipleClasses
        /// </summary>
        [JsonPropertyName("isMultipleClasses")]
        public bool? IsMultipleClasses { get { return this.IsMultipleClassesOption; } set { this.IsMultipleClassesOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsWithReactionTimes
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsWithReactionTimesOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsWithReactionTimes
        /// </summary>
        [JsonPropertyName("isWithReactionTimes")]
        public bool? IsWithReactionTimes { get { return this.IsWithReactionTimesOption; } set { this.IsWithReactionTimesOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsWithWind
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsWithWindOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsWithWind
        /// </summary>
        [JsonPropertyName("isWithWind")]
        public bool? IsWithWind { get { return this.IsWithWindOption; } set { this.IsWithWindOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsCombinedSubEvent
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsCombinedSubEventOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsCombinedSubEvent
        /// </summary>
        [JsonPropertyName("isCombinedSubEvent")]
        public bool? IsCombinedSubEvent { get { return this.IsCombinedSubEventOption; } set { this.IsCombinedSubEventOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets CombinedSubEventNo
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> CombinedSubEventNoOption { get; private set; }

        /// <summary>
        /// Gets or Sets CombinedSubEventNo
        /// </summary>
        [JsonPropertyName("combinedSubEventNo")]
        public int? CombinedSubEventNo { get { return this.CombinedSubEventNoOption; } set { this.CombinedSubEventNoOption = new Option<int?>(value); } }

        /// <summary>
        /// Gets or Sets ScheduledStartTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ScheduledStartTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets ScheduledStartTime
        /// </summary>
        [JsonPropertyName("scheduledStartTime")]
        public string ScheduledStartTime { get { return this.ScheduledStartTimeOption; } set { this.ScheduledStartTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets ActualStartTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ActualStartTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets ActualStartTime
        /// </summary>
        [JsonPropertyName("actualStartTime")]
        public string ActualStartTime { get { return this.ActualStartTimeOption; } set { this.ActualStartTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets ScheduledFinishTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ScheduledFinishTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets ScheduledFinishTime
        /// </summary>
        [JsonPropertyName("scheduledFinishTime")]
        public string ScheduledFinishTime { get { return this.ScheduledFinishTimeOption; } set { this.ScheduledFinishTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets ActualFinishTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ActualFinishTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets ActualFinishTime
        /// </summary>
        [JsonPropertyName("actualFinishTime")]
        public string ActualFinishTime { get { return this.ActualFinishTimeOption; } set { this.ActualFinishTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets VarTimeZone
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> VarTimeZoneOption { get; private set; }

        /// <summary>
        /// Gets or Sets VarTimeZone
        /// </summary>
        [JsonPropertyName("timeZone")]
        public string VarTimeZone { get { return this.VarTimeZoneOption; } set { this.VarTimeZoneOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets CallTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CallTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets CallTime
        /// </summary>
        [JsonPropertyName("callTime")]
        public string CallTime { get { return this.CallTimeOption; } set { this.CallTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets HasResultsDocument
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> HasResultsDocumentOption { get; private set; }

        /// <summary>
        /// Gets or Sets HasResultsDocument
        /// </summary>
        [JsonPropertyName("hasResultsDocument")]
        public bool? HasResultsDocument { get { return this.HasResultsDocumentOption; } set { this.HasResultsDocumentOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets ScheduleDisplayType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ScheduleDisplayTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets ScheduleDisplayType
        /// </summary>
        [JsonPropertyName("scheduleDisplayType")]
        public string ScheduleDisplayType { get { return this.ScheduleDisplayTypeOption; } set { this.ScheduleDisplayTypeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets Names
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<TournamentNodeNames> NamesOption { get; private set; }

        /// <summary>
        /// Gets or Sets Names
        /// </summary>
        [JsonPropertyName("names")]
        public TournamentNodeNames Names { get { return this.NamesOption; } set { this.NamesOption = new Option<TournamentNodeNames>(value); } }

        /// <summary>
        /// Gets or Sets NameNoGender
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> NameNoGenderOption { get; private set; }

        /// <summary>
        /// Gets or Sets NameNoGender
        /// </summary>
        [JsonPropertyName("nameNoGender")]
        public string NameNoGender { get { return this.NameNoGenderOption; } set { this.NameNoGenderOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets VenueCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> VenueCodeOption { get; private set; }

        /// <summary>
        /// Gets or Sets VenueCode
        /// </summary>
        [JsonPropertyName("venueCode")]
        public string VenueCode { get { return this.VenueCodeOption; } set { this.VenueCodeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets LocationCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LocationCodeOption { get; private set; }

        /// <summary>
        /// Gets or Sets LocationCode
        /// </summary>
        [JsonPropertyName("locationCode")]
        public string LocationCode { get { return this.LocationCodeOption; } set { this.LocationCodeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets SessionCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> SessionCodeOption { get; private set; }

        /// <summary>
        /// Gets or Sets SessionCode
        /// </summary>
        [JsonPropertyName("sessionCode")]
        public string SessionCode { get { return this.SessionCodeOption; } set { this.SessionCodeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets WorldAthleticsOrder
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> WorldAthleticsOrderOption { get; private set; }

        /// <summary>
        /// Gets or Sets WorldAthleticsOrder
        /// </summary>
        [JsonPropertyName("worldAthleticsOrder")]
        public int? WorldAthleticsOrder { get { return this.WorldAthleticsOrderOption; } set { this.WorldAthleticsOrderOption = new Option<int?>(value); } }

        /// <summary>
        /// Gets or Sets NextPhases
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<AdvancePhaseInformation>> NextPhasesOption { get; private set; }

        /// <summary>
        /// Gets or Sets NextPhases
        /// </summary>
        [JsonPropertyName("nextPhases")]
        public List<AdvancePhaseInformation> NextPhases { get { return this.NextPhasesOption; } set { this.NextPhasesOption = new Option<List<AdvancePhaseInformation>>(value); } }

        /// <summary>
        /// Gets or Sets RecordHeaderConfig
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<TournamentNodeRecordHeaderConfig> RecordHeaderConfigOption { get; private set; }

        /// <summary>
        /// Gets or Sets RecordHeaderConfig
        /// </summary>
        [JsonPropertyName("recordHeaderConfig")]
        public TournamentNodeRecordHeaderConfig RecordHeaderConfig { get { return this.RecordHeaderConfigOption; } set { this.RecordHeaderConfigOption = new Option<TournamentNodeRecordHeaderConfig>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds the whole text in one StringBuilder. It walks the fields in
            // constructor-parameter order, not declaration order, so Type prints third even though
            // it is declared first. A new field needs its own line here, in the spot that matches
            // its parameter.
            var sb = new StringBuilder();
            // The header uses the class name as a literal, so renaming the class does not change
            // this text.
            sb.Append("class TournamentNode {\n");
            // Each field line is two spaces, the CLR property name, ": ", the value and "\n". The
            // value is read through the plain property, so it is what the Option converts to. With
            // Id "N1", this line is "  Id: N1".
            sb.Append("  Id: ").Append(Id).Append("\n");
            // Append(object) calls the value's ToString, and Dictionary does not override it, so
            // this prints the dictionary's type name rather than its pairs. A null value appends
            // nothing, which leaves "  OtherId: " followed by the newline.
            sb.Append("  OtherId: ").Append(OtherId).Append("\n");
            // A nullable enum with a value prints its member name. With null, the line ends right
            // after the colon and space.
            sb.Append("  Type: ").Append(Type).Append("\n");
            // The nested object's text comes from its own ToString and is inserted with no extra
            // indentation.
            sb.Append("  RelatedId: ").Append(RelatedId).Append("\n");
            sb.Append("  GenderId: ").Append(GenderId).Append("\n");
            sb.Append("  EventType: ").Append(EventType).Append("\n");
            sb.Append("  DetailedEventType: ").Append(DetailedEventType).Append("\n");
            sb.Append("  CupType: ").Append(CupType).Append("\n");
            // Nullable bools print as "True" or "False" with a capital first letter, as
            // Boolean.ToString gives them, unlike JSON's lowercase true and false. A null leaves
            // the value empty.
            sb.Append("  IsRoadEvent: ").Append(IsRoadEvent).Append("\n");
            sb.Append("  IsParalympicEvent: ").Append(IsParalympicEvent).Append("\n");
            sb.Append("  IsWithGuides: ").Append(IsWithGuides).Append("\n");
            sb.Append("  IsMultipleClasses: ").Append(IsMultipleClasses).Append("\n");
            sb.Append("  IsWithReactionTimes: ").Append(IsWithReactionTimes).Append("\n");
            sb.Append("  IsWithWind: ").Append(IsWithWind).Append("\n");
            sb.Append("  IsCombinedSubEvent: ").Append(IsCombinedSubEvent).Append("\n");
            // A null number also leaves an empty value after the colon. So in this text, an empty
            // value looks the same for every field type.
            sb.Append("  CombinedSubEventNo: ").Append(CombinedSubEventNo).Append("\n");
            sb.Append("  ScheduleStatus: ").Append(ScheduleStatus).Append("\n");
            // The time strings print exactly as held, with no formatting or time-zone conversion.
            sb.Append("  ScheduledStartTime: ").Append(ScheduledStartTime).Append("\n");
            sb.Append("  ActualStartTime: ").Append(ActualStartTime).Append("\n");
            sb.Append("  ScheduledFinishTime: ").Append(ScheduledFinishTime).Append("\n");
            sb.Append("  ActualFinishTime: ").Append(ActualFinishTime).Append("\n");
            // Labelled with the CLR name VarTimeZone, not the JSON key "timeZone", so the labels
            // here do not always match the JSON field names.
            sb.Append("  VarTimeZone: ").Append(VarTimeZone).Append("\n");
            sb.Append("  CallTime: ").Append(CallTime).Append("\n");
            sb.Append("  HasResultsDocument: ").Append(HasResultsDocument).Append("\n");
            sb.Append("  ScheduleDisplayType: ").Append(ScheduleDisplayType).Append("\n");
            // Names is a nested model printed through its own ToString.
            sb.Append("  Names: ").Append(Names).Append("\n");
            sb.Append("  NameNoGender: ").Append(NameNoGender).Append("\n");
            sb.Append("  VenueCode: ").Append(VenueCode).Append("\n");
            sb.Append("  LocationCode: ").Append(LocationCode).Append("\n");
            sb.Append("  SessionCode: ").Append(SessionCode).Append("\n");
            sb.Append("  MedalType: ").Append(MedalType).Append("\n");
            sb.Append("  WorldAthleticsOrder: ").Append(WorldAthleticsOrder).Append("\n");
            // List<T> does not override ToString either, so NextPhases prints as its type name,
            // not as its items or its count.
            sb.Append("  NextPhases: ").Append(NextPhases).Append("\n");
            // RecordHeaderConfig is the last nested model printed. Its position matches the last
            // constructor parameter.
            sb.Append("  RecordHeaderConfig: ").Append(RecordHeaderConfig).Append("\n");
            // The result always ends with "}\n". It has 36 lines (header, 34 fields, closer)
            // unless a value's text itself contains line breaks.
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // yield break makes this an iterator that returns an empty sequence on every call, so
            // Validator.TryValidateObject and similar callers get no object-level errors from it.
            // It is an explicit interface implementation, reachable only through an
            // IValidatableObject reference. No property here carries a data-annotation attribute
            // either, so validating this type passes for any field values.
            yield break;
        }
    }

}
