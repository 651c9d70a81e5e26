using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A converter for handling the TournamentNodeStatus enum values type including null
    /// </summary>
    public class TournamentNodeStatusNullableJsonConverter : JsonConverter<TournamentNodeStatus?>
    {
			/// <summary>
			/// Returns a TournamentNodeStatus from the Json object
			/// </summary>
			/// <param name="reader"></param>
			/// <param name="typeToConvert"></param>
			/// <param name="options"></param>
			/// <returns></returns>
			public override TournamentNodeStatus? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				// A JSON null token yields null here, so a null value is rejected below rather
				// than returned as null.
				var enumString = reader.GetString();

				// Any string not recognised by the value converter also becomes null and is
				// rejected.
				var result = enumString == null ? null : TournamentNodeStatusValueConverter.FromStringOrDefault(enumString);

				if (result == null)
					throw new JsonException();

				return (TournamentNodeStatus)result;
			}

			/// <summary>
			/// Writes the TournamentNodeStatus to the json writer
			/// </summary>
			/// <param name="writer"></param>
			/// <param name="tournamentNodeStatus"></param>
			/// <param name="options"></param>
			/// <returns></returns>
			public override void Write(Utf8JsonWriter writer, TournamentNodeStatus? tournamentNodeStatus, JsonSerializerOptions options)
        {
            // A null status is written as the literal string "null", not as a JSON null token.
            writer.WriteStringValue(tournamentNodeStatus == null ? "null" : tournamentNodeStatus.ToString());
        }
    }
}
