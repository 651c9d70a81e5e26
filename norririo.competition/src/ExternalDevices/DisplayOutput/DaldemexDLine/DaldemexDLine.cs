/*
 * Drives a Daldemex D-Line display over a CommunicationDevice link and mirrors its output in a
 * text preview control. The constructor sets defaults (TCP client on port 2020; serial at 2400
 * baud, 8 data bits, no parity, one stop bit). It also subscribes to Status, so the IsConnected
 * flag drives ConnectionState, which raises ConnectionStateChanged through DisplayHelper. Output
 * goes through SendToSCB as Windows-1252 bytes ending in a carriage return. Here Clear,
 * ShowFreetext and ShowMedia only blank the display; subclasses such as the lap counter add
 * content.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using norririo.resources.DeviceInterfaces;
using norririo.torrazo;

namespace norririo.competition.ExternalDevices.DisplayOutput.DaldemexDLine
{
	[Serializable, ExternalHardwareAttribute(DisplayName = "Daldemex D-Line", Version = "1.0", ShowInManager = false, NeededModule = NorririoModule.Output400Device)]
	public class DaldemexDLine : CommunicationDevice, IDisplayOutputDevice
	{
		static readonly Encoding DaldemexEncoding = Encoding.GetEncoding(1252); // Daldemex is using German Windows-1252 for Coding

		protected norririo.resources.ISyncHost syncHost;
		protected ucTextDisplayPreview preview;

		/// <summary>
		/// The preview is sized from these values once in the constructor, so changing them later
		/// does not resize it.
		/// </summary>
		protected int NumLineChars = 6;
		protected int NumLines = 1;

		#region IDisplayOutputDevice Implementation

		private DisplayConnectionState _connectionState;


                public DaldemexDLine(): base()
		{
   		        // This is null when the running application is not an ISyncHost; ConnectionState
   		        // then passes no invoker to DisplayHelper.
   		        syncHost = Application.Current as norririo.resources.ISyncHost;
   		        NeededModule = NorririoModule.Output400Device;

   				ConnectionState = DisplayConnectionState.NotAvailable;

   				preview = new ucTextDisplayPreview();
   				preview.SetNumLinesAndChars(NumLines, NumLineChars);

				this.SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
				this.SettingsControl.DataContext = this;

				this.Name = "Daldemex DLine Base";
				this.GivenName = "Daldemex DLine Base";

		        this.PortName = "COM1";
		        this.Baud = 2400;
		        this.Databits = 8;
		        this.Parity = System.IO.Ports.Parity.None;
		        this.StopBits = System.IO.Ports.StopBits.One;
		        this.Handshake = System.IO.Ports.Handshake.None;

		        // DaldemexDLineLapCounter replaces this layer with TcpServer in its own
		        // constructor, which runs after this one.
		        CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.TcpClient;

		        CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;
		        CommunicatorSettings.Serial.BaudRate = 2400;
		        CommunicatorSettings.Serial.DataBits = 8;
		        CommunicatorSettings.Serial.Parity = System.IO.Ports.Parity.None;
		        CommunicatorSettings.Serial.StopBits = System.IO.Ports.StopBits.One;

				Status.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Status_PropertyChanged);
		}

		public event DisplayConnectionStateChangedDelegate ConnectionStateChanged;

		public void SetTimeOfDay(BRARETEC.SportTime.SportTime timeOfDay)
		{

		}

		[System.Xml.Serialization.XmlIgnore]
		public DisplayConnectionState ConnectionState
		{
			get
			{
				return _connectionState;
			}
			set
			{
				// Equal values return early, so ConnectionStateChanged fires only on an actual
				// change.
				if (value == _connectionState)
					return;

				_connectionState = value;

				DisplayHelper.SignalConnectionStateChanged(ConnectionStateChanged, syncHost == null ? null : syncHost.SyncInvoke, this, _connectionState);
			}
		}

		protected override void DoProcess()
		{
		}

		private void Status_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		    // Only IsConnected matters here; when it is false the state becomes NotAvailable.
		    if (e.PropertyName == "IsConnected")
		    {
			    ConnectionState = Status.IsConnected ? DisplayConnectionState.Connected : DisplayConnectionState.NotAvailable;
		    }
		}

		public string Name { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public UserControl SettingsControl { get; set; }

		public string GivenName { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public NorririoModule NeededModule { get; protected set; }

		[System.Xml.Serialization.XmlIgnore]
		public UserControl PreviewControl
		{
			get
			{
				return this.preview;
			}
		}


		#endregion



		protected void SendClear()
		{
  		    // Sends a blank line of 22 spaces, the same width that SendLapsToGo pads to.
  		    string empty = "".PadLeft(22);
  		    SendToSCB(empty);
			preview.Clear();
		}

        protected void SendToSCB(string msg)
        {
            // Characters outside code page 1252 are replaced by the encoding's default fallback,
            // '?'.
            byte[] cmd = DaldemexEncoding.GetBytes(msg + "\r");
            this.Send(cmd);
        }

		#region IDisplayOutputDevice Members

		public virtual void Clear()
		{
		        SendClear();
				// SendClear has already cleared the preview, so this repeats that step.
				preview.Clear();
		}

		/// <summary>
		/// The text is not shown; the display is only blanked.
		/// </summary>
		public void ShowFreetext(string text)
		{
			Clear();
		}

		public void ShowMedia(int ID)
		{
			Clear();
		}


        public static string GetOutputText(string text)
        {
            return text;
        }
		#endregion
	}

}
