/*
 * Converts competitor kinds between the Syvoto enum and CompetitorType, which the alias binds to
 * the Dradetra.Athletics type rather than the local enum. ToCompetitorType is an extension method,
 * while FromCompetitorType is a plain static method. In either direction, any value outside the
 * three named members throws ArgumentOutOfRangeException.
 */
using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using SyvotoS = SyvotoStructure.Enums;
using CompetitorType = Dradetra.Athletics.Enums.CompetitorType;

namespace norririo.resources.SyvotoHelpers
{
    /// <summary>
    /// Maps competitor types one to one between the Syvoto codes and CompetitorType.
    /// </summary>
    public static class SyvotoCompetitorTypeHelper
    {
        public static CompetitorType ToCompetitorType(this SyvotoS.SyvotoCompetitorType e)
        {
            switch (e)
            {
                case SyvotoS.SyvotoCompetitorType.Single:
                    return CompetitorType.Single;
                case SyvotoS.SyvotoCompetitorType.Relay:
                    return CompetitorType.Relay;
                case SyvotoS.SyvotoCompetitorType.Team:
                    return CompetitorType.Team;
                // Undefined values, such as an integer cast to the enum, reach this branch.
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Not an extension method, so callers write
        /// SyvotoCompetitorTypeHelper.FromCompetitorType(x).
        /// </summary>
        public static SyvotoS.SyvotoCompetitorType FromCompetitorType(CompetitorType e)
        {
            switch (e)
            {
                case CompetitorType.Single:
                    return SyvotoS.SyvotoCompetitorType.Single;
                case CompetitorType.Relay:
                    return SyvotoS.SyvotoCompetitorType.Relay;
                case CompetitorType.Team:
                    return SyvotoS.SyvotoCompetitorType.Team;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }
    }
}
