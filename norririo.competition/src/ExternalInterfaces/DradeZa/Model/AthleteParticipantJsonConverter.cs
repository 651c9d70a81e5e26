/*
 * Converts AthleteParticipant to and from a JSON object with System.Text.Json, keeping each
 * property in an Option so that a property missing from the JSON can be told apart from one that
 * is present but null. Read walks the tokens one level below the opening token and stores every
 * known property. It then requires birthDate and bib, rejects nulls for the properties that may
 * not be null, and builds the object through its constructor. Write opens an object and calls
 * WriteProperties, which runs the same null checks and then emits only the properties whose Option
 * is set. Nested names and entries go through JsonSerializer with the caller's options, and status
 * passes through ParticipantStatusValueConverter in both directions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Converter for the AthleteParticipant type.
    /// </summary>
    public class AthleteParticipantJsonConverter : JsonConverter<AthleteParticipant>
    {
        /// <summary>
        /// Deserializes json to <see cref="AthleteParticipant"/>
        /// </summary>
        /// <inheritdoc/>
        public override AthleteParticipant Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token drives two checks. It finds the matching end token,
            // and it limits property matching to direct children. For example, if the object
            // starts at depth 0, its own property names sit at depth 1, while the names inside a
            // nested object value sit at depth 2 and are not matched.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // An array start is accepted, but property names inside its elements sit two levels
            // down, so none are captured and the required birthDate check then throws.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                // Any other starting token, such as a string or a number, is rejected before any
                // reading happens.
                throw new JsonException();
            }

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each Option starts as default and therefore unset. The checks after the loop depend
            // on this to tell "absent" apart from "present with null".
            Option<string> birthDate = default;
            Option<string> bib = default;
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

            // Each Read advances one token. The loop stops at the end token at the starting depth,
            // or when the input runs out.
            while (utf8JsonReader.Read())
            {
                // Only the end token at the same depth as the start ends the object. A nested
                // object's end sits one level deeper and does not stop the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                // The property name is read first and the reader is then moved onto its value, so
                // every case below reads from the value token.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string localVarJsonPropertyName = utf8JsonReader.GetString();
                    // For an unknown property whose value is an object or an array, the reader is
                    // left on its start token. The outer loop then walks through its contents, and
                    // the depth checks keep those inner tokens from matching.
                    utf8JsonReader.Read();

                    switch (localVarJsonPropertyName)
                    {
                        case "birthDate":
                            // GetString returns null for a JSON null, so "birthDate": null leaves
                            // birthDate set but null, which the checks after the loop reject. A
                            // number or boolean token here makes GetString throw
                            // InvalidOperationException.
                            birthDate = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "bib":
                            bib = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "id":
                            id = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "status":
                            // A JSON null status hits continue, which skips to the next token,
                            // just like break would. status stays unset, so null is treated the
                            // same as absent and is never rejected.
                            string nullableStatusRawValue = utf8JsonReader.GetString();
                            Option<ParticipantStatus?> nullableStatus;
                            if (nullableStatusRawValue == null)
                                continue;

                            // The raw string goes through ParticipantStatusValueConverter. If the
                            // result is null, the status null check after the loop rejects it.
                            nullableStatus = new Option<ParticipantStatus?>(ParticipantStatusValueConverter.FromStringOrDefault(nullableStatusRawValue));

                            status = nullableStatus;
                            break;
                        case "isAlternate":
                            // A JSON null is skipped because GetBoolean throws on a Null token. So
                            // "isAlternate": null leaves the Option unset instead of set to null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // GetBoolean accepts only true or false tokens. A quoted "true" throws
                            // InvalidOperationException.
                            isAlternate = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "genderId":
                            genderId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "organizationId":
                            organizationId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "federationId":
                            federationId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "names":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // JsonSerializer.Deserialize consumes the whole nested object and
                            // leaves the reader on its closing token, so the outer loop's next
                            // Read moves past it. The same options are passed so that any
                            // converter registered for AthleteParticipantNames is used.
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
                                continue;

                            // The whole array is consumed by the serializer, so the
                            // EventRegistration objects inside it never reach this loop's property
                            // matching.
                            entries = new Option<List<EventRegistration>>(JsonSerializer.Deserialize<List<EventRegistration>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nationality":
                            nationality = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "birthYear":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // GetInt32 throws FormatException when the number does not fit an
                            // Int32 or has a fraction, for example 1990.5. It throws
                            // InvalidOperationException when the token is not a number.
                            birthYear = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "height":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // Same rule as birthYear. A height of 180 is accepted, but 180.0 makes
                            // GetInt32 throw.
                            height = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "weight":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // The value is read as a double and then narrowed to float, keeping
                            // about seven significant digits. For example, 72.35 is stored as
                            // roughly 72.3499985.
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
                        // Unknown property names are ignored. Their values are skipped by the
                        // outer loop as described for the value read above.
                        default:
                            break;
                    }
                }
            }

            // Only birthDate and bib must be present. A missing one throws ArgumentException
            // naming the field, not a JsonException.
            if (!birthDate.IsSet)
                throw new ArgumentException("Property is required for class AthleteParticipant.", nameof(birthDate));

            if (!bib.IsSet)
                throw new ArgumentException("Property is required for class AthleteParticipant.", nameof(bib));

            // Being present is not enough for these two: "bib": null gets past the required check
            // above but throws ArgumentNullException here.
            if (birthDate.IsSet && birthDate.Value == null)
                throw new ArgumentNullException(nameof(birthDate), "Property is not nullable for class AthleteParticipant.");

            if (bib.IsSet && bib.Value == null)
                throw new ArgumentNullException(nameof(bib), "Property is not nullable for class AthleteParticipant.");

            // id, status, genderId, organizationId, names, entries, firstName, lastName and
            // tvFamilyName may be absent but not null. federationId, shirtName, clubName,
            // nationality and the local and passport names have no such check, so a JSON null for
            // them is kept as a set Option holding null.
            if (id.IsSet && id.Value == null)
                throw new ArgumentNullException(nameof(id), "Property is not nullable for class AthleteParticipant.");

            if (status.IsSet && status.Value == null)
                throw new ArgumentNullException(nameof(status), "Property is not nullable for class AthleteParticipant.");

            if (genderId.IsSet && genderId.Value == null)
                throw new ArgumentNullException(nameof(genderId), "Property is not nullable for class AthleteParticipant.");

            if (organizationId.IsSet && organizationId.Value == null)
                throw new ArgumentNullException(nameof(organizationId), "Property is not nullable for class AthleteParticipant.");

            if (names.IsSet && names.Value == null)
                throw new ArgumentNullException(nameof(names), "Property is not nullable for class AthleteParticipant.");

            if (entries.IsSet && entries.Value == null)
                throw new ArgumentNullException(nameof(entries), "Property is not nullable for class AthleteParticipant.");


            if (firstName.IsSet && firstName.Value == null)
                throw new ArgumentNullException(nameof(firstName), "Property is not nullable for class AthleteParticipant.");

            if (lastName.IsSet && lastName.Value == null)
                throw new ArgumentNullException(nameof(lastName), "Property is not nullable for class AthleteParticipant.");

            if (tvFamilyName.IsSet && tvFamilyName.Value == null)
                throw new ArgumentNullException(nameof(tvFamilyName), "Property is not nullable for class AthleteParticipant.");

            // birthDate and bib are unwrapped to plain values because they were checked as set and
            // non-null. Every other field is passed as its Option so the object keeps the
            // set-or-unset state that Write relies on.
            return new AthleteParticipant(birthDate.Value, bib.Value, id, status, isAlternate, genderId, organizationId, federationId, names, shirtName, localLastName, clubName, entries, nationality, birthYear, height, weight, firstName, lastName, tvFamilyName, localFirstName, passportFirstName, passportLastName);
        }

        /// <summary>
        /// Serializes a <see cref="AthleteParticipant"/>
        /// </summary>
        /// <inheritdoc/>
        public override void Write(Utf8JsonWriter writer, AthleteParticipant athleteParticipant, JsonSerializerOptions jsonSerializerOptions)
        {
            // WriteProperties writes no braces of its own, so it has to sit between this start and
            // the end below.
            writer.WriteStartObject();

            // If a null check in WriteProperties throws, the start object has already been written
            // and the end object is never written.
            WriteProperties(writer, athleteParticipant, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="AthleteParticipant"/>
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, AthleteParticipant athleteParticipant, JsonSerializerOptions jsonSerializerOptions)
        {
            // Validate required properties
            // BirthDate is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.BirthDate == null)
                throw new ArgumentNullException(nameof(athleteParticipant.BirthDate), "Property is required for class AthleteParticipant.");

            // Bib is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.Bib == null)
                throw new ArgumentNullException(nameof(athleteParticipant.Bib), "Property is required for class AthleteParticipant.");

            // Id is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.IdOption.IsSet && athleteParticipant.Id == null)
                throw new ArgumentNullException(nameof(athleteParticipant.Id), "Property is required for class AthleteParticipant.");



            // GenderId is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.GenderIdOption.IsSet && athleteParticipant.GenderId == null)
                throw new ArgumentNullException(nameof(athleteParticipant.GenderId), "Property is required for class AthleteParticipant.");

            // OrganizationId is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.OrganizationIdOption.IsSet && athleteParticipant.OrganizationId == null)
                throw new ArgumentNullException(nameof(athleteParticipant.OrganizationId), "Property is required for class AthleteParticipant.");

            // Names is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.NamesOption.IsSet && athleteParticipant.Names == null)
                throw new ArgumentNullException(nameof(athleteParticipant.Names), "Property is required for class AthleteParticipant.");

            // Entries is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.EntriesOption.IsSet && athleteParticipant.Entries == null)
                throw new ArgumentNullException(nameof(athleteParticipant.Entries), "Property is required for class AthleteParticipant.");

            // FirstName is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.FirstNameOption.IsSet && athleteParticipant.FirstName == null)
                throw new ArgumentNullException(nameof(athleteParticipant.FirstName), "Property is required for class AthleteParticipant.");

            // LastName is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.LastNameOption.IsSet && athleteParticipant.LastName == null)
                throw new ArgumentNullException(nameof(athleteParticipant.LastName), "Property is required for class AthleteParticipant.");

            // TvFamilyName is a required property for AthleteParticipant and cannot be null
            if (athleteParticipant.TvFamilyNameOption.IsSet && athleteParticipant.TvFamilyName == null)
                throw new ArgumentNullException(nameof(athleteParticipant.TvFamilyName), "Property is required for class AthleteParticipant.");

            // All the checks above run before the first property is written. birthDate and bib are
            // always written, because they are required.
            writer.WriteString("birthDate", athleteParticipant.BirthDate);

            writer.WriteString("bib", athleteParticipant.Bib);

            // id, genderId, organizationId, firstName, lastName and tvFamilyName are written only
            // when set. The checks above make sure a set value is not null, so these are never
            // written as JSON null.
            if (athleteParticipant.IdOption.IsSet)
                writer.WriteString("id", athleteParticipant.Id);

            if (athleteParticipant.StatusOption.IsSet)
            {
                // The enum value is turned back into its JSON string by
                // ParticipantStatusValueConverter, mirroring the conversion done in Read.
                var statusRawValue = ParticipantStatusValueConverter.ToJsonValue(athleteParticipant.Status.Value);
                writer.WriteString("status", statusRawValue);
            }

            if (athleteParticipant.IsAlternateOption.IsSet)
            {
                // Nullable fields have three outcomes. Unset means the property is left out. Set
                // to null writes "isAlternate": null. Set to a value writes true or false.
                if (athleteParticipant.IsAlternateOption.Value != null)
                    writer.WriteBoolean("isAlternate", athleteParticipant.IsAlternateOption.Value.Value);
                else
                    writer.WriteNull("isAlternate");
            }
            // Written only when set, with no null branch, because the checks above have already
            // rejected a set null.
            if (athleteParticipant.GenderIdOption.IsSet)
                writer.WriteString("genderId", athleteParticipant.GenderId);

            if (athleteParticipant.OrganizationIdOption.IsSet)
                writer.WriteString("organizationId", athleteParticipant.OrganizationId);

            // A federationId that is set but null, for example from a JSON null in Read, is
            // written back as an explicit null.
            if (athleteParticipant.FederationIdOption.IsSet)
            {
                if (athleteParticipant.FederationIdOption.Value != null)
                    writer.WriteString("federationId", athleteParticipant.FederationId);
                else
                    writer.WriteNull("federationId");
            }
            if (athleteParticipant.NamesOption.IsSet)
            {
                // The property name is written first and the value is then left to the serializer,
                // which writes the nested object using the caller's options.
                writer.WritePropertyName("names");
                JsonSerializer.Serialize(writer, athleteParticipant.Names, jsonSerializerOptions);
            }
            // Same three-way rule as isAlternate: unset is left out, null is written as null, and
            // any other value as a string.
            if (athleteParticipant.ShirtNameOption.IsSet)
            {
                if (athleteParticipant.ShirtNameOption.Value != null)
                    writer.WriteString("shirtName", athleteParticipant.ShirtName);
                else
                    writer.WriteNull("shirtName");
            }
            if (athleteParticipant.LocalLastNameOption.IsSet)
            {
                if (athleteParticipant.LocalLastNameOption.Value != null)
                    writer.WriteString("localLastName", athleteParticipant.LocalLastName);
                else
                    writer.WriteNull("localLastName");
            }
            if (athleteParticipant.ClubNameOption.IsSet)
            {
                if (athleteParticipant.ClubNameOption.Value != null)
                    writer.WriteString("clubName", athleteParticipant.ClubName);
                else
                    writer.WriteNull("clubName");
            }
            // Entries are written as a JSON array by the serializer. The check above means a set
            // Option here never holds null.
            if (athleteParticipant.EntriesOption.IsSet)
            {
                writer.WritePropertyName("entries");
                JsonSerializer.Serialize(writer, athleteParticipant.Entries, jsonSerializerOptions);
            }
            if (athleteParticipant.NationalityOption.IsSet)
            {
                if (athleteParticipant.NationalityOption.Value != null)
                    writer.WriteString("nationality", athleteParticipant.Nationality);
                else
                    writer.WriteNull("nationality");
            }
            if (athleteParticipant.BirthYearOption.IsSet)
            {
                // The int is written as a JSON number. A birthYear of 1990 becomes "birthYear":
                // 1990.
                if (athleteParticipant.BirthYearOption.Value != null)
                    writer.WriteNumber("birthYear", athleteParticipant.BirthYearOption.Value.Value);
                else
                    writer.WriteNull("birthYear");
            }
            // Same three-way pattern as birthYear. Height is written as an integer number.
            if (athleteParticipant.HeightOption.IsSet)
            {
                if (athleteParticipant.HeightOption.Value != null)
                    writer.WriteNumber("height", athleteParticipant.HeightOption.Value.Value);
                else
                    writer.WriteNull("height");
            }
            if (athleteParticipant.WeightOption.IsSet)
            {
                // Weight is written from its float value, so a value that was narrowed from a
                // double in Read goes out at float precision.
                if (athleteParticipant.WeightOption.Value != null)
                    writer.WriteNumber("weight", athleteParticipant.WeightOption.Value.Value);
                else
                    writer.WriteNull("weight");
            }
            // firstName, lastName and tvFamilyName are written only when set and never as null,
            // matching the checks at the top of this method.
            if (athleteParticipant.FirstNameOption.IsSet)
                writer.WriteString("firstName", athleteParticipant.FirstName);

            if (athleteParticipant.LastNameOption.IsSet)
                writer.WriteString("lastName", athleteParticipant.LastName);

            if (athleteParticipant.TvFamilyNameOption.IsSet)
                writer.WriteString("tvFamilyName", athleteParticipant.TvFamilyName);

            // localFirstName follows the same three-way rule as the other nullable strings.
            if (athleteParticipant.LocalFirstNameOption.IsSet)
            {
                if (athleteParticipant.LocalFirstNameOption.Value != null)
                    writer.WriteString("localFirstName", athleteParticipant.LocalFirstName);
                else
                    writer.WriteNull("localFirstName");
            }
            if (athleteParticipant.PassportFirstNameOption.IsSet)
            {
                if (athleteParticipant.PassportFirstNameOption.Value != null)
                    writer.WriteString("passportFirstName", athleteParticipant.PassportFirstName);
                else
                    writer.WriteNull("passportFirstName");
            }
            // passportLastName is the last property written. Properties are emitted in a fixed
            // order, whatever order they had when they were read.
            if (athleteParticipant.PassportLastNameOption.IsSet)
            {
                if (athleteParticipant.PassportLastNameOption.Value != null)
                    writer.WriteString("passportLastName", athleteParticipant.PassportLastName);
                else
                    writer.WriteNull("passportLastName");
            }
        }
    }
}
