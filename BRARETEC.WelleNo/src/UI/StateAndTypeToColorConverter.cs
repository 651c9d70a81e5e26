/*
 * Converts a preload state, a connection type or a status string into a WPF background brush.
 * Green marks a ready or connected state, salmon marks one that is missing or on air, orange and
 * gold mark partial and drawn states, and any other value gets a transparent brush. The conversion
 * works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BRARETEC.WelleNo.UI
{
	public class StateAndTypeToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A PreloadState value without a case here falls through to the transparent default at
			// the end.
			if (value is GStudio.PreloadState)
			{
				switch ((GStudio.PreloadState) value)
				{
					case GStudio.PreloadState.Preloaded:
						return new SolidColorBrush(Colors.LightGreen);
					case GStudio.PreloadState.Preloading:
						return new SolidColorBrush(Colors.Salmon);
					case GStudio.PreloadState.NoNeedForPreloading:
						return new SolidColorBrush(Colors.Transparent);
				}
			}
			if (value is TitleManagerSettings.ConnectionTypes)
			{
				switch ((TitleManagerSettings.ConnectionTypes) value)
				{
					case TitleManagerSettings.ConnectionTypes.ConnectAsLive:
						return new SolidColorBrush(Colors.LightGreen);

					// Live and preview connections both count as connected, so they share the same
					// colour.
					case TitleManagerSettings.ConnectionTypes.ConnectAsPreview:
						return new SolidColorBrush(Colors.LightGreen);

					case TitleManagerSettings.ConnectionTypes.NoConnection:
						return new SolidColorBrush(Colors.Salmon);
				}
			}
			if (value is string)
			{
				// The match is exact and case-sensitive, so "OnAir" matches but "onair" falls
				// through to the transparent default.
				switch ((string) value)
				{
					case "no connection":
						return new SolidColorBrush(Colors.Salmon);

					case "all connected":
						return new SolidColorBrush(Colors.LightGreen);

					case "some connected":
						return new SolidColorBrush(Colors.Orange);

					case "Drawn":
						return new SolidColorBrush(Colors.Gold);

					case "OnAir":
						return new SolidColorBrush(Colors.Salmon);
				}
			}

			return new SolidColorBrush(Colors.Transparent);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The bound value cannot be rebuilt from a brush, so only one-way bindings can use
			// this converter.
			throw new NotSupportedException();
		}
	}
}
