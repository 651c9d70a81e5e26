/*
 * Converts TournamentNodeRelatedId to and from a flat JSON object of up to nine string properties
 * with PascalCase keys. Read walks the tokens of one object, captures each known key's string into
 * an Option local, rejects any key that arrived with a JSON null, and hands all nine Options to
 * the TournamentNodeRelatedId constructor. Write opens an object and delegates to WriteProperties.
 * WriteProperties first checks every set property for null and only then writes the set ones in a
 * fixed order, using the same nine key names that Read accepts.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    using System.Text.Json.Serialization;
  using System.Text;
  using System.ComponentModel.DataAnnotations;
  using norririo.competition.ExternalInterfaces.DradeZa.Client;
  
public class TournamentNodeRelatedIdJsonConverter : JsonConverter<TournamentNodeRelatedId>
  {
    /// <summary>
    /// Expects the reader on the value's opening token and returns with it on the matching closing
    /// token, which is what System.Text.Json requires of a converter so that the caller's next Read
    /// continues after this value.
    /// </summary>
    public override TournamentNodeRelatedId Read(ref System.Text.Json.Utf8JsonReader utf8JsonReader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
    {
      // Depth of the opening token. The property test below accepts names only one level deeper,
      // so keys inside nested objects are passed over. Example: in {"Unit":"a","x":{"Unit":"b"}}
      // the inner Unit sits two levels below the start, and "a" is kept.
      int currentDepth = utf8JsonReader.CurrentDepth;

      // An array opening is accepted too. Array elements sit one level down, so the names of any
      // object inside the array sit two levels down, and the result has every Option left at its
      // default.
      if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartArray)
        throw new System.Text.Json.JsonException();

      System.Text.Json.JsonTokenType startingTokenType = utf8JsonReader.TokenType;
      
      Option<string> competition = default;
      Option<string> discipline = default;
      Option<string> gender = default;
      Option<string> varEvent = default;
      Option<string> phase = default;
      Option<string> unit = default;
      Option<string> session = default;
      Option<string> season = default;
      Option<string> cup = default;

      while (utf8JsonReader.Read())
      {
        // Stops only at the closing token at the starting depth; closing tokens of nested values
        // come deeper and are read through.
        if (startingTokenType == System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        if (startingTokenType == System.Text.Json.JsonTokenType.StartArray && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        if (utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
        {
          string propertyName = utf8JsonReader.GetString();

          // Moves onto the value token. For the nine known keys GetString then needs a string or
          // null token, and System.Text.Json throws InvalidOperationException for a number, bool,
          // object or array.
          utf8JsonReader.Read();

          // Key matching is exact and case-sensitive, so "competition" in lowercase falls to
          // default. If an unknown key holds an object or array, the outer loop steps through it
          // token by token. A repeated key overwrites the earlier value.
          switch (propertyName)
          {
            
            // Each case wraps whatever GetString returns, null included, so the checks after the
            // loop can find a key that was present but null.
            case "Competition":
              competition = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Discipline":
              discipline = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Gender":
              gender = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Event":
              varEvent = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Phase":
              phase = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Unit":
              unit = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Session":
              session = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Season":
              season = new Option<string>(utf8JsonReader.GetString());
              break;
            case "Cup":
              cup = new Option<string>(utf8JsonReader.GetString());
              break;
            default:
              break;
          }
        }
      }
      
      // A key given as JSON null yields a set Option holding null, and these checks turn it into
      // ArgumentNullException. Example: {"Gender":null} reaches the gender check with IsSet true
      // and Value null, and throws.
      if (competition.IsSet && competition.Value == null)
                throw new System.ArgumentNullException(nameof(competition), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (discipline.IsSet && discipline.Value == null)
                throw new System.ArgumentNullException(nameof(discipline), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (gender.IsSet && gender.Value == null)
                throw new System.ArgumentNullException(nameof(gender), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (varEvent.IsSet && varEvent.Value == null)
                throw new System.ArgumentNullException(nameof(varEvent), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (phase.IsSet && phase.Value == null)
                throw new System.ArgumentNullException(nameof(phase), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (unit.IsSet && unit.Value == null)
                throw new System.ArgumentNullException(nameof(unit), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (session.IsSet && session.Value == null)
                throw new System.ArgumentNullException(nameof(session), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (season.IsSet && season.Value == null)
                throw new System.ArgumentNullException(nameof(season), "Property is not nullable for class TournamentNodeRelatedId.");
            
      if (cup.IsSet && cup.Value == null)
                throw new System.ArgumentNullException(nameof(cup), "Property is not nullable for class TournamentNodeRelatedId.");
            
      // All nine locals are passed on as collected, so keys that never appeared reach the
      // constructor as their default Option values rather than as empty strings.
      return new TournamentNodeRelatedId(competition, discipline, gender, varEvent, phase, unit, session, season, cup);
    }

    /// <summary>
    /// Serializes a <see cref="TournamentNodeRelatedId"/>
    /// </summary>
    /// <param name="writer">The <see cref="Utf8JsonWriter"/> to write to</param>
    /// <param name="tournamentNodeRelatedId">The <see cref="TournamentNodeRelatedId"/> to serialize</param>
    /// <param name="jsonSerializerOptions">The <see cref="JsonSerializerOptions"/> to use</param>
    public override void Write(System.Text.Json.Utf8JsonWriter writer, TournamentNodeRelatedId tournamentNodeRelatedId, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
    {
      // The object is opened before WriteProperties runs its null checks, so a throw there leaves
      // the writer holding an unclosed object.
      writer.WriteStartObject();

      WriteProperties(writer, tournamentNodeRelatedId, jsonSerializerOptions);
      writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of a <see cref="TournamentNodeRelatedId"/>
    /// </summary>
    /// <param name="writer">The <see cref="Utf8JsonWriter"/> to write to</param>
    /// <param name="tournamentNodeRelatedId">The <see cref="TournamentNodeRelatedId"/> to serialize</param>
    /// <param name="jsonSerializerOptions">The <see cref="JsonSerializerOptions"/> to use</param>
    public void WriteProperties(System.Text.Json.Utf8JsonWriter writer, TournamentNodeRelatedId tournamentNodeRelatedId, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
    {
      // All nine checks run before any property is written, so a set-but-null value fails without
      // emitting part of the property list.
      if (tournamentNodeRelatedId.CompetitionOption.IsSet && tournamentNodeRelatedId.Competition == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Competition), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.DisciplineOption.IsSet && tournamentNodeRelatedId.Discipline == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Discipline), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.GenderOption.IsSet && tournamentNodeRelatedId.Gender == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Gender), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.EventOption.IsSet && tournamentNodeRelatedId.Event == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Event), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.PhaseOption.IsSet && tournamentNodeRelatedId.Phase == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Phase), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.UnitOption.IsSet && tournamentNodeRelatedId.Unit == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Unit), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.SessionOption.IsSet && tournamentNodeRelatedId.Session == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Session), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.SeasonOption.IsSet && tournamentNodeRelatedId.Season == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Season), "Property is required for class TournamentNodeRelatedId.");
      
      if (tournamentNodeRelatedId.CupOption.IsSet && tournamentNodeRelatedId.Cup == null)
                throw new System.ArgumentNullException(nameof(tournamentNodeRelatedId.Cup), "Property is required for class TournamentNodeRelatedId.");
      
      // Only set properties are written, each as a JSON string, in this fixed order whatever order
      // Read saw them in. Unset properties are left out rather than written as null.
      if (tournamentNodeRelatedId.CompetitionOption.IsSet)
        writer.WriteString("Competition", tournamentNodeRelatedId.Competition);

      if (tournamentNodeRelatedId.DisciplineOption.IsSet)
        writer.WriteString("Discipline", tournamentNodeRelatedId.Discipline);

      if (tournamentNodeRelatedId.GenderOption.IsSet)
        writer.WriteString("Gender", tournamentNodeRelatedId.Gender);

      if (tournamentNodeRelatedId.EventOption.IsSet)
        writer.WriteString("Event", tournamentNodeRelatedId.Event);

      if (tournamentNodeRelatedId.PhaseOption.IsSet)
        writer.WriteString("Phase", tournamentNodeRelatedId.Phase);

      if (tournamentNodeRelatedId.UnitOption.IsSet)
        writer.WriteString("Unit", tournamentNodeRelatedId.Unit);

      if (tournamentNodeRelatedId.SessionOption.IsSet)
        writer.WriteString("Session", tournamentNodeRelatedId.Session);

      if (tournamentNodeRelatedId.SeasonOption.IsSet)
        writer.WriteString("Season", tournamentNodeRelatedId.Season);

      if (tournamentNodeRelatedId.CupOption.IsSet)
        writer.WriteString("Cup", tournamentNodeRelatedId.Cup);
    }
  }
}
