/*
 * Multi-binding converter that cuts a sequence of PreparedInsert objects down to those that fit
 * the current LiveBoardMode. values[0] supplies the inserts and values[1] the mode. Filtered
 * results are deferred LINQ Where queries, so they are evaluated again each time the target
 * enumerates them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace norririo.liveboard.PreparedInserts.Converter
{
    public class PreparedInsertListFittingModeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing or wrongly typed list gives a new empty list, so the target never receives
            // null.
            if (values == null || values.Length == 0)
                return new List<PreparedInsert>();
            if (!(values[0] is IEnumerable<PreparedInsert>))
                return new List<PreparedInsert>();
            IEnumerable<PreparedInsert> preparedInserts = (IEnumerable<PreparedInsert>)values[0];
            // With no usable mode value, every insert is kept.
            if (values.Length < 2 || !(values[1] is LiveBoardMode))
                return preparedInserts;
            LiveBoardMode liveBoardMode = (LiveBoardMode)values[1];
            switch (liveBoardMode)
            {
                case LiveBoardMode.DradetraDisplayBoard:
                    // Display-board mode keeps inserts that implement
                    // IDradetraDisplayBoardPreparedInsert but still drops Title instances, even
                    // when Title implements that interface.
                    return preparedInserts.Where(pi => pi is IDradetraDisplayBoardPreparedInsert && !(pi is PreparedInserts.Inserts.Title));
                case LiveBoardMode.DradetraStreamingGraphics:
                    return preparedInserts.Where(pi => pi is IDradetraStreamingGraphicsPreparedInsert);
                case LiveBoardMode.LorvelioGS2:
                    return preparedInserts.Where(pi => pi is ILorvelioPreparedInsert);
                // Any other mode value shows the full list.
                default:
                    return preparedInserts;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
