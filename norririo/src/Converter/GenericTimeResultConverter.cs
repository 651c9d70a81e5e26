using System;
using System.Windows;
using System.Windows.Data;
using norririo.resources;

namespace norririo.Converter
{
    [Obsolete("Use TimeResultConverter instead")]
    public class GenericTimeResultConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// When set, a zero time is shown as "0" rather than formatted.
        /// </summary>
        public bool ShowZero
        {
            get;
            set;
        }

        /// <summary>
        /// In most cases the paramater will be the amount of digits (an integer).
        /// To get the right mask (milliseconds) for performance values,
        /// the paramater must be an int array with the amount of digits in the first position and the resource format id in the second.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null passes through so an empty binding shows nothing.
            if (value == null)
            {
                return null;
            }
            double msec = System.Convert.ToDouble(value);
            if(msec == 0d && ShowZero)
            {
                return "0";
            }

            int digits = 2;
            int resIdx = -1;
            // A string parameter is parsed as the digit count and throws if it is not numeric.
            if (parameter is string digis)
            {
                digits = System.Convert.ToInt32(digis);
            } else if (parameter is int[])
            {
                //für "dm" -> digits = 1 und resIdx = 1
                int[] p = parameter as int[];
                // An empty array keeps the defaults of two digits and resource index -1.
                if (p.Length >= 1)
                {
                    digits = p[0];
                    if (p.Length >= 2)
                    {
                        resIdx = p[1];
                    }
                }
            }

            return TextHelper.GetTimeNormalString(msec, digits, resIdx);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Parsing back defaults to three digits unless a string parameter gives another count;
            // the count is passed by reference and may be changed by the parser.
            int amountDigits = 3; //Milliseconds are default
            if (parameter is string digits)
            {
                amountDigits = System.Convert.ToInt32(digits);
            }

            return TextHelper.TimestringToMilliseconds(value.ToString(), ref amountDigits);
        }


    }
}
