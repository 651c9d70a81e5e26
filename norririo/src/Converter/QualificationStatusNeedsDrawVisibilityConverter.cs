/*
 * Shows an element only when the bound ExecutionStatus has the NeedsDraw flags value. Any other
 * status, null, or a value that is not an ExecutionStatus collapses it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.UiHelper;

namespace norririo.Converter
{
    public class QualificationStatusNeedsDrawVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ExecutionStatus es = value as ExecutionStatus;
            if (es != null)
            {
                // The check is equality, so a flags value that differs from NeedsDraw in any way
                // leaves the element collapsed.
                if (es.ExecutionStatusFlags == ExecutionStatusFlags.NeedsDraw)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack writes null back rather than throwing.
            return null;
        }
    }
}
