/*
 * Builds a vertical brush whose colours show the mix of entry types in a collection of single
 * entries: light green for NO, yellow for OC and salmon for WE. Only the collection in values[1]
 * is read. A missing or empty collection gives a plain light-gray brush.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using norririo.resources;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class EntriesToColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Array Eingabe [0] = Eingabe Entry, [1] = Collection of SingleEntries
            // Output - LinearGradientBrush

            // Bei keiner Eingabe Grau
            if (!(values[1] is ObservableList<SingleEntry>))
            {
                return new SolidColorBrush(Colors.LightGray);
            }

            var colls = (ObservableList<SingleEntry>)values[1];

            // Bei Keinem Fitting LC Grau
            if (colls.Count == 0) { return new SolidColorBrush(Colors.LightGray); }

            // Each share is its type's count over all entries. Entries of other types lower every
            // share but get no colour of their own.
            float topAthletesPercentage = (float)colls.Where(ee => ee.Type == EntryType.NO).Count() / (float)colls.Count();
            float midAthletesPercentage = (float)colls.Where(ee => ee.Type == EntryType.OC).Count() / (float)colls.Count();
            float lowAthletesPercentage = (float)colls.Where(ee => ee.Type == EntryType.WE).Count() / (float)colls.Count();

            LinearGradientBrush gradientBrush = new LinearGradientBrush();
            gradientBrush.SpreadMethod = GradientSpreadMethod.Pad;
            gradientBrush.StartPoint = new Point(0.5, 0);
            gradientBrush.EndPoint = new Point(0.5, 1);

            // Offsets are cumulative shares: with 2 NO, 1 OC and 1 WE out of 4, the stops sit at
            // 0.5, 0.75 and 1.0. The brush blends between stops, and Pad fills the area above the
            // first stop with its colour.
            if (topAthletesPercentage > 0f) { gradientBrush.GradientStops.Add(new GradientStop() { Color = Colors.LightGreen, Offset = topAthletesPercentage }); }
            if (midAthletesPercentage > 0f) { gradientBrush.GradientStops.Add(new GradientStop() { Color = Colors.Yellow, Offset = midAthletesPercentage + topAthletesPercentage }); }
            if (lowAthletesPercentage > 0f) { gradientBrush.GradientStops.Add(new GradientStop() { Color = Colors.Salmon, Offset = lowAthletesPercentage + midAthletesPercentage + topAthletesPercentage }); }

            return gradientBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back returns null instead of throwing.
            return null;
        }
    }
}
