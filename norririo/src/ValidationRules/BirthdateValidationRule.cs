/*
 * Validates birth date input for a WPF binding and accepts either a full date in one of four
 * layouts or a bare year; the result carries a gray brush on success and a red one on failure as
 * ErrorContent.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;

namespace norririo.ValidationRules
{
	public class BirthdateValidationRule : ValidationRule
	{
		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			int x = 0;
			var s = value as string;
			if (s != null)
			{
				// The invariant culture keeps parsing independent of the machine locale, and
				// one-digit day and month are allowed, so "1.2.1990" matches d.M.yyyy.
				if (System.DateTime.TryParseExact(s, "d.M.yyyy",CultureInfo.InvariantCulture,DateTimeStyles.None, out _)) return new ValidationResult(true, new SolidColorBrush(Colors.Gray));
				if (System.DateTime.TryParseExact(s, "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)) return new ValidationResult(true, new SolidColorBrush(Colors.Gray));
				if (System.DateTime.TryParseExact(s, "d-M-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)) return new ValidationResult(true, new SolidColorBrush(Colors.Gray));
				if (System.DateTime.TryParseExact(s, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)) return new ValidationResult(true, new SolidColorBrush(Colors.Gray));
			}
			// Reached for non-date strings and for null. The cast needs value to be a string or
			// null, because any other type throws, and null fails TryParse and ends as invalid.
			if (int.TryParse((string)value, out x))
			{
				// Both bounds are exclusive: 1901 to 2099 pass, while 1900 and 2100 are rejected.
				if (x > 1900 && x < 2100)
				{
					return new ValidationResult(true, new SolidColorBrush(Colors.Gray));
				}
			}

			return new ValidationResult(false, new SolidColorBrush(Colors.Red));
		}
    }
}
