/*
 * Computes a competitor's age at the competition start and looks up the competitor's code among
 * the stored base athletes. The age overloads accept either a competitor or a base-data athlete
 * and all end in GetAge, returning 0 when the competitor or competition is null. The code lookup
 * matches the competitor's first name, last name and birth year, then narrows the result by club
 * code or by club name. The Soft and Hard setters apply a found code, the Soft one only when the
 * competitor has no code yet.
 */
using System.Linq;
using norririo.resources;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;

namespace norririo.competition.Helper
{
    public static class CompetitorHelper
    {
        private const int LuxReferenceMonth = 11;
        private const int LuxReferenceDay = 1;

        public static int GetClassAge(this Competitor comp) => comp == null ? 0 : GetClassAge(comp.Competition, comp.Yob, comp.Mob, comp.Dob);
        /// <summary>
        /// A missing month or day becomes 0, which turns off the birthday adjustment in GetAge.
        /// </summary>
        public static int GetClassAge(this norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete, Competition competition) => baseAthlete is null || competition is null ? 0 : GetClassAge(competition, baseAthlete.Yob, baseAthlete.Mob ?? 0, baseAthlete.Dob ?? 0);
        /// <summary>
        /// Class age is computed by GetAge with the same inputs.
        /// </summary>
        public static int GetClassAge(Competition competition, int yob, int mob, int dob) => competition == null ? 0 : GetAge(competition, yob, mob, dob);

        public static int GetAge(this Competitor comp) => comp == null ? 0 : GetAge(comp.Competition, comp.Yob, comp.Mob, comp.Dob);
        public static int GetAge(this norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete, Competition competition) => baseAthlete is null || competition is null ? 0 : GetClassAge(competition, baseAthlete.Yob, baseAthlete.Mob ?? 0, baseAthlete.Dob ?? 0);
        public static int GetAge(Competition competition, int yob, int mob, int dob)
        {
            if (competition == null)
                return 0;
            // The base value is the difference between the start year and the birth year. For
            // example, a start in month 3 with a birth in month 6 later lowers this difference by
            // one.
            int age = competition.Start.Year - yob;
            // The birthday adjustment is applied only when both month and day are known and the
            // competition asks for full birthdates.
            if (mob > 0 && dob > 0 && competition.UseFullBirthdateIfAvailable)
            {
                if (competition.Start.Month < mob || (competition.Start.Month == mob && competition.Start.Day < dob))
                    age--;
            }

            return age;
        }

        public static string GetCodeForCompetitor(this Competitor comp)
        {
            // The candidate list contains the base athletes with an exact match on first name,
            // last name and birth year.
            var baseAthletesWithSameName = StaticJsonStore.JBaseAthletes.Values
                .Where(jv => jv.Firstname == comp.Firstname && jv.Lastname == comp.Lastname && jv.Yob == comp.Yob).ToList();
            if (baseAthletesWithSameName.Count == 0)
                return string.Empty;
            // ReSharper disable once PossibleNullReferenceException
            if (baseAthletesWithSameName.Count == 1)
                return baseAthletesWithSameName.FirstOrDefault()?.Code;
            // ReSharper disable once PossibleNullReferenceException
            if (comp.Club != null)
            {
                // Try find same club
                var baseAthletesWithSameClub = baseAthletesWithSameName.Where(jv => jv.ClubCode == comp.Club.Code).ToList();
                // A single match on club code wins; otherwise the code of the first base club with
                // the same name is tried.
                if (baseAthletesWithSameClub.Count == 1)
                    return baseAthletesWithSameClub.FirstOrDefault()?.Code;
                // Try find same club by name
                var baseClub = StaticJsonStore.JBaseClubs.Values.FirstOrDefault(jc => jc.Name == comp.Club.Name);
                if (baseClub is not null)
                {
                    var baseAthletesWithSameClubName = baseAthletesWithSameName.Where(jv => jv.ClubCode == baseClub.Code).ToList();
                    if (baseAthletesWithSameClubName.Count == 1)
                        return baseAthletesWithSameClubName.FirstOrDefault()?.Code;
                }
            }

            // No match, or more than one candidate left, yields an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// An existing non-blank code is never overwritten; the result is true only when a new code
        /// was set.
        /// </summary>
        public static bool SetCompetitorCodeSoft(this Competitor comp)
        {
            if (!string.IsNullOrWhiteSpace(comp.Code))
                return false;
            return comp.SetCompetitorCodeHard();

        }

        /// <summary>
        /// Any found code overwrites the current one; a blank lookup result leaves the existing
        /// code unchanged and returns false.
        /// </summary>
        public static bool SetCompetitorCodeHard(this Competitor comp)
        {
            string competitorCode = comp.GetCodeForCompetitor();
            if (!string.IsNullOrWhiteSpace(competitorCode))
            {
                comp.Code = competitorCode;
                return true;
            }
            return false;
        }
    }
}
