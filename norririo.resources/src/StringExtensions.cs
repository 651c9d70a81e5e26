using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace norririo.resources
{
    public static class StringExtensions
    {
        /// <summary>
        /// "Proper case": each word (split at blanks and hyphens) starts upper case, the rest is
        /// lower case ("MÜLLER-lüdenscheid" gives "Müller-Lüdenscheid").
        /// </summary>
        public static string ToProper(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            char[] chars = text.ToLower(CultureInfo.CurrentCulture).ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 0 || chars[i - 1] == ' ' || chars[i - 1] == '-')
                    chars[i] = char.ToUpper(chars[i], CultureInfo.CurrentCulture);
            }
            return new string(chars);
        }

        /// <summary>
        /// Joins the values with the delimiter, leaving out null values (skipNull) and empty ones
        /// (skipEmpty).
        /// </summary>
        public static string ToDelimitedString(this IEnumerable<string> values, string delimiter, bool skipNull, bool skipEmpty)
        {
            return string.Join(delimiter, values.Where(v => !(skipNull && v == null) && !(skipEmpty && v == string.Empty)));
        }
    }
}
