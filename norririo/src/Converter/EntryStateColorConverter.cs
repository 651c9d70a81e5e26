/*
 * Maps an entry state to a background brush. None is transparent, Finished and Set use their own
 * application resources, and Dnf, Dsq, Dns, Can and any other value use the red resource.
 * Resources are looked up by key on each conversion, so FindResource throws if a key is missing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class EntryStateColorConverter : IValueConverter
    {
        #region Color
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed EntryState; null or another type makes the cast throw.
            EntryState entrystate = (EntryState)value;
            switch (entrystate)
            {
                case EntryState.None:
                    // A new transparent brush is created on each call, while the other states
                    // return whatever object FindResource gives for their key.
                    return new SolidColorBrush(Colors.Transparent);
                case EntryState.Finished:
                    return Application.Current.FindResource("DradetraGreenLight");
                case EntryState.Set:
                    return Application.Current.FindResource("DradetraOrange");
                case EntryState.Dnf:
                    return Application.Current.FindResource("DradetraRed");
                case EntryState.Dsq:
                    return Application.Current.FindResource("DradetraRed");
                case EntryState.Dns:
                    return Application.Current.FindResource("DradetraRed");
                case EntryState.Can:
                    return Application.Current.FindResource("DradetraRed");
                default:
                    return Application.Current.FindResource("DradetraRed");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
