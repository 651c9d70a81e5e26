/*
 * Turns a set of competition types into a filter string for a one-way WPF binding. The result is
 * either an empty string or a comma-separated list of three column names.
 */
using System;
using System.Windows.Data;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Collections.Generic;
using System.Linq;

namespace norririo.UI
{
    public class CompetitionTypesToFilterStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IEnumerable<CompetitionType> list = value as IEnumerable<CompetitionType>;
            if (list != null)
            {
                // Either team-style type, or a value that is not a CompetitionType sequence,
                // yields the empty string. Any other list, even an empty one, yields the three
                // names.
                if (list.Contains(CompetitionType.Team_Competition) || list.Contains(CompetitionType.Kids_Athletic_Competition))
                    return "";
                else
                    return "TeamClassShort,TeamName,TeamTeamEventShort";
            }
            else
                return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
