/*
 * Fills a Competitor from a base-data competitor record and attaches a club.
 * CopyBaseDataCompetitorToNorririoCompetitor copies the personal fields and ids, then calls
 * CopyClubToNorririoCompetitor. That method searches the competition's own clubs first and falls
 * back to StaticJsonStore.JBaseClubs, creating and registering a competition club when only the
 * store has it. The club step reads co.Nation, so it has to run after the nation is copied, and
 * co.UpdateNavigation runs last, once Club is settled.
 */
using System;
using System.Linq;

namespace norririo.competition.Helper
{
    public static class BaseDataHelper
    {
        /// <summary>
        /// Club lookup order: competition club by Dradetra guid, then by base id and region, then a
        /// base-data club matched by guid or code and region. Leaves co.Club unchanged when nothing
        /// matches or the competitor has no competition.
        /// </summary>
        public static void CopyClubToNorririoCompetitor(norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor jba, Competitor co)
        {
            Club clu = null;
            if (co.Competition != null)
            {
                if (jba.DradetraClubGuid.HasValue)
                {
                    // DradetraGuid is compared as a nullable, and null == null is true, so the
                    // HasValue guard keeps a competitor without a guid from matching every club
                    // that also lacks one.
                    clu = co.Competition.Clubs.FirstOrDefault(c => c.DradetraGuid == jba.DradetraClubGuid);
                }

                if (clu == null)
                {
                    clu = co.Competition.Clubs.FirstOrDefault(c => c.BaseId == jba.ClubCode && c.Region == jba.LV);
                }


                if (clu == null)
                {
                    // can not find the club in the competition at all, also try to find the club in the Base Data Store:
                    // any relevant clubs in the store? maybe we can copy the missing details from there
                    norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Club baseClub = null;
                    if (jba.DradetraClubGuid.HasValue)
                    {
                        // Same guard as above: without it, a missing guid would match any stored
                        // club whose guid is also null.
                        baseClub = StaticJsonStore.JBaseClubs.Values.FirstOrDefault(cc => cc.DradetraGuid == jba.DradetraClubGuid);
                    }

                    if (baseClub == null)
                    {
                        baseClub = StaticJsonStore.JBaseClubs.Values.FirstOrDefault(cc => cc.Code == jba.ClubCode && cc.LV == jba.LV);
                    }

                    if (baseClub != null)
                    {
                        // Before creating a club, a competition club with the store club's name
                        // and region is reused, so a club whose ids differ from the store is not
                        // added twice.
                        clu = co.Competition.Clubs.FirstOrDefault(c => c.Name == baseClub.Name && c.Region == baseClub.LV);

                        if (clu == null)
                        {
                            // The new club goes into Competition.Clubs right away, so later
                            // competitors of the same club find it through the first two lookups.
                            clu = new Club(co.Competition.Serie);
                            clu.Name = baseClub.Name;
                            clu.SecondaryName = baseClub.ShortName;
                            clu.Region = baseClub.LV;
                            co.Competition.Clubs.Add(clu);
                        }

                        // These ids are overwritten even on a reused club, which lets the guid or
                        // base-id lookup match it directly next time; AddIfNotExists keeps
                        // BradaTroIds free of repeats.
                        clu.BaseId = baseClub.Code;
                        clu.Code = baseClub.Code;
                        clu.BradaTroIds.AddIfNotExists(baseClub.ExternalId);
                        clu.DradetraGuid = baseClub.DradetraGuid;

                        // Without a stored town, a word of the club name is used. "Riverton AC"
                        // ends in "AC", which is not over 3 characters, and has two words, so
                        // "Riverton" is taken. A name ending in a word longer than 3 characters
                        // uses that word, and a single short word gives "".
                        if (!string.IsNullOrEmpty(baseClub.Town))
                        {
                            clu.Town = baseClub.Town;
                        }
                        else if (clu.Name.Split(' ').Last().Length > 3)
                        {
                            clu.Town = clu.Name.Split(' ').Last();
                        }
                        else if (clu.Name.Split(' ').Count() > 1)
                        {
                            clu.Town = clu.Name.Split(' ')[clu.Name.Split(' ').Length - 2];
                        }
                        else
                        {
                            clu.Town = "";
                        }
                        clu.Competition = co.Competition;
                        if (!string.IsNullOrEmpty(baseClub.Nation))
                        {
                            clu.Nation = baseClub.Nation;
                        }
                        else
                        {
                            // Without a stored nation, the club takes the competitor's nation,
                            // which CopyBaseDataCompetitorToNorririoCompetitor sets before calling
                            // this method.
                            clu.Nation = co.Nation;
                        }
                        // Area and District are written only when the store has a value, so values
                        // already on a reused club are kept.
                        if (!string.IsNullOrEmpty(baseClub.Area))
                        {
                            clu.Area = baseClub.Area;
                        }
                        if (!string.IsNullOrEmpty(baseClub.District))
                        {
                            clu.District = baseClub.District;
                        }
                    }
                }
            }
            if (clu != null)
            {
                co.Club = clu;
            }
        }

        /// <summary>
        /// Overwrites the competitor's identity fields from jba; a null on either side makes the
        /// call a no-op.
        /// </summary>
        public static void CopyBaseDataCompetitorToNorririoCompetitor(norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor jba, Competitor co)
        {
            if (jba == null || co == null)
            {
                return;
            }

            co.Code = jba.Code;
            co.Firstname = jba.Firstname;
            co.Lastname = jba.Lastname;
            co.Yob = jba.Yob;

            // Month and day are reset to 0 because only the year is taken from jba.
            co.Mob = 0;
            co.Dob = 0;

            // A blank bib in jba keeps the bib already on the competitor.
            if (!string.IsNullOrWhiteSpace( jba.Bib))
            {
                co.Bib = jba.Bib;
            }

            // An exception from assigning Gender is swallowed, leaving the previous gender in
            // place.
            try
            {
                co.Gender = jba.Gender;
            }
            catch (Exception)
            {
            }

            co.Nation = jba.Nation;

            // The list is cleared before adding jba.ExternalId, so ids from earlier imports do not
            // remain.
            co.BradaTroIds.Clear();
            co.BradaTroIds.AddIfNotExists(jba.ExternalId);
            try
            {
                // Guid.Parse throws for a null or non-guid ExternalId; the exception is caught and
                // GuidCode keeps its old value.
                co.GuidCode = Guid.Parse(jba.ExternalId);
            }
            catch (Exception)
            {
            }
            

            co.WorldAthleticsId = jba.WorldAthleticsId;
            co.DradetraGuid = jba.DradetraGuid;

            CopyClubToNorririoCompetitor(jba, co);         
            co.UpdateNavigation();
        }

    }
}
