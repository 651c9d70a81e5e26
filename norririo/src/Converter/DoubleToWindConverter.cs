/*
 * Shows a decimal wind with a sign and one decimal, and parses typed wind back into a decimal.
 * When the parameter is a TextBox whose DataContext is a HeatGroup, ConvertBack also stores the
 * wind on that group. It then recalculates records for each of the group's real competing single
 * entries, so a wind change updates the record checks at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class DoubleToWindConverter : DependencyObject, IValueConverter
    {
        const int WINDRES = 1;
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return null; }
            // The format has positive, negative and zero sections, so 1.2 shows "+1.2", -0.4 shows
            // "-0.4" and 0 shows "0.0".
            return ((decimal)value).ToString("+0.0;-0.0;0.0");
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            HeatGroup hgr = null;
            if (parameter is TextBox)
            {
                var data = ((TextBox)parameter).DataContext as HeatGroup;
                if (data != null)
                {
                    hgr = data;
                }
            }

            string newinput = (string)value;

            // Empty input clears the group's wind to null, not to 0.
            if (string.IsNullOrEmpty(newinput))
            {
                if (hgr != null)
                {
                    hgr.Wind = null;
                    foreach (var e in hgr.RealCompetingSingleEntries)
                    {
                        e.ReCalcRecords();
                    }
                }
                return null;
            }

            decimal newval = 0;

            if (newinput == "") { newval = 0; }
            else
            {
                // Typed digits are scaled into a wind value. "12" becomes 1.2, "-15" becomes -1.5,
                // and a magnitude over 100 becomes 0. A leading zero divides by ten again, so "05"
                // becomes 0.5. Text that does not parse returns UnsetValue and leaves the group
                // untouched.
                if (decimal.TryParse(newinput, out newval))
                {
                    if (System.Math.Abs(newval) > 100) { newval = 0; }
                    else if (System.Math.Abs(newval) >= 10) { newval = newval / 10; }
                    if ((newinput[0] == '0') || (newinput[0] == '+' && newinput[1] == '0') || (newinput[0] == '-' && newinput[1] == '0'))
                    {
                        if (System.Math.Abs(newval) >= 1) { newval = newval / 10; }
                    }
                }
                else { return DependencyProperty.UnsetValue; }
            }
            if (hgr != null)
            {
                hgr.Wind = newval;
                foreach (var e in hgr.RealCompetingSingleEntries)
                {
                    e.ReCalcRecords();
                }
            }
            return newval;
        }
    }
}
