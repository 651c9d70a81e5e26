using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using SyvotoS = SyvotoStructure.Enums;

namespace norririo.resources.SyvotoHelpers
{
    /// <summary>
    /// Maps the venue setting; only Indoor and Outdoor have local counterparts.
    /// </summary>
    public static class SyvotoEnvironmentHelper
    {
        public static CompetitionEnvironment ToCompetitionEnvironment(this SyvotoS.SyvotoEnvironment e)
        {
            switch (e)
            {
                case SyvotoS.SyvotoEnvironment.Indoor:
                    return CompetitionEnvironment.Indoor;
                case SyvotoS.SyvotoEnvironment.Outdoor:
                    return CompetitionEnvironment.Outdoor;
                // Unknown has no local value, so it throws like an undefined value.
                case SyvotoS.SyvotoEnvironment.Unknown:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Anything other than Indoor or Outdoor becomes Unknown instead of throwing, which
        /// differs from the reverse direction.
        /// </summary>
        public static SyvotoS.SyvotoEnvironment FromCompetitionEnvironment(CompetitionEnvironment e)
        {
            switch (e)
            {
                case CompetitionEnvironment.Indoor:
                    return SyvotoS.SyvotoEnvironment.Indoor;
                case CompetitionEnvironment.Outdoor:
                    return SyvotoS.SyvotoEnvironment.Outdoor;
                default:
                    return SyvotoS.SyvotoEnvironment.Unknown;
            }
        }
    }
}
