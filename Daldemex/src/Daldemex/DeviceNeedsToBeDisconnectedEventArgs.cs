/*
 * Event data naming the TimyUsbDevice that a DeviceNeedsToBeDisconnected event is about.
 */
namespace Daldemex
{
	public class DeviceNeedsToBeDisconnectedEventArgs : System.EventArgs
	{
		public DeviceNeedsToBeDisconnectedEventArgs() { }
		private TimyUsbDevice device;
		public TimyUsbDevice Device
		{
			get { return device; }
			set { device = value; }
		}
	}
}
