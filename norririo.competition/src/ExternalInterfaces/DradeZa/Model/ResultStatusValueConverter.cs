/*
 * Maps the ten ResultStatus members to their wire strings and back, one string per member. The
 * JSON converters here use FromStringOrDefault when reading, and ResultRootJsonConverter uses
 * ToJsonValue when writing.
 */
using System;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
	public static class ResultStatusValueConverter
	{
		/// <summary>
		/// Compares with string.Equals, which is ordinal and case-sensitive, so "live" does not
		/// match "Live". Any string outside the ten names throws NotImplementedException, and a
		/// null value throws NullReferenceException from the first Equals call.
		/// </summary>
		public static ResultStatus FromString(string value)
		{
			if (value.Equals("Undefined"))
				return ResultStatus.Undefined;
			if (value.Equals("Initial"))
				return ResultStatus.Initial;
			if (value.Equals("StartList"))
				return ResultStatus.StartList;
			if (value.Equals("Live"))
				return ResultStatus.Live;
			if (value.Equals("Unofficial"))
				return ResultStatus.Unofficial;
			if (value.Equals("Official"))
				return ResultStatus.Official;
			if (value.Equals("Protested"))
				return ResultStatus.Protested;
			if (value.Equals("Intermediate"))
				return ResultStatus.Intermediate;
			if (value.Equals("Partial"))
				return ResultStatus.Partial;
			if (value.Equals("Provisional"))
				return ResultStatus.Provisional;

			throw new NotImplementedException($"Could not convert value to type ResultStatus: '{value}'");
		}

		/// <summary>
		/// Uses the same matching as FromString, but an unknown string returns null instead of
		/// throwing. The callers here turn that null into JsonException or ArgumentNullException.
		/// </summary>
		public static ResultStatus? FromStringOrDefault(string value)
		{
			if (value.Equals("Undefined"))
				return ResultStatus.Undefined;
			if (value.Equals("Initial"))
				return ResultStatus.Initial;
			if (value.Equals("StartList"))
				return ResultStatus.StartList;
			if (value.Equals("Live"))
				return ResultStatus.Live;
			if (value.Equals("Unofficial"))
				return ResultStatus.Unofficial;
			if (value.Equals("Official"))
				return ResultStatus.Official;
			if (value.Equals("Protested"))
				return ResultStatus.Protested;
			if (value.Equals("Intermediate"))
				return ResultStatus.Intermediate;
			if (value.Equals("Partial"))
				return ResultStatus.Partial;
			if (value.Equals("Provisional"))
				return ResultStatus.Provisional;

			return null;
		}

		/// <summary>
		/// Each member returns the exact text that FromString accepts, so the mapping round-trips.
		/// A value cast from a number outside the ten members throws NotImplementedException.
		/// </summary>
		public static string ToJsonValue(ResultStatus value)
		{
			if (value == ResultStatus.Undefined)
				return "Undefined";
			if (value == ResultStatus.Initial)
				return "Initial";
			if (value == ResultStatus.StartList)
				return "StartList";
			if (value == ResultStatus.Live)
				return "Live";
			if (value == ResultStatus.Unofficial)
				return "Unofficial";
			if (value == ResultStatus.Official)
				return "Official";
			if (value == ResultStatus.Protested)
				return "Protested";
			if (value == ResultStatus.Intermediate)
				return "Intermediate";
			if (value == ResultStatus.Partial)
				return "Partial";
			if (value == ResultStatus.Provisional)
				return "Provisional";

			throw new NotImplementedException($"Value could not be handled: '{value}'");
		}
	}
}
