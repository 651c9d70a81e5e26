/*
 * Hides the wind field for rounds whose event records no wind or which EventTypeHelper.isRun
 * classifies as a run. Values that are not a Round leave the field visible.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class RoundToWindVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            Round rd = value as Round;
            if (rd != null)
            {
                // Either condition alone is enough to collapse the field; a Round must have its
                // Event set for this check.
                if (rd.Event.Wind == false || EventTypeHelper.isRun(rd.Event.Type) == true)
                {
                    return Visibility.Collapsed;
                }
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
