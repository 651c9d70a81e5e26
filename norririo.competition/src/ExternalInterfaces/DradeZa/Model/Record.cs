/*
 * Holds one record entry exchanged with the DradeZa interface as a plain data class for
 * System.Text.Json. The nine required string fields are plain auto-properties. Each of the fifteen
 * optional fields is kept in an Option wrapper that sits behind a nullable public property
 * carrying the JSON name. The wrappers carry JsonIgnore, so the serializer sees only the plain
 * properties. Callers either fill everything through the attributed constructor or set properties
 * one by one after the parameterless one; ToString renders every field as text and Validate adds
 * no checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Record
    /// </summary>
    public class Record : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Record" /> class.
        /// </summary>
        /// <param name="eventId">eventId (required).</param>
        /// <param name="typeId">typeId (required).</param>
        /// <param name="subTypeId">subTypeId (required).</param>
        /// <param name="result">result (required).</param>
        /// <param name="participantId">participantId (required).</param>
        /// <param name="organizationId">organizationId (required).</param>
        /// <param name="date">date (required).</param>
        /// <param name="location">location (required).</param>
        /// <param name="locationCountry">locationCountry (required).</param>
        /// <param name="order">order.</param>
        /// <param name="sportClass">sportClass.</param>
        /// <param name="recordCode">recordCode.</param>
        /// <param name="isBroken">isBroken.</param>
        /// <param name="isNotEstablished">isNotEstablished.</param>
        /// <param name="notEstablishedLabel">notEstablishedLabel.</param>
        /// <param name="isShared">isShared.</param>
        /// <param name="equalled">equalled.</param>
        /// <param name="isPending">isPending.</param>
        /// <param name="isFromCurrentCompetition">isFromCurrentCompetition.</param>
        /// <param name="currentCompetitionUnitId">currentCompetitionUnitId.</param>
        /// <param name="federationId">federationId.</param>
        /// <param name="names">names.</param>
        /// <param name="competition">competition.</param>
        /// <param name="raceMembers">raceMembers.</param>
        [JsonConstructorAttribute]
        public Record(string eventId, string typeId, string subTypeId, string result, string participantId, string organizationId, string date, string location, string locationCountry, Option<int?> order = default, Option<string> sportClass = default, Option<string> recordCode = default, Option<bool?> isBroken = default, Option<bool?> isNotEstablished = default, Option<string> notEstablishedLabel = default, Option<bool?> isShared = default, Option<bool?> equalled = default, Option<bool?> isPending = default, Option<bool?> isFromCurrentCompetition = default, Option<string> currentCompetitionUnitId = default, Option<string> federationId = default, Option<RecordNames> names = default, Option<string> competition = default, Option<List<RaceMember>> raceMembers = default)
        {
            // The nine required values are copied straight into their properties with no null,
            // empty or format check, so whatever the caller passes stays in the object as given;
            // Date in particular is kept as raw text and never parsed into a date type here.
            this.EventId = eventId;
            this.TypeId = typeId;
            this.SubTypeId = subTypeId;
            this.Result = result;
            this.ParticipantId = participantId;
            this.OrganizationId = organizationId;
            this.Date = date;
            this.Location = location;
            this.LocationCountry = locationCountry;
            // Optional values keep the exact Option wrapper the caller passed, including the
            // default one when an argument is omitted. This path bypasses the public setters,
            // which always build a new wrapper from the value, so setting a property later is not
            // the same as passing it here.
            this.OrderOption = order;
            this.SportClassOption = sportClass;
            this.RecordCodeOption = recordCode;
            this.IsBrokenOption = isBroken;
            this.IsNotEstablishedOption = isNotEstablished;
            this.NotEstablishedLabelOption = notEstablishedLabel;
            this.IsSharedOption = isShared;
            this.EqualledOption = equalled;
            this.IsPendingOption = isPending;
            this.IsFromCurrentCompetitionOption = isFromCurrentCompetition;
            this.CurrentCompetitionUnitIdOption = currentCompetitionUnitId;
            this.FederationIdOption = federationId;
            // Names and RaceMembers are stored as the wrappers the caller built, like every other
            // optional field, so nested objects arrive here already constructed.
            this.NamesOption = names;
            this.CompetitionOption = competition;
            this.RaceMembersOption = raceMembers;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Record" /> class.
        /// </summary>
        public Record()
        {
        }
        

        /// <summary>
        /// Gets or Sets EventId
        /// </summary>
        [JsonPropertyName("eventId")]
        public string EventId { get; set; }

        /// <summary>
        /// Gets or Sets TypeId
        /// </summary>
        [JsonPropertyName("typeId")]
        public string TypeId { get; set; }

        /// <summary>
        /// Gets or Sets SubTypeId
        /// </summary>
        [JsonPropertyName("subTypeId")]
        public string SubTypeId { get; set; }

        /// <summary>
        /// Gets or Sets Result
        /// </summary>
        [JsonPropertyName("result")]
        public string Result { get; set; }

        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>
        [JsonPropertyName("participantId")]
        public string ParticipantId { get; set; }

        /// <summary>
        /// Gets or Sets OrganizationId
        /// </summary>
        [JsonPropertyName("organizationId")]
        public string OrganizationId { get; set; }

        /// <summary>
        /// Gets or Sets Date
        /// </summary>
        [JsonPropertyName("date")]
        public string Date { get; set; }

        /// <summary>
        /// Gets or Sets Location
        /// </summary>
        [JsonPropertyName("location")]
        public string Location { get; set; }

        /// <summary>
        /// Gets or Sets LocationCountry
        /// </summary>
        [JsonPropertyName("locationCountry")]
        public string LocationCountry { get; set; }

        /// <summary>
        /// Gets or Sets Order
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> OrderOption { get; private set; }
        /// <summary>
        /// Order exposes OrderOption as a plain nullable int. Reading relies on an implicit
        /// conversion from Option&lt;int?&gt; to int?, and writing always wraps the value in a new
        /// Option, even when it is null. Because this property, not OrderOption, carries the JSON
        /// name "order", serialization goes through this pair and never touches the wrapper
        /// directly.
        /// </summary>
        [JsonPropertyName("order")]
        public int? Order { get { return this.OrderOption; } set { OrderOption = new Option<int?>(value); } }

        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> SportClassOption { get; private set; }
        /// <summary>
        /// Same wrapping as Order: assigning null here still replaces SportClassOption with a fresh
        /// wrapper around null, rather than keeping whatever the constructor stored.
        /// </summary>
        [JsonPropertyName("sportClass")]
        public string SportClass { get { return this.SportClassOption; } set { SportClassOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets RecordCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RecordCodeOption { get; private set; }
        /// <summary>
        /// RecordCode is free text; nothing in this class checks it against any list or pattern of
        /// codes.
        /// </summary>
        [JsonPropertyName("recordCode")]
        public string RecordCode { get { return this.RecordCodeOption; } set { RecordCodeOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets IsBroken
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsBrokenOption { get; private set; }
        /// <summary>
        /// IsBroken, IsShared, Equalled and IsPending are separate nullable flags, and the class
        /// enforces no combination between them, so for example a record can hold IsBroken true and
        /// IsPending true at once.
        /// </summary>
        [JsonPropertyName("isBroken")]
        public bool? IsBroken { get { return this.IsBrokenOption; } set { IsBrokenOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsNotEstablished
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsNotEstablishedOption { get; private set; }
        /// <summary>
        /// IsNotEstablished and NotEstablishedLabel are stored independently; nothing ties a label
        /// to the flag being true, so either can be set without the other.
        /// </summary>
        [JsonPropertyName("isNotEstablished")]
        public bool? IsNotEstablished { get { return this.IsNotEstablishedOption; } set { IsNotEstablishedOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets NotEstablishedLabel
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> NotEstablishedLabelOption { get; private set; }
        [JsonPropertyName("notEstablishedLabel")]
        public string NotEstablishedLabel { get { return this.NotEstablishedLabelOption; } set { NotEstablishedLabelOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets IsShared
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsSharedOption { get; private set; }
        [JsonPropertyName("isShared")]
        public bool? IsShared { get { return this.IsSharedOption; } set { IsSharedOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets Equalled
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> EqualledOption { get; private set; }
        [JsonPropertyName("equalled")]
        public bool? Equalled { get { return this.EqualledOption; } set { EqualledOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsPending
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsPendingOption { get; private set; }
        [JsonPropertyName("isPending")]
        public bool? IsPending { get { return this.IsPendingOption; } set { IsPendingOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets IsFromCurrentCompetition
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsFromCurrentCompetitionOption { get; private set; }
        /// <summary>
        /// IsFromCurrentCompetition and CurrentCompetitionUnitId are likewise set separately, with
        /// no check that one implies the other.
        /// </summary>
        [JsonPropertyName("isFromCurrentCompetition")]
        public bool? IsFromCurrentCompetition { get { return this.IsFromCurrentCompetitionOption; } set { IsFromCurrentCompetitionOption = new Option<bool?>(value); } }

        /// <summary>
        /// Gets or Sets CurrentCompetitionUnitId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CurrentCompetitionUnitIdOption { get; private set; }
        [JsonPropertyName("currentCompetitionUnitId")]
        public string CurrentCompetitionUnitId { get { return this.CurrentCompetitionUnitIdOption; } set { CurrentCompetitionUnitIdOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets FederationId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> FederationIdOption { get; private set; }
        [JsonPropertyName("federationId")]
        public string FederationId { get { return this.FederationIdOption; } set { FederationIdOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets Names
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RecordNames> NamesOption { get; private set; }
        /// <summary>
        /// Names holds a nested RecordNames object; ToString prints it through that object's own
        /// ToString, so its text form depends on RecordNames.
        /// </summary>
        [JsonPropertyName("names")]
        public RecordNames Names { get { return this.NamesOption; } set { NamesOption = new Option<RecordNames>(value); } }

        /// <summary>
        /// Gets or Sets Competition
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CompetitionOption { get; private set; }
        [JsonPropertyName("competition")]
        public string Competition { get { return this.CompetitionOption; } set { CompetitionOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets RaceMembers
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RaceMember>> RaceMembersOption { get; private set; }
        /// <summary>
        /// RaceMembers follows the same getter and setter pattern as the other optional fields,
        /// wrapping a new list reference in a fresh Option on every assignment.
        /// </summary>
        [JsonPropertyName("raceMembers")]
        public List<RaceMember> RaceMembers { get { return this.RaceMembersOption; } set { RaceMembersOption = new Option<List<RaceMember>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line dump with one "Name: value" line per property in declaration
            // order, using a literal "\n" instead of the platform newline so the output text is
            // identical on every operating system.
            var sb = new StringBuilder();
            sb.Append("class Record {\n");
            // StringBuilder.Append with a null string appends nothing, so an unset required field
            // shows only its label, for example "  EventId: " followed directly by the newline.
            sb.Append("  EventId: ").Append(EventId).Append("\n");
            sb.Append("  TypeId: ").Append(TypeId).Append("\n");
            sb.Append("  SubTypeId: ").Append(SubTypeId).Append("\n");
            sb.Append("  Result: ").Append(Result).Append("\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  OrganizationId: ").Append(OrganizationId).Append("\n");
            sb.Append("  Date: ").Append(Date).Append("\n");
            sb.Append("  Location: ").Append(Location).Append("\n");
            sb.Append("  LocationCountry: ").Append(LocationCountry).Append("\n");
            // Order and the bool? flags go through Append(object); a null nullable boxes to null
            // and prints as empty, while a set flag prints as True or False and Order prints its
            // number, e.g. "  Order: 3".
            sb.Append("  Order: ").Append(Order).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            sb.Append("  RecordCode: ").Append(RecordCode).Append("\n");
            sb.Append("  IsBroken: ").Append(IsBroken).Append("\n");
            sb.Append("  IsNotEstablished: ").Append(IsNotEstablished).Append("\n");
            sb.Append("  NotEstablishedLabel: ").Append(NotEstablishedLabel).Append("\n");
            sb.Append("  IsShared: ").Append(IsShared).Append("\n");
            sb.Append("  Equalled: ").Append(Equalled).Append("\n");
            sb.Append("  IsPending: ").Append(IsPending).Append("\n");
            sb.Append("  IsFromCurrentCompetition: ").Append(IsFromCurrentCompetition).Append("\n");
            sb.Append("  CurrentCompetitionUnitId: ").Append(CurrentCompetitionUnitId).Append("\n");
            sb.Append("  FederationId: ").Append(FederationId).Append("\n");
            // Names is appended as an object, so this line contains whatever RecordNames.ToString
            // returns, or nothing when Names is null.
            sb.Append("  Names: ").Append(Names).Append("\n");
            sb.Append("  Competition: ").Append(Competition).Append("\n");
            // A List has no custom ToString, so this line shows the list's type name rather than
            // its members; each RaceMember must be printed separately if its contents are needed.
            sb.Append("  RaceMembers: ").Append(RaceMembers).Append("\n");
            sb.Append("}\n");
            // The closing brace and final newline end the block, so several dumps joined together
            // stay on separate lines.
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Returns an empty sequence, so a DataAnnotations validation of a Record gets no
            // errors from this method; the fields marked required in the constructor documentation
            // are not checked for null or empty values here.
            yield break;
        }
    }

}
