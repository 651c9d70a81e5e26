/*
 * Converts ResultStatus to and from a JSON string, reading through ResultStatusValueConverter.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
	/// JsonConverter for JsonSerializer.
	public class ResultStatusJsonConverter : JsonConverter<ResultStatus>
	{
		public override ResultStatus Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			// A JSON null or a string outside the known names leaves resultStatus null, and that
			// ends in JsonException.
			var resultStatus = reader.GetString() != null ? ResultStatusValueConverter.FromStringOrDefault(reader.GetString()!) : null;
			if (resultStatus != null)
				return (ResultStatus)resultStatus;

			throw new JsonException();
		}

		public override void Write(Utf8JsonWriter writer, ResultStatus resultStatus, JsonSerializerOptions options)
		{
			// Writes the enum member's name through ToString.
			writer.WriteStringValue(resultStatus.ToString());
		}
	}
}
