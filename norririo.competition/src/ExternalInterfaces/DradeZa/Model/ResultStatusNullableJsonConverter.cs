/*
 * Does the same conversion as ResultStatusJsonConverter, but for the nullable ResultStatus.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
	/// JsonConverter for JsonSerializer.
	public class ResultStatusNullableJsonConverter : JsonConverter<ResultStatus?>
	{
		public override ResultStatus? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			// Reading never yields null: a null token or an unknown name throws JsonException.
			var resultStatus = reader.GetString() != null ? ResultStatusValueConverter.FromStringOrDefault(reader.GetString()!) : null;
			if (resultStatus != null)
				return (ResultStatus)resultStatus;

			throw new JsonException();
		}

		public override void Write(Utf8JsonWriter writer, ResultStatus? resultStatus, JsonSerializerOptions options)
		{
			// A null status is written as the string "null", not as a JSON null token.
			writer.WriteStringValue(resultStatus?.ToString() ?? "null");
		}
	}
}
