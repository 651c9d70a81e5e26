using System;

namespace norririo.resources
{
    /// <summary>
    /// Cuts a value to a number of decimals: Floor towards minus infinity, Ceiling towards plus
    /// infinity (12.349 -> 12.34 / 12.35; -12.349 -> -12.35 / -12.34). Doubles go through decimal,
    /// so binary noise such as 1.1 * 10 = 11.000000000000002 does not round up a whole step.
    /// </summary>
    public static class MathHelper
    {
        public static decimal FloorAfterPoint(decimal value, int digits)
        {
            var factor = Pow10(digits);
            return Math.Floor(value * factor) / factor;
        }

        public static decimal CeilingAfterPoint(decimal value, int digits)
        {
            var factor = Pow10(digits);
            return Math.Ceiling(value * factor) / factor;
        }

        public static double CeilingAfterPoint(double value, int digits)
        {
            return (double)CeilingAfterPoint((decimal)value, digits);
        }

        private static decimal Pow10(int digits)
        {
            decimal factor = 1;
            for (int i = 0; i < digits; i++)
            {
                factor *= 10;
            }
            return factor;
        }
    }
}
