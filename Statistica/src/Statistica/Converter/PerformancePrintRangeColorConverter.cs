/*
 * Serves a performance's points field in two directions. Convert returns black when the
 * performance is marked for printout and light gray otherwise. ConvertBack turns typed text into
 * points. An empty entry clears the override flag and recalculates the points. A number is stored
 * as typed and flagged as overridden when it differs from the calculated points. In both cases a
 * parent performance, if present, gets its points recalculated and copied into its Value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using Statistica.Datamodel;
using norririo.resources;

namespace Statistica.Converter
{
    public class PerformancePrintRangeColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Holds the performance from the latest ConvertBack call and is reassigned from the
        /// TextBox parameter on every call.
        /// </summary>
        private Performance _sourceElement;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Performance per = null;

            if (values[0] is Performance)
                per = (Performance)values[0];

            // A performance without an EventsClasses link stays black.
            if (per == null || per.EventsClasses == null)
                return Brushes.Black;

            try
            {
                if (per.Printout)
                    return Brushes.Black;
                return Brushes.LightGray;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return Brushes.Black;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] result = new object[1];
            _sourceElement = (Performance)(parameter as TextBox).DataContext;
            if (_sourceElement == null)
                return result;

            string mmValue = (string)value;

            try
            {
                if (string.IsNullOrEmpty(mmValue))
                {
                    _sourceElement.IsPointsOverridden = false;
                    // Points are recalculated only for a non-negative Value; otherwise the
                    // existing Points are kept.
                    if (_sourceElement.Value >= 0)
                        _sourceElement.Points = _sourceElement.CalculatePoints();
                    result[0] = _sourceElement.Points;
                    if (_sourceElement.Parent != null)
                    {
                        _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                        _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                    }
                    return result;
                }
                else
                {
                    // Parsing uses the current culture's decimal separator. A parse error is shown
                    // in a message box, and null is returned.
                    double typedPoints = Double.Parse(mmValue);
                    double calculatedPoints = _sourceElement.CalculatePoints();
                    _sourceElement.Points = typedPoints;
                    // Example: calculated 812.0 and typed 812.00005 differ by less than 0.0001, so
                    // the flag is not set. A typed value matching the calculated one leaves the
                    // flag as it was.
                    if (Math.Abs(typedPoints - calculatedPoints) > 0.0001)
                        _sourceElement.IsPointsOverridden = true;
                    result[0] = _sourceElement.Points;
                    if (_sourceElement.Parent != null)
                    {
                        // The parent's points are derived from its children, so they are
                        // recalculated after this child changes and mirrored into the parent's
                        // Value.
                        _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                        _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                    }
                    return result;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            return null;
        }
    }
}
