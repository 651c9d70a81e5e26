using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using SyvotoS = SyvotoStructure.Enums;

namespace norririo.resources.SyvotoHelpers
{
    /// <summary>
    /// Maps club types between the Syvoto codes and the local ClubType enum, in both directions.
    /// </summary>
    public static class SyvotoClubTypeHelper
    {
        /// <summary>
        /// Unknown values throw ArgumentOutOfRangeException rather than falling back to Sonstige.
        /// </summary>
        public static ClubType ToClubType(this SyvotoS.SyvotoClubType e)
        {
            switch (e)
            {
                case SyvotoS.SyvotoClubType.Unknown:
                    return ClubType.Sonstige;
                // Verein and StammVerein are both Club in SyvotoStructure and map to Stammverein.
                case SyvotoS.SyvotoClubType.Club:
                    return ClubType.Stammverein;
                case SyvotoS.SyvotoClubType.RelayAlliance:
                    return ClubType.Startgemeinschaft;
                case SyvotoS.SyvotoClubType.ClubAlliance:
                    return ClubType.Lg;
                case SyvotoS.SyvotoClubType.City:
                    return ClubType.Ort;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Every local value maps back; Nation is never produced here.
        /// </summary>
        public static SyvotoS.SyvotoClubType FromClubType(ClubType e)
        {
            switch (e)
            {
                case ClubType.Stammverein:
                    return SyvotoS.SyvotoClubType.Club;
                case ClubType.Startgemeinschaft:
                    return SyvotoS.SyvotoClubType.RelayAlliance;
                case ClubType.Lg:
                    return SyvotoS.SyvotoClubType.ClubAlliance;
                case ClubType.Ort:
                    return SyvotoS.SyvotoClubType.City;
                case ClubType.Sonstige:
                    return SyvotoS.SyvotoClubType.Unknown;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }
    }
}
