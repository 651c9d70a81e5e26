using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;

namespace norririo.liveboard.Converter
{
    /// <summary>
    /// Gives the event search box of the open database its default search logic: every
    /// space-separated term must equal the event's code or one of its class codes, or be part of
    /// the event's name (case ignored). Without an open database there is nothing to search and
    /// the box keeps its built-in logic.
    /// </summary>
    public class ToDefaultSearchProviderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DataBase)) return null;
            return new Func<object, string, bool>(Matches);
        }

        private static bool Matches(object item, string searchText)
        {
            if (!(item is Event ev)) return false;
            return searchText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).All(term =>
                string.Equals(ev.Short, term, StringComparison.CurrentCultureIgnoreCase)
                || ev.Classes.Any(c => c != null && string.Equals(c.Short, term, StringComparison.CurrentCultureIgnoreCase))
                || (ev.Name ?? "").IndexOf(term, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
