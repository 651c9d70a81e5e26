/*
 * Computes whole years of age at a target date, counting a birthday as passed only once its month
 * and day are reached. The DateTime overload splits its birthdate into parts and hands them to the
 * part-based overload.
 */
using System;

namespace norririo.resources.Helper
{
    public static class AgeCalculator
    {
        public static int CalculateAge(DateTime birthdate, DateTime target)
        {
            return CalculateAge(birthdate.Year,birthdate.Month,birthdate.Day,target);
        }

        public static int CalculateAge(int Yob, int Mob, int Dob, DateTime target)
        {
            try
            {
                int age = target.Year - Yob;

                // A zero or negative month or day means the birth day is unknown, so only the year
                // difference counts. Example: year 2000, month 5, day 20 against a target in year
                // 2024, month 5, day 19 gives 24, then 23, because day 19 comes before day 20.
                if (Mob > 0 && Dob > 0)
                {
                    if (target.Month < Mob || (target.Month == Mob && target.Day < Dob))
                        age--;
                }

                return age;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
