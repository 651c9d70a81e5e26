/*
 * Displays one attempt's distance and parses edited text back into it, using the same sentinels
 * both ways: 0 shows as empty, -1 as "x" and -2 as "-". Convert hides values for entries in a fail
 * state and formats the rest with the culture's fixed-point format. Round-run events get the plain
 * double text instead. ConvertBack finds the Result through the parameter and maps the text to a
 * sentinel or a parsed number. Any non-empty text not taken as a state command sets the entry
 * state to Set.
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
    public class ResultValueMeterConverter : DependencyObject, IValueConverter
    {
        private Result _sourceElement;



        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _sourceElement = (Result)value;
            string sValue = _sourceElement.Value.ToString();
            if (_sourceElement.Entry.HasFailState()) return "";
            if (_sourceElement.Value == 0) return "";

            if (_sourceElement.Value == -1) return "x";
            if (_sourceElement.Value == -2) return "-";
            
            if (_sourceElement.Entry.Round.Event.Type == EventType.RoundRun) return sValue; //Rectangular 4x200              
            // The "F" format uses the current culture's default decimal count, usually two, so 5.5
            // shows as 5.50, or as 5,50 where the comma is the separator.
            return _sourceElement.Value.ToString("F", CultureInfo.CurrentCulture);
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

            // Lower-casing lets a capital X match the "x" check below.
            string meters = ((string)value).ToLower();
            // Empty text is handled before state commands, so clearing resets Value to 0 and
            // leaves the entry state as it was.
            if (meters == "")
            {
                res.Value = 0;
                return res;
            }

            if (CommandHelper.SetEntryState(meters, res.Entry)) return res;

            if (meters.Contains("x") || meters.Contains("+"))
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
                // With a single digit the separator goes in front, so "8" becomes ".8" and parses
                // as 0.8.
                if (meters.Length >= 2)
                    meters = meters.Insert(meters.Length - 2, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                else
                    meters = meters.Insert(meters.Length - 1, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
               
            res.Entry.State = EntryState.Set;
            res.Value = double.Parse(meters);
            return res;
        }
    }
}
