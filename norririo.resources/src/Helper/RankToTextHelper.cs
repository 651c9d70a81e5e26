using System.Globalization;

namespace norririo.resources.Helper
{
    /// <summary>
    /// A rank as ordinal text: English ordinals (1st, 2nd, 3rd, 4th, 11th...) for English and the
    /// invariant culture, "1." for the other languages.
    /// </summary>
    public static class RankToTextHelper
    {
        public static string RankToText(int rank, CultureInfo culture)
        {
            var language = (culture ?? CultureInfo.InvariantCulture).TwoLetterISOLanguageName;
            if (language != "en" && language != "iv")
            {
                return rank.ToString(CultureInfo.InvariantCulture) + ".";
            }

            string suffix = "th";
            if (rank % 100 < 11 || rank % 100 > 13)
            {
                switch (rank % 10)
                {
                    case 1:
                        suffix = "st";
                        break;
                    case 2:
                        suffix = "nd";
                        break;
                    case 3:
                        suffix = "rd";
                        break;
                }
            }
            return rank.ToString(CultureInfo.InvariantCulture) + suffix;
        }
    }
}
