/*
 * Formats an entry's best distance result for display and parses typed distance text back into the
 * bound Result. Convert shows nothing when there is no entry or no submitted result, and shows a
 * localized label named after the entry state when that state is a fail state. ConvertBack finds
 * the Result to edit through the converter parameter and lets CommandHelper try the text as a
 * state command first. Otherwise it stores a number, using -1 for x or + and -2 for a dash, and
 * marks the entry Set.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF.DataGrid;
using norririo.resources;
using norririo.resources.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.competition;
using norririo.competition.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class ResultBestMeterConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Holds the last Result passed to Convert; every call overwrites it, so an instance shared
        /// by several bindings keeps only the latest one.
        /// </summary>
        private Result _sourceElement;



        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (parameter is C1DataGrid) { ; var i = ((C1DataGrid)parameter).CurrentCell.Value; }
            if (parameter is System.Windows.Controls.TextBox) { ; var i = ((System.Windows.Controls.TextBox)parameter).DataContext; }
            _sourceElement = (Result)value;
            string sValue = _sourceElement.Value.ToString("F");

            if (_sourceElement.Entry == null) return "";

            if (_sourceElement.Entry.HasFailState())
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_" + _sourceElement.Entry.State.ToString());

            if (_sourceElement.Entry.AnyResultSubmitted == false) return "";

            return _sourceElement.PrintString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Result res = null;
            // The parameter decides where the edited Result comes from: the grid's current cell,
            // or a TextBox's DataContext, which may be the Result itself or a SingleEntry whose
            // Best is used.
            if (parameter is C1DataGrid)          //called by C1Grid
            {
                res = ((C1DataGrid)parameter).CurrentCell.Value as norririo.competition.Result;
            }
            if (parameter is TextBox)
            {
                //Called by Entry TextBox
                res = ((TextBox)parameter).DataContext as norririo.competition.Result;
                if (res == null) res = (((TextBox)parameter).DataContext as norririo.competition.SingleEntry).Best;
            }



            string meters = (string)value;

            // State commands are checked before any other handling, even before the empty check,
            // so text that SetEntryState recognizes changes only the entry state and leaves Value
            // as it was.
            if (CommandHelper.SetEntryState(meters, res.Entry)) return res;

            if (meters == "")
            {
                res.Value = 0;
                // Clearing the field resets the entry to Registered only for the box named after
                // SingleEntry.Best; other parameters such as the grid leave the state as it is.
                if (parameter is TextBox && ((TextBox)parameter).Name == nameof(SingleEntry.Best)) //only for best!
                    res.Entry.State = EntryState.Set;

                return res;
            }

            // This runs before the dash check, so input holding both, such as "x-", is stored as
            // -1.
            if (meters.Contains("x") || meters.Contains("X") || meters.Contains("+"))
            {
                res.Value = -1;
                res.Entry.State = EntryState.Set;
                return res;
            }

            if (meters.Contains("-"))
            {
                res.Value = -2;
                res.Entry.State = EntryState.Set;
                return res;
            }

            if (!meters.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
            {
                //No Comma in value, examples: 
                //123 --> 1.23, 
                //400 --> 4.00
                //100 --> 1.00      
                meters = new string(meters.Where(c => char.IsDigit(c)).ToArray());
                // Only digits are kept, so "1m23" becomes 123 and then 1.23; with a single digit
                // the separator goes in front, so "7" becomes ".7" and parses as 0.7.
                if (meters.Length >= 2)
                    meters = meters.Insert(meters.Length - 2, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                else
                    meters = meters.Insert(meters.Length - 1, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
               
            }
               
            res.Entry.State = EntryState.Set;
            // double.Parse uses the current culture, the same culture whose decimal separator was
            // inserted above.
            res.Value = double.Parse(meters);
            return res;
        }
    }
}
