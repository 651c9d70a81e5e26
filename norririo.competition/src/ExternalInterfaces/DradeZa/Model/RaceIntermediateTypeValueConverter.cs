/*
 * Maps between RaceIntermediateType members and their JSON strings. Matching uses
 * string.Equals(string), which is ordinal and case-sensitive, so "start" matches nothing.
 * FromString throws on an unknown string, FromStringOrDefault returns null instead, and
 * ToJsonValue goes the other way. A null argument to either From method throws
 * NullReferenceException at the first Equals call.
 */
using System;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Provides a way to convert <see cref="RaceIntermediateType"/> values
    /// </summary>
    public static class RaceIntermediateTypeValueConverter
    {
        /// <returns><see cref="RaceIntermediateType"/></returns>
        public static RaceIntermediateType FromString(string value)
        {
            // Each string equals the enum member's name, so ToJsonValue output parses back to the
            // same member.
            if (value.Equals("Start"))
                return RaceIntermediateType.Start;

            if (value.Equals("RoadUnofficial"))
                return RaceIntermediateType.RoadUnofficial;

            if (value.Equals("RoadOfficial"))
                return RaceIntermediateType.RoadOfficial;

            if (value.Equals("StadiumUnofficial"))
                return RaceIntermediateType.StadiumUnofficial;

            if (value.Equals("StadiumOfficial"))
                return RaceIntermediateType.StadiumOfficial;

            if (value.Equals("Finish"))
                return RaceIntermediateType.Finish;

            // This is reached for any string outside the six names, for example "Finish " with a
            // trailing space.
            throw new NotImplementedException("Could not convert value to type RaceIntermediateType: '" + value + "'");
        }

        /// <returns><see cref="RaceIntermediateType"/>?</returns>
        public static RaceIntermediateType? FromStringOrDefault(string value)
        {
            if (value.Equals("Start"))
                return RaceIntermediateType.Start;
            if (value.Equals("RoadUnofficial"))
                return RaceIntermediateType.RoadUnofficial;
            if (value.Equals("RoadOfficial"))
                return RaceIntermediateType.RoadOfficial;
            if (value.Equals("StadiumUnofficial"))
                return RaceIntermediateType.StadiumUnofficial;
            if (value.Equals("StadiumOfficial"))
                return RaceIntermediateType.StadiumOfficial;
            if (value.Equals("Finish"))
                return RaceIntermediateType.Finish;

            // Null signals an unknown string, and callers decide whether that is an error.
            return null;
        }

        /// <returns><see cref="string"/></returns>
        public static string ToJsonValue(RaceIntermediateType value)
        {
            if (value == RaceIntermediateType.Start)
                return "Start";

            if (value == RaceIntermediateType.RoadUnofficial)
                return "RoadUnofficial";

            if (value == RaceIntermediateType.RoadOfficial)
                return "RoadOfficial";

            if (value == RaceIntermediateType.StadiumUnofficial)
                return "StadiumUnofficial";

            if (value == RaceIntermediateType.StadiumOfficial)
                return "StadiumOfficial";

            if (value == RaceIntermediateType.Finish)
                return "Finish";

            // This is reached for values outside the declared members, such as
            // (RaceIntermediateType)0, since the enum starts at 1.
            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }
}
