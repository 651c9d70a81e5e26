/*
 * Extension methods that fill a Club's code and regional fields from the base-data store.
 * GetBaseClub finds the matching store entry. Each Hard setter calls it and copies one field, and
 * each Soft setter does so only when that field is blank. The regional-data pairs run region
 * first, so a region filled there can feed the padded-code lookup in the calls that follow, each
 * of which repeats the store search. GetOrCreateNationClub supplies a club that stands for a
 * competitor's nation.
 */
using System;
using System.Linq;
using norririo.resources;

namespace norririo.competition.Helper
{
    public static class ClubHelper
    {

        public static norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club GetBaseClub(this Club club)
        {
            // internal ids are considered to be more safe than external ids; so try the external one as last resort
            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club bclub = null;
            if (!string.IsNullOrWhiteSpace(club.Code))
            {
                // First pass: exact code match regardless of region, so the first store club with
                // that code wins.
                bclub = StaticJsonStore.JBaseClubs.Values.FirstOrDefault(jv => jv.Code == club.Code);
            }
        
            if (bclub == null && !string.IsNullOrWhiteSpace(club.Region) && !string.IsNullOrWhiteSpace(club.Code) && club.Code != "0")
            {
                // Second pass joins region and code left-padded with zeros to 7 characters, so
                // Region "X" and Code "123" give "X0000123". A code of "0" skips this pass, and
                // PadLeft never shortens, so codes of 7 or more characters are used as they are.
                string ladvCode = club.Region + club.Code.PadLeft(7, '0');
                bclub = StaticJsonStore.JBaseClubs.Values.FirstOrDefault(jv => jv.Code != null && jv.LV == club.Region && jv.Code == ladvCode);
            }

            // The last pass compares names ignoring case, and it runs even when club.Code is
            // blank.
            if (bclub == null)
            {
                // before we give up; try the names:
                bclub = StaticJsonStore.JBaseClubs.Values.FirstOrDefault(jv => String.Equals(jv.Name, club.Name, StringComparison.InvariantCultureIgnoreCase));
            }

            return bclub;
        }

        /// <summary>
        /// Soft variants only fill blanks: they return false without any lookup when the field
        /// already has text, and otherwise return the Hard result.
        /// </summary>
        public static bool SetClubCodeSoft(this Club club)
        {
            return string.IsNullOrWhiteSpace(club.Code) ? club.SetClubCodeHard() : false;
        }

        /// <summary>
        /// Returns true whenever a store club is found and copies its value as is, so a blank store
        /// value overwrites the field; the other Hard setters follow the same pattern.
        /// </summary>
        public static bool SetClubCodeHard(this Club club)
        {
            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club bclub = club.GetBaseClub();
            if (bclub != null)
            {
                club.Code = bclub.Code;
                return true;
            }
            return false;
        }

        public static bool SetClubRegionSoft(this Club club)
        {
            return string.IsNullOrWhiteSpace(club.Region) ? club.SetClubRegionHard() : false;
        }

        public static bool SetClubRegionHard(this Club club)
        {
            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club bclub = club.GetBaseClub();
            if (bclub != null)
            {
                club.Region = bclub.LV;
                return true;
            }
            return false;
        }

        public static bool SetClubAreaSoft(this Club club)
        {
            return string.IsNullOrWhiteSpace(club.Area) ? club.SetClubAreaHard() : false;
        }

        public static bool SetClubAreaHard(this Club club)
        {
            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club bclub = club.GetBaseClub();
            if (bclub != null)
            {
                club.Area = bclub.Area;
                return true;
            }
            return false;
        }

        public static bool SetClubDistrictSoft(this Club club)
        {
            return string.IsNullOrWhiteSpace(club.District) ? club.SetClubDistrictHard() : false;
        }

        public static bool SetClubDistrictHard(this Club club)
        {
            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club bclub = club.GetBaseClub();
            if (bclub != null)
            {
                club.District = bclub.District;
                return true;
            }
            return false;
        }

        public static bool SetClubTownSoft(this Club club)
        {
            return string.IsNullOrWhiteSpace(club.Town) ? club.SetClubTownHard() : false;
        }

        public static bool SetClubTownHard(this Club club)
        {
            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club bclub = club.GetBaseClub();
            if (bclub != null)
            {
                club.Town = bclub.Town;
                return true;
            }
            return false;
        }        

        public static void SetClubRegionalDataSoft(this Club club)
        {
            // Region goes first because GetBaseClub's padded-code pass needs club.Region. Each
            // call repeats the store search, and the boolean results are ignored.
            club.SetClubRegionSoft();
            club.SetClubDistrictSoft();
            club.SetClubAreaSoft();
            club.SetClubTownSoft();
        }

        public static void SetClubRegionalDataHard(this Club club)
        {
            club.SetClubRegionHard();
            club.SetClubDistrictHard();
            club.SetClubAreaHard();
            club.SetClubTownHard();
        }

        /// <summary>
        /// Returns null when the competitor has no nation; otherwise it returns the first
        /// competition club with that nation, which can be any club sharing it.
        /// </summary>
        public static Club GetOrCreateNationClub(Competitor competitor)
        {
            if (competitor.Nation == null)
            {
                return null;
            }
            Club nationClub = competitor.Competition.Clubs.FirstOrDefault(c => c.Nation == competitor.Nation);
            if (nationClub != null)
            {
                return nationClub;
            }
            // The new club is built for the competitor's Serie and competition, but it is not
            // added to Competition.Clubs here.
            nationClub = new Club(competitor.Serie);
            nationClub.Competition = competitor.Competition;
            nationClub.Nation = competitor.Nation;
            // The name comes from the country list by case-insensitive code. If none is found or
            // it is blank, the nation code itself becomes the name and a warning is logged.
            nationClub.Name = StaticJsonStore.JCountries.Values.FirstOrDefault(c => string.Equals(c.strCode, competitor.Nation, StringComparison.InvariantCultureIgnoreCase))?.strName;
            if (string.IsNullOrWhiteSpace(nationClub.Name))
            {
                nationClub.Name = nationClub.Nation;
                GlobalListener.Instance.NotifyGlobalLog(typeof(ClubHelper), "Warning, Name for Club for Nation "+nationClub.Nation+" can not be set", GlobalLogLevel.Warning);
            }
            nationClub.UpdateNavigation();
            return nationClub;
        }

    }
}
