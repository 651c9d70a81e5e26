/*
 * Formats decimals with a minimum number of decimal places and parses typed text into the bound
 * numeric type. The parameter gives the precision and counts as 0 when it is missing or not an
 * integer.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace norririo.competition.Converter
{
	/// <summary>
	/// UI Converter for a Numeric Style.
	/// Converter before the value is used for TextBox.Text
	/// ConvertBack before value is used for SetProperty
	/// </summary>
	public class GenericNumberConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) { return null; }
			int precision = 0;
			if (parameter != null) { int.TryParse(parameter.ToString(), out precision); }
			// Example: precision 2 gives "0.00#", so 1.5 is shown as "1.50"; the current culture
			// sets the decimal separator. Values that are not decimals are returned unchanged.
			string format = "0." + new string (Enumerable.Range(0, precision).SelectMany(x => "0").ToArray()) + "#";
			if (value is decimal)
			{
				return ((decimal)value).ToString(format);
			}

			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) { return null; }
			var strValue = (string)value;
			if (string.IsNullOrWhiteSpace(strValue)) { return null; }

			decimal number;
			var isPositiv = true;
			int precision = 0;
			if (parameter != null) { int.TryParse(parameter.ToString(), out precision); }

			// Any minus sign anywhere in the text makes the result negative, and plus signs are
			// dropped.
			if(strValue.Contains("-")) { isPositiv = false; }
			strValue = strValue.Replace(",", ".");
			strValue = strValue.Replace("+", "").Replace("-", "");
			// Text without a separator is read as having implied decimals. With precision 2,
			// "1234" becomes "12.34" and "5" is padded to "005" and becomes "0.05".
			if (!strValue.Contains("."))
			{
				strValue = strValue.PadLeft(precision+1, '0');
				strValue = strValue.Insert(strValue.Length - precision, ".");
            }
			if (decimal.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
			{
				if (!isPositiv) { number *= decimal.MinusOne; }
				string formatted = number.ToString(CultureInfo.InvariantCulture);
                // For a nullable target the underlying type's converter is used. Text that does
                // not parse gives null.
                Type underlyingType = Nullable.GetUnderlyingType(targetType);
				if (underlyingType != null) { return TypeDescriptor.GetConverter(underlyingType).ConvertFromInvariantString(formatted); }
                return TypeDescriptor.GetConverter(targetType).ConvertFromInvariantString(formatted);
			}
			return null;
		}
	}
}
