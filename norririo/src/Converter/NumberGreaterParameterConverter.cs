/*
 * Tests whether a bound number is greater than the converter parameter. The answer is a bool, or
 * Visible/Collapsed when the binding target type is Visibility. Convert picks a helper by the
 * value's runtime type (int, double, decimal or float), and that helper parses the parameter's
 * string form into the same type before comparing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.resources;

namespace norririo.Converter
{
    public class NumberGreaterParameterConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool retVal = false;
            try
            {                
                // A null value, or any other type such as long or short, leaves the result false,
                // which becomes Collapsed for a Visibility target.
                if (value != null)
                {
                    if (value is int vInt)
                    {
                        retVal = ConvertInt(vInt, parameter);
                    }
                    else if (value is double vDouble)
                    {
                        retVal = ConvertDouble(vDouble, parameter);
                    }
                    else if (value is decimal vDecimal)
                    {
                        retVal = ConvertDecimal(vDecimal, parameter);
                    }
                    else if (value is float vFloat)
                    {
                        retVal = ConvertFloat(vFloat, parameter);
                    }
                    
                }                
            }
            catch (Exception ex)
            {                                
                // An exception is logged together with the value and the parameter, and the result
                // stays false because retVal is only set after a helper returns.
                GlobalListener.Instance.NotifyGlobalLog(this,
                    $"{nameof(NumberGreaterParameterConverter)} Error: {value?.ToString()} | {parameter?.ToString()}{Environment.NewLine}{ex}",
                    GlobalLogLevel.Error);
            }
            // The conversion to Visibility is chosen by the requested target type, not by the
            // parameter.
            if (targetType == typeof(Visibility))
            {
                return retVal ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                return retVal;
            }
        }

        private static bool ConvertInt(int value, object parameter)
        {
            // A null parameter means there is no threshold, so every value counts as greater. A
            // parameter that cannot be parsed gives false. Example: value 5 with "3" is true, and
            // with "abc" it is false.
            if (parameter == null)
            {
                return true;
            }
            if (!int.TryParse(parameter.ToString(), out int iParameter))
            {
                return false;
            }
            return value > iParameter;
        }

        private static bool ConvertDouble(double value, object parameter)
        {
            if (parameter == null)
            {
                return true;
            }
            // This TryParse overload uses the current culture, not the culture argument of
            // Convert, so the decimal separator in the parameter must match the thread culture.
            if (!double.TryParse(parameter.ToString(), out double dParameter))
            {
                return false;
            }
            return value > dParameter;
        }

        private static bool ConvertDecimal(decimal value, object parameter)
        {
            if (parameter == null)
            {
                return true;
            }
            if (!decimal.TryParse(parameter.ToString(), out decimal dParameter))
            {
                return false;
            }
            return value > dParameter;
        }

        private static bool ConvertFloat(float value, object parameter)
        {
            if (parameter == null)
            {
                return true;
            }
            if (!float.TryParse(parameter.ToString(), out float fParameter))
            {
                return false;
            }
            return value > fParameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
