/*
 * Converts between SyvotoGender and Gender and renders a one-letter code. ToCode and ToGender are
 * extension methods on SyvotoGender, while FromGender is a plain static method. ToCode never
 * throws, but both enum conversions throw ArgumentOutOfRangeException for values outside Male,
 * Female and Mixed.
 */
using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using SyvotoS = SyvotoStructure.Enums;

namespace norririo.resources.SyvotoHelpers
{
    /// <summary>
    /// Gender conversions between the Syvoto codes and Gender, plus single-letter codes.
    /// </summary>
    public static class SyvotoGenderHelper
    {
        /// <summary>
        /// Female gives "W", not "F", and any value other than the three named ones gives an empty
        /// string.
        /// </summary>
        public static string ToCode(this SyvotoS.SyvotoGender g)
        {
            switch (g)
            {
                case SyvotoS.SyvotoGender.Male:
                    return "M";
                case SyvotoS.SyvotoGender.Female:
                    return "W";
                case SyvotoS.SyvotoGender.Mixed:
                    return "X";
                default:
                    return "";
            }
        }

        public static Gender ToGender(this SyvotoS.SyvotoGender e)
        {
            switch (e)
            {
                case SyvotoS.SyvotoGender.Male:
                    return Gender.Male;
                case SyvotoS.SyvotoGender.Female:
                    return Gender.Female;
                case SyvotoS.SyvotoGender.Mixed:
                    return Gender.Mixed;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Not an extension method, so callers write SyvotoGenderHelper.FromGender(g).
        /// </summary>
        public static SyvotoS.SyvotoGender FromGender(Gender e)
        {
            switch (e)
            {
                case Gender.Male:
                    return SyvotoS.SyvotoGender.Male;
                case Gender.Female:
                    return SyvotoS.SyvotoGender.Female;
                case Gender.Mixed:
                    return SyvotoS.SyvotoGender.Mixed;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }
    }
}
