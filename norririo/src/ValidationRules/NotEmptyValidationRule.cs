/*
 * Rejects null or empty-string input with a red brush as error content; text made only of spaces
 * counts as filled, and success carries no content.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace norririo.ValidationRules
{
	public class NotEmptyValidationRule : ValidationRule
	{
		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			if (value == null || value.ToString() == "")
			{
				return new ValidationResult(false, new SolidColorBrush(Colors.Red));
			}
			return new ValidationResult(true, null);
		}
	}
}
