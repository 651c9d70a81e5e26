/*
 * Reads and writes one Communication as JSON. Read walks the reader's tokens to the close of the
 * starting object or array and collects this object's own properties into Option holders. It then
 * checks that the seven string fields are present and non-null and passes them to the
 * Communication constructor, with the eight optional fields still wrapped. Write opens an object
 * and delegates to WriteProperties, which validates the same seven fields first and then emits
 * each optional field only when its Option is set.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A CommunicationJsonConverter
    /// </summary>
    public class CommunicationJsonConverter : JsonConverter<Communication>
    {
        /// <summary>
        /// Returns a Communication from the Json object
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override Communication Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The start token's depth drives two tests below: the loop stops only at a closing
            // token at this same depth, and only property names exactly one level deeper count as
            // this object's own. For example, a root object starts at depth 0 and its names sit at
            // depth 1, so names inside nested values are not matched.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other start token, such as a string, number or null value, fails here with
            // JsonException before any token is consumed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartArray && utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each holder stays at its default until its property appears, and IsSet later tells
            // absent from present; a string property given as JSON null still produces a set
            // holder whose value is null.
            Option<string> reportCode = default;
            Option<string> issueTime = default;
            Option<string> varTimeZone = default;
            Option<string> title1 = default;
            Option<string> title2 = default;
            Option<string> summary = default;
            Option<string> issuedBy = default;
            Option<int?> itemNoOption = default;
            Option<string> participantIdOption = default;
            Option<string> tournamentNodeIdOption = default;
            Option<bool?> affectsResultsOption = default;
            Option<bool?> affectsScheduleOption = default;
            Option<bool?> affectsOtherOption = default;
            Option<string> varLanguageOption = default;
            Option<string> statusOption = default;

            // If the input ends before the matching close token, the loop simply ends and
            // validation runs on whatever was collected. An unrecognised property with an object
            // or array value is stepped through token by token here, and its inner names are
            // ignored because they sit deeper than one level.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Advances from the name to its value token. GetString returns null for a null
                    // token and throws InvalidOperationException for a number or boolean token.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "reportCode":
                            reportCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "issueTime":
                            issueTime = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "timeZone":
                            varTimeZone = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "title1":
                            title1 = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "title2":
                            title2 = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "summary":
                            summary = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "issuedBy":
                            issuedBy = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "itemNo":
                            // A JSON null leaves itemNo unset, so null and absent read the same.
                            // GetInt32 throws for a value that is not a 32-bit integer, such as
                            // 3.5 or 3000000000.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                itemNoOption = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "participantId":
                            participantIdOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "tournamentNodeId":
                            tournamentNodeIdOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // As with itemNo, null leaves the flag unset, so an input
                        // "affectsResults": null is omitted when written back, whereas
                        // "participantId": null is kept as a set null and written back as an
                        // explicit null.
                        case "affectsResults":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                affectsResultsOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "affectsSchedule":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                affectsScheduleOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "affectsOther":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                affectsOtherOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "language":
                            varLanguageOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "status":
                            statusOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Unknown names are ignored; their value tokens are passed over by the
                        // main loop.
                        default:
                            break;
                    }
                }
            }

            // All presence checks run before any null check, so input that lacks title1 but has
            // "reportCode": null fails on title1 first. These failures surface as
            // ArgumentException, not JsonException.
            if (!reportCode.IsSet)
                throw new ArgumentException("Property is required for class Communication.", nameof(reportCode));

            if (!issueTime.IsSet)
                throw new ArgumentException("Property is required for class Communication.", nameof(issueTime));

            if (!varTimeZone.IsSet)
                throw new ArgumentException("Property is required for class Communication.", nameof(varTimeZone));

            if (!title1.IsSet)
                throw new ArgumentException("Property is required for class Communication.", nameof(title1));

            if (!title2.IsSet)
                throw new ArgumentException("Property is required for class Communication.", nameof(title2));

            if (!summary.IsSet)
                throw new ArgumentException("Property is required for class Communication.", nameof(summary));

            if (!issuedBy.IsSet)
                throw new ArgumentException("Property is required for class Communication.", nameof(issuedBy));

            // A property that is present but null passes the presence check above and fails here;
            // for example "summary": null gives ArgumentNullException for summary.
            if (reportCode.IsSet && reportCode.Value == null)
                throw new ArgumentNullException(nameof(reportCode), "Property is not nullable for class Communication.");

            if (issueTime.IsSet && issueTime.Value == null)
                throw new ArgumentNullException(nameof(issueTime), "Property is not nullable for class Communication.");

            if (varTimeZone.IsSet && varTimeZone.Value == null)
                throw new ArgumentNullException(nameof(varTimeZone), "Property is not nullable for class Communication.");

            if (title1.IsSet && title1.Value == null)
                throw new ArgumentNullException(nameof(title1), "Property is not nullable for class Communication.");

            if (title2.IsSet && title2.Value == null)
                throw new ArgumentNullException(nameof(title2), "Property is not nullable for class Communication.");

            if (summary.IsSet && summary.Value == null)
                throw new ArgumentNullException(nameof(summary), "Property is not nullable for class Communication.");

            if (issuedBy.IsSet && issuedBy.Value == null)
                throw new ArgumentNullException(nameof(issuedBy), "Property is not nullable for class Communication.");

            if (itemNoOption.IsSet && !itemNoOption.Value.HasValue)
                throw new ArgumentNullException("itemNo", "Property is not nullable for class Communication.");

            // Required values are unwrapped, but the optional ones go in as Options, so the new
            // object keeps the set or unset state that WriteProperties later uses to decide what
            // to emit.
            return new Communication(reportCode.Value, issueTime.Value, varTimeZone.Value, title1.Value, title2.Value, summary.Value, issuedBy.Value, itemNoOption, participantIdOption, tournamentNodeIdOption, affectsResultsOption, affectsScheduleOption, affectsOtherOption, varLanguageOption, statusOption);
        }

        /// <summary>
        /// Serializes a Communication
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="communication"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, Communication communication, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write supplies the braces; WriteProperties writes none, so a caller that uses it
            // directly must already have an object open on the writer.
            writer.WriteStartObject();

            WriteProperties(writer, communication, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of Communication
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="communication"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, Communication communication, JsonSerializerOptions jsonSerializerOptions)
        {
            // All seven required fields are checked before any property is written, so on failure
            // the writer holds only the opening brace written by Write.
            if (communication.ReportCode == null)
                throw new ArgumentNullException(nameof(communication.ReportCode), "Property is required for class Communication.");

            if (communication.IssueTime == null)
                throw new ArgumentNullException(nameof(communication.IssueTime), "Property is required for class Communication.");

            if (communication.VarTimeZone == null)
                throw new ArgumentNullException(nameof(communication.VarTimeZone), "Property is required for class Communication.");

            if (communication.Title1 == null)
                throw new ArgumentNullException(nameof(communication.Title1), "Property is required for class Communication.");

            if (communication.Title2 == null)
                throw new ArgumentNullException(nameof(communication.Title2), "Property is required for class Communication.");

            if (communication.Summary == null)
                throw new ArgumentNullException(nameof(communication.Summary), "Property is required for class Communication.");

            if (communication.IssuedBy == null)
                throw new ArgumentNullException(nameof(communication.IssuedBy), "Property is required for class Communication.");

            // Required fields are always written in this fixed order; the C# VarTimeZone value
            // goes out under the JSON name "timeZone".
            writer.WriteString("reportCode", communication.ReportCode);

            writer.WriteString("issueTime", communication.IssueTime);

            writer.WriteString("timeZone", communication.VarTimeZone);

            writer.WriteString("title1", communication.Title1);

            writer.WriteString("title2", communication.Title2);

            writer.WriteString("summary", communication.Summary);

            writer.WriteString("issuedBy", communication.IssuedBy);

            // Unlike the optional fields below, itemNo has no null branch: when set it must hold a
            // number, because reading .Value of an empty int? throws InvalidOperationException.
            if (communication.ItemNoOption.IsSet)
                writer.WriteNumber("itemNo", communication.ItemNoOption.Value.Value);

            // Each remaining optional field follows three cases: unset is omitted, set to null is
            // written as an explicit JSON null, and set to a value is written.
            if (communication.ParticipantIdOption.IsSet)
                if (communication.ParticipantIdOption.Value != null)
                    writer.WriteString("participantId", communication.ParticipantId);
                else
                    writer.WriteNull("participantId");

            if (communication.TournamentNodeIdOption.IsSet)
                if (communication.TournamentNodeIdOption.Value != null)
                    writer.WriteString("tournamentNodeId", communication.TournamentNodeId);
                else
                    writer.WriteNull("tournamentNodeId");

            if (communication.AffectsResultsOption.IsSet)
                if (communication.AffectsResultsOption.Value != null)
                    writer.WriteBoolean("affectsResults", communication.AffectsResultsOption.Value.Value);
                else
                    writer.WriteNull("affectsResults");

            if (communication.AffectsScheduleOption.IsSet)
                if (communication.AffectsScheduleOption.Value != null)
                    writer.WriteBoolean("affectsSchedule", communication.AffectsScheduleOption.Value.Value);
                else
                    writer.WriteNull("affectsSchedule");

            if (communication.AffectsOtherOption.IsSet)
                if (communication.AffectsOtherOption.Value != null)
                    writer.WriteBoolean("affectsOther", communication.AffectsOtherOption.Value.Value);
                else
                    writer.WriteNull("affectsOther");

            if (communication.LanguageOption.IsSet)
                if (communication.LanguageOption.Value != null)
                    writer.WriteString("language", communication.Language);
                else
                    writer.WriteNull("language");

            // Status is written last, with the same three cases as the fields above.
            if (communication.StatusOption.IsSet)
                if (communication.StatusOption.Value != null)
                    writer.WriteString("status", communication.Status);
                else
                    writer.WriteNull("status");
        }
    }
}
