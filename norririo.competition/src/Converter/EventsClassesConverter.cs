/*
 * Joins the Short names of classes into text such as "W, M", sorted by their Order. The first
 * binding value may be a collection of EventsClasses, whose Class is used, or of Class; anything
 * else or an empty collection gives empty text, and null classes are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace norririo.competition.Converter
{
	public class EventsClassesConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var res = "";

			List<Class> L = null;
			if (values[0] is IEnumerable<EventsClasses>)
			{
				L = ((IEnumerable<EventsClasses>)values[0])?.Select(ec => ec.Class).ToList();
			}
			else if (values[0] is IEnumerable<Class>)
			{
				L = ((IEnumerable<Class>)values[0])?.ToList();
			}
			if (L == null) { return ""; }
			if (!L.Any()) { return ""; }
			foreach (var i in L.OrderBy(c => c?.Order))
			{
				if (i == null) { continue; }
				res += i.Short + ", ";
			}

			// Removes the separator after the last name; any trailing commas or spaces in that
			// name are removed as well.
			return res.TrimEnd(' ', ',');
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			//Not used
			return null;
		}
	}
}
