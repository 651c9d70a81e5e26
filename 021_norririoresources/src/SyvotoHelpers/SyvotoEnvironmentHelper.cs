using System;
using norririo.resources.Enums;
using SyvotoS = SyvotoStructure.Enums;

namespace norririo.resources.SyvotoHelpers
{
    /// <summary>
    /// Maps the venue setting; only Indoor and NotIndoor have local counterparts.
    /// </summary>
    public static class SyvotoEnvironmentHelper
    {
        public static CompetitionEnvironment ToCompetitionEnvironment(this SyvotoS.SyvotoEnvironment e)
        {
            switch (e)
            {
                case SyvotoS.SyvotoEnvironment.Indoor:
                    return CompetitionEnvironment.Indoor;
                case SyvotoS.SyvotoEnvironment.NotIndoor:
                    return CompetitionEnvironment.Outdoor;
                // Splitted has no local value, so it throws like an unknown value.
                case SyvotoS.SyvotoEnvironment.Splitted:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Anything other than Indoor or Outdoor becomes Splitted instead of throwing, which
        /// differs from the reverse direction.
        /// </summary>
        public static SyvotoS.SyvotoEnvironment FromCompetitionEnvironment(CompetitionEnvironment e)
        {
            switch (e)
            {
                case CompetitionEnvironment.Indoor:
                    return SyvotoS.SyvotoEnvironment.Indoor;
                case CompetitionEnvironment.Outdoor:
                    return SyvotoS.SyvotoEnvironment.NotIndoor;
                default:
                    return SyvotoS.SyvotoEnvironment.Splitted;
            }
        }
    }
}
