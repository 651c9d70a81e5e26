/*
 * Shows and edits a result's vertical-jump try string, keeping it no longer than the round's
 * configured number of tries. Convert shortens the stored string only for display. ConvertBack
 * shortens the typed text the same way and passes it through TextHelper.ReplaceVerticalJumpTries.
 * It then clears the tries, applies a state command, or stores the text and marks the entry Set.
 */
using C1.WPF.DataGrid;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;


namespace norririo.Converter
{
    public class ResultValueJumpConverter : IValueConverter
    {
        private Result _sourceElement;


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return "";
            _sourceElement = (Result)value;
            string highjumptries = _sourceElement.Highjumptries;
            // Example: with Tries 3, a stored "xxo-" is shown as "xxo"; the stored string itself
            // is not changed.
            if (highjumptries.Length > _sourceElement.Entry.Round.Tries) highjumptries = highjumptries.Substring(0, _sourceElement.Entry.Round.Tries);
            return highjumptries;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Result res = null;
            if (parameter is C1DataGrid)          //called by C1Grid
            {
                res = ((C1DataGrid)parameter).CurrentCell.Value as norririo.competition.Result;
            }
            else if (parameter is TextBox)
            {
                //Called by Entry TextBox
                res = ((TextBox)parameter).DataContext as norririo.competition.Result;
            }

            string height = (string)value;

            //sometimes user enters more tries than defined
            StringBuilder sb = new StringBuilder(height);
            if (sb.Length > res.Entry.Round.Tries) sb.Remove(res.Entry.Round.Tries, sb.Length - res.Entry.Round.Tries);
            TextHelper.ReplaceVerticalJumpTries(sb);
            height = sb.ToString();



            // Emptiness is checked after truncation and replacement, so empty input clears the
            // tries without running state commands or touching the entry state.
            if (string.IsNullOrEmpty(height))
            {
                res.Highjumptries = "";
                return res;
            }

            if (CommandHelper.SetEntryState(height, res.Entry)) return res;

            res.Entry.State = Dradetra.Athletics.Enums.EntryState.Set;
            res.Highjumptries = height;
            return res;
        }

    }
}
