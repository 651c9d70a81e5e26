/*
 * Event data for a heartbeat: the TimyUsbDevice it came from and its time, kept as a string.
 */
namespace Daldemex
{
	public class HeartbeatReceivedEventArgs : System.EventArgs
	{
		public HeartbeatReceivedEventArgs() { }
		private TimyUsbDevice device;
		public TimyUsbDevice Device
		{
			get { return device; }
			set { device = value; }
		}
		private System.String time;
		public System.String Time
		{
			get { return time; }
			set { time = value; }
		}
	}
}
