/*
 * Models the root of a tournament-node document (a key string, a key type and four lists of
 * TournamentNode) and converts it to and from JSON with camelCase keys. Every field is held as an
 * Option, and the public properties read and write through those Options, so the model can tell a
 * key left out from a key given a value. TournamentNodeRootJsonConverter.Read collects each known
 * key into a local Option, parses documentKeyType through DocumentKeyTypeValueConverter and the
 * lists through JsonSerializer, then passes all six to the constructor. Write and WriteProperties
 * reverse that, emitting only the set fields.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    using System.Text.Json.Serialization;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Text;
  using System.ComponentModel.DataAnnotations;
  using norririo.competition.ExternalInterfaces.DradeZa.Client;
  
    /// <summary>
    /// Each plain property setter wraps its value in a new Option even when the value is null, so
    /// assigning a property marks it set. The Option properties have private setters, so outside
    /// code changes state only through the constructor or those setters.
    /// </summary>
    public class TournamentNodeRoot : IValidatableObject
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TournamentNodeRoot" /> class.
    /// </summary>
    /// <param name="documentKey">documentKey.</param>
    /// <param name="documentKeyType">documentKeyType.</param>
    /// <param name="schedule">schedule.</param>
    /// <param name="events">events.</param>
    /// <param name="sessions">sessions.</param>
    /// <param name="cups">cups.</param>
    [System.Text.Json.Serialization.JsonConstructorAttribute]
    public TournamentNodeRoot(Option<string> documentKey = default, Option<System.Nullable<DocumentKeyType>> documentKeyType = default, Option<List<TournamentNode>> schedule = default, Option<List<TournamentNode>> events = default, Option<List<TournamentNode>> sessions = default, Option<List<TournamentNode>> cups = default)
    {
      // The constructor stores the Options exactly as given, so an omitted argument keeps its
      // default Option.
      DocumentKeyOption = documentKey;
      DocumentKeyTypeOption = documentKeyType;
      ScheduleOption = schedule;
      EventsOption = events;
      SessionsOption = sessions;
      CupsOption = cups;
    }
    
    /// <summary>
    /// Used to track the state of DocumentKeyType
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<System.Nullable<DocumentKeyType>> DocumentKeyTypeOption { get; private set; }

    /// <summary>
    /// Gets or Sets DocumentKeyType
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("documentKeyType")]
    public System.Nullable<DocumentKeyType> DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<System.Nullable<DocumentKeyType>>(value); } }
    
    /// <summary>
    /// Used to track the state of DocumentKey
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string> DocumentKeyOption { get; private set; }
    
    /// <summary>
    /// Gets or Sets DocumentKey
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("documentKey")]
    public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }
    
    /// <summary>
    /// Used to track the state of Schedule
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<TournamentNode>> ScheduleOption { get; private set; }

    /// <summary>
    /// Gets or Sets Schedule
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("schedule")]
    public List<TournamentNode> Schedule { get { return this.ScheduleOption; } set { this.ScheduleOption = new Option<List<TournamentNode>>(value); } }
    
    /// <summary>
    /// Used to track the state of Events
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<TournamentNode>> EventsOption { get; private set; }

    /// <summary>
    /// Gets or Sets Events
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("events")]
    public List<TournamentNode> Events { get { return this.EventsOption; } set { this.EventsOption = new Option<List<TournamentNode>>(value); } }
    
    /// <summary>
    /// Used to track the state of Sessions
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<TournamentNode>> SessionsOption { get; private set; }

    /// <summary>
    /// Gets or Sets Sessions
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("sessions")]
    public List<TournamentNode> Sessions { get { return this.SessionsOption; } set { this.SessionsOption = new Option<List<TournamentNode>>(value); } }
    
    /// <summary>
    /// Used to track the state of Cups
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<TournamentNode>> CupsOption { get; private set; }

    /// <summary>
    /// Gets or Sets Cups
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("cups")]
    public List<TournamentNode> Cups { get { return this.CupsOption; } set { this.CupsOption = new Option<List<TournamentNode>>(value); } }
    
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      // Builds a multi-line dump. The lists go through Append(object), which uses List's own
      // ToString, so the text shows each list's type name rather than its items. A null
      // DocumentKeyType appends nothing after its label.
      StringBuilder sb = new StringBuilder();
      sb.Append("class TournamentNodeRoot {\n");
      sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
      sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
      sb.Append("  Schedule: ").Append(Schedule).Append("\n");
      sb.Append("  Events: ").Append(Events).Append("\n");
      sb.Append("  Sessions: ").Append(Sessions).Append("\n");
      sb.Append("  Cups: ").Append(Cups).Append("\n");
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
      // Yields no results, so this type never reports a failure through IValidatableObject
      // validation.
      yield break;
    }
  }

  /// <summary>
  /// A Json converter for type <see cref="TournamentNodeRoot" />
  /// </summary>
  public class TournamentNodeRootJsonConverter : JsonConverter<TournamentNodeRoot>
  {
    /// <summary>
    /// Deserializes json to <see cref="TournamentNodeRoot" />
    /// </summary>
    public override TournamentNodeRoot Read(ref System.Text.Json.Utf8JsonReader utf8JsonReader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
    {
      // Names are read only one level below the opening token. The loop ends at the closing token
      // of that same depth, leaving the reader where the serializer expects it.
      int currentDepth = utf8JsonReader.CurrentDepth;

      if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartArray)
        throw new System.Text.Json.JsonException();

      // Kept so the loop knows whether to stop on EndObject or EndArray.
      System.Text.Json.JsonTokenType startingTokenType = utf8JsonReader.TokenType;
      
      Option<string> documentKey = default;
      // Nullable so that a null result from the string converter can be stored and then rejected
      // by the check after the loop.
      Option<DocumentKeyType?> documentKeyType = default;
      Option<List<TournamentNode>> schedule = default;
      Option<List<TournamentNode>> events = default;
      Option<List<TournamentNode>> sessions = default;
      Option<List<TournamentNode>> cups = default;

      while (utf8JsonReader.Read())
      {
        if (startingTokenType == System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        if (startingTokenType == System.Text.Json.JsonTokenType.StartArray && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        if (utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
        {
          string propertyName = utf8JsonReader.GetString();

          utf8JsonReader.Read();

          switch (propertyName)
          {
            
            // documentKey is the only field with no null check after the loop.
            // {"documentKey":null} gives a set Option holding null, and Write later emits it back
            // as JSON null.
            case "documentKey":
              documentKey = new Option<string>(utf8JsonReader.GetString());
              break;
            // A JSON null here leaves documentKeyType unset, so null is treated like an absent
            // key. A non-null string goes through
            // DocumentKeyTypeValueConverter.FromStringOrDefault. If that returns null, the Option
            // becomes set with a null value and the check after the loop throws
            // ArgumentNullException.
            case "documentKeyType":string documentKeyTypestringValue;
              string paramdocumentKeyTypestringValue = utf8JsonReader.GetString();
              documentKeyTypestringValue = paramdocumentKeyTypestringValue;
              if (documentKeyTypestringValue != null)
                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypestringValue));
              break;
            // A JSON null leaves the list unset. Otherwise JsonSerializer.Deserialize reads the
            // whole array with the same options and leaves the reader on its closing bracket. That
            // bracket is one level deeper than the root, so the outer loop's next Read moves past
            // it without ending early.
            case "schedule":
              if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.Null)
                schedule = new Option<List<TournamentNode>>(System.Text.Json.JsonSerializer.Deserialize<List<TournamentNode>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "events":
              if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.Null)
                events = new Option<List<TournamentNode>>(System.Text.Json.JsonSerializer.Deserialize<List<TournamentNode>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "sessions":
              if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.Null)
                sessions = new Option<List<TournamentNode>>(System.Text.Json.JsonSerializer.Deserialize<List<TournamentNode>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "cups":
              if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.Null)
                cups = new Option<List<TournamentNode>>(System.Text.Json.JsonSerializer.Deserialize<List<TournamentNode>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            // Unknown keys are ignored. A nested value under one is walked token by token, and its
            // inner names fail the depth test.
            default:
              break;
          }
        }
      }
      
      // Only keys that arrived but produced null fail here, and documentKey is not checked. Null
      // list tokens are skipped above, so a list check fires only if Deserialize itself returns
      // null.
      if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new System.ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class TournamentNodeRoot.");
            
      if (schedule.IsSet && schedule.Value == null)
                throw new System.ArgumentNullException(nameof(schedule), "Property is not nullable for class TournamentNodeRoot.");
            
      if (events.IsSet && events.Value == null)
                throw new System.ArgumentNullException(nameof(events), "Property is not nullable for class TournamentNodeRoot.");
            
      if (sessions.IsSet && sessions.Value == null)
                throw new System.ArgumentNullException(nameof(sessions), "Property is not nullable for class TournamentNodeRoot.");
            
      if (cups.IsSet && cups.Value == null)
                throw new System.ArgumentNullException(nameof(cups), "Property is not nullable for class TournamentNodeRoot.");
            
      // Every Option is passed on as collected, and the constructor stores them unchanged, so
      // unset fields stay unset in the new instance.
      return new TournamentNodeRoot(documentKey, documentKeyType, schedule, events, sessions, cups);
    }

    /// <summary>
    /// Serializes a <see cref="TournamentNodeRoot"/>
    /// </summary>
    /// <param name="writer">The <see cref="Utf8JsonWriter"/> to write to</param>
    /// <param name="tournamentNodeRoot">The <see cref="TournamentNodeRoot"/> to serialize</param>
    /// <param name="jsonSerializerOptions">The <see cref="JsonSerializerOptions"/> to use</param>
    public override void Write(System.Text.Json.Utf8JsonWriter writer, TournamentNodeRoot tournamentNodeRoot, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
    {
      // The object is opened before WriteProperties checks for nulls, so a throw there leaves an
      // unclosed object in the writer.
      writer.WriteStartObject();

      WriteProperties(writer, tournamentNodeRoot, jsonSerializerOptions);
      writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of a <see cref="TournamentNodeRoot"/>
    /// </summary>
    /// <param name="writer">The <see cref="Utf8JsonWriter"/> to write to</param>
    /// <param name="tournamentNodeRoot">The <see cref="TournamentNodeRoot"/> to serialize</param>
    /// <param name="jsonSerializerOptions">The <see cref="JsonSerializerOptions"/> to use</param>
    public void WriteProperties(System.Text.Json.Utf8JsonWriter writer, TournamentNodeRoot tournamentNodeRoot, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
    {
      
      // A list that is set but null is rejected before anything is written. documentKey has no
      // such check because a null key is written as JSON null below.
      if (tournamentNodeRoot.ScheduleOption.IsSet && tournamentNodeRoot.Schedule == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRoot.Schedule), "Property is required for class TournamentNodeRoot.");
      
      if (tournamentNodeRoot.EventsOption.IsSet && tournamentNodeRoot.Events == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRoot.Events), "Property is required for class TournamentNodeRoot.");
      
      if (tournamentNodeRoot.SessionsOption.IsSet && tournamentNodeRoot.Sessions == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRoot.Sessions), "Property is required for class TournamentNodeRoot.");
      
      if (tournamentNodeRoot.CupsOption.IsSet && tournamentNodeRoot.Cups == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRoot.Cups), "Property is required for class TournamentNodeRoot.");


      // A set documentKey is written as a string, or as JSON null when its value is null. Example:
      // after root.DocumentKey = null the output holds "documentKey":null.
      if (tournamentNodeRoot.DocumentKeyOption.IsSet)
        if (tournamentNodeRoot.DocumentKeyOption.Value != null)
          writer.WriteString("documentKey", tournamentNodeRoot.DocumentKey);
        else
          writer.WriteNull("documentKey");

      // DocumentKeyType is a nullable enum, so if it was set to null, .Value throws
      // InvalidOperationException here. Otherwise the enum is mapped to its JSON string by
      // DocumentKeyTypeValueConverter.ToJsonValue.
      if (tournamentNodeRoot.DocumentKeyTypeOption.IsSet)
      {
        var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(tournamentNodeRoot.DocumentKeyType.Value);
        writer.WriteString("documentKeyType", documentKeyTypeRawValue);
      }

      // Each list is written through JsonSerializer with the caller's options, so its elements are
      // converted by whatever those options supply for TournamentNode.
      if (tournamentNodeRoot.ScheduleOption.IsSet)
      {
        writer.WritePropertyName("schedule");
        System.Text.Json.JsonSerializer.Serialize(writer, tournamentNodeRoot.Schedule, jsonSerializerOptions);
      }
      if (tournamentNodeRoot.EventsOption.IsSet)
      {
        writer.WritePropertyName("events");
        System.Text.Json.JsonSerializer.Serialize(writer, tournamentNodeRoot.Events, jsonSerializerOptions);
      }
      if (tournamentNodeRoot.SessionsOption.IsSet)
      {
        writer.WritePropertyName("sessions");
        System.Text.Json.JsonSerializer.Serialize(writer, tournamentNodeRoot.Sessions, jsonSerializerOptions);
      }
      if (tournamentNodeRoot.CupsOption.IsSet)
      {
        writer.WritePropertyName("cups");
        System.Text.Json.JsonSerializer.Serialize(writer, tournamentNodeRoot.Cups, jsonSerializerOptions);
      }
    }
  }
}
