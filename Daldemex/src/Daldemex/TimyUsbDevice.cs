/*
 * Represents one open USB device. StartWriting creates and binds a native writer and starts a
 * background "Write" thread, while Send only queues strings or byte arrays for later sending.
 * Received data, disconnects and disconnect requests are raised synchronously on the caller's
 * thread with this device in the event data, and TimyUsb's timy_* handlers re-raise them. Dispose
 * closes the device.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;


namespace Daldemex
{
	public partial class TimyUsbDevice :IDisposable
	{
		private unsafe CUsbIo* usbIo;
		private unsafe _USB_DEVICE_DESCRIPTOR* deviceDescriptor;
		private unsafe TimyUsbDeviceReader* reader;
		private unsafe CUsbIoWriter* writer;
		private bool isClosing;
		private Thread readThread;
		private Thread writeThread;
		private Queue<string> sendQueue;
		private Queue<byte[]> sendBytesQueue;
		private bool allowSend;
		private string lastSent;
		private byte[] lastBytesSent;
		private DateTime lastSentTimestamp;
		private int deviceIndex;
		private unsafe void* deviceList;
		private unsafe _GUID* deviceGuid;
		private string rawBuffer;
		public event EventHandler<DeviceNeedsToBeDisconnectedEventArgs> DeviceNeedsToBeDisconnected;
		public event EventHandler<BytesReceivedEventArgs> BytesReceived;
		public event EventHandler<DataReceivedEventArgs> RawReceived;
		public event EventHandler<DataReceivedEventArgs> LineReceived;
		public event EventHandler<DeviceChangedEventArgs> DeviceDisconnected;
		public event EventHandler<HeartbeatReceivedEventArgs> HeartbeatReceived;
		public int Id;
		public object Tag;
		private void StopReading()
		{

		}
		/// <summary>
		/// Same allocate, construct and free-on-throw pattern as TimyUsb.Start. A nonzero bind
		/// result throws before the queues exist or the thread starts, so a later Send fails on a
		/// null queue. As a background thread, the writer doesn't keep the process alive.
		/// </summary>
		unsafe private void StartWriting()
		{
			CUsbIoWriter* newWriter;
			CUsbIoWriter* memory = (CUsbIoWriter*)Module1.@new(272UL);
			var constructed = false;
			try
			{
				if (memory != null)
				{
					newWriter = Module1.ki(memory);
					constructed = true;
				}
				else
				{
					newWriter = null;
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
			writer = newWriter;
			uint result = Module1.km((CUsbIoPipe*)
				(newWriter), deviceIndex, (int)
				(1), deviceList, deviceGuid,true);
			if (result != 0U)
			{
				throw new System.Exception("writer->Bind() failed.");

			}
			sendQueue = new Queue<string>();
			sendBytesQueue = new Queue<byte[]>();
			allowSend = true;
			Thread thread = new Thread(new ThreadStart(OnWriteThread));
			writeThread = thread;
			thread.IsBackground = true;
			writeThread.Name = "Write";
			writeThread.Start();
		}
		/// <summary>
		/// Join blocks until the aborted write thread has ended.
		/// </summary>
		private void StopWriting()
		{
			writeThread.Abort();
			writeThread.Join();
		}
		private void OnTimyNeedsToBeDisconnected()
		{
			DeviceNeedsToBeDisconnectedEventArgs args = new DeviceNeedsToBeDisconnectedEventArgs();
			args.Device = this;
			EventHandler<DeviceNeedsToBeDisconnectedEventArgs> handler = this.DeviceNeedsToBeDisconnected;
			if (handler != null)
			{
				handler(this, args);
			}
		}
		/// <summary>
		/// Copies bytesRead bytes into a managed array, so handlers don't depend on the native
		/// buffer; if chars is null they get zeros, e.g. bytesRead 4 gives {0,0,0,0}.
		/// </summary>
		unsafe private void OnBytesReceived(sbyte* chars, int bytesRead, string str)
		{
			BytesReceivedEventArgs args = new BytesReceivedEventArgs();
			byte[] data = new byte[bytesRead];
			if (chars != null)
			{
				Marshal.Copy(new IntPtr(chars), data, 0, bytesRead);
			}
			args.Data = data;
			args.Device = this;
			args.Text = str;
			EventHandler<BytesReceivedEventArgs> handler = this.BytesReceived;
			if (handler != null)
			{
				handler(this, args);
			}
		}
		private void OnRawReceived(string data)
		{
			DataReceivedEventArgs args = new DataReceivedEventArgs();
			args.Data = data;
			args.Device = this;
			EventHandler<DataReceivedEventArgs> handler = this.RawReceived;
			if (handler != null)
			{
				handler(this, args);
			}
		}
		private void OnLineReceived(string data)
		{
			DataReceivedEventArgs args = new DataReceivedEventArgs();
			args.Data = data;
			args.Device = this;
			EventHandler<DataReceivedEventArgs> handler = this.LineReceived;
			if (handler != null)
			{
				handler(this, args);
			}
		}
		private void OnDeviceDisconnected()
		{
			DeviceChangedEventArgs args = new DeviceChangedEventArgs();
			args.Connected = false;
			args.Device = this;
			EventHandler<DeviceChangedEventArgs> handler = this.DeviceDisconnected;
			if (handler != null)
			{
				handler(this, args);
			}
		}
		/// <summary>
		/// Only enqueues; sending happens later. Bytes and strings use separate queues, both
		/// created by StartWriting.
		/// </summary>
		public void Send(byte[] bytes)
		{
			this.sendBytesQueue.Enqueue(bytes);
		}
		public void Send(string command)
		{
			this.sendQueue.Enqueue(command);
		}
		private void DisposeManaged()
		{
			Close();
		}
		/// <summary>
		/// Close runs only for explicit disposal.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
