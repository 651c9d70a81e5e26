/*
 * Produces the status text for the network indicator from the same two bound values as the colour
 * converter, a client at index 0 and a server at index 1, in the same decision order. Unlike the
 * colour converter it has no degraded-mode branch and measures silence with
 * SecondsSinceLastPacket. Connected clients get their ping appended in milliseconds. Cases that
 * match no branch fall back to the stand-alone text. ConvertBack is not supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using norririo.asynccomm.BrokerModel;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
	public class BrokerStateTextConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			BrokerServer broker = null;
			BrokerClient client = null;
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
				return LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_stand_alone");
			}
			else if (client != null && client.ShouldBeConnected)
			{
				if (client.IsConnected)
				{
					// The 5-second limit matches the colour converter, so the text and the colour
					// switch to their problem state at the same threshold.
					if (client.SecondsSinceLastPacket > 5)
					{
						if (client.IsRemote)
						{
							return LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_remote_client_connected_norririo_missing");
						}
						else
						{
							return LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_local_client_connected_norririo_missing");
						}
					}
					else
					{
						// High ping is checked before the normal connected text, so a slow link
						// never shows the plain connected message.
						if (client.IsHighPing)
						{
							if (client.IsRemote)
							{
								// With a ping of 40 this yields the localized text followed by two
								// spaces and "(40ms)"; the normal connected texts below use a
								// single space.
								return string.Format("{0}  ({1}ms)", LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_remote_client_connected_high_ping"), client.Ping);
							}
							else
							{
								return string.Format("{0}  ({1}ms)", LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_local_client_connected_high_ping"), client.Ping);
							}
						}

						if (client.IsRemote)
						{
							return string.Format("{0} ({1}ms)", LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_remote_client_connected"), client.Ping);
						}
						else
						{
							return string.Format("{0} ({1}ms)", LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_local_client_connected"), client.Ping);
						}
					}
				}
				else
				{
					if (client.IsRemote)
					{
						return LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_remote_client_disconnected");
					}
					else
					{
						return LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_local_client_disconnected");
					}
				}
			}
			else if (broker != null && broker.RunState == BrokerServerRunState.LocalOnly)
			{
				return LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_local_server_running");
			}
			else if (broker != null && broker.RunState == BrokerServerRunState.RemoteOnly)
			{
				// In the remote-only mode the running or error text is chosen by
				// IsRemoteConnected, in the same way as the brush in the colour converter.
				return broker.IsRemoteConnected ? (LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_remote_server_running")) : (LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_remote_server_error"));
			}
			else if (broker != null && broker.RunState == BrokerServerRunState.LocalAndRemote)
			{
				return broker.IsRemoteConnected ? (LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_local_server_running_remote_running")) : (LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_local_server_running_remote_error"));
			}

			return LocExtension.GetLocalizedValue<String>("norririo.resources:ui:network_stand_alone");
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
