/*
 * Maps a ChangeState value to a brush or other object looked up by resource key in the application
 * resources, for a WPF binding; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistica.Converter
{
    public class ChangeStateColorConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ( value is ChangeState state )
			{
				switch ( state )
				{
					case ChangeState.Custom:
						return Application.Current.FindResource("ChangeState_Custom");
					case ChangeState.Modified:
						return Application.Current.FindResource("ChangeState_Modified");
					case ChangeState.Original:
						return Application.Current.FindResource("ChangeState_Original");
				}
			}
			// Reached for null, for a non-ChangeState value and for any ChangeState member other
			// than Custom, Modified or Original. FindResource throws if the key is missing from
			// the resources.
			return Application.Current.FindResource("ChangeState_Unknown");
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
