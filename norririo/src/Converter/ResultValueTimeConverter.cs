/*
 * Shows a time result as text and turns typed time text back into the Result. Convert returns
 * nothing for a result without an entry or with value 0. When the entry state is a fail state, it
 * returns a localized label named after that state. ConvertBack takes the Result from the grid
 * cell or the TextBox parameter and clears or fills it. Every edit ends with RecalcResultChange on
 * the entry.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF;
using C1.WPF.DataGrid;
using norririo.resources;
using norririo.resources.Helper;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class ResultValueTimeConverter : DependencyObject, IValueConverter
    {
        private Result _sourceElement;


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _sourceElement = (Result)value;
            if (_sourceElement.Entry == null) return "";
            if (_sourceElement.Entry.HasFailState())
            {
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_" + _sourceElement.Entry.State.ToString());
            }
            if (_sourceElement.Value == 0) return "";
            return _sourceElement.GetTimeString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Result res = null;
            if (parameter is C1DataGrid)          //called by C1Grid
            {
                res = ((C1DataGrid)parameter).CurrentCell.Value as norririo.competition.Result;
            }
            if (parameter is TextBox)
            {
                //Called by Entry TextBox
                res = ((TextBox)parameter).DataContext as norririo.competition.Result;
            }
            string time = (string)value;
            time = time.Trim();
            // Text made only of whitespace counts as empty after the trim. The value goes back to
            // 0 and the entry state to None, which the distance converters never set.
            if (string.IsNullOrEmpty(time))
            {
                res.Value = 0;
                res.Entry.State = Dradetra.Athletics.Enums.EntryState.None;
            }
            else
            {
                if (!CommandHelper.SetEntryState(time, res.Entry)) {
                    res.SetTimeResult(time);
                    res.Entry.State = EntryState.Set;  //Entry-State
                }
            }
            res.Entry.RecalcResultChange();
            return res;

        }
    }

}
