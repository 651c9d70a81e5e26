/*
 * Turns a Member into JSON and back with System.Text.Json. Read walks the tokens of one object and
 * gathers each known property into a local Option, which records whether the property appeared at
 * all. It then rejects any property that appeared with a null value where null is not allowed, and
 * passes all ten Options to the Member constructor. Write opens the object and hands off to
 * WriteProperties, which checks the required values and then writes only the properties whose
 * Option is set. The nested names and guide list go through JsonSerializer with the same options.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Converter for type <see cref="Member" />
    /// </summary>
    public class MemberJsonConverter : JsonConverter<Member>
    {
        /// <summary>
        /// Deserializes json to <see cref="Member" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <exception cref="JsonException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        public override Member Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is the reference for everything below: direct
            // properties sit one level deeper, and the matching closing token sits at this same
            // depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must be positioned on the opening token when the converter is called;
            // anything else, including a JSON null, is rejected here.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Remembered so the loop stops only at the closing token of the same kind as the one
            // it started on.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each Option starts unset (default). It becomes set only when its property is read,
            // so a missing property and a null one stay distinct.
            Option<int?> order = default;
            Option<string> participantId = default;
            Option<string> bib = default;
            Option<string> sportClass = default;
            Option<MemberNames> names = default;
            Option<MedalType?> medal = default;
            Option<CardType?> previousCard = default;
            Option<CardType?> card = default;
            Option<List<string>> guideParticipantIds = default;
            Option<bool?> guideEligibleForMedal = default;

            while (utf8JsonReader.Read())
            {
                // Example: the Member object opens at depth 0, its property names are at depth 1,
                // and a nested names object closes at depth 1. Only the EndObject back at depth 0
                // ends the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // The depth test keeps property names from nested objects, or from skipped unknown
                // values, from being taken as Member properties.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves from the property name onto its value, so each case below reads the
                    // value token.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        // A null order leaves the Option unset. A non-numeric token or a number
                        // outside the int range makes GetInt32 throw.
                        case "order":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                order = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "participantId":
                            // Here a JSON null is stored as a set Option with a null value, which
                            // the check after the loop turns into an ArgumentNullException.
                            // Missing and null therefore behave differently.
                            participantId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "bib":
                            bib = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "sportClass":
                            // Only sportClass may be null. It is stored as set-with-null, has no
                            // check after the loop, and is written back as an explicit JSON null.
                            sportClass = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "names":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                names = new Option<MemberNames?>(JsonSerializer.Deserialize<MemberNames>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "medal":
                            string? medalRawValue = utf8JsonReader.GetString();
                            
                            // For a null card or medal value, continue skips the rest of this pass
                            // and leaves the Option unset, so the property is treated as absent
                            // rather than rejected.
                            if (medalRawValue == null)
                                continue;
                            
                            // If the conversion gives null for this string, the set-with-null
                            // check after the loop throws.
                            medal = new Option<MedalType?>(MedalTypeValueConverter.FromStringOrDefault(medalRawValue));
                            break;
                        case "previousCard":
                            string? previousCardRawValue = utf8JsonReader.GetString();
                            
                            if (previousCardRawValue == null)
                                continue;
                            
                            previousCard = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(previousCardRawValue));
                            break;
                        case "card":
                            string? cardRawValue = utf8JsonReader.GetString();
                            
                            if (cardRawValue == null)
                                continue;
                            
                            card = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(cardRawValue));
                            break;
                        case "guideParticipantIds":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                guideParticipantIds = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "guideEligibleForMedal":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                guideEligibleForMedal = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        // Unknown properties are ignored. If their value is an object or array,
                        // its inner tokens are deeper than the property level and fall through the
                        // loop without effect.
                        default:
                            break;
                    }
                }
            }

            // These checks run only after the whole object has been read, so one bad property
            // fails the read without producing a Member.
            if (order.IsSet && order.Value == null)
                throw new ArgumentNullException(nameof(order), "Property is not nullable for class Member.");

            if (participantId.IsSet && participantId.Value == null)
                throw new ArgumentNullException(nameof(participantId), "Property is not nullable for class Member.");

            if (bib.IsSet && bib.Value == null)
                throw new ArgumentNullException(nameof(bib), "Property is not nullable for class Member.");

            if (names.IsSet && names.Value == null)
                throw new ArgumentNullException(nameof(names), "Property is not nullable for class Member.");

            if (medal.IsSet && medal.Value == null)
                throw new ArgumentNullException(nameof(medal), "Property is not nullable for class Member.");

            if (previousCard.IsSet && previousCard.Value == null)
                throw new ArgumentNullException(nameof(previousCard), "Property is not nullable for class Member.");

            if (card.IsSet && card.Value == null)
                throw new ArgumentNullException(nameof(card), "Property is not nullable for class Member.");

            if (guideParticipantIds.IsSet && guideParticipantIds.Value == null)
                throw new ArgumentNullException(nameof(guideParticipantIds), "Property is not nullable for class Member.");

            // Options that were never set are passed unset, so the Member keeps the same
            // present-or-absent state that the JSON had.
            return new Member(order, participantId, bib, sportClass, names, medal, previousCard, card, guideParticipantIds, guideEligibleForMedal);
        }

        /// <summary>
        /// Serializes a <see cref="Member" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="member"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, Member member, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write produces the braces and WriteProperties produces the contents. WriteProperties
            // can therefore add Member's properties to an object that another writer has already
            // opened.
            writer.WriteStartObject();

            WriteProperties(writer, member, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes a <see cref="Member" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="member"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, Member member, JsonSerializerOptions jsonSerializerOptions)
        {
            // All four required checks run before any property is written. A null here fails the
            // call instead of leaving the object half-filled.
            if (member.ParticipantIdOption.IsSet && member.ParticipantId == null)
                throw new ArgumentNullException(nameof(member.ParticipantId), "Property is required for class Member.");

            if (member.BibOption.IsSet && member.Bib == null)
                throw new ArgumentNullException(nameof(member.Bib), "Property is required for class Member.");

            if (member.NamesOption.IsSet && member.Names == null)
                throw new ArgumentNullException(nameof(member.Names), "Property is required for class Member.");

            if (member.GuideParticipantIdsOption.IsSet && member.GuideParticipantIds == null)
                throw new ArgumentNullException(nameof(member.GuideParticipantIds), "Property is required for class Member.");

            // Only set Options produce output. An unset property is left out of the JSON entirely,
            // which matches how Read treats absence.
            if (member.OrderOption.IsSet)
                writer.WriteNumber("order", member.OrderOption.Value!.Value);

            if (member.ParticipantIdOption.IsSet)
                writer.WriteString("participantId", member.ParticipantId);

            if (member.BibOption.IsSet)
                writer.WriteString("bib", member.Bib);

            // Set-with-null is written as an explicit JSON null; unset writes nothing. Both cases
            // read back to the same state in Read.
            if (member.SportClassOption.IsSet)
            {
                if (member.SportClassOption.Value != null)
                    writer.WriteString("sportClass", member.SportClass);
                else
                    writer.WriteNull("sportClass");
            }

            // The nested object is written by the serializer with the given options, which select
            // whatever converter they register for MemberNames.
            if (member.NamesOption.IsSet)
            {
                writer.WritePropertyName("names");
                JsonSerializer.Serialize(writer, member.Names, jsonSerializerOptions);
            }

            // The enum value is turned back into its JSON string by the same converter family that
            // Read uses to parse it.
            if (member.MedalOption.IsSet)
            {
                string medalRawValue = MedalTypeValueConverter.ToJsonValue(member.Medal!.Value);
                writer.WriteString("medal", medalRawValue);
            }

            if (member.PreviousCardOption.IsSet)
            {
                string previousCardRawValue = CardTypeValueConverter.ToJsonValue(member.PreviousCard!.Value);
                writer.WriteString("previousCard", previousCardRawValue);
            }

            if (member.CardOption.IsSet)
            {
                string cardRawValue = CardTypeValueConverter.ToJsonValue(member.Card!.Value);
                writer.WriteString("card", cardRawValue);
            }

            // The list is serialized in full after its property name, giving a JSON array of
            // strings.
            if (member.GuideParticipantIdsOption.IsSet)
            {
                writer.WritePropertyName("guideParticipantIds");
                JsonSerializer.Serialize(writer, member.GuideParticipantIds, jsonSerializerOptions);
            }

            // As with sportClass, a set null becomes an explicit JSON null, which Read then leaves
            // unset.
            if (member.GuideEligibleForMedalOption.IsSet)
            {
                if (member.GuideEligibleForMedalOption.Value != null)
                    writer.WriteBoolean("guideEligibleForMedal", member.GuideEligibleForMedalOption.Value.Value);
                else
                    writer.WriteNull("guideEligibleForMedal");
            }
        }
    }
}
