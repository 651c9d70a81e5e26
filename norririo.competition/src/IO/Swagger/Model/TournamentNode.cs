/*
 * Holds schedule, naming and event details for one tournament node as a property bag that JSON
 * serializes through its DataContract names, with value equality and hashing over all of its
 * members. The constructor takes every member as an optional argument and stores it as given, with
 * no checks; apart from the public setters, nothing in the class changes state. ToString and
 * ToJson only read the properties. Equals and GetHashCode walk the same members in the same order,
 * so a member added to one should be added to the other. Validation never reports an error, so any
 * combination of values, including all unset, counts as valid.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{ 
    /// <summary>
    /// Contains information of Competition Schedule for a Tournament Organization Node (Round Level).
    /// </summary>
    [DataContract]
    public class TournamentNode : IEquatable<TournamentNode>, IValidatableObject
    {

        /// <summary>
        /// Every argument defaults to the default of its type, which is null for the reference and
        /// nullable members, so callers can name only the members they have. Each argument is
        /// assigned straight to its property with no check, so a node built with no arguments has
        /// every member at its default.
        /// </summary>
        public TournamentNode( string id = default(string), Dictionary<string, string> otherId = default(Dictionary<string, string>), TournamentNodeType type = default(TournamentNodeType), TournamentNodeRelatedId relatedId = default(TournamentNodeRelatedId), string genderId = default(string), AthEventType eventType = default(AthEventType), AthDetailedEventType detailedEventType = default(AthDetailedEventType), CupType cupType = default(CupType), bool? isRoadEvent = default(bool?), bool? isParalympicEvent = default(bool?), bool? isWithGuides = default(bool?), bool? isMultipleClasses = default(bool?), bool? isWithReactionTimes = default(bool?), bool? isWithWind = default(bool?), bool? isCombinedSubEvent = default(bool?), int? combinedSubEventNo = default(int?), TournamentNodeStatus scheduleStatus = default(TournamentNodeStatus), string scheduledStartTime = default(string), string actualStartTime = default(string), string scheduledFinishTime = default(string), string actualFinishTime = default(string), string timeZone = default(string), string scheduleDisplayType = default(string), TournamentNodeNames names = default(TournamentNodeNames), string nameNoGender = default(string), string venueCode = default(string), string locationCode = default(string), string sessionCode = default(string), MedalType medalType = default(MedalType), int? worldAthleticsOrder = default(int?), List<AdvancePhaseInformation> nextPhases = default(List<AdvancePhaseInformation>), TournamentNodeRecordHeaderConfig recordHeaderConfig = default(TournamentNodeRecordHeaderConfig))
        {
            Id = id;
            // The dictionary reference is kept, not copied, so later edits by the caller to that
            // same dictionary change this node's output, equality and hash.
            OtherId = otherId;
            Type = type;
            RelatedId = relatedId;
            GenderId = genderId;
            EventType = eventType;
            DetailedEventType = detailedEventType;
            // The this. qualifier changes nothing here: the property shares its name with its
            // type, as MedalType does below, and both forms assign the property.
            this.CupType = cupType;
            IsRoadEvent = isRoadEvent;
            IsParalympicEvent = isParalympicEvent;
            IsWithGuides = isWithGuides;
            IsMultipleClasses = isMultipleClasses;
            IsWithReactionTimes = isWithReactionTimes;
            IsWithWind = isWithWind;
            IsCombinedSubEvent = isCombinedSubEvent;
            CombinedSubEventNo = combinedSubEventNo;
            ScheduleStatus = scheduleStatus;
            // The four time fields are plain strings kept exactly as passed; nothing in the class
            // parses them or relates them to TimeZone, so their format and consistency are up to
            // whoever fills them.
            ScheduledStartTime = scheduledStartTime;
            ActualStartTime = actualStartTime;
            ScheduledFinishTime = scheduledFinishTime;
            ActualFinishTime = actualFinishTime;
            TimeZone = timeZone;
            ScheduleDisplayType = scheduleDisplayType;
            Names = names;
            NameNoGender = nameNoGender;
            VenueCode = venueCode;
            LocationCode = locationCode;
            SessionCode = sessionCode;
            MedalType = medalType;
            WorldAthleticsOrder = worldAthleticsOrder;
            // As with OtherId, the list is held by reference, so adding or removing phases through
            // the caller's list alters this node's equality and hash.
            NextPhases = nextPhases;
            RecordHeaderConfig = recordHeaderConfig;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name="id", EmitDefaultValue=false)]
        public string Id { get; set; }

        /// <summary>
        /// Alternative Identifiers are used for exchanging data between systems that may use different codes for an athlete (object) Examples:  WA/IOC; IPC Swimming/WA; US USATF/ WA; BEL Belgium CODA/WA
        /// </summary>
        /// <value>Alternative Identifiers are used for exchanging data between systems that may use different codes for an athlete (object) Examples:  WA/IOC; IPC Swimming/WA; US USATF/ WA; BEL Belgium CODA/WA</value>
        [DataMember(Name="otherId", EmitDefaultValue=false)]
        public Dictionary<string, string> OtherId { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name="type", EmitDefaultValue=false)]
        public TournamentNodeType Type { get; set; }

        /// <summary>
        /// Gets or Sets RelatedId
        /// </summary>
        [DataMember(Name="relatedId", EmitDefaultValue=false)]
        public TournamentNodeRelatedId RelatedId { get; set; }

        /// <summary>
        /// Gets or Sets GenderId
        /// </summary>
        [DataMember(Name="genderId", EmitDefaultValue=false)]
        public string GenderId { get; set; }

        /// <summary>
        /// Gets or Sets EventType
        /// </summary>
        [DataMember(Name="eventType", EmitDefaultValue=false)]
        public AthEventType EventType { get; set; }

        /// <summary>
        /// Gets or Sets DetailedEventType
        /// </summary>
        [DataMember(Name="detailedEventType", EmitDefaultValue=false)]
        public AthDetailedEventType DetailedEventType { get; set; }

        /// <summary>
        /// Gets or Sets CupType
        /// </summary>
        [DataMember(Name="cupType", EmitDefaultValue=false)]
        public CupType CupType { get; set; }

        /// <summary>
        /// Gets or Sets IsRoadEvent
        /// </summary>
        [DataMember(Name="isRoadEvent", EmitDefaultValue=false)]
        public bool? IsRoadEvent { get; set; }

        /// <summary>
        /// Gets or Sets IsParalympicEvent
        /// </summary>
        [DataMember(Name="isParalympicEvent", EmitDefaultValue=false)]
        public bool? IsParalympicEvent { get; set; }

        /// <summary>
        /// Gets or Sets IsWithGuides
        /// </summary>
        [DataMember(Name="isWithGuides", EmitDefaultValue=false)]
        public bool? IsWithGuides { get; set; }

        /// <summary>
        /// Gets or Sets IsMultipleClasses
        /// </summary>
        [DataMember(Name="isMultipleClasses", EmitDefaultValue=false)]
        public bool? IsMultipleClasses { get; set; }

        /// <summary>
        /// Gets or Sets IsWithReactionTimes
        /// </summary>
        [DataMember(Name="isWithReactionTimes", EmitDefaultValue=false)]
        public bool? IsWithReactionTimes { get; set; }

        /// <summary>
        /// Gets or Sets IsWithWind
        /// </summary>
        [DataMember(Name="isWithWind", EmitDefaultValue=false)]
        public bool? IsWithWind { get; set; }

        /// <summary>
        /// Gets or Sets IsCombinedSubEvent
        /// </summary>
        [DataMember(Name="isCombinedSubEvent", EmitDefaultValue=false)]
        public bool? IsCombinedSubEvent { get; set; }

        /// <summary>
        /// Gets or Sets CombinedSubEventNo
        /// </summary>
        [DataMember(Name="combinedSubEventNo", EmitDefaultValue=false)]
        public int? CombinedSubEventNo { get; set; }

        /// <summary>
        /// Gets or Sets ScheduleStatus
        /// </summary>
        [DataMember(Name="scheduleStatus", EmitDefaultValue=false)]
        public TournamentNodeStatus ScheduleStatus { get; set; }

        /// <summary>
        /// Gets or Sets ScheduledStartTime
        /// </summary>
        [DataMember(Name="scheduledStartTime", EmitDefaultValue=false)]
        public string ScheduledStartTime { get; set; }

        /// <summary>
        /// Gets or Sets ActualStartTime
        /// </summary>
        [DataMember(Name="actualStartTime", EmitDefaultValue=false)]
        public string ActualStartTime { get; set; }

        /// <summary>
        /// Gets or Sets ScheduledFinishTime
        /// </summary>
        [DataMember(Name="scheduledFinishTime", EmitDefaultValue=false)]
        public string ScheduledFinishTime { get; set; }

        /// <summary>
        /// Gets or Sets ActualFinishTime
        /// </summary>
        [DataMember(Name="actualFinishTime", EmitDefaultValue=false)]
        public string ActualFinishTime { get; set; }

        /// <summary>
        /// Time zone. Generally just names of the competition site
        /// </summary>
        /// <value>Time zone. Generally just names of the competition site</value>
        [DataMember(Name="timeZone", EmitDefaultValue=false)]
        public string TimeZone { get; set; }

        /// <summary>
        /// Gets or Sets ScheduleDisplayType
        /// </summary>
        [DataMember(Name="scheduleDisplayType", EmitDefaultValue=false)]
        public string ScheduleDisplayType { get; set; }

        /// <summary>
        /// Gets or Sets Names
        /// </summary>
        [DataMember(Name="names", EmitDefaultValue=false)]
        public TournamentNodeNames Names { get; set; }

        /// <summary>
        /// Gets or Sets NameNoGender
        /// </summary>
        [DataMember(Name="nameNoGender", EmitDefaultValue=false)]
        public string NameNoGender { get; set; }

        /// <summary>
        /// Gets or Sets VenueCode
        /// </summary>
        [DataMember(Name="venueCode", EmitDefaultValue=false)]
        public string VenueCode { get; set; }

        /// <summary>
        /// Gets or Sets LocationCode
        /// </summary>
        [DataMember(Name="locationCode", EmitDefaultValue=false)]
        public string LocationCode { get; set; }

        /// <summary>
        /// Gets or Sets SessionCode
        /// </summary>
        [DataMember(Name="sessionCode", EmitDefaultValue=false)]
        public string SessionCode { get; set; }

        /// <summary>
        /// Gets or Sets MedalType
        /// </summary>
        [DataMember(Name="medalType", EmitDefaultValue=false)]
        public MedalType MedalType { get; set; }

        /// <summary>
        /// Gets or Sets WorldAthleticsOrder
        /// </summary>
        [DataMember(Name="worldAthleticsOrder", EmitDefaultValue=false)]
        public int? WorldAthleticsOrder { get; set; }

        /// <summary>
        /// Gets or Sets NextPhases
        /// </summary>
        [DataMember(Name="nextPhases", EmitDefaultValue=false)]
        public List<AdvancePhaseInformation> NextPhases { get; set; }

        /// <summary>
        /// Gets or Sets RecordHeaderConfig
        /// </summary>
        [DataMember(Name="recordHeaderConfig", EmitDefaultValue=false)]
        public TournamentNodeRecordHeaderConfig RecordHeaderConfig { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A fresh builder on each call means the text reflects the properties at the moment of
            // the call. StringBuilder.Append given a null object appends nothing, so an unset
            // member shows as its label followed by an empty value.
            StringBuilder sb = new StringBuilder();
            sb.Append("class TournamentNode {\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            // Dictionary does not override ToString, so this prints the collection's type name
            // rather than its pairs; ToJson is the way to see the contents.
            sb.Append("  OtherId: ").Append(OtherId).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  RelatedId: ").Append(RelatedId).Append("\n");
            sb.Append("  GenderId: ").Append(GenderId).Append("\n");
            sb.Append("  EventType: ").Append(EventType).Append("\n");
            sb.Append("  DetailedEventType: ").Append(DetailedEventType).Append("\n");
            sb.Append("  CupType: ").Append(CupType).Append("\n");
            sb.Append("  IsRoadEvent: ").Append(IsRoadEvent).Append("\n");
            sb.Append("  IsParalympicEvent: ").Append(IsParalympicEvent).Append("\n");
            sb.Append("  IsWithGuides: ").Append(IsWithGuides).Append("\n");
            sb.Append("  IsMultipleClasses: ").Append(IsMultipleClasses).Append("\n");
            sb.Append("  IsWithReactionTimes: ").Append(IsWithReactionTimes).Append("\n");
            sb.Append("  IsWithWind: ").Append(IsWithWind).Append("\n");
            sb.Append("  IsCombinedSubEvent: ").Append(IsCombinedSubEvent).Append("\n");
            sb.Append("  CombinedSubEventNo: ").Append(CombinedSubEventNo).Append("\n");
            sb.Append("  ScheduleStatus: ").Append(ScheduleStatus).Append("\n");
            sb.Append("  ScheduledStartTime: ").Append(ScheduledStartTime).Append("\n");
            sb.Append("  ActualStartTime: ").Append(ActualStartTime).Append("\n");
            sb.Append("  ScheduledFinishTime: ").Append(ScheduledFinishTime).Append("\n");
            sb.Append("  ActualFinishTime: ").Append(ActualFinishTime).Append("\n");
            sb.Append("  TimeZone: ").Append(TimeZone).Append("\n");
            sb.Append("  ScheduleDisplayType: ").Append(ScheduleDisplayType).Append("\n");
            // Names prints through TournamentNodeNames.ToString, which is itself multi-line and
            // starts with its own class header, so its lines follow this label without extra
            // indentation.
            sb.Append("  Names: ").Append(Names).Append("\n");
            sb.Append("  NameNoGender: ").Append(NameNoGender).Append("\n");
            sb.Append("  VenueCode: ").Append(VenueCode).Append("\n");
            sb.Append("  LocationCode: ").Append(LocationCode).Append("\n");
            sb.Append("  SessionCode: ").Append(SessionCode).Append("\n");
            sb.Append("  MedalType: ").Append(MedalType).Append("\n");
            sb.Append("  WorldAthleticsOrder: ").Append(WorldAthleticsOrder).Append("\n");
            // Like OtherId, the list prints as its type name, not as its phases.
            sb.Append("  NextPhases: ").Append(NextPhases).Append("\n");
            sb.Append("  RecordHeaderConfig: ").Append(RecordHeaderConfig).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Json.NET honours the DataContract and DataMember attributes, so only the marked
            // properties are written, under keys such as id and nextPhases. With EmitDefaultValue
            // set to false, members left at their default, such as null strings, are omitted.
            // Indented formatting puts each member on its own line. The method is virtual, so a
            // subclass may replace this output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for a null argument or any object that is not a
            // TournamentNode, and the typed overload then returns false; an instance of a subclass
            // is still compared member by member.
            return this.Equals(input as TournamentNode);
        }

        /// <summary>
        /// Returns true if TournamentNode instances are equal
        /// </summary>
        /// <param name="input">Instance of TournamentNode to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TournamentNode input)
        {
            // A null argument is never equal, even when every member of this node is unset.
            if (input == null)
                return false;

            // Each member passes when == holds, or when this side is non-null and its Equals
            // accepts the other side. The == test covers both sides being null and, for strings
            // and nullable values, equal contents. The && chain stops at the first member that
            // fails. If only the other side is null, Equals returns false for strings and
            // nullables. OtherId and NextPhases instead need both sides non-null and then use
            // SequenceEqual, which matches element by element in enumeration order. So two
            // dictionaries holding the same pairs, but yielding them in a different order, are not
            // equal.
            return 
                (
                    this.Id == input.Id ||
                    (this.Id != null &&
                    this.Id.Equals(input.Id))
                ) && 
                (
                    this.OtherId == input.OtherId ||
                    (this.OtherId != null &&
                    input.OtherId != null &&
                    this.OtherId.SequenceEqual(input.OtherId))
                ) && 
                (
                    this.Type == input.Type ||
                    (this.Type != null &&
                    this.Type.Equals(input.Type))
                ) && 
                (
                    this.RelatedId == input.RelatedId ||
                    (this.RelatedId != null &&
                    this.RelatedId.Equals(input.RelatedId))
                ) && 
                (
                    this.GenderId == input.GenderId ||
                    (this.GenderId != null &&
                    this.GenderId.Equals(input.GenderId))
                ) && 
                (
                    this.EventType == input.EventType ||
                    (this.EventType != null &&
                    this.EventType.Equals(input.EventType))
                ) && 
                (
                    this.DetailedEventType == input.DetailedEventType ||
                    (this.DetailedEventType != null &&
                    this.DetailedEventType.Equals(input.DetailedEventType))
                ) && 
                (
                    this.CupType == input.CupType ||
                    (this.CupType != null &&
                    this.CupType.Equals(input.CupType))
                ) && 
                (
                    this.IsRoadEvent == input.IsRoadEvent ||
                    (this.IsRoadEvent != null &&
                    this.IsRoadEvent.Equals(input.IsRoadEvent))
                ) && 
                (
                    this.IsParalympicEvent == input.IsParalympicEvent ||
                    (this.IsParalympicEvent != null &&
                    this.IsParalympicEvent.Equals(input.IsParalympicEvent))
                ) && 
                (
                    this.IsWithGuides == input.IsWithGuides ||
                    (this.IsWithGuides != null &&
                    this.IsWithGuides.Equals(input.IsWithGuides))
                ) && 
                (
                    this.IsMultipleClasses == input.IsMultipleClasses ||
                    (this.IsMultipleClasses != null &&
                    this.IsMultipleClasses.Equals(input.IsMultipleClasses))
                ) && 
                (
                    this.IsWithReactionTimes == input.IsWithReactionTimes ||
                    (this.IsWithReactionTimes != null &&
                    this.IsWithReactionTimes.Equals(input.IsWithReactionTimes))
                ) && 
                (
                    this.IsWithWind == input.IsWithWind ||
                    (this.IsWithWind != null &&
                    this.IsWithWind.Equals(input.IsWithWind))
                ) && 
                (
                    this.IsCombinedSubEvent == input.IsCombinedSubEvent ||
                    (this.IsCombinedSubEvent != null &&
                    this.IsCombinedSubEvent.Equals(input.IsCombinedSubEvent))
                ) && 
                (
                    this.CombinedSubEventNo == input.CombinedSubEventNo ||
                    (this.CombinedSubEventNo != null &&
                    this.CombinedSubEventNo.Equals(input.CombinedSubEventNo))
                ) && 
                (
                    this.ScheduleStatus == input.ScheduleStatus ||
                    (this.ScheduleStatus != null &&
                    this.ScheduleStatus.Equals(input.ScheduleStatus))
                ) && 
                (
                    this.ScheduledStartTime == input.ScheduledStartTime ||
                    (this.ScheduledStartTime != null &&
                    this.ScheduledStartTime.Equals(input.ScheduledStartTime))
                ) && 
                (
                    this.ActualStartTime == input.ActualStartTime ||
                    (this.ActualStartTime != null &&
                    this.ActualStartTime.Equals(input.ActualStartTime))
                ) && 
                (
                    this.ScheduledFinishTime == input.ScheduledFinishTime ||
                    (this.ScheduledFinishTime != null &&
                    this.ScheduledFinishTime.Equals(input.ScheduledFinishTime))
                ) && 
                (
                    this.ActualFinishTime == input.ActualFinishTime ||
                    (this.ActualFinishTime != null &&
                    this.ActualFinishTime.Equals(input.ActualFinishTime))
                ) && 
                (
                    this.TimeZone == input.TimeZone ||
                    (this.TimeZone != null &&
                    this.TimeZone.Equals(input.TimeZone))
                ) && 
                (
                    this.ScheduleDisplayType == input.ScheduleDisplayType ||
                    (this.ScheduleDisplayType != null &&
                    this.ScheduleDisplayType.Equals(input.ScheduleDisplayType))
                ) && 
                (
                    this.Names == input.Names ||
                    (this.Names != null &&
                    this.Names.Equals(input.Names))
                ) && 
                (
                    this.NameNoGender == input.NameNoGender ||
                    (this.NameNoGender != null &&
                    this.NameNoGender.Equals(input.NameNoGender))
                ) && 
                (
                    this.VenueCode == input.VenueCode ||
                    (this.VenueCode != null &&
                    this.VenueCode.Equals(input.VenueCode))
                ) && 
                (
                    this.LocationCode == input.LocationCode ||
                    (this.LocationCode != null &&
                    this.LocationCode.Equals(input.LocationCode))
                ) && 
                (
                    this.SessionCode == input.SessionCode ||
                    (this.SessionCode != null &&
                    this.SessionCode.Equals(input.SessionCode))
                ) && 
                (
                    this.MedalType == input.MedalType ||
                    (this.MedalType != null &&
                    this.MedalType.Equals(input.MedalType))
                ) && 
                (
                    this.WorldAthleticsOrder == input.WorldAthleticsOrder ||
                    (this.WorldAthleticsOrder != null &&
                    this.WorldAthleticsOrder.Equals(input.WorldAthleticsOrder))
                ) && 
                (
                    this.NextPhases == input.NextPhases ||
                    (this.NextPhases != null &&
                    input.NextPhases != null &&
                    this.NextPhases.SequenceEqual(input.NextPhases))
                ) && 
                (
                    this.RecordHeaderConfig == input.RecordHeaderConfig ||
                    (this.RecordHeaderConfig != null &&
                    this.RecordHeaderConfig.Equals(input.RecordHeaderConfig))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add steps wrap silently even when the project builds
            // with overflow checking on, instead of throwing OverflowException.
            unchecked // Overflow is fine, just wrap
            {
                // The seed is 41, and each non-null member (for OtherId and NextPhases, each entry)
                // multiplies the running value by 59
                // before adding its own hash. With nothing set the result is 41. With only Id set
                // it is 41 * 59 + Id.GetHashCode(), which is 2419 plus that hash. Null members are
                // skipped, not hashed as zero, and the position of each step shapes the result, so
                // reordering or adding a member changes every hash. String hashes are not
                // guaranteed to be stable across processes or runtimes, so do not store these
                // values or send them elsewhere.
                int hashCode = 41;
                // Worked example with two members: if only Id and GenderId are set, the result is
                // (41 * 59 + idHash) * 59 + genderHash, which is 142721 + 59 * idHash +
                // genderHash, wrapped to 32 bits.
                if (this.Id != null)
                    hashCode = hashCode * 59 + this.Id.GetHashCode();
                // Each pair folds in as hashCode * 59 + keyHash * 31 + valueHash, with a null
                // value counting as 0; Dictionary keys cannot be null. Example: one pair with key
                // hash 2 and value hash 3, applied to the seed, gives 41 * 59 + 2 * 31 + 3 = 2419
                // + 65 = 2484. Pairs are folded in enumeration order, as in Equals. An empty
                // dictionary adds nothing, so it hashes like a null one even though Equals treats
                // the two as different.
                if (this.OtherId != null)
                    foreach (var pair in this.OtherId)
                        hashCode = hashCode * 59 + pair.Key.GetHashCode() * 31 + (pair.Value != null ? pair.Value.GetHashCode() : 0);
                if (this.Type != null)
                    hashCode = hashCode * 59 + this.Type.GetHashCode();
                if (this.RelatedId != null)
                    hashCode = hashCode * 59 + this.RelatedId.GetHashCode();
                if (this.GenderId != null)
                    hashCode = hashCode * 59 + this.GenderId.GetHashCode();
                if (this.EventType != null)
                    hashCode = hashCode * 59 + this.EventType.GetHashCode();
                if (this.DetailedEventType != null)
                    hashCode = hashCode * 59 + this.DetailedEventType.GetHashCode();
                if (this.CupType != null)
                    hashCode = hashCode * 59 + this.CupType.GetHashCode();
                // A bool? with a value hashes as the bool inside, and false hashes to 0 but still
                // multiplies by 59. So IsRoadEvent false alone gives 2419, while IsRoadEvent null
                // alone leaves 41.
                if (this.IsRoadEvent != null)
                    hashCode = hashCode * 59 + this.IsRoadEvent.GetHashCode();
                if (this.IsParalympicEvent != null)
                    hashCode = hashCode * 59 + this.IsParalympicEvent.GetHashCode();
                if (this.IsWithGuides != null)
                    hashCode = hashCode * 59 + this.IsWithGuides.GetHashCode();
                if (this.IsMultipleClasses != null)
                    hashCode = hashCode * 59 + this.IsMultipleClasses.GetHashCode();
                if (this.IsWithReactionTimes != null)
                    hashCode = hashCode * 59 + this.IsWithReactionTimes.GetHashCode();
                if (this.IsWithWind != null)
                    hashCode = hashCode * 59 + this.IsWithWind.GetHashCode();
                if (this.IsCombinedSubEvent != null)
                    hashCode = hashCode * 59 + this.IsCombinedSubEvent.GetHashCode();
                // An int's hash is the value itself, so CombinedSubEventNo 3 alone on the seed
                // gives 2419 + 3 = 2422.
                if (this.CombinedSubEventNo != null)
                    hashCode = hashCode * 59 + this.CombinedSubEventNo.GetHashCode();
                if (this.ScheduleStatus != null)
                    hashCode = hashCode * 59 + this.ScheduleStatus.GetHashCode();
                if (this.ScheduledStartTime != null)
                    hashCode = hashCode * 59 + this.ScheduledStartTime.GetHashCode();
                if (this.ActualStartTime != null)
                    hashCode = hashCode * 59 + this.ActualStartTime.GetHashCode();
                if (this.ScheduledFinishTime != null)
                    hashCode = hashCode * 59 + this.ScheduledFinishTime.GetHashCode();
                if (this.ActualFinishTime != null)
                    hashCode = hashCode * 59 + this.ActualFinishTime.GetHashCode();
                if (this.TimeZone != null)
                    hashCode = hashCode * 59 + this.TimeZone.GetHashCode();
                if (this.ScheduleDisplayType != null)
                    hashCode = hashCode * 59 + this.ScheduleDisplayType.GetHashCode();
                // Names delegates to TournamentNodeNames.GetHashCode, which runs the same seed-41,
                // multiply-by-59 scheme over its own members, so replacing any of its names
                // changes this node's hash.
                if (this.Names != null)
                    hashCode = hashCode * 59 + this.Names.GetHashCode();
                if (this.NameNoGender != null)
                    hashCode = hashCode * 59 + this.NameNoGender.GetHashCode();
                if (this.VenueCode != null)
                    hashCode = hashCode * 59 + this.VenueCode.GetHashCode();
                if (this.LocationCode != null)
                    hashCode = hashCode * 59 + this.LocationCode.GetHashCode();
                if (this.SessionCode != null)
                    hashCode = hashCode * 59 + this.SessionCode.GetHashCode();
                if (this.MedalType != null)
                    hashCode = hashCode * 59 + this.MedalType.GetHashCode();
                if (this.WorldAthleticsOrder != null)
                    hashCode = hashCode * 59 + this.WorldAthleticsOrder.GetHashCode();
                // Every element, even a null one, multiplies by 59. A list holding one null phase,
                // with nothing else set, therefore hashes to 41 * 59 = 2419, while an empty list
                // leaves 41. Reordering the phases changes the result, just as SequenceEqual in
                // Equals is order-sensitive.
                if (this.NextPhases != null)
                    foreach (var phase in this.NextPhases)
                        hashCode = hashCode * 59 + (phase != null ? phase.GetHashCode() : 0);
                if (this.RecordHeaderConfig != null)
                    hashCode = hashCode * 59 + this.RecordHeaderConfig.GetHashCode();
                // The value holds only while the members stay unchanged. Since every property has
                // a public setter, a node altered after being put in a HashSet or used as a
                // Dictionary key will no longer be found there.
                return hashCode;
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through an
        /// IValidatableObject reference, such as when Validator.TryValidateObject runs object-level
        /// validation. The yield break makes the method an iterator that returns an empty sequence.
        /// </summary>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Nothing is checked, so null members, any text in the time fields and any
            // CombinedSubEventNo, negative ones included, all pass.
            yield break;
        }
    }
}
