/*
 * Same mode filter as the instance-list converter, applied to Type objects instead of inserts.
 * values[0] holds the insert types and values[1] the LiveBoardMode. The converter returns only the
 * types whose implemented interfaces include the one tied to that mode, for example to limit which
 * kinds of insert can be created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace norririo.liveboard.PreparedInserts.Converter
{
    public class PreparedInsertTypeListFittingModeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty or mismatched input gives an empty Type list rather than null.
            if (values == null || values.Length == 0)
                return new List<Type>();
            if (!(values[0] is IEnumerable<Type>))
                return new List<Type>();
            IEnumerable<Type> preparedInsertTypes = (IEnumerable<Type>)values[0];
            // A missing second value, or one that is not a LiveBoardMode, leaves the type list
            // unfiltered.
            if (values.Length < 2 || !(values[1] is LiveBoardMode))
                return preparedInsertTypes;
            LiveBoardMode liveBoardMode = (LiveBoardMode)values[1];
            switch (liveBoardMode)
            {
                case LiveBoardMode.DradetraDisplayBoard:
                    // GetInterfaces also returns interfaces inherited from base classes, so
                    // subclasses of an implementing type pass. Title is removed by exact type
                    // comparison, so a class derived from Title would stay in the list.
                    return preparedInsertTypes.Where(pi => pi.GetInterfaces().Contains(typeof(IDradetraDisplayBoardPreparedInsert)) && pi != typeof(Inserts.Title));
                case LiveBoardMode.DradetraStreamingGraphics:
                    return preparedInsertTypes.Where(pi => pi.GetInterfaces().Contains(typeof(IDradetraStreamingGraphicsPreparedInsert)));
                case LiveBoardMode.LorvelioGS2:
                    return preparedInsertTypes.Where(pi => pi.GetInterfaces().Contains(typeof(ILorvelioPreparedInsert)));
                default:
                    // Unrecognised modes keep every type.
                    return preparedInsertTypes;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
