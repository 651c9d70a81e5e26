/*
 * Turns strings into enum values, accepting only names or numbers that map to a defined member.
 * ParseEnum throws a plain Exception for each kind of failure. TryParseEnum reports the same
 * failures as false and leaves default(TEnum) in its out value.
 */
using System;

namespace norririo.resources.Helper
{
    public class EnumParser
    {
        [Obsolete]
        public static TEnum ParseEnum<TEnum>(string enumStringValue) where TEnum : struct, IConvertible
        {
            // The struct and IConvertible constraints also admit types such as int, so the enum
            // check has to happen at run time.
            if (!typeof(TEnum).IsEnum)
            {
                throw new Exception(String.Format("{0} is not an enum", typeof(TEnum)));
            }

            if (String.IsNullOrWhiteSpace(enumStringValue))
            {
                throw new Exception("enumStringValue is null or white space");
            }


            TEnum result = default(TEnum);

            // Enum.TryParse is case-sensitive here and also accepts numeric text and
            // comma-separated names.
            if (Enum.TryParse(enumStringValue, out result))
            {
                // IsDefined rejects a parsed value that has no single named member. Examples are
                // "42" when no member has the value 42, or a combination such as "A, B".
                if (Enum.IsDefined(typeof(TEnum), result))
                {
                    return result;
                }
                else
                {
                    throw new Exception(String.Format("{0} is not an underlying value of the {1} enum", enumStringValue, typeof(TEnum)));
                }
            }
            else
            {
                throw new Exception(String.Format("{0} is not a member of the {1} enum", enumStringValue, typeof(TEnum)));
            }
        }

        [Obsolete]
        public static bool TryParseEnum<TEnum>(string enumStringValue, out TEnum outEnumValue) where TEnum : struct, IConvertible
        {
            // The out value is set first, so every false return leaves it at default(TEnum).
            outEnumValue = default(TEnum);

            if (!typeof(TEnum).IsEnum)
            {
                return false;
            }

            if (String.IsNullOrWhiteSpace(enumStringValue))
            {
                return false;
            }

            TEnum result = default(TEnum);

            if (Enum.TryParse(enumStringValue, out result))
            {
                if (Enum.IsDefined(typeof(TEnum), result))
                {
                    outEnumValue = result;
                    return true;
                }
            }

            return false;
        }
    }
}
