/*
 * Converts between a numeric best value and its display text for an Entry, which is taken from the
 * converter parameter itself or from the DataContext of a FrameworkElement parameter. Convert
 * formats doubles through EntryHelper. ConvertBack parses text according to the event type of the
 * entry's round: runs whose format is not meters or points are read as times, other single events
 * as technical values, and all other events as a plain double.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.resources;

namespace norririo.competition.Converter
{
    public class EntryBestsValueConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var entry = (Entry)null;
            
            if (parameter is Entry)
            {
                entry = (Entry)parameter;
            }
            else if (parameter is FrameworkElement)
            {
                var fElemnt = (FrameworkElement)parameter;
                if (fElemnt.DataContext != null && fElemnt.DataContext is Entry) { entry = (Entry)fElemnt.DataContext; }
            }

			// Without an entry or a value the result is null; a value that is not a double gives
			// empty text.
			if (entry == null||value == null) { return null; }

			if (value is double)
			{
				var doubleValue = (double)value;
				return norririo.competition.Helper.EntryHelper.EntryBestsValueToString(entry, doubleValue);
			}
			else
			{
				return "";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var entry = (Entry)null;

			if (parameter is Entry)
			{
				entry = (Entry)parameter;
			}
			else if (parameter is FrameworkElement)
			{
				var fElemnt = (FrameworkElement)parameter;
				if (fElemnt.DataContext != null && fElemnt.DataContext is Entry) { entry = (Entry)fElemnt.DataContext; }
			}

			// Returns -1 when no entry, empty text or no round is available, and UnsetValue when
			// parsing throws.
			if (entry == null) { return -1; }

			var res = 0.00;
			if ((string)value == "") { return -1; }
			if (entry == null) { return -1; }
			if (entry.Round == null) { return -1; }
			try
			{
				if (norririo.resources.Helper.EventTypeHelper.isSingleEvent(entry.Round.Event.Type))
				{
					if (norririo.resources.Helper.EventTypeHelper.isRun(entry.Round.Event.Type) && !entry.Round.Event.ValueFormatIsMeterOrPoints)
					{
						// Passed by reference to the time parser; its value afterwards is not
						// read.
						int leading = 2;
						res = TextHelper.TimestringToMilliseconds((string)value, ref leading, entry.Round.Event.ValueFormat);
					}
					else
					{
						res = TextHelper.TechStringToValue((string)value, entry.Round.Event.ValueFormat);
					}
				}
				else
				{
					// Parsed with the current culture, unlike the other branches, which follow the
					// event's ValueFormat.
					res = double.Parse(value.ToString());
				}
			}
			catch (Exception)
			{
				return DependencyProperty.UnsetValue;
			}
			return res;
		}
	}
}
