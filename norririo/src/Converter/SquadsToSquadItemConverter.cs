using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

using MoreLinq;

using norririo.competition;
using norririo.UI;

namespace norririo.Converter
{
    /// <summary>
    /// Converts a collection of squads to a list of <see cref="SquadItem"/>, including a
    /// SquadItem which contains all competitors.
    /// </summary>
    public class SquadsToSquadItemConverter : IValueConverter
    {
        /// <summary>
        /// Converts a collection of squads to a list of squad items.
        /// </summary>
        /// <param name="value">the collection with squads</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>a list of squad items</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The null check inside is there for safety; a null value does not pass the type test
            // and returns null below.
            if (value is IEnumerable<SquadStart> squadsIterator)
            {
                // The "all" item always comes first, even when there are no squads.
                var squads = new List<SquadItem>() { new SquadItem() { IsAll = true } };

                if (squadsIterator == null || squadsIterator.Count() == 0)
                    return squads;

                // Squads follow the all item in ascending number order.
                squadsIterator.OrderBy(sq => sq.Number)
                    .ForEach(sq => squads.Add(new SquadItem() { Squad = sq, IsAll = false }));

                return squads;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
