using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;



using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// The body of a V3 Entries request is defined by this schema.
    /// </summary>
    public class EventRegistration : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventRegistration" /> class.
        /// </summary>
        /// <param name="eventId">eventId.</param>
        /// <param name="sportClass">Classification eligibility for a specific event.&lt;br&gt;Examples: F46, F44, VI.&lt;br&gt;If no value is provided the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided the field will be emptied on the back end..</param>
        /// <param name="personalBest">The athletes personal best, expressed as time (for athletics running events) or distance (for field events).&lt;br&gt;If a valid string value is provided, the athlete&#39;s personal best registration in the specific event will be updated.&lt;br&gt;If the provided eventId does not match any of the athlete&#39;s current event registrations, a new registration will be created in combination with other provided registration values.&lt;br&gt;If no value is provided, the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided, the personal best registration in the specific event is deleted..</param>
        /// <param name="seasonBest">The athletes season best, expressed as time (for athletics running events) or distance (for field events).&lt;br&gt;If a valid string value is provided, the athlete&#39;s season best registration in the specific event will be updated.&lt;br&gt;If the provided eventId does not match any of the athlete&#39;s current event registrations, a new registration will be created in combination with other provided registration values.&lt;br&gt;If no value is provided, the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided, the season best registration in the specific event is deleted..</param>
        /// <param name="qualResult">Bib number name for a rider or athlete in an event.&lt;br&gt;If no value is provided the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided the field will be emptied on the back end..</param>
        /// <param name="isReserve">Indication of whether athlete has reserve status for the event..</param>
        /// <param name="isWithdrawn">Indication if athlete is withdrawn from a specific event..</param>
        /// <param name="isCombinedSubEventOnly">Set this value to false when competing overall in the event and on true when only competing in subevents (decathlon and heptathlon)..</param>
        /// <param name="worldRank">worldRank.</param>
        /// <param name="guideParticipantIds">guideParticipantIds.</param>
        /// <param name="guideEligibleForMedal">guideEligibleForMedal.</param>
        [JsonConstructor]
        public EventRegistration(string eventId, Option<string> sportClass = default, Option<string> personalBest = default, Option<string> seasonBest = default, Option<string> qualResult = default, Option<bool?> isReserve = default, Option<bool?> isWithdrawn = default, Option<bool?> isCombinedSubEventOnly = default, Option<string> worldRank = default, Option<List<string>> guideParticipantIds = default, Option<bool?> guideEligibleForMedal = default)
        {
            // The constructor stores the Option wrappers as given, so a parameter left at its
            // default stays "not set" and is left out when written. The property setters instead
            // wrap any value, including null, and so mark the field as set.
            EventId = eventId;
            SportClassOption = sportClass;
            PersonalBestOption = personalBest;
            SeasonBestOption = seasonBest;
            QualResultOption = qualResult;
            IsReserveOption = isReserve;
            IsWithdrawnOption = isWithdrawn;
            IsCombinedSubEventOnlyOption = isCombinedSubEventOnly;
            WorldRankOption = worldRank;
            GuideParticipantIdsOption = guideParticipantIds;
            GuideEligibleForMedalOption = guideEligibleForMedal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventRegistration" /> class.
        /// </summary>
        public EventRegistration()
        {
        }

        /// <summary>
        /// Gets or Sets EventId
        /// </summary>
        [JsonPropertyName("eventId")]
        public string EventId { get; set; }

        /// <summary>
        /// Used to track whether the <see cref="SportClass" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<string> SportClassOption { get; private set; }

        /// <summary>
        /// Classification eligibility for a specific event.&lt;br&gt;Examples: F46, F44, VI.&lt;br&gt;If no value is provided the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided the field will be emptied on the back end.
        /// </summary>
        /// <value>Classification eligibility for a specific event.&lt;br&gt;Examples: F46, F44, VI.&lt;br&gt;If no value is provided the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided the field will be emptied on the back end.</value>
        [JsonPropertyName("sportClass")]
        public string SportClass { get { return this.SportClassOption; } set { this.SportClassOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="PersonalBest" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<string> PersonalBestOption { get; private set; }

        /// <summary>
        /// The athletes personal best, expressed as time (for athletics running events) or distance (for field events).&lt;br&gt;If a valid string value is provided, the athlete&#39;s personal best registration in the specific event will be updated.&lt;br&gt;If the provided eventId does not match any of the athlete&#39;s current event registrations, a new registration will be created in combination with other provided registration values.&lt;br&gt;If no value is provided, the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided, the personal best registration in the specific event is deleted.
        /// </summary>
        /// <value>The athletes personal best, expressed as time (for athletics running events) or distance (for field events).&lt;br&gt;If a valid string value is provided, the athlete&#39;s personal best registration in the specific event will be updated.&lt;br&gt;If the provided eventId does not match any of the athlete&#39;s current event registrations, a new registration will be created in combination with other provided registration values.&lt;br&gt;If no value is provided, the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided, the personal best registration in the specific event is deleted.</value>
        [JsonPropertyName("personalBest")]
        public string PersonalBest { get { return this.PersonalBestOption; } set { this.PersonalBestOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="SeasonBest" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<string> SeasonBestOption { get; private set; }

        /// <summary>
        /// The athletes season best, expressed as time (for athletics running events) or distance (for field events).&lt;br&gt;If a valid string value is provided, the athlete&#39;s season best registration in the specific event will be updated.&lt;br&gt;If the provided eventId does not match any of the athlete&#39;s current event registrations, a new registration will be created in combination with other provided registration values.&lt;br&gt;If no value is provided, the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided, the season best registration in the specific event is deleted.
        /// </summary>
        /// <value>The athletes season best, expressed as time (for athletics running events) or distance (for field events).&lt;br&gt;If a valid string value is provided, the athlete&#39;s season best registration in the specific event will be updated.&lt;br&gt;If the provided eventId does not match any of the athlete&#39;s current event registrations, a new registration will be created in combination with other provided registration values.&lt;br&gt;If no value is provided, the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided, the season best registration in the specific event is deleted.</value>
        [JsonPropertyName("seasonBest")]
        public string SeasonBest { get { return this.SeasonBestOption; } set { this.SeasonBestOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="QualResult" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<string> QualResultOption { get; private set; }

        /// <summary>
        /// Bib number name for a rider or athlete in an event.&lt;br&gt;If no value is provided the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided the field will be emptied on the back end.
        /// </summary>
        /// <value>Bib number name for a rider or athlete in an event.&lt;br&gt;If no value is provided the field remains untouched on the back end..&lt;br&gt;If an empty string, &#39;&#39;, is provided the field will be emptied on the back end.</value>
        [JsonPropertyName("qualResult")]
        public string QualResult { get { return this.QualResultOption; } set { this.QualResultOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="IsReserve" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<bool?> IsReserveOption { get; private set; }

        /// <summary>
        /// Indication of whether athlete has reserve status for the event.
        /// </summary>
        /// <value>Indication of whether athlete has reserve status for the event.</value>
        [JsonPropertyName("isReserve")]
        public bool? IsReserve { get { return this.IsReserveOption; } set { this.IsReserveOption = new Option<bool?>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="IsWithdrawn" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<bool?> IsWithdrawnOption { get; private set; }

        /// <summary>
        /// Indication if athlete is withdrawn from a specific event.
        /// </summary>
        /// <value>Indication if athlete is withdrawn from a specific event.</value>
        [JsonPropertyName("isWithdrawn")]
        public bool? IsWithdrawn { get { return this.IsWithdrawnOption; } set { this.IsWithdrawnOption = new Option<bool?>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="IsCombinedSubEventOnly" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<bool?> IsCombinedSubEventOnlyOption { get; private set; }

        /// <summary>
        /// Set this value to false when competing overall in the event and on true when only competing in subevents (decathlon and heptathlon).
        /// </summary>
        /// <value>Set this value to false when competing overall in the event and on true when only competing in subevents (decathlon and heptathlon).</value>
        [JsonPropertyName("isCombinedSubEventOnly")]
        public bool? IsCombinedSubEventOnly { get { return this.IsCombinedSubEventOnlyOption; } set { this.IsCombinedSubEventOnlyOption = new Option<bool?>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="WorldRank" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<string> WorldRankOption { get; private set; }

        /// <summary>
        /// Gets or Sets WorldRank
        /// </summary>
        [JsonPropertyName("worldRank")]
        public string WorldRank { get { return this.WorldRankOption; } set { this.WorldRankOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="GuideParticipantIds" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<List<string>> GuideParticipantIdsOption { get; private set; }

        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>
        [JsonPropertyName("guideParticipantIds")]
        public List<string> GuideParticipantIds { get { return this.GuideParticipantIdsOption; } set { this.GuideParticipantIdsOption = new Option<List<string>>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="GuideEligibleForMedal" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<bool?> GuideEligibleForMedalOption { get; private set; }

        /// <summary>
        /// Gets or Sets GuideEligibleForMedal
        /// </summary>
        [JsonPropertyName("guideEligibleForMedal")]
        public bool? GuideEligibleForMedal { get { return this.GuideEligibleForMedalOption; } set { this.GuideEligibleForMedalOption = new Option<bool?>(value); } }

        


        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null members append nothing after their label. GuideParticipantIds is appended
            // through the list's ToString, which prints the type name rather than the ids.
            var sb = new StringBuilder();
            sb.Append("class EventRegistration {\n");
            sb.Append("  EventId: ").Append(EventId).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            sb.Append("  PersonalBest: ").Append(PersonalBest).Append("\n");
            sb.Append("  SeasonBest: ").Append(SeasonBest).Append("\n");
            sb.Append("  QualResult: ").Append(QualResult).Append("\n");
            sb.Append("  IsReserve: ").Append(IsReserve).Append("\n");
            sb.Append("  IsWithdrawn: ").Append(IsWithdrawn).Append("\n");
            sb.Append("  IsCombinedSubEventOnly: ").Append(IsCombinedSubEventOnly).Append("\n");
            sb.Append("  WorldRank: ").Append(WorldRank).Append("\n");
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  GuideEligibleForMedal: ").Append(GuideEligibleForMedal).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // This type has no validation rules; validation always succeeds.
            yield break;
        }
    }


    /// <summary>
    /// A Json converter for type <see cref="EventRegistration" />
    /// </summary>
    public class EventRegistrationJsonConverter : JsonConverter<EventRegistration>
    {
        /// <summary>
        /// Deserializes json to <see cref="EventRegistration" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override EventRegistration Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth is recorded so that tokens inside nested values are not taken as
            // properties of this object, and so the closing token at the same depth can end the
            // loop.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Both an object and an array are accepted as the starting token. Anything else, such
            // as a bare string or a null, is rejected.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> eventId = default;
            Option<string> sportClass = default;
            Option<string> personalBest = default;
            Option<string> seasonBest = default;
            Option<string> qualResult = default;
            Option<bool?> isReserve = default;
            Option<bool?> isWithdrawn = default;
            Option<bool?> isCombinedSubEventOnly = default;
            Option<string> worldRank = default;
            Option<List<string>> guideParticipantIds = default;
            Option<bool?> guideEligibleForMedal = default;

            while (utf8JsonReader.Read())
            {
                // The loop stops only at the end token that matches the start token at the
                // starting depth. End tokens of nested objects or arrays sit deeper and are passed
                // over.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only property names one level below the start are handled. For example, if the
                // start is at depth 0, a name at depth 1 is read and a name inside a nested value
                // at depth 2 is skipped.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString()!;
                    // This moves the reader from the property name onto its value token before the
                    // value is read.
                    utf8JsonReader.Read();
                    switch (propertyName)
                    {
                        case "eventId":
                            // A JSON null here gives a set Option holding null rather than an
                            // unset one. The required check further down then rejects it.
                            eventId = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "sportClass":
                            sportClass = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "personalBest":
                            personalBest = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "seasonBest":
                            seasonBest = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "qualResult":
                            qualResult = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "isReserve":
                            // A JSON null for a boolean leaves the field unset instead of set to
                            // null. Writing the object back therefore omits the field rather than
                            // sending null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            isReserve = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isWithdrawn":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            isWithdrawn = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isCombinedSubEventOnly":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            isCombinedSubEventOnly = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "worldRank":
                            worldRank = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "guideParticipantIds":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Deserialize reads the whole array and leaves the reader on its
                            // closing token. The outer loop then continues from the next property.
                            guideParticipantIds = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "guideEligibleForMedal":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            guideEligibleForMedal = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        // Unknown properties are ignored. Any nested content they hold is walked
                        // by the outer loop and skipped by the depth check.
                        default:
                            break;
                    }
                }
            }

            // eventId must be present. A payload without it throws instead of producing a
            // registration with no event.
            if (!eventId.IsSet)
                throw new ArgumentException("Property is required for class EventRegistration.", "eventId");

            if (eventId.IsSet && eventId.Value == null)
                throw new ArgumentNullException("eventId", "Property is not nullable for class EventRegistration.");

            // personalBest and seasonBest may be absent but never explicitly null. An empty string
            // deletes the registration on the back end, and null has no meaning there. sportClass
            // and qualResult do accept null.
            if (personalBest.IsSet && personalBest.Value == null)
                throw new ArgumentNullException("personalBest", "Property is not nullable for class EventRegistration.");

            if (seasonBest.IsSet && seasonBest.Value == null)
                throw new ArgumentNullException("seasonBest", "Property is not nullable for class EventRegistration.");

            // The Options are passed through unchanged so that which fields were present in the
            // JSON is kept for a later write.
            return new EventRegistration(eventId.Value!, sportClass, personalBest, seasonBest, qualResult, isReserve, isWithdrawn, isCombinedSubEventOnly, worldRank, guideParticipantIds, guideEligibleForMedal);
        }

        /// <summary>
        /// Serializes a <see cref="EventRegistration" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="eventRegistration"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, EventRegistration eventRegistration, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            // The properties are written by a separate public method so that they can be emitted
            // into an object that another writer has already opened.
            WriteProperties(writer, eventRegistration, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes a <see cref="EventRegistration" />'s properties
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="eventRegistration"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, EventRegistration eventRegistration, JsonSerializerOptions jsonSerializerOptions)
        {
            // All required and non-null checks run before any property is written. A failure
            // therefore adds no partial properties after the opening brace.
            if (eventRegistration.EventId == null)
                throw new ArgumentNullException(nameof(eventRegistration.EventId), "Property is required for class EventRegistration.");

            if (eventRegistration.PersonalBestOption.IsSet && eventRegistration.PersonalBest == null)
                throw new ArgumentNullException(nameof(eventRegistration.PersonalBest), "Property is required for class EventRegistration.");

            if (eventRegistration.SeasonBestOption.IsSet && eventRegistration.SeasonBest == null)
                throw new ArgumentNullException(nameof(eventRegistration.SeasonBest), "Property is required for class EventRegistration.");

            writer.WriteString("eventId", eventRegistration.EventId);

            // Each optional field has three states. Not set means omitted, so the back end leaves
            // it untouched. Set to null writes a JSON null. Set to a value writes the value, and
            // an empty string empties the field on the back end.
            if (eventRegistration.SportClassOption.IsSet)
                if (eventRegistration.SportClassOption.Value != null)
                    writer.WriteString("sportClass", eventRegistration.SportClass);
                else
                    writer.WriteNull("sportClass");
            // No null branch is needed here, because the checks above have already thrown for a
            // set but null personalBest or seasonBest.
            if (eventRegistration.PersonalBestOption.IsSet)
                writer.WriteString("personalBest", eventRegistration.PersonalBest);

            if (eventRegistration.SeasonBestOption.IsSet)
                writer.WriteString("seasonBest", eventRegistration.SeasonBest);

            if (eventRegistration.QualResultOption.IsSet)
                if (eventRegistration.QualResultOption.Value != null)
                    writer.WriteString("qualResult", eventRegistration.QualResult);
                else
                    writer.WriteNull("qualResult");
            // The first .Value unwraps the Option and the second unwraps the nullable bool. This
            // is reached only after the null test.
            if (eventRegistration.IsReserveOption.IsSet)
                if (eventRegistration.IsReserveOption.Value != null)
                    writer.WriteBoolean("isReserve", eventRegistration.IsReserveOption.Value.Value);
                else
                    writer.WriteNull("isReserve");

            if (eventRegistration.IsWithdrawnOption.IsSet)
                if (eventRegistration.IsWithdrawnOption.Value != null)
                    writer.WriteBoolean("isWithdrawn", eventRegistration.IsWithdrawnOption.Value.Value);
                else
                    writer.WriteNull("isWithdrawn");

            if (eventRegistration.IsCombinedSubEventOnlyOption.IsSet)
                if (eventRegistration.IsCombinedSubEventOnlyOption.Value != null)
                    writer.WriteBoolean("isCombinedSubEventOnly", eventRegistration.IsCombinedSubEventOnlyOption.Value.Value);
                else
                    writer.WriteNull("isCombinedSubEventOnly");

            if (eventRegistration.WorldRankOption.IsSet)
                if (eventRegistration.WorldRankOption.Value != null)
                    writer.WriteString("worldRank", eventRegistration.WorldRank);
                else
                    writer.WriteNull("worldRank");

            // The braces are needed because the inner if/else spans two statements. The list is
            // written element by element using the caller's options.
            if (eventRegistration.GuideParticipantIdsOption.IsSet)
            {
                if (eventRegistration.GuideParticipantIdsOption.Value != null)
                {
                    writer.WritePropertyName("guideParticipantIds");
                    JsonSerializer.Serialize(writer, eventRegistration.GuideParticipantIds, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("guideParticipantIds");
            }

            if (eventRegistration.GuideEligibleForMedalOption.IsSet)
                if (eventRegistration.GuideEligibleForMedalOption.Value != null)
                    writer.WriteBoolean("guideEligibleForMedal", eventRegistration.GuideEligibleForMedalOption.Value.Value);
                else
                    writer.WriteNull("guideEligibleForMedal");
        }
    }
}
