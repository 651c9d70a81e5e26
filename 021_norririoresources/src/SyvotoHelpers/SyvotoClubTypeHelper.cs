using System;
using norririo.resources.Enums;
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
                case SyvotoS.SyvotoClubType.None:
                    return ClubType.Sonstige;
                case SyvotoS.SyvotoClubType.StammVerein:
                    return ClubType.Stammverein;
                case SyvotoS.SyvotoClubType.Startgemeischaft:
                    return ClubType.Startgemeinschaft;
                case SyvotoS.SyvotoClubType.Landesgruppe:
                    return ClubType.Lg;
                case SyvotoS.SyvotoClubType.Ort:
                    return ClubType.Ort;
                // Verein and StammVerein both map to Stammverein, so a round trip turns Verein
                // into StammVerein.
                case SyvotoS.SyvotoClubType.Verein:
                    return ClubType.Stammverein;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Every local value maps back; Verein is never produced here.
        /// </summary>
        public static SyvotoS.SyvotoClubType FromClubType(ClubType e)
        {
            switch (e)
            {
                case ClubType.Stammverein:
                    return SyvotoS.SyvotoClubType.StammVerein;
                case ClubType.Startgemeinschaft:
                    return SyvotoS.SyvotoClubType.Startgemeischaft;
                case ClubType.Lg:
                    return SyvotoS.SyvotoClubType.Landesgruppe;
                case ClubType.Ort:
                    return SyvotoS.SyvotoClubType.Ort;
                case ClubType.Sonstige:
                    return SyvotoS.SyvotoClubType.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }
    }
}
