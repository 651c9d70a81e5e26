/*
 * Builds one list of class items from two class lists. values[0] gives standard items and
 * values[1] custom items; each group is sorted by Order, with the standard items placed first.
 * Unless values[2] is a Competition that contains para athletics, items whose class has a
 * ParaClassification are removed. Returns null while any bound value is unresolved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.JsonHelper;
using norririo.jsondata;
using norririo.resources;
using Class = norririo.jsondata.Class;

namespace norririo.Converter
{
    public class MultiJClassToItemConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(v => v == System.Windows.DependencyProperty.UnsetValue))
            {
                return null;
            }
            ObservableList<JsonClassItem> tempClasses = new ObservableList<JsonClassItem>();
            // A value that is not an IList<Class> makes the as-cast give null, and OrderBy then
            // throws.
            foreach (Class c in (values[0] as IList<Class>).OrderBy(c => c.Order))
            {
                tempClasses.Add(new JsonClassItem { Class = c, IsCustom = false });
            }
            foreach (Class c in (values[1] as IList<Class>).OrderBy(c => c.Order))
            {
                tempClasses.Add(new JsonClassItem { Class = c, IsCustom = true });
            }

            // A missing or non-Competition third value counts as no para athletics, so para
            // classes are dropped.
            if (!(values[2] is Competition competition && competition.ContainsParaAthletics))
            {
                tempClasses.RemoveAll(r => !string.IsNullOrWhiteSpace(r.Class.ParaClassification), true);
            }
            return tempClasses;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
