/*
 * Maps a participant object between JSON and the GuideParticipant model, using Option values to
 * tell an absent property apart from one that is present, including one present as null. Read
 * scans only the top level of the incoming object, records each known property in its own Option,
 * rejects nulls for properties the model treats as non-nullable, and requires birthDate before
 * building the model. Write and WriteProperties reverse this: they check the same non-null rules
 * first, then emit birthDate and every set property in a fixed order. Nested names and entries
 * values go through JsonSerializer with the caller's options, so any converters registered there
 * apply to them.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System;


namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Converts both ways: Read builds the model from reader tokens, and Write or WriteProperties
    /// emit it.
    /// </summary>
    public class GuideParticipantJsonConverter : JsonConverter<GuideParticipant>
    {
        public override GuideParticipant Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth is the reference for finding the matching end token and for
            // spotting top-level property names.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Anything other than the start of an object or array is rejected before any token is
            // consumed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            // Remembered so the loop stops only at the end token of the same kind as the one it
            // started on.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each property gets an Option that stays at default unless its name appears, so the
            // checks after the loop can tell a missing property from an explicit null.
            Option<string> birthDate = default;
            Option<string> id = default;
            Option<ParticipantStatus?> status = default;
            Option<bool?> isAlternate = default;
            Option<string> genderId = default;
            Option<string> organizationId = default;
            Option<string> federationId = default;
            Option<AthleteParticipantNames> names = default;
            Option<string> shirtName = default;
            Option<string> localLastName = default;
            Option<string> clubName = default;
            Option<List<EventRegistration>> entries = default;
            Option<string> nationality = default;
            Option<int?> birthYear = default;
            Option<int?> height = default;
            Option<float?> weight = default;
            Option<string> firstName = default;
            Option<string> lastName = default;
            Option<string> tvFamilyName = default;
            Option<string> localFirstName = default;
            Option<string> passportFirstName = default;
            Option<string> passportLastName = default;
            
            // Reads token by token until the matching end token, or until the input runs out.
            while (utf8JsonReader.Read())
            {
                // The depth test matters because nested objects inside property values also end
                // with EndObject; only the one at the starting depth closes this participant.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names exactly one level below the start are handled. For example, with the
                // start at depth 0, top-level names sit at depth 1, while names inside an unknown
                // nested object sit at depth 2 or deeper and are passed over.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves from the property name to its value, so each case below reads the
                    // value token.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "birthDate":
                            // A JSON null gives GetString a null, so the Option becomes set with a
                            // null value, which the checks after the loop reject for birthDate.
                            birthDate = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "id":
                            id = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "status":
                            // A null status leaves the Option unset rather than set to null; any
                            // other string goes through the value converter.
                            string statusRawValue = utf8JsonReader.GetString();
                            if (statusRawValue != null)
                                status = new Option<ParticipantStatus?>(ParticipantStatusValueConverter.FromStringOrDefault(statusRawValue));
                            break;
                        case "isAlternate":
                            // For this boolean and for the numeric and object properties below, a
                            // JSON null is treated as if the property were absent.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            isAlternate = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "genderId":
                            genderId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "organizationId":
                            organizationId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "federationId":
                            // federationId is not in the non-null checks after the loop, so a JSON
                            // null stays as a set Option holding null, and WriteProperties writes
                            // it back as null.
                            federationId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "names":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Hands the whole nested value to JsonSerializer, which advances the
                            // reader past it, so the loop resumes after the object.
                            names = new Option<AthleteParticipantNames>(JsonSerializer.Deserialize<AthleteParticipantNames>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "shirtName":
                            shirtName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "localLastName":
                            localLastName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "clubName":
                            clubName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "entries":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // The list is deserialized with the same options, so each element goes
                            // through whatever converter those options supply for
                            // EventRegistration.
                            entries = new Option<List<EventRegistration>>(JsonSerializer.Deserialize<List<EventRegistration>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nationality":
                            nationality = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "birthYear":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            birthYear = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "height":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            height = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "weight":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // The number is read as a double and narrowed to float, so values with
                            // more precision than a float holds are rounded.
                            weight = new Option<float?>((float)utf8JsonReader.GetDouble());
                            break;
                        case "firstName":
                            firstName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "lastName":
                            lastName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "tvFamilyName":
                            tvFamilyName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "localFirstName":
                            localFirstName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "passportFirstName":
                            passportFirstName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "passportLastName":
                            passportLastName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // An unknown property's value is not skipped here; the loop walks through
                        // its tokens, and the depth test keeps any nested names from being taken
                        // as this participant's properties.
                        default:
                            break;
                    }
                }
            }

            // birthDate is the only required property: a body without it fails here with
            // ArgumentException, even before the null check below.
            if (!birthDate.IsSet)
                throw new ArgumentException("Property is required for class GuideParticipant.", nameof(birthDate));

            // An explicit null is a different failure from a missing value, so the two cases throw
            // different exception types.
            if (birthDate.IsSet && birthDate.Value == null)
                throw new ArgumentNullException(nameof(birthDate), "Property is not nullable for class GuideParticipant.");

            // These checks only apply when the property was present, so an omitted id, status,
            // genderId, organizationId, names, entries, firstName, lastName or tvFamilyName is
            // still accepted.
            if (id.IsSet && id.Value == null)
                throw new ArgumentNullException(nameof(id), "Property is not nullable for class GuideParticipant.");

            if (status.IsSet && status.Value == null)
                throw new ArgumentNullException(nameof(status), "Property is not nullable for class GuideParticipant.");

            if (genderId.IsSet && genderId.Value == null)
                throw new ArgumentNullException(nameof(genderId), "Property is not nullable for class GuideParticipant.");

            if (organizationId.IsSet && organizationId.Value == null)
                throw new ArgumentNullException(nameof(organizationId), "Property is not nullable for class GuideParticipant.");

            if (names.IsSet && names.Value == null)
                throw new ArgumentNullException(nameof(names), "Property is not nullable for class GuideParticipant.");

            if (entries.IsSet && entries.Value == null)
                throw new ArgumentNullException(nameof(entries), "Property is not nullable for class GuideParticipant.");

            if (firstName.IsSet && firstName.Value == null)
                throw new ArgumentNullException(nameof(firstName), "Property is not nullable for class GuideParticipant.");

            if (lastName.IsSet && lastName.Value == null)
                throw new ArgumentNullException(nameof(lastName), "Property is not nullable for class GuideParticipant.");

            if (tvFamilyName.IsSet && tvFamilyName.Value == null)
                throw new ArgumentNullException(nameof(tvFamilyName), "Property is not nullable for class GuideParticipant.");

            // birthDate is passed as its plain value because it is required, while every other
            // property keeps its Option so the model knows which ones were present.
            return new GuideParticipant(birthDate.Value, id, status, isAlternate, genderId, organizationId, federationId, names, shirtName, localLastName, clubName, entries, nationality, birthYear, height, weight, firstName, lastName, tvFamilyName, localFirstName, passportFirstName, passportLastName);
        }

        /// <summary>
        /// Wraps the properties in an object; the start token is already written if WriteProperties
        /// then throws.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, GuideParticipant guideParticipant, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, guideParticipant, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Public so a caller can write these properties into an object it opened itself. All
        /// checks run before the first property is written, so a failed check emits none of them.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, GuideParticipant guideParticipant, JsonSerializerOptions jsonSerializerOptions)
        {
            // birthDate must hold a value whether or not it was set, because it is always written.
            if (guideParticipant.BirthDate == null)
                throw new ArgumentNullException(nameof(guideParticipant.BirthDate), "Property is required for class GuideParticipant.");

            // For these non-nullable properties, being set with null is an error, while being
            // unset simply omits the property.
            if (guideParticipant.IdOption.IsSet && guideParticipant.Id == null)
                throw new ArgumentNullException(nameof(guideParticipant.Id), "Property is required for class GuideParticipant.");

            if (guideParticipant.GenderIdOption.IsSet && guideParticipant.GenderId == null)
                throw new ArgumentNullException(nameof(guideParticipant.GenderId), "Property is required for class GuideParticipant.");

            if (guideParticipant.OrganizationIdOption.IsSet && guideParticipant.OrganizationId == null)
                throw new ArgumentNullException(nameof(guideParticipant.OrganizationId), "Property is required for class GuideParticipant.");

            if (guideParticipant.NamesOption.IsSet && guideParticipant.Names == null)
                throw new ArgumentNullException(nameof(guideParticipant.Names), "Property is required for class GuideParticipant.");

            if (guideParticipant.EntriesOption.IsSet && guideParticipant.Entries == null)
                throw new ArgumentNullException(nameof(guideParticipant.Entries), "Property is required for class GuideParticipant.");

            if (guideParticipant.FirstNameOption.IsSet && guideParticipant.FirstName == null)
                throw new ArgumentNullException(nameof(guideParticipant.FirstName), "Property is required for class GuideParticipant.");

            if (guideParticipant.LastNameOption.IsSet && guideParticipant.LastName == null)
                throw new ArgumentNullException(nameof(guideParticipant.LastName), "Property is required for class GuideParticipant.");

            if (guideParticipant.TvFamilyNameOption.IsSet && guideParticipant.TvFamilyName == null)
                throw new ArgumentNullException(nameof(guideParticipant.TvFamilyName), "Property is required for class GuideParticipant.");

            // birthDate has no Option test and appears first in every output.
            writer.WriteString("birthDate", guideParticipant.BirthDate);

            if (guideParticipant.IdOption.IsSet)
                writer.WriteString("id", guideParticipant.Id);
                
            // The enum is turned into its JSON string through the same value converter that Read
            // uses.
            if (guideParticipant.StatusOption.IsSet)
            {
                var statusRawValue = ParticipantStatusValueConverter.ToJsonValue(guideParticipant.Status.Value);
                writer.WriteString("status", statusRawValue);
            }

            // Nullable properties follow a three-way rule: unset means omitted, set to null writes
            // an explicit JSON null, and set to a value writes that value.
            if (guideParticipant.IsAlternateOption.IsSet)
                if (guideParticipant.IsAlternateOption.Value != null)
                    writer.WriteBoolean("isAlternate", guideParticipant.IsAlternateOption.Value.Value);
                else
                    writer.WriteNull("isAlternate");

            if (guideParticipant.GenderIdOption.IsSet)
                writer.WriteString("genderId", guideParticipant.GenderId);

            if (guideParticipant.OrganizationIdOption.IsSet)
                writer.WriteString("organizationId", guideParticipant.OrganizationId);

            if (guideParticipant.FederationIdOption.IsSet)
                if (guideParticipant.FederationIdOption.Value != null)
                    writer.WriteString("federationId", guideParticipant.FederationId);
                else
                    writer.WriteNull("federationId");

            // Writes the property name itself and then lets JsonSerializer write the nested object
            // through the shared options.
            if (guideParticipant.NamesOption.IsSet)
            {
                writer.WritePropertyName("names");
                JsonSerializer.Serialize(writer, guideParticipant.Names, jsonSerializerOptions);
            }

            if (guideParticipant.ShirtNameOption.IsSet)
                if (guideParticipant.ShirtNameOption.Value != null)
                    writer.WriteString("shirtName", guideParticipant.ShirtName);
                else
                    writer.WriteNull("shirtName");

            if (guideParticipant.LocalLastNameOption.IsSet)
                if (guideParticipant.LocalLastNameOption.Value != null)
                    writer.WriteString("localLastName", guideParticipant.LocalLastName);
                else
                    writer.WriteNull("localLastName");

            if (guideParticipant.ClubNameOption.IsSet)
                if (guideParticipant.ClubNameOption.Value != null)
                    writer.WriteString("clubName", guideParticipant.ClubName);
                else
                    writer.WriteNull("clubName");

            // The list is written the same way as names, with each element serialized through the
            // shared options.
            if (guideParticipant.EntriesOption.IsSet)
            {
                writer.WritePropertyName("entries");
                JsonSerializer.Serialize(writer, guideParticipant.Entries, jsonSerializerOptions);
            }

            if (guideParticipant.NationalityOption.IsSet)
                if (guideParticipant.NationalityOption.Value != null)
                    writer.WriteString("nationality", guideParticipant.Nationality);
                else
                    writer.WriteNull("nationality");

            if (guideParticipant.BirthYearOption.IsSet)
                if (guideParticipant.BirthYearOption.Value != null)
                    writer.WriteNumber("birthYear", guideParticipant.BirthYearOption.Value.Value);
                else
                    writer.WriteNull("birthYear");

            if (guideParticipant.HeightOption.IsSet)
                if (guideParticipant.HeightOption.Value != null)
                    writer.WriteNumber("height", guideParticipant.HeightOption.Value.Value);
                else
                    writer.WriteNull("height");

            // The float is written as a JSON number; unset omits it, and null writes an explicit
            // null.
            if (guideParticipant.WeightOption.IsSet)
                if (guideParticipant.WeightOption.Value != null)
                    writer.WriteNumber("weight", guideParticipant.WeightOption.Value.Value);
                else
                    writer.WriteNull("weight");

            // These three are in the non-null checks above, so reaching here with the Option set
            // means a non-null string is written.
            if (guideParticipant.FirstNameOption.IsSet)
                writer.WriteString("firstName", guideParticipant.FirstName);

            if (guideParticipant.LastNameOption.IsSet)
                writer.WriteString("lastName", guideParticipant.LastName);

            if (guideParticipant.TvFamilyNameOption.IsSet)
                writer.WriteString("tvFamilyName", guideParticipant.TvFamilyName);

            if (guideParticipant.LocalFirstNameOption.IsSet)
                if (guideParticipant.LocalFirstNameOption.Value != null)
                    writer.WriteString("localFirstName", guideParticipant.LocalFirstName);
                else
                    writer.WriteNull("localFirstName");

            if (guideParticipant.PassportFirstNameOption.IsSet)
                if (guideParticipant.PassportFirstNameOption.Value != null)
                    writer.WriteString("passportFirstName", guideParticipant.PassportFirstName);
                else
                    writer.WriteNull("passportFirstName");

            if (guideParticipant.PassportLastNameOption.IsSet)
                if (guideParticipant.PassportLastNameOption.Value != null)
                    writer.WriteString("passportLastName", guideParticipant.PassportLastName);
                else
                    writer.WriteNull("passportLastName");
        }
    }
}
