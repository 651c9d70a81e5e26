/*
 * Converts race member records between JSON and RaceMember objects with System.Text.Json. Read
 * walks the reader's tokens and stores each recognised top-level property in an Option, which
 * records whether the key appeared as well as its value. It then enforces the required and
 * non-nullable rules before calling the RaceMember constructor. Write wraps WriteProperties in an
 * object, and WriteProperties checks the same rules on the way out and emits only options that are
 * set, so a key absent on input stays absent on output. Medal and card values go through
 * MedalTypeValueConverter and CardTypeValueConverter in both directions.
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
    /// A Converter for type <see cref="RaceMember" />
    /// </summary>
    public class RaceMemberJsonConverter : JsonConverter<RaceMember>
    {
        /// <summary>
        /// Reads and converts the JSON to type <see cref="RaceMember" />.
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="JsonException"></exception>
        public override RaceMember Read(
            ref Utf8JsonReader utf8JsonReader,
            Type typeToConvert,
            JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token anchors the whole loop: this object's own property
            // names sit exactly one level deeper, and its closing token returns to this depth. For
            // example, reading from a root object gives depth 0, top-level keys at depth 1, and
            // keys of a nested object at depth 2, which are skipped.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The converter must be entered positioned on an opening token; any other token, such
            // as a bare string or number, is rejected before anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each field starts as default, meaning not set, so after the loop IsSet tells whether
            // the key appeared at all, separately from whether its value was null.
            Option<string?> legTime = default;
            Option<string?> cumulativeTime = default;
            Option<string?> legRank = default;
            Option<string?> cumulativeRank = default;
            Option<int?> order = default;
            Option<string?> participantId = default;
            Option<string?> bib = default;
            Option<string?> sportClass = default;
            Option<MemberNames?> names = default;
            Option<MedalType?> medal = default;
            Option<CardType?> previousCard = default;
            Option<CardType?> card = default;
            Option<List<string>?> guideParticipantIds = default;
            Option<bool?> guideEligibleForMedal = default;
            Option<bool?> legRankIsEqual = default;
            Option<bool?> cumulativeRankIsEqual = default;
            Option<string?> legPoints = default;
            Option<string?> penalties = default;
            Option<string?> penaltyZoneTime = default;

            // Every token is read, including those inside nested values of unknown properties; the
            // depth checks below keep those inner tokens from ending the loop or being taken as
            // this object's fields.
            while (utf8JsonReader.Read())
            {
                // Only a closing token at the starting depth ends this object; the EndObject of a
                // nested object is deeper, so the loop carries on past it.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves the reader from the key onto its value, so every case below reads the
                    // value token directly.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "legTime":
                            // A JSON null here still marks the option as set, with a null value;
                            // for the four required strings the checks after the loop turn that
                            // into ArgumentNullException. A non-string token makes GetString throw
                            // InvalidOperationException.
                            legTime = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "cumulativeTime":
                            cumulativeTime = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "legRank":
                            legRank = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "cumulativeRank":
                            cumulativeRank = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "order":
                            // A JSON null leaves order unset rather than set to null, so it is
                            // treated the same as a missing key. GetInt32 throws for a non-numeric
                            // token or a number outside the int range.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                order = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "participantId":
                            participantId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "bib":
                            bib = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "sportClass":
                            sportClass = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "names":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                names = new Option<MemberNames?>(JsonSerializer.Deserialize<MemberNames>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "medal":
                            // A null medal leaves the option unset; a string value is mapped by
                            // MedalTypeValueConverter, and if that mapping yields null the
                            // not-nullable check after the loop throws.
                            string? medalRawValue = utf8JsonReader.GetString();
                            if (medalRawValue != null)
                                medal = new Option<MedalType?>(MedalTypeValueConverter.FromStringOrDefault(medalRawValue));
                            break;
                        case "previousCard":
                            string? previousCardRawValue = utf8JsonReader.GetString();
                            if (previousCardRawValue != null)
                                previousCard = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(previousCardRawValue));
                            break;
                        case "card":
                            string? cardRawValue = utf8JsonReader.GetString();
                            if (cardRawValue != null)
                                card = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(cardRawValue));
                            break;
                        case "guideParticipantIds":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                guideParticipantIds = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "guideEligibleForMedal":
                            // The three boolean fields treat JSON null as absent; GetBoolean
                            // throws for any token other than true or false.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                guideEligibleForMedal = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "legRankIsEqual":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                legRankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "cumulativeRankIsEqual":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                cumulativeRankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "legPoints":
                            // legPoints, penalties, penaltyZoneTime and sportClass have no
                            // not-null check below, so a JSON null is kept as a set option with a
                            // null value and is written back as null.
                            legPoints = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "penalties":
                            penalties = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "penaltyZoneTime":
                            penaltyZoneTime = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        // Unknown keys are ignored; if their value is an object or array, the
                        // outer loop walks through it without effect.
                        default:
                            break;
                    }
                }
            }

            // Missing-key checks come first, so an absent required property reports
            // ArgumentException, while a present but null one reaches the next group and reports
            // ArgumentNullException instead.
            if (!legTime.IsSet)
                throw new ArgumentException("Property is required for class RaceMember.", nameof(legTime));

            if (!cumulativeTime.IsSet)
                throw new ArgumentException("Property is required for class RaceMember.", nameof(cumulativeTime));

            if (!legRank.IsSet)
                throw new ArgumentException("Property is required for class RaceMember.", nameof(legRank));

            if (!cumulativeRank.IsSet)
                throw new ArgumentException("Property is required for class RaceMember.", nameof(cumulativeRank));

            // For optional fields these checks only reject an explicit null that was stored as
            // set; fields whose case skips JSON null end up unset instead and pass.
            if (legTime.IsSet && legTime.Value == null)
                throw new ArgumentNullException(nameof(legTime), "Property is not nullable for class RaceMember.");

            if (cumulativeTime.IsSet && cumulativeTime.Value == null)
                throw new ArgumentNullException(nameof(cumulativeTime), "Property is not nullable for class RaceMember.");

            if (legRank.IsSet && legRank.Value == null)
                throw new ArgumentNullException(nameof(legRank), "Property is not nullable for class RaceMember.");

            if (cumulativeRank.IsSet && cumulativeRank.Value == null)
                throw new ArgumentNullException(nameof(cumulativeRank), "Property is not nullable for class RaceMember.");

            if (order.IsSet && order.Value == null)
                throw new ArgumentNullException(nameof(order), "Property is not nullable for class RaceMember.");

            if (participantId.IsSet && participantId.Value == null)
                throw new ArgumentNullException(nameof(participantId), "Property is not nullable for class RaceMember.");

            if (bib.IsSet && bib.Value == null)
                throw new ArgumentNullException(nameof(bib), "Property is not nullable for class RaceMember.");

            if (names.IsSet && names.Value == null)
                throw new ArgumentNullException(nameof(names), "Property is not nullable for class RaceMember.");

            if (medal.IsSet && medal.Value == null)
                throw new ArgumentNullException(nameof(medal), "Property is not nullable for class RaceMember.");

            if (previousCard.IsSet && previousCard.Value == null)
                throw new ArgumentNullException(nameof(previousCard), "Property is not nullable for class RaceMember.");

            if (card.IsSet && card.Value == null)
                throw new ArgumentNullException(nameof(card), "Property is not nullable for class RaceMember.");

            if (guideParticipantIds.IsSet && guideParticipantIds.Value == null)
                throw new ArgumentNullException(nameof(guideParticipantIds), "Property is not nullable for class RaceMember.");

            if (legRankIsEqual.IsSet && legRankIsEqual.Value == null)
                throw new ArgumentNullException(nameof(legRankIsEqual), "Property is not nullable for class RaceMember.");

            if (cumulativeRankIsEqual.IsSet && cumulativeRankIsEqual.Value == null)
                throw new ArgumentNullException(nameof(cumulativeRankIsEqual), "Property is not nullable for class RaceMember.");

            // Required strings are passed unwrapped, while the optional fields are passed as their
            // Option, so RaceMember keeps the set or unset distinction that WriteProperties relies
            // on.
            return new RaceMember(legTime.Value!, cumulativeTime.Value!, legRank.Value!, cumulativeRank.Value!, order, participantId, bib, sportClass, names, medal, previousCard, card, guideParticipantIds, guideEligibleForMedal, legRankIsEqual, cumulativeRankIsEqual, legPoints, penalties, penaltyZoneTime);
        }

        /// <summary>
        /// Writes the JSON representation of <see cref="RaceMember" />.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="raceMember"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(
            Utf8JsonWriter writer,
            RaceMember raceMember,
            JsonSerializerOptions jsonSerializerOptions)
        {
            // WriteProperties emits only name and value pairs, so the enclosing braces are written
            // here around it.
            writer.WriteStartObject();

            WriteProperties(writer, raceMember, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="RaceMember" />.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="raceMember"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(
            Utf8JsonWriter writer,
            RaceMember raceMember,
            JsonSerializerOptions jsonSerializerOptions)
        {
            // All checks run before the first property is written, so a RaceMember that fails one
            // produces no properties on the writer.
            if (raceMember.LegTime == null)
                throw new ArgumentNullException(nameof(raceMember.LegTime), "Property is required for class RaceMember.");

            if (raceMember.CumulativeTime == null)
                throw new ArgumentNullException(nameof(raceMember.CumulativeTime), "Property is required for class RaceMember.");

            if (raceMember.LegRank == null)
                throw new ArgumentNullException(nameof(raceMember.LegRank), "Property is required for class RaceMember.");

            if (raceMember.CumulativeRank == null)
                throw new ArgumentNullException(nameof(raceMember.CumulativeRank), "Property is required for class RaceMember.");

            // For these four optional fields a set option must carry a value; an unset option is
            // allowed and simply omits the key.
            if (raceMember.ParticipantIdOption.IsSet && raceMember.ParticipantId == null)
                throw new ArgumentNullException(nameof(raceMember.ParticipantId), "Property is required for class RaceMember.");

            if (raceMember.BibOption.IsSet && raceMember.Bib == null)
                throw new ArgumentNullException(nameof(raceMember.Bib), "Property is required for class RaceMember.");

            if (raceMember.NamesOption.IsSet && raceMember.Names == null)
                throw new ArgumentNullException(nameof(raceMember.Names), "Property is required for class RaceMember.");

            if (raceMember.GuideParticipantIdsOption.IsSet && raceMember.GuideParticipantIds == null)
                throw new ArgumentNullException(nameof(raceMember.GuideParticipantIds), "Property is required for class RaceMember.");

            // The four required strings are always written, in this fixed order; the optional ones
            // follow only when their option is set.
            writer.WriteString("legTime", raceMember.LegTime);
            writer.WriteString("cumulativeTime", raceMember.CumulativeTime);
            writer.WriteString("legRank", raceMember.LegRank);
            writer.WriteString("cumulativeRank", raceMember.CumulativeRank);

            if (raceMember.OrderOption.IsSet)
                writer.WriteNumber("order", raceMember.OrderOption.Value!.Value);

            if (raceMember.ParticipantIdOption.IsSet)
                writer.WriteString("participantId", raceMember.ParticipantId);

            if (raceMember.BibOption.IsSet)
                writer.WriteString("bib", raceMember.Bib);

            // Nullable optionals have three output states: unset omits the key, set with null
            // writes JSON null, and set with a value writes the string.
            if (raceMember.SportClassOption.IsSet)
                if (raceMember.SportClassOption.Value != null)
                    writer.WriteString("sportClass", raceMember.SportClass);
                else
                    writer.WriteNull("sportClass");

            if (raceMember.NamesOption.IsSet)
            {
                writer.WritePropertyName("names");
                // The nested object is serialized with the same options, so any converter
                // registered there for MemberNames is used.
                JsonSerializer.Serialize(writer, raceMember.Names, jsonSerializerOptions);
            }
            if (raceMember.MedalOption.IsSet)
            {
                 // The enum value is turned back into its JSON string by the same
                 // MedalTypeValueConverter that Read uses to parse it.
                 var medalRawValue = MedalTypeValueConverter.ToJsonValue(raceMember.Medal!.Value);
                 writer.WriteString("medal", medalRawValue);
            }

            if (raceMember.PreviousCardOption.IsSet)
            {
                 var previousCardRawValue = CardTypeValueConverter.ToJsonValue(raceMember.PreviousCard!.Value);
                 writer.WriteString("previousCard", previousCardRawValue);
            }

            if (raceMember.CardOption.IsSet)
            {
                 var cardRawValue = CardTypeValueConverter.ToJsonValue(raceMember.Card!.Value);
                 writer.WriteString("card", cardRawValue);
            }

            if (raceMember.GuideParticipantIdsOption.IsSet)
            {
                writer.WritePropertyName("guideParticipantIds");
                JsonSerializer.Serialize(writer, raceMember.GuideParticipantIds, jsonSerializerOptions);
            }
            // Unlike the two rank-equality flags below, a set but null value here is written as
            // JSON null.
            if (raceMember.GuideEligibleForMedalOption.IsSet)
                if (raceMember.GuideEligibleForMedalOption.Value != null)
                    writer.WriteBoolean("guideEligibleForMedal", raceMember.GuideEligibleForMedalOption.Value!.Value);
                else
                    writer.WriteNull("guideEligibleForMedal");

            // These flags are written only with a value; Read rejects a stored null for them and
            // never produces one.
            if (raceMember.LegRankIsEqualOption.IsSet)
                writer.WriteBoolean("legRankIsEqual", raceMember.LegRankIsEqualOption.Value!.Value);

            if (raceMember.CumulativeRankIsEqualOption.IsSet)
                writer.WriteBoolean("cumulativeRankIsEqual", raceMember.CumulativeRankIsEqualOption.Value!.Value);

            if (raceMember.LegPointsOption.IsSet)
                if (raceMember.LegPointsOption.Value != null)
                    writer.WriteString("legPoints", raceMember.LegPoints);
                else
                    writer.WriteNull("legPoints");

            if (raceMember.PenaltiesOption.IsSet)
                if (raceMember.PenaltiesOption.Value != null)
                    writer.WriteString("penalties", raceMember.Penalties);
                else
                    writer.WriteNull("penalties");

            // Output key order follows the order of these blocks, not the order of keys in any
            // JSON that was read.
            if (raceMember.PenaltyZoneTimeOption.IsSet)
                if (raceMember.PenaltyZoneTimeOption.Value != null)
                    writer.WriteString("penaltyZoneTime", raceMember.PenaltyZoneTime);
                else
                    writer.WriteNull("penaltyZoneTime");
        }
    }
}
