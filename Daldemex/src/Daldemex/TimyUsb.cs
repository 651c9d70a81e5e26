/*
 * Tracks open TimyUsbDevice objects and re-raises their events as its own. Start creates the
 * native USB object, starts plug-and-play notifications and queries devices, and a background
 * thread then waits on attach and detach signals. Each device's data, disconnect and
 * disconnect-request events reach the timy_* handlers, which pass them to matching raisers. Every
 * raiser here routes through synchronizeInvoke when one was given and the caller is on another
 * thread, so WinForms handlers run on the UI thread. isShuttingDown silences all events except the
 * two plug-and-play ones.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Daldemex
{
	public partial class TimyUsb : IDisposable
	{
		/// <summary>
		/// Native USB object created by Start; Start does nothing while this is set.
		/// </summary>
		private unsafe CUsbIo* usbIo;
		private unsafe void* deviceList;
		/// <summary>
		/// Native notifier and handler behind the plug-and-play thread; StopPnPNotifications
		/// destroys both and resets them to null.
		/// </summary>
		private unsafe CPnPNotificator* pnpNotificator;
		private unsafe PnPHandler* pnpHandler;
		private Thread pnpThread;
		/// <summary>
		/// Marshalling target for events; null with the parameterless constructor, so events then
		/// run on whichever thread raises them.
		/// </summary>
		private ISynchronizeInvoke synchronizeInvoke;
		/// <summary>
		/// When true, device and data events are dropped; PnPDeviceAttached and PnPDeviceDetached
		/// are not affected.
		/// </summary>
		private bool isShuttingDown;
		/// <summary>
		/// Devices currently open; timy_DeviceDisconnected removes entries, and the Send overloads
		/// write to every entry.
		/// </summary>
		private List<TimyUsbDevice> connectedDevices;
		private int attachedDevicesCount;
		private int deviceSequentialId;
		public event EventHandler PnPDeviceAttached;
		public event EventHandler PnPDeviceDetached;
		public event EventHandler<DeviceChangedEventArgs> DeviceConnected;
		public event EventHandler<DeviceChangedEventArgs> DeviceDisconnected;
		public event EventHandler<BytesReceivedEventArgs> BytesReceived;
		public event EventHandler<DataReceivedEventArgs> RawReceived;
		public event EventHandler<DataReceivedEventArgs> LineReceived;
		public event EventHandler<HeartbeatReceivedEventArgs> HeartbeatReceived;
		public event EventHandler<DeviceNeedsToBeDisconnectedEventArgs> DeviceNeedsToBeDisconnected;
		/// <summary>
		/// Clearing the field after release makes a second call a no-op.
		/// </summary>
		unsafe private void DestroyDeviceList()
		{
			void* list = deviceList;
			if (list != null)
			{
				Module1.kd(list);
				deviceList = null;
			}
		}
		/// <summary>
		/// Does nothing unless pnpHandler is set. The thread is aborted and joined first because
		/// OnPnPThread waits on event handles taken from pnpHandler, so the handler must outlive
		/// it. The notificator and handler are then destroyed and freed, and the fields are nulled
		/// so a repeated call returns early.
		/// </summary>
		unsafe private void StopPnPNotifications()
		{
			if ((pnpHandler != null))
			{
				pnpThread.Abort();
				pnpThread.Join();
				pnpThread = null;
				CPnPNotificator* notificator = pnpNotificator;
				if (notificator != null)
				{
					CPnPNotificator* notificatorToDestroy = notificator;
					Module1.jz(notificatorToDestroy);
					Module1.delete(notificator);
				}
				pnpNotificator = null;
				PnPHandler* handler = pnpHandler;
				if (handler != null)
				{
					PnPHandler* handlerToDestroy = handler;
					Module1.hb(handlerToDestroy);
					Module1.delete(handler);
				}
				pnpHandler = null;
			}
		}
		/// <summary>
		/// Body of the plug-and-play thread. The two handles are read once, then each pass waits up
		/// to 100 ms on the attach handle and then up to 100 ms on the detach handle, so a quiet
		/// pass takes about 200 ms. A wait result of 0 means the handle was signalled; devices are
		/// re-queried before the matching event is raised, so handlers see the updated state.
		/// </summary>
		unsafe private void OnPnPThread()
		{
			void* attachedEvent = Module1.hc(pnpHandler);
			void* detachedEvent = Module1.hd(pnpHandler);
			while (true)
			{
				try
				{
					uint attachedResult = Module1.WaitForSingleObject(attachedEvent, 100U);
					if (attachedResult == 0U)
					{
						QueryDevices();
						OnPnPDeviceAttached();
					}
					uint detachedResult = Module1.WaitForSingleObject(detachedEvent, 100U);
					if (detachedResult == 0U)
					{
						QueryDevices();
						OnPnPDeviceDetached();
					}
				}
				catch (ThreadAbortException)
				{
					// A caught ThreadAbortException is re-raised at the end of the catch block, so
					// this break only leaves the loop while the abort goes on unwinding the
					// thread.
					break;
				}
			}
		}
		/// <summary>
		/// Raises with null event data. Called on the plug-and-play thread, so with an invoker the
		/// handler runs synchronously on the invoker's thread and this thread waits for it.
		/// </summary>
		private void OnPnPDeviceAttached()
		{
			if (!(this.PnPDeviceAttached == null))
			{
				ISynchronizeInvoke invoker = this.synchronizeInvoke;
				if (invoker != null && invoker.InvokeRequired)
				{
					// Invoking on a disposed Control throws, so the event is skipped once that
					// control is gone; an invoker that isn't a Control is used without this check.
					if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
					{
						this.synchronizeInvoke.Invoke(this.PnPDeviceAttached, new object[] { this, null });
					}
				}
				else
				{
					this.PnPDeviceAttached(this, null);
				}
			}
		}
		/// <summary>
		/// Same dispatch as OnPnPDeviceAttached, for the detach signal.
		/// </summary>
		private void OnPnPDeviceDetached()
		{
			if (!(this.PnPDeviceDetached == null))
			{
				ISynchronizeInvoke invoker = this.synchronizeInvoke;
				if (invoker != null && invoker.InvokeRequired)
				{
					if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
					{
						this.synchronizeInvoke.Invoke(this.PnPDeviceDetached, new object[] { this, null });
					}
				}
				else
				{
					this.PnPDeviceDetached(this, null);
				}
			}
		}
		/// <summary>
		/// A copy is iterated so that removals from connectedDevices during the loop, such as those
		/// made by timy_DeviceDisconnected, can't break the enumeration.
		/// </summary>
		private void DisconnectAllDevices()
		{
			foreach (TimyUsbDevice device in (new List<TimyUsbDevice>(this.connectedDevices)))
			{
				device.Close();
			}
		}
		/// <summary>
		/// Sets Connected to true and the device before dispatch; nothing is raised while shutting
		/// down.
		/// </summary>
		private void OnDeviceConnected(TimyUsbDevice device)
		{
			if (!this.isShuttingDown)
			{
				DeviceChangedEventArgs args = new DeviceChangedEventArgs();
				args.Connected = true;
				args.Device = device;
				if (this.DeviceConnected != null)
				{
					ISynchronizeInvoke invoker = this.synchronizeInvoke;
					if (invoker != null && invoker.InvokeRequired)
					{
						if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
						{
							this.synchronizeInvoke.Invoke(this.DeviceConnected, new object[] { this, args });
						}
					}
					else
					{
						this.DeviceConnected(this, args);
					}
				}
			}
		}
		/// <summary>
		/// Runs when a device raises DeviceDisconnected. This class's six handlers are unsubscribed
		/// so the dropped device can't call back here, and it leaves connectedDevices before
		/// subscribers are told, so ConnectedDevicesCount already excludes it inside their
		/// handlers. Removing with freshly built delegates works because delegates compare equal by
		/// target and method.
		/// </summary>
		private void timy_DeviceDisconnected(object sender, DeviceChangedEventArgs e)
		{
			TimyUsbDevice device = (TimyUsbDevice)sender;
			device.DeviceDisconnected -= new EventHandler<DeviceChangedEventArgs>(timy_DeviceDisconnected);
			device.BytesReceived -= new EventHandler<BytesReceivedEventArgs>(timy_BytesReceived);
			device.RawReceived -= new EventHandler<DataReceivedEventArgs>(timy_RawReceived);
			device.LineReceived -= new EventHandler<DataReceivedEventArgs>(timy_LineReceived);
			device.HeartbeatReceived -= new EventHandler<HeartbeatReceivedEventArgs>(timy_HeartbeatReceived);
			device.DeviceNeedsToBeDisconnected -= new EventHandler<DeviceNeedsToBeDisconnectedEventArgs>(timy_DeviceNeedsToBeDisconnected);
			this.connectedDevices.Remove(device);
			this.OnDeviceDisconnected(device);
		}
		private void OnDeviceDisconnected(TimyUsbDevice device)
		{
			if (!this.isShuttingDown)
			{
				DeviceChangedEventArgs args = new DeviceChangedEventArgs();
				args.Connected = false;
				args.Device = device;
				if (this.DeviceDisconnected != null)
				{
					ISynchronizeInvoke invoker = this.synchronizeInvoke;
					if (invoker != null && invoker.InvokeRequired)
					{
						if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
						{
							this.synchronizeInvoke.Invoke(this.DeviceDisconnected, new object[] { this, args });
						}
					}
					else
					{
						this.DeviceDisconnected(this, args);
					}
				}
			}
		}
		/// <summary>
		/// Each timy_* handler passes the device's event data unchanged, so subscribers see this
		/// TimyUsb as sender and find the device inside the event data.
		/// </summary>
		private void timy_BytesReceived(object sender, BytesReceivedEventArgs e)
		{
			this.OnBytesReceived(e);
		}
		/// <summary>
		/// The event is read into a local first, so a handler removed by another thread between the
		/// check and the call can't cause a null call.
		/// </summary>
		private void OnBytesReceived(BytesReceivedEventArgs e)
		{
			if (!this.isShuttingDown)
			{
				EventHandler<BytesReceivedEventArgs> handler = this.BytesReceived;
				if (!(handler == null))
				{
					ISynchronizeInvoke invoker = this.synchronizeInvoke;
					if (invoker != null && invoker.InvokeRequired)
					{
						if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
						{
							this.synchronizeInvoke.Invoke(handler, new object[] { this, e });
						}
					}
					else
					{
						handler(this, e);
					}
				}
			}
		}
		private void timy_RawReceived(object sender, DataReceivedEventArgs e)
		{
			this.OnRawReceived(e);
		}
		/// <summary>
		/// Unlike the other raisers, any exception from the dispatch or from a RawReceived handler
		/// is caught and discarded here.
		/// </summary>
		private void OnRawReceived(DataReceivedEventArgs e)
		{
			if (!this.isShuttingDown)
			{
				try
				{
					EventHandler<DataReceivedEventArgs> handler = this.RawReceived;
					if (!(handler == null))
					{
						ISynchronizeInvoke invoker = this.synchronizeInvoke;
						if (invoker != null && invoker.InvokeRequired)
						{
							if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
							{
								this.synchronizeInvoke.Invoke(handler, new object[] { this, e });
							}
						}
						else
						{
							handler(this, e);
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
		private void timy_LineReceived(object sender, DataReceivedEventArgs e)
		{
			this.OnLineReceived(e);
		}
		private void OnLineReceived(DataReceivedEventArgs e)
		{
			if (!this.isShuttingDown)
			{
				EventHandler<DataReceivedEventArgs> handler = this.LineReceived;
				if (!(handler == null))
				{
					ISynchronizeInvoke invoker = this.synchronizeInvoke;
					if (invoker != null && invoker.InvokeRequired)
					{
						if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
						{
							this.synchronizeInvoke.Invoke(handler, new object[] { this, e });
						}
					}
					else
					{
						handler(this, e);
					}
				}
			}
		}
		private void timy_HeartbeatReceived(object sender, HeartbeatReceivedEventArgs e)
		{
			this.OnHeartbeatReceived(e);
		}
		/// <summary>
		/// Same dispatch as line data; the event data, including Time, passes through untouched.
		/// </summary>
		private void OnHeartbeatReceived(HeartbeatReceivedEventArgs e)
		{
			if (!this.isShuttingDown)
			{
				if (!(this.HeartbeatReceived == null))
				{
					ISynchronizeInvoke invoker = this.synchronizeInvoke;
					if (invoker != null && invoker.InvokeRequired)
					{
						if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
						{
							this.synchronizeInvoke.Invoke(this.HeartbeatReceived, new object[] { this, e });
						}
					}
					else
					{
						this.HeartbeatReceived(this, e);
					}
				}
			}
		}
		private void timy_DeviceNeedsToBeDisconnected(object sender, DeviceNeedsToBeDisconnectedEventArgs e)
		{
			this.OnDeviceNeedsToBeDisconnected(e);
		}
		/// <summary>
		/// Only relays the request to subscribers; this method closes nothing itself.
		/// </summary>
		private void OnDeviceNeedsToBeDisconnected(DeviceNeedsToBeDisconnectedEventArgs e)
		{
			if (!this.isShuttingDown)
			{
				if (!(this.DeviceNeedsToBeDisconnected == null))
				{
					ISynchronizeInvoke invoker = this.synchronizeInvoke;
					if (invoker != null && invoker.InvokeRequired)
					{
						if (!(invoker is Control) || (invoker as Control).IsDisposed == false)
						{
							this.synchronizeInvoke.Invoke(this.DeviceNeedsToBeDisconnected, new object[] { this, e });
						}
					}
					else
					{
						this.DeviceNeedsToBeDisconnected(this, e);
					}
				}
			}
		}
		/// <summary>
		/// Shared by both constructors: the sequential id starts at 1 and the connected list starts
		/// empty.
		/// </summary>
		private void Initialize()
		{
			this.attachedDevicesCount = 0;
			this.deviceSequentialId = 1;
			connectedDevices = new List<TimyUsbDevice>();
		}
		/// <summary>
		/// With no invoker, every event runs on the thread that raised it, such as the
		/// plug-and-play thread.
		/// </summary>
		public TimyUsb()
		{
			this.Initialize();
		}
		/// <summary>
		/// Passing a Control delivers events on the thread that owns it.
		/// </summary>
		public TimyUsb(ISynchronizeInvoke synchronizeInvoke) : base()
		{
			this.isShuttingDown = false;
			this.synchronizeInvoke = synchronizeInvoke;
			this.Initialize();
		}
		public int AttachedDevicesCount
		{
			get
			{
				return this.attachedDevicesCount;
			}
		}
		/// <summary>
		/// Counts open devices only, kept apart from AttachedDevicesCount.
		/// </summary>
		public int ConnectedDevicesCount
		{
			get
			{
				return connectedDevices.Count;
			}
		}
		/// <summary>
		/// Sends the same bytes to every connected device; with none connected nothing is sent and
		/// no error is raised.
		/// </summary>
		public void Send(byte[] bytes)
		{
			foreach (TimyUsbDevice _timer in this.connectedDevices)
			{
				_timer.Send(bytes);
			}
		}

		/// <summary>
		/// Appends a carriage return unless one ends the text, so "ABC" is sent as "ABC\r" and
		/// "ABC\r" as is; a null command throws NullReferenceException.
		/// </summary>
		public void Send(string command)
		{
			if (command.EndsWith("\r") == false)
			{
				command += "\r";
			}
			this.SendWithoutCarriageReturn(command);
		}

		/// <summary>
		/// Sends the string exactly as given to every connected device.
		/// </summary>
		public void SendWithoutCarriageReturn(string command)
		{
			foreach (TimyUsbDevice _timer in this.connectedDevices)
			{
				_timer.Send(command);
			}
		}
		/// <summary>
		/// Returns a copy; changing it doesn't alter the internal list.
		/// </summary>
		public List<TimyUsbDevice> GetConnectedDevices()
		{
			return new List<TimyUsbDevice>(this.connectedDevices);
		}
		/// <summary>
		/// Runs only while usbIo is null. Native memory is allocated and then constructed in place,
		/// and the constructed flag lets the finally block free the memory if construction throws.
		/// If allocation returns null, usbIo stays null and a later Start tries again.
		/// Notifications are started before the first device query.
		/// </summary>
		unsafe public void Start()
		{
			if ((this.usbIo == null))
			{
				CUsbIo* newUsbIo;
				CUsbIo* memory = (CUsbIo*)Module1.@new(152UL);
				bool constructed = false;
				try
				{
					if (memory != null)
					{
						newUsbIo = Module1.jy(memory);
						constructed = true;
					}
					else
					{
						newUsbIo = null;
						constructed = true;
					}
				}
				finally
				{
					if (!constructed)
					{
						Module1.delete(memory);
					}
				}
				this.usbIo = newUsbIo;
				this.StartPnPNotifications();
				this.QueryDevices();
			}
		}

		/// <summary>
		/// Teardown runs only for explicit disposal, not when disposing is false.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				mn();
			}
		}
		/// <summary>
		/// SuppressFinalize follows teardown so the finalizer doesn't run after explicit disposal.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
