/*
 * Binds an enum value to a boolean, for example for a group of radio buttons. Convert is true when
 * the text of the value equals the parameter text, ignoring case. ConvertBack parses the parameter
 * into the target enum type when the value is true and returns null otherwise.
 */
using System;
using System.Windows.Data;

namespace norririo.competition.Converter
{
	public class EnumMatchToBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null || parameter == null) { return false; }
			string checkValue = value.ToString();
			string targetValue = parameter.ToString();
			return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null || parameter == null) { return null; }
			bool useValue = (bool)value;
			string targetValue = parameter.ToString();
			if (useValue)
				return Enum.Parse(targetType, targetValue);

			return null;
		}
	}
}
