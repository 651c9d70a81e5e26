/*
 * Picks a brush that shows whether a competitor's performance sits in a suitable class of a
 * performance list. Convert expects three bound values in order: the Performance, the
 * Performancelist and the Class it is currently placed in. A missing or wrongly typed input gives
 * black. The year used for class fitting comes from the performance, else from the list's end
 * date, else from today. Green means the current class is one of the fitting classes. Yellow and
 * red grade a mismatch by comparing class Start values with those of the open class for the
 * competitor's gender.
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
    public class CompetitorToClassColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Performance perf = null;
                if (values[0] is Performance)
                    perf = values[0] as Performance;

                if (perf == null)
                    return new SolidColorBrush(Colors.Black);
                if (perf.Competitor == null)
                    return new SolidColorBrush(Colors.Black);

                Performancelist pl = null;
                if (values[1] is Performancelist)
                    pl = values[1] as Performancelist;

                if (pl == null)
                    return new SolidColorBrush(Colors.Black);

                Class cls = null;
                if (values[2] is Class)
                    cls = values[2] as Class;

                if (cls == null)
                    return new SolidColorBrush(Colors.Black);

                // A gender mismatch is marked red before any age-based check.
                if (cls.Gender != perf.Competitor.Gender)
                    return new SolidColorBrush(Colors.Red);
                // Example: a performance without a Year, in a list ending in 2019, is checked
                // against 2019. With neither value set, the current year is used.
                int currentyear = 0;
                if (perf.Year.HasValue)
                    currentyear = perf.Year.Value;
                else if (pl.End.HasValue)
                    currentyear = pl.End.Value.Year;
                else
                    currentyear = DateTime.Now.Year;
                List<Class> fitingClasses = pl.Classes.Where(c => c.CompetitorFits(perf.Competitor, currentyear)).ToList();
                if (fitingClasses.Contains(cls))
                    return new SolidColorBrush(Colors.Green);
                // Of several fitting classes, the one with the largest Start minus End is the
                // reference class. If no class fits, the result is black.
                Class fittingClass = fitingClasses.OrderByDescending(fc => fc.Start - fc.End).FirstOrDefault();
                if (fittingClass == null)
                    return new SolidColorBrush(Colors.Black);

                // Sitting in an open class while another class fits is shown in yellow.
                if (cls.IsOpenClass)
                    return new SolidColorBrush(Colors.Yellow);

                // The open class of the competitor's gender is the reference point for the Start
                // comparisons below; without one the result is black.
                Class openClass = pl.Classes.FirstOrDefault(c => c.IsOpenClass && c.Gender == perf.Competitor.Gender);
                if (openClass == null)
                    return new SolidColorBrush(Colors.Black);

                /* Startet heute in der falschen Klasse vorne: gelb */
                if (cls.Start > openClass.Start && fittingClass.Start > cls.Start)
                    return new SolidColorBrush(Colors.Yellow);
                /* Startet heute in der falschen Klasse hinten: rot */
                if (cls.Start > openClass.Start && fittingClass.Start < cls.Start)
                    return new SolidColorBrush(Colors.Red);
                /* Startet heute in der richtigen Klasse hinten: Rot */
                if (cls.Start < openClass.Start && fittingClass.Start > cls.Start)
                    return new SolidColorBrush(Colors.Red);
                /* Startet heute in der richtigen Klasse vorne: gelb */
                if (cls.Start < openClass.Start && fittingClass.Start < cls.Start)
                    return new SolidColorBrush(Colors.Yellow);
                // Reached when cls.Start equals openClass.Start or fittingClass.Start equals
                // cls.Start, because all four comparisons are strict.
                return new SolidColorBrush(Colors.Black);
            }
            catch (Exception)
            {
                // Any exception, such as fewer than three bound values, gives a transparent brush.
                return new SolidColorBrush(Colors.Transparent);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
