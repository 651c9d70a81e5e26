using System;

namespace norririo.resources.Helper
{
    public static class NumericHelper
    {
        /// <summary>
        /// Null and DateTime are never numeric, while Boolean counts as numeric. Other values, such
        /// as byte, are judged by parsing their ToString text as a double in the current culture.
        /// </summary>
        public static bool IsNumeric(object Expression)
        {
            // Wenn es sich explizit um eine Nummer handlet, wird sofort true zurückgegeben
            if (Expression == null || Expression is DateTime)
                return false;

            if (Expression is Int16 || Expression is Int32 || Expression is Int64 || Expression is Decimal || Expression is Single || Expression is Double || Expression is Boolean)
                return true;
            try
            {
                // Hier Methode prüfen, bei false Rückgabe auch false zurückgeben
                if (Expression is string)
                    return Double.TryParse(Expression as string, out double retNum);
                else
                    return Double.TryParse(Expression.ToString(), out double retNum);
            }
            catch
            {
            } // just dismiss errors but return false
            return false;
        }
    }
}
