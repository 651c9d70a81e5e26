/*
 * Routes logging and change notifications through one lazily created shared GlobalListener.
 * NotifyGlobalLog writes to a logger chosen by GlobalLogLevelMap and then raises GlobalLog through
 * EventExtensions.Raise, which moves each subscriber call onto its ISynchronizeInvoke thread when
 * one is needed. The network methods wrap their arguments in NetworkRelatedChangedEventArgs and
 * either await the handler or call it without waiting. Heatgroup notifications wrap either a
 * single EntityBase or a collection of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Threading;
using norririo.resources.Annotations;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using norririo.resources.Logging;


namespace norririo.resources
{
	/// <summary>
	/// This class is a singleton which will be the core instance listying
	/// to global events and routes them. 
	/// </summary>
	public class GlobalListener
	{
		/// <summary>
		/// Set on the first read of Instance and reused from then on.
		/// </summary>
		private static GlobalListener instance;
		/// <summary>
		/// When false, NotifyNetwork and NotifyNetworkAsync return without raising anything; the
		/// inbound, heatgroup and log methods do not check it.
		/// </summary>
		public bool Notificate { get; set; }
		

		/// <summary>
		/// This eventhandler will be called if every network related changed notification will be adressed.
		/// </summary>
		[field: NonSerialized]
		public event AsyncNetworkRelatedChangedEventHandler<object> NetworkRelatedChanged;

		/// <summary>
		/// This eventhandler will be called if a network related message from another computer a has been resived to update properties for all entity instances with equal id.
		/// </summary>
		[field: NonSerialized]
		public event AsyncNetworkInboundDataEventHandler<object> NetworkInboundData;
		[field: NonSerialized]
		public event AsyncHeatgroupChangedEventHandler OnHeatgroupChanged;
		[field: NonSerialized]
		public event GlobalLogEventHandler GlobalLog;
		private string _outputLiveLog;

		/// <summary>
		/// Private, so Instance is the only way to obtain an object, and it starts with Notificate
		/// set to true.
		/// </summary>
		private GlobalListener()
		{ }

		public static GlobalListener Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GlobalListener();
					instance.Notificate = true;
				}

				return instance;
			}
		}

		public string OutputLiveLog
		{
			get { return _outputLiveLog; }
			set
			{
				_outputLiveLog = value;
				// Each assignment passes the new value to LiveLogFileTarget.Configure, so setting
				// the same path again reconfigures the target again.
				Logging.LiveLogFileTarget.Configure(value);
			}
		}

		public void NotifyGlobalLog(object sender, string message, GlobalLogLevel level = GlobalLogLevel.Core)
		{
			// Always route through the central logger (NLog). Levels and verbosity are
			// controlled by Logging/NorririoLog configuration.
			try
			{
				// The map turns the GlobalLogLevel into a logger name and a severity; the sender
				// name is built only when that severity is enabled.
				var map = GlobalLogLevelMap.Map(level);
				var logger = NorririoLog.CreateLogger(map.LoggerName);
				if (logger.IsEnabled(map.Severity))
				{
					// A string sender is used as given and any other sender by its type name, so
					// sender "Db" logs "[Db] text" and a null sender logs "[null] text".
					var senderName = sender as string ?? sender?.GetType().Name ?? "null";
					logger.Log(map.Severity, "[{Sender}] {Message}", senderName, message);
				}
			}
			catch (Exception)
			{
				// Logging must never break application flow.
			}

			// Keep broadcasting for code that still subscribes to GlobalLog.
			var handler = GlobalLog;
			// Runs outside the try, so an exception thrown by a GlobalLog subscriber reaches the
			// caller, unlike a logging failure.
			handler?.Raise(this, new GlobalLogEventArgs(sender, message, level));
		}

		public async Task NotifyNetworkAsync(string propertyname, object sender,
			object oldvalue = null, object newvalue = null, NetworkChangeHandleType handleType = NetworkChangeHandleType.Instance)
		{
			if (!this.Notificate)
			{ return; }

			var handler = this.NetworkRelatedChanged;
			if (handler != null)
			{
				// With several subscribers, invoking the multicast delegate returns only the last
				// handler's result, so only that one is awaited.
				await handler(this, new NetworkRelatedChangedEventArgs<object>(propertyname, sender, oldvalue, newvalue, handleType));
			}
		}

		public void NotifyNetwork(string propertyname, object sender,
			object oldvalue = null, object newvalue = null, NetworkChangeHandleType handleType = NetworkChangeHandleType.Instance)
		{
			if (!this.Notificate)
			{ return; }

			var handler = this.NetworkRelatedChanged;
			if (handler != null)
			{
				// The handler's return value is dropped, so this returns without waiting for any
				// asynchronous work a subscriber starts.
				handler(this, new NetworkRelatedChangedEventArgs<object>(propertyname, sender, oldvalue, newvalue, handleType));
			}
		}

		public void NotifyInboundData(string propertyname, object sender, object oldvalue, object newvalue, NetworkChangeHandleType handleType = NetworkChangeHandleType.Instance)
		{
			var handler = this.NetworkInboundData;
			// Unlike the outbound methods, this raises the event even when Notificate is false.
			handler?.Invoke(this, new NetworkRelatedChangedEventArgs<object>(propertyname, sender, oldvalue, newvalue, handleType));
		}

		public async Task NotifyInboundDataAsync(string propertyname, object sender, object oldvalue, object newvalue, NetworkChangeHandleType handleType = NetworkChangeHandleType.Instance)
		{
			var handler = this.NetworkInboundData;
			if (handler != null)
			{ await handler(this, new NetworkRelatedChangedEventArgs<object>(propertyname, sender, oldvalue, newvalue, handleType)); }
		}

		public async Task NotifyHeatgroupChanged([CanBeNull] object sender, [CanBeNull] object heatgroup)
		{
			if (heatgroup == null)
				return;

			var handler = OnHeatgroupChanged;
			if (handler != null)
			{
				HeatgroupChangedEventArgs args = null;

				// The collection check comes first; if heatgroup is neither a collection nor an
				// EntityBase, args stays null and handlers receive null.
				if (heatgroup is IEnumerable<EntityBase>)
				{
					args = new HeatgroupChangedEventArgs((IEnumerable<EntityBase>)heatgroup);
				}
				else if (heatgroup is EntityBase)
				{
					args = new HeatgroupChangedEventArgs((EntityBase)heatgroup);
				}

				await handler(sender, args);
			}
		}
	}



	public static class EventExtensions
	{
		/// <summary>
		/// Calls each subscriber in order and returns the result of the last one, or null when the
		/// delegate is null.
		/// </summary>
		public static object Raise(this MulticastDelegate multicastDelegate, object sender, EventArgs e)
		{
			object returnValue = null;

			if (multicastDelegate != null)
			{
				var delegates = multicastDelegate.GetInvocationList();

				foreach (var dele in delegates)
				{

					var syncInvoke = dele.Target as ISynchronizeInvoke;

					if (syncInvoke != null && syncInvoke.InvokeRequired)
					{
						// EndInvoke blocks until the call has run on the target's own thread, so
						// the caller waits for each marshalled subscriber.
						returnValue = syncInvoke.EndInvoke
							(
								syncInvoke.BeginInvoke(dele, new[] { sender, e })
							);
					}
					else
					{
						// Runs on the caller's thread; a throwing subscriber stops the loop, and
						// DynamicInvoke wraps its exception in TargetInvocationException.
						returnValue = dele.DynamicInvoke(new[] { sender, e });
					}
				}
			}
			return returnValue;
		}
	}
}
