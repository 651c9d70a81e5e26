/*
 * Picks a status brush for the network indicator from two bound values: a broker client at index 0
 * and a broker server at index 1. Client states are checked before server run states. No values,
 * or a stopped server with no client that should connect, give yellow. A client that should
 * connect gives blue in degraded mode, red when disconnected or silent for more than 5 seconds,
 * yellow on high ping, and green otherwise. A running server gives green when local only, and
 * green or red in its remote modes depending on the remote connection. ConvertBack is not
 * supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using norririo.asynccomm.BrokerModel;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
	public class BrokerStateColorConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			BrokerServer broker = null;
			BrokerClient client = null;
			// WPF passes UnsetValue for bindings that cannot be resolved, and casting it would
			// throw, so it is treated like null; the array must still hold at least two items.
			if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
			{
				client = (BrokerClient)values[0];
			}

			if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
			{
				broker = (BrokerServer)values[1];
			}

			if (broker == null && client == null)
			{
				return NorririoBrushes.Warning_Yellow;
			}
			else if (broker != null && broker.RunState == BrokerServerRunState.NotRunning && (client == null || !client.ShouldBeConnected))
			{
				return NorririoBrushes.Warning_Yellow;
			}
			else if (client != null && client.ShouldBeConnected)
			{
				if (client.IsConnected)
				{
					if (client.DegradedMode)
					{
						return NorririoBrushes.Startheight_Blue;
					}
					else
					{
						// The age comes from the wall clock, so a last packet received 6 seconds
						// ago gives 6 > 5 and a red brush.
						if ((DateTime.Now - client.LastPacketReceived).TotalSeconds > 5)
						{
							if (client.IsRemote)
							{
								return NorririoBrushes.Problem_Red;
							}
							else
							{
								return NorririoBrushes.Problem_Red;
							}
						}
						else
						{
							if (client.IsHighPing)
							{
								if (client.IsRemote)
								{
									return NorririoBrushes.Warning_Yellow;
								}
								else
								{
									return NorririoBrushes.Warning_Yellow;
								}
							}

							if (client.IsRemote)
							{
								return NorririoBrushes.OK_Green;
							}
							else
							{
								return NorririoBrushes.OK_Green;
							}
						}
					}
				}
				else
				{
					if (client.IsRemote)
					{
						return NorririoBrushes.Problem_Red;
					}
					else
					{
						return NorririoBrushes.Problem_Red;
					}
				}
			}
			else if (broker != null && broker.RunState == BrokerServerRunState.LocalOnly)
			{
				return NorririoBrushes.OK_Green;
			}
			else if (broker != null && broker.RunState == BrokerServerRunState.RemoteOnly)
			{
				return broker.IsRemoteConnected ? NorririoBrushes.OK_Green : NorririoBrushes.Problem_Red;
			}
			else if (broker != null && broker.RunState == BrokerServerRunState.LocalAndRemote)
			{
				return broker.IsRemoteConnected ? (NorririoBrushes.OK_Green) : (NorririoBrushes.Problem_Red);
			}

			// This fallback is reached, for example, when only a client exists and it should not
			// be connected.
			return NorririoBrushes.Warning_Yellow;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
