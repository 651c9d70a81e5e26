/*
 * Returns the short name of the class a competitor fits in a performance list. Convert takes the
 * Performance and the Performancelist as its first two bound values. It returns an empty string
 * when either of them, or the competitor, is missing. The fitting year and the choice among
 * fitting classes follow the same steps as CompetitorToClassColorConverter, so both show the same
 * reference class.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using System.Globalization;

using Statistica.Datamodel;
using System.Windows.Media;
using System.Linq;

namespace Statistica.Converter
{
    public class CompetitorToClassNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Performance perf = null;
                if (values[0] is Performance)
                    perf = values[0] as Performance;

                if (perf == null)
                    return "";
                if (perf.Competitor == null)
                    return "";

                Performancelist pl = null;
                if (values[1] is Performancelist)
                    pl = values[1] as Performancelist;

                if (pl == null)
                    return "";

                int currentyear = 0;
                if (perf.Year.HasValue)
                    currentyear = perf.Year.Value;
                else if (pl.End.HasValue)
                    currentyear = pl.End.Value.Year;
                else
                    currentyear = DateTime.Now.Year;

                List<Class> fitingClasses = pl.Classes.Where(c => c.CompetitorFits(perf.Competitor, currentyear)).ToList();
                // Among the fitting classes, the one with the largest Start minus End wins. When
                // none fits, null is returned instead of an empty string.
                Class result = fitingClasses.OrderByDescending(fc => fc.Start - fc.End).FirstOrDefault();
                if (result == null)
                    return null;
                return result.Short;
            }
            catch (Exception)
            {
                return new SolidColorBrush(Colors.Transparent);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
