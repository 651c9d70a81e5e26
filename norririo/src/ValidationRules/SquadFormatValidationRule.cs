/*
 * Accepts squad input that contains a digits-hyphen-digits run or parses as a whole integer,
 * returning gray on success and red otherwise.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media;

namespace norririo.ValidationRules
{
	public class SquadFormatValidationRule : ValidationRule
	{
		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			// The pattern is not anchored, so any text containing such a run passes, e.g.
			// "A12-3b"; value is cast to string, so string input is expected.
			var SquadPattern = new Regex("[0-9]+-[0-9]+");
			var SquadMatch = SquadPattern.Match((string)value);
			int x = 0;
			if (SquadMatch.Success)
			{
				return new ValidationResult(true, new SolidColorBrush(Colors.Gray));
			}
			if (int.TryParse((string)value, out x))
			{
				return new ValidationResult(true, new SolidColorBrush(Colors.Gray));
			}
			return new ValidationResult(false, new SolidColorBrush(Colors.Red));
		}
	}
}
