/*
 * Maps DocumentType values to and from the exact names used in JSON, and supplies two
 * System.Text.Json converters built on that mapping. Parsing compares the input case-sensitively
 * against fifteen names in a fixed chain. FromString throws for a name it does not know, while
 * FromStringOrDefault returns null so callers can raise their own error. ToJsonValue is the
 * reverse chain used by the model converters when writing, whereas the two converter classes here
 * write through ToString.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    public static class DocumentTypeValueConverter
    {
        /// <summary>
        /// Each test is string.Equals, an ordinal case-sensitive match, so "Ranking" maps but
        /// "ranking" or " Ranking" does not; value must not be null, since Equals is called on it.
        /// </summary>
        public static DocumentType FromString(string value)
        {
            if (value.Equals("Undefined"))
                return DocumentType.Undefined;

            if (value.Equals("Competitions"))
                return DocumentType.Competitions;

            if (value.Equals("CompetitionFormat"))
                return DocumentType.CompetitionFormat;

            if (value.Equals("Participants"))
                return DocumentType.Participants;

            if (value.Equals("Schedule"))
                return DocumentType.Schedule;

            if (value.Equals("Results"))
                return DocumentType.Results;

            if (value.Equals("ExtendedResults"))
                return DocumentType.ExtendedResults;

            if (value.Equals("Ranking"))
                return DocumentType.Ranking;

            if (value.Equals("LiveRanking"))
                return DocumentType.LiveRanking;

            if (value.Equals("Records"))
                return DocumentType.Records;

            if (value.Equals("NewRecords"))
                return DocumentType.NewRecords;

            if (value.Equals("WeatherConditions"))
                return DocumentType.WeatherConditions;

            if (value.Equals("Communications"))
                return DocumentType.Communications;

            // This name is matched in upper case only, while the other fourteen are mixed case.
            if (value.Equals("PHOTOFINISH"))
                return DocumentType.PHOTOFINISH;

            if (value.Equals("CommonCodes"))
                return DocumentType.CommonCodes;

            // Reached for any string outside the fifteen names; the message quotes the input.
            throw new System.NotImplementedException("Could not convert value to type DocumentType: '" + value + "'");
        }

        /// <summary>
        /// Same matching as FromString, but an unknown name yields null instead of throwing; the
        /// DocumentStatus and DocumentUpdateNotificationDto readers and both converters below use
        /// that null to report their own errors.
        /// </summary>
        public static DocumentType? FromStringOrDefault(string value)
        {
            if (value.Equals("Undefined"))
                return DocumentType.Undefined;

            if (value.Equals("Competitions"))
                return DocumentType.Competitions;

            if (value.Equals("CompetitionFormat"))
                return DocumentType.CompetitionFormat;

            if (value.Equals("Participants"))
                return DocumentType.Participants;

            if (value.Equals("Schedule"))
                return DocumentType.Schedule;

            if (value.Equals("Results"))
                return DocumentType.Results;

            if (value.Equals("ExtendedResults"))
                return DocumentType.ExtendedResults;

            if (value.Equals("Ranking"))
                return DocumentType.Ranking;

            if (value.Equals("LiveRanking"))
                return DocumentType.LiveRanking;

            if (value.Equals("Records"))
                return DocumentType.Records;

            if (value.Equals("NewRecords"))
                return DocumentType.NewRecords;

            if (value.Equals("WeatherConditions"))
                return DocumentType.WeatherConditions;

            if (value.Equals("Communications"))
                return DocumentType.Communications;

            if (value.Equals("PHOTOFINISH"))
                return DocumentType.PHOTOFINISH;

            if (value.Equals("CommonCodes"))
                return DocumentType.CommonCodes;

            return null;
        }

        /// <summary>
        /// Converts the <see cref="DocumentType" /> to the json value
        /// </summary>
        public static string ToJsonValue(DocumentType value)
        {
            // The returned strings are the same fifteen names FromString accepts, so a value
            // written here reads back to itself.
            if (value == DocumentType.Undefined)
                return "Undefined";

            if (value == DocumentType.Competitions)
                return "Competitions";

            if (value == DocumentType.CompetitionFormat)
                return "CompetitionFormat";

            if (value == DocumentType.Participants)
                return "Participants";

            if (value == DocumentType.Schedule)
                return "Schedule";

            if (value == DocumentType.Results)
                return "Results";

            if (value == DocumentType.ExtendedResults)
                return "ExtendedResults";

            if (value == DocumentType.Ranking)
                return "Ranking";

            if (value == DocumentType.LiveRanking)
                return "LiveRanking";

            if (value == DocumentType.Records)
                return "Records";

            if (value == DocumentType.NewRecords)
                return "NewRecords";

            if (value == DocumentType.WeatherConditions)
                return "WeatherConditions";

            if (value == DocumentType.Communications)
                return "Communications";

            if (value == DocumentType.PHOTOFINISH)
                return "PHOTOFINISH";

            if (value == DocumentType.CommonCodes)
                return "CommonCodes";

            // Reached only for a DocumentType value that none of the fifteen comparisons above
            // matched.
            throw new System.NotImplementedException(string.Format("Value could not be handled: '{0}'", value));
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="DocumentType" />
    /// </summary>
    public class DocumentTypeJsonConverter : System.Text.Json.Serialization.JsonConverter<DocumentType>
    {
        /// <summary>
        /// Returns a DocumentType from the Json object
        /// </summary>
        public override DocumentType Read(ref System.Text.Json.Utf8JsonReader reader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // GetString returns null for a JSON null token and throws for non-string tokens such
            // as numbers, so only string or null input gets past this line.
            string? rawValue = reader.GetString();

            DocumentType? result = rawValue == null 
                ? null
                : DocumentTypeValueConverter.FromStringOrDefault(rawValue);

            // Both a JSON null and an unknown name end here as JsonException, so this converter
            // has no fallback value.
            if (result == null)
                throw new System.Text.Json.JsonException();

            return (DocumentType)result;
        }

        /// <summary>
        /// Writes the DocumentType to the json writer
        /// </summary>
        public override void Write(System.Text.Json.Utf8JsonWriter writer, DocumentType documentType, System.Text.Json.JsonSerializerOptions options)
        {
            // Writes the value's ToString text rather than ToJsonValue; reading it back relies on
            // that text being one of the fifteen names.
            writer.WriteStringValue(documentType.ToString());
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="DocumentType" />
    /// </summary>
    public class DocumentTypeNullableJsonConverter : System.Text.Json.Serialization.JsonConverter<DocumentType?>
    {
        /// <summary>
        /// Returns a DocumentType from the Json object
        /// </summary>
        public override DocumentType? Read(ref System.Text.Json.Utf8JsonReader reader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // Reading matches DocumentTypeJsonConverter: a JSON null or an unknown name throws at
            // the check below, so this Read never returns null.
            string? rawValue = reader.GetString();

            DocumentType? result = rawValue == null 
                ? null
                : DocumentTypeValueConverter.FromStringOrDefault(rawValue);

            if (result == null)
                throw new System.Text.Json.JsonException();

            return (DocumentType)result;
        }

        /// <summary>
        /// Writes the DocumentType to the json writer
        /// </summary>
        public override void Write(System.Text.Json.Utf8JsonWriter writer, DocumentType? documentType, System.Text.Json.JsonSerializerOptions options)
        {
            // A null value falls back to the text null, which WriteStringValue emits as a JSON
            // string token rather than a JSON null literal.
            writer.WriteStringValue(documentType?.ToString() ?? "null");
        }
    }
}
