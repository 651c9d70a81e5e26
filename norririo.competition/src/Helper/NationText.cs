/*
 * Extension methods that pick the nation text and flag name printed for a competitor or club,
 * following the competition's NationPrintout setting. The parameterless overloads read that
 * setting from the owning Competition. They fall back to NationCode when there is no competition,
 * including for a null object, which the mode overloads then turn into an empty string. In
 * NationCode mode the text and the flag name match. In ClubRegionCode mode the text is the region
 * alone, while the flag name joins nation and region with an underscore. Modes not handled give an
 * empty string.
 */
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Helper
{
    public static class NationText
    {
        /// <summary>
        /// Removed from club region strings by CleanRegion before they are printed as text.
        /// </summary>
        private const string SwissAlabusPrefix = "1.KLV.";

        #region helper

        /// <summary>
        /// Null or blank input gives an empty string; otherwise every occurrence of the prefix is
        /// removed, wherever it appears in the string.
        /// </summary>
        public static string CleanRegion(this string region)
        {
            return !string.IsNullOrWhiteSpace(region) ? region.Replace(SwissAlabusPrefix, "") : "";
        }

        #endregion helper

        public static string ToSelectedNationText(this Competitor competitor)
        {
            // A null competitor takes the NationCode branch, where the two-argument overload
            // returns an empty string.
            return competitor?.Competition != null ? competitor.ToSelectedNationText(competitor.Competition.NationPrintout) : competitor.ToSelectedNationText(NationPrintout.NationCode);
        }

        public static string ToSelectedNationText(this Competitor competitor, NationPrintout np)
        {
            if (competitor == null)
            {
                return "";
            }

            switch (np)
            {
                case NationPrintout.NationCode:
                    // The competitor's own nation takes precedence. The club's nation is only the
                    // fallback and is returned even when empty, since only null is checked.
                    if (!string.IsNullOrWhiteSpace(competitor.Nation))
                    {
                        return competitor.Nation;
                    }

                    if (competitor.Club?.Nation != null)
                    {
                        return competitor.Club.Nation;
                    }

                    return "";

                case NationPrintout.ClubRegionCode:
                    // Uses DynamicRegion as it stands, without CleanRegion, unlike the club
                    // overload.
                    return competitor.DynamicRegion ?? "";

                default:
                    return "";
            }
        }

        public static string ToSelectedNationText(this Club club)
        {
            return club?.Competition != null ? club.ToSelectedNationText(club.Competition.NationPrintout) : club.ToSelectedNationText(NationPrintout.NationCode);
        }

        public static string ToSelectedNationText(this Club club, NationPrintout np)
        {
            if (club == null)
            {
                return "";
            }

            switch (np)
            {
                case NationPrintout.NationCode:
                    // Returned unchanged, so a club without a nation yields null here rather than
                    // an empty string.
                    return club.Nation;

                case NationPrintout.ClubRegionCode:
                    // Region text goes through CleanRegion, so the prefix is stripped from printed
                    // club regions.
                    return club?.Region != null ? CleanRegion(club.Region) : "";

                default:
                    return "";
            }
        }

        public static string ToSelectedNationFlagName(this Competitor competitor)
        {
            return competitor?.Competition != null ? competitor.ToSelectedNationFlagName(competitor.Competition.NationPrintout) : ToSelectedNationFlagName(competitor, NationPrintout.NationCode);
        }

        public static string ToSelectedNationFlagName(this Competitor competitor, NationPrintout np)
        {
            if (competitor == null)
            {
                return "";
            }

            switch (np)
            {
                case NationPrintout.NationCode:
                    if (!string.IsNullOrWhiteSpace(competitor.Nation))
                    {
                        return competitor.Nation;
                    }

                    if (competitor.Club?.Nation != null)
                    {
                        return competitor.Club.Nation;
                    }

                    return "";

                case NationPrintout.ClubRegionCode:
                    // A non-blank Region selects this form, but the suffix comes from
                    // DynamicRegion. With club nation X and DynamicRegion Y, the name is X_Y; the
                    // competitor's own nation is used only when there is no club.
                    if (!string.IsNullOrWhiteSpace(competitor.Region))
                    {
                        return competitor.Club != null ? competitor.Club.Nation + "_" + competitor.DynamicRegion : competitor.Nation + "_" + competitor.DynamicRegion;
                    }

                    // This fallback uses the club's raw region without CleanRegion, so any prefix
                    // stays in the flag name.
                    if (competitor.Club?.Region != null)
                    {
                        return competitor.Club.Nation + "_" + competitor.Club.Region;
                    }

                    return "";

                default:
                    return "";
            }
        }

        public static string ToSelectedNationFlagName(this Club club)
        {
            return club?.Competition != null ? club.ToSelectedNationFlagName(club.Competition.NationPrintout) : ToSelectedNationFlagName(club, NationPrintout.NationCode);
        }

        public static string ToSelectedNationFlagName(this Club club, NationPrintout np)
        {
            if (club == null)
            {
                return "";
            }

            switch (np)
            {
                case NationPrintout.NationCode:
                    return club.Nation;

                case NationPrintout.ClubRegionCode:
                    // Raw region again: nation X and region Y give X_Y, and a club without a
                    // region gets an empty string.
                    return club?.Region != null ? club.Nation + "_" + club.Region : "";

                default:
                    return "";
            }
        }
    }
}
