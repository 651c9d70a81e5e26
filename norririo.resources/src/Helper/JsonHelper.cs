/*
 * Turns JToken values into typed values, falling back to a default instead of throwing. Every
 * parser first calls IsNull, so a missing token, a JSON null and an empty string all take the same
 * fallback path. Otherwise the token's text goes to the matching TryParse. The nullable variants
 * fall back to null; the others fall back to zero, false, one minute, the current time or an empty
 * list. A failed parse on non-empty text usually yields the type's default value rather than that
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace norririo.resources.Helper
{
    public static class JsonHelper
    {
        public static int? ParseNullableInt32(JToken input)
        {
            if (IsNull(input))
            {
                return null;
            }
            int output;
            // Parsing uses the current culture, so text such as "12.0" or "abc" returns null
            // rather than a number.
            if (!int.TryParse((string)input, out output))
            {
                return null;
            }
            return output;
        }
        public static Int32 ParseInt32(JToken input)
        {
            int output = 0;
            if (IsNull(input))
            {
                return output;
            }

            // A failed parse resets output to 0, so "abc" also returns 0.
            int.TryParse((string)input, out output);

            return output;
        }

        public static Double ParseDouble(JToken input)
        {
            double output = 0;
            if (IsNull(input))
            {
                return output;
            }

            // The en-US culture fixes the dot as decimal separator whatever the machine culture
            // is. NumberStyles.Float does not allow thousands separators, so "1,234.5" returns 0.
            double.TryParse((string)input, NumberStyles.Float, new CultureInfo("en-US"), out output);

            return output;
        }

        public static Decimal ParseDecimal(JToken input)
        {
            decimal output = new Decimal();
            if (IsNull(input))
            {
                return output;
            }

            Decimal.TryParse((string)input, NumberStyles.Float, new CultureInfo("en-US"), out output);

            return output;
        }

        private static bool IsNull(JToken input)
        {
            // A null reference, a JSON null token and a token whose text is empty all count as
            // null. Whitespace-only text does not count as null.
            if (input == null || input.Type == JTokenType.Null || ((string)input).Length == 0 || String.IsNullOrEmpty((string)input))
            {
                return true;
            }
            return false;
        }

        public static bool ParseBool(JToken input)
        {
            if (IsNull(input))
            {
                return false;
            }
            else if ((string)input == "1")
            {
                return true;
            }

            bool output;
            Boolean.TryParse((string)input, out output);

            return output;
        }

        public static TimeSpan ParseTimeSpan(JToken input)
        {
            TimeSpan output = new TimeSpan(0, 1, 0);
            if (IsNull(input))
            {
                return output;
            }

            // The one-minute default only covers missing input. A failed parse sets output to
            // TimeSpan.Zero, so "abc" returns 00:00:00.
            TimeSpan.TryParse((string)input, out output);

            return output;
        }

        public static TimeSpan? ParseNullableTimeSpan(JToken input)
        {
            if (IsNull(input))
            {
                return null;
            }
            var valString = (string)input;
            TimeSpan output;
            if (!String.IsNullOrWhiteSpace(valString) && TimeSpan.TryParse(valString, out output))
            {
                return output;
            }
            return null;
        }

        public static DateTime ParseDateTime(JToken input)
        {
            DateTime output = DateTime.Now;
            if (IsNull(input))
            {
                return output;
            }

            // A failed parse replaces the DateTime.Now fallback with DateTime.MinValue. Parsing
            // follows the current culture.
            DateTime.TryParse((string)input, out output);

            return output;
        }

        public static List<int> ParseIntList(JToken input)
        {
            var intList = new List<int>();
            if (IsNull(input))
            {
                return intList;
            }

            return ParseIntList((string)input);
        }

        public static List<int> ParseIntList(string input)
        {
            var intList = new List<int>();
            if (String.IsNullOrWhiteSpace(input))
                return intList;

            // Dots also act as separators, so "1.5|x,,3" yields [1, 5, 3]. Empty entries are
            // dropped and pieces that are not integers are skipped.
            var intValues = input.Split(new[] { ',', '.', '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var intValue in intValues)
            {
                int convertedVal;
                if (int.TryParse(intValue, out convertedVal))
                {
                    intList.Add(convertedVal);
                }
            }

            return intList;
        }

        public static int[] ParseIntArray(JToken input)
        {
            return ParseIntList(input)?.ToArray();
        }

        public static int[] ParseIntArray(string input)
        {
            return ParseIntList(input)?.ToArray();
        }
    }
}
