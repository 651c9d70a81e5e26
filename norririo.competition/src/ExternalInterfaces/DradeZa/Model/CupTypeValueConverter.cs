using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Converts <see cref="CupType"/> to and from JSON as byte data.
    /// </summary>
    public static class CupTypeValueConverter
    {
        /// <summary>
        /// Converts JSON string to the corresponding <see cref="CupType"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns><see cref="CupType"/></returns>
        public static CupType FromString(string value)
        {
            // Matching is ordinal and case-sensitive; "undefined" does not match. A null value
            // throws NullReferenceException.
            if (value.Equals("Undefined"))
                return CupType.Undefined;

            if (value.Equals("MultiEventPointsByRank"))
                return CupType.MultiEventPointsByRank;

            if (value.Equals("SingleEventRanks"))
                return CupType.SingleEventRanks;

            if (value.Equals("SingleEventTimes"))
                return CupType.SingleEventTimes;

            if (value.Equals("MultiEventPointsByPerf"))
                return CupType.MultiEventPointsByPerf;

            // Unknown names fail here, while FromStringOrDefault returns null for them.
            throw new NotImplementedException($"Could not convert value to type CupType: '{value}'");
        }

        /// <summary>
        /// Converts JSON string to the corresponding <see cref="CupType"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns><see cref="CupType"/></returns>
        public static CupType? FromStringOrDefault(string value)
        {
            if (value.Equals("Undefined"))
                return CupType.Undefined;

            if (value.Equals("MultiEventPointsByRank"))
                return CupType.MultiEventPointsByRank;

            if (value.Equals("SingleEventRanks"))
                return CupType.SingleEventRanks;

            if (value.Equals("SingleEventTimes"))
                return CupType.SingleEventTimes;

            if (value.Equals("MultiEventPointsByPerf"))
                return CupType.MultiEventPointsByPerf;

            // Callers treat null as an unknown name; a null argument still throws.
            return null;
        }

        /// <summary>
        /// Converts <see cref="CupType"/> to the json value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>string</returns>
        public static string ToJsonValue(CupType value)
        {
            if (value == CupType.Undefined)
                return "Undefined";

            if (value == CupType.MultiEventPointsByRank)
                return "MultiEventPointsByRank";

            if (value == CupType.SingleEventRanks)
                return "SingleEventRanks";

            if (value == CupType.SingleEventTimes)
                return "SingleEventTimes";

            if (value == CupType.MultiEventPointsByPerf)
                return "MultiEventPointsByPerf";

            // Reached only by a numeric value outside the named members, such as a cast integer.
            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }
}
