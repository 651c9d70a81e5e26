/*
 * Maps a Pointtable to its id and back for bindings. Convert returns pt.id for a Pointtable and
 * passes any other value through unchanged. ConvertBack searches StaticJsonStore.JPointtables for
 * the entry with that id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.jsondata;

namespace norririo.Converter
{
    public class PointtableIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Pointtable pt)
            {
                return pt.id;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no store, no Values, or an empty collection, the reverse lookup gives null.
            if (StaticJsonStore.JPointtables is null ||
                StaticJsonStore.JPointtables.Values is null ||
                StaticJsonStore.JPointtables.Values.Count == 0)
            {
                return null;
            }
            // Static object.Equals is used, so the bound value must match the id in both type and
            // value.
            return StaticJsonStore.JPointtables.Values.FirstOrDefault(jp => Equals(jp.id, value));
        }
    }
}
