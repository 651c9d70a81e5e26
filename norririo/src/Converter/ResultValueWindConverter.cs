/*
 * Formats a result's wind reading with one decimal and an explicit plus sign for positive values,
 * and writes edited wind text back into the result. A result holding -2 shows "-" instead of its
 * wind. After storing the parsed wind, ConvertBack recomputes the entry's Best and raises a change
 * notification for it when the edited result matches the best value, so bindings on Best refresh.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.resources;
using norririo.resources.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.competition;
using norririo.competition.Helper;
using C1.WPF.DataGrid;
using System.Windows.Controls;
using System.Globalization;

namespace norririo.Converter
{
    public class ResultValueWindConverter : DependencyObject, IValueConverter
    {


        const int WINDRES = 1;//nWINDRES wird aktuell nicht verwendet - immer 1 Stelle
        private Result _sourceElement;





        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            _sourceElement = value as Result;
            if (_sourceElement == null) return null;
            if (_sourceElement.Value == -2) return "-";
            if (_sourceElement.Wind.HasValue == false) return "";
            // Example: 1.27 becomes "1.3" (or "1,3" in a comma culture) and then "+1.3"; 0.0 stays
            // "0.0" without a sign, and negatives keep their own minus.
            string wind = _sourceElement.Wind.Value.ToString("F1", CultureInfo.CurrentCulture);
            if (_sourceElement.Wind.Value > 0.0m)
                wind = wind.Insert(0, "+");
            return wind;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Result res = null;
            if (parameter is C1DataGrid)          //input via C1Grid
            {
                res = ((C1DataGrid)parameter).CurrentCell.Value as norririo.competition.Result;
            }
            if (parameter is TextBox)          //Edit via Cell-Command "Edit Value"
            {
                res = ((TextBox)parameter).DataContext as norririo.competition.Result;
                if (res == null) res = (((TextBox)parameter).DataContext as norririo.competition.SingleEntry).Best;
            }

            string windValue = (string)value;

            res.Wind = TextHelper.WindToValue(windValue);


            // This compares values, not identity, so any result whose value equals the best value
            // also triggers the recalculation.
            if (res?.Entry?.Best != null && res.Value == res.Entry.Best.Value)
            {
                res.Entry.RecalcBest();
                res.Entry.Notify(nameof(res.Entry.Best));
            }
            return res;
        }
    }
}
