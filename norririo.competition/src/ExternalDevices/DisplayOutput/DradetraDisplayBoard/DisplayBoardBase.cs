/*
 * Connects the application to a networked display board through a DisplayBoardClient and reports
 * the client's connection and log events back to the application. The constructor builds the
 * client, the preview and the settings control, and subscribes to the client's Log and
 * ConnectionStateChanged events. StartListening and StopListening open and close the link using
 * the serialized IP and ChannelID. Content is drawn by short-lived Freetext and Media objects
 * given this board. Changes to the layout or to the connection state go through the virtual
 * OnOutputStateChanged hook, so derived boards can react to both.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;

using BRARETEC.SportTime;
using BRARETEC.Logging;

using DisplayBoard.Client;

using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Helper;
using norririo.torrazo;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    public static class DiBoClientHelper
    {
        /// <summary>
        /// Maps the client's three known states one to one; any other value falls through to
        /// NotAvailable instead of throwing.
        /// </summary>
        public static DisplayConnectionState ToDisplayConnectionState(this ConnectionState diBoState)
        {
            switch (diBoState)
            {
                case ConnectionState.Connecting:
                    return DisplayConnectionState.Connecting;
                case ConnectionState.Connected:
                    return DisplayConnectionState.Connected;
                case ConnectionState.Disconnected:
                    return DisplayConnectionState.Disconnected;
                default:
                    return DisplayConnectionState.NotAvailable;
            }
        }
    }

    [Serializable]
    [ExternalHardware(
        DisplayName = "Dradetra DisplayBoard Base",
        Version = "1.0",
        ShowInManager = false,
        NeededModule = NorririoModule.None)]
	public class DisplayBoardBase : IDisplayOutputDevice
	{
		#region Basics
        private ucDisplayBoardPreview preview;
        /// <summary>
        /// Null when the running application does not implement ISyncHost; the client and the
        /// connection-state signalling then get a null invoker.
        /// </summary>
        private ISyncHost syncHost;

        DiBoLayoutBase currentLayout;

        public string Name { get; set; }
        public string GivenName { get; set; }
        [XmlIgnore]
        public NorririoModule NeededModule { get; protected set; }
        public void AfterCreation() { }

        [XmlIgnore]        
        public UserControl SettingsControl { get; set; }
        [XmlIgnore]
        public UserControl PreviewControl
        {
            get { return preview; }
        }

        [XmlIgnore]
        public DisplayBoardClient DiBoClient { get; set; }
        public string IP { get; set; }
        public int ChannelID { get; set; }

        /// <summary>
        /// Every assignment fires OnOutputStateChanged, even an unchanged value or the null set by
        /// Clear.
        /// </summary>
        [XmlIgnore]
        public DiBoLayoutBase CurrentLayout
        {
            get { return currentLayout; }
            set
            {
                currentLayout = value;
                OnOutputStateChanged();
            }
        }

        /// <summary>
        /// Hook called after the layout or the connection state changes; it is empty here, so
        /// derived boards override it to react.
        /// </summary>
        protected virtual void OnOutputStateChanged()
        {
            
        }

        /// <summary>
        /// The client must exist before the preview is given it and before the settings control
        /// receives this board. IP starts empty and ChannelID at 0 until settings or XML
        /// deserialization fill them, and StartListening reads both only when it connects.
        /// </summary>
        public DisplayBoardBase()
        {
            NeededModule = NorririoModule.None;

            Name = "Dradetra DisplayBoard";
            GivenName = "DiBo";
            syncHost = Application.Current as ISyncHost;

            ConnectionState = DisplayConnectionState.Disconnected;

            DiBoClient = new DisplayBoardClient( syncHost?.SyncInvoke );
            DiBoClient.Settings.Name = "NORRIRIO General";
            DiBoClient.Log += DiBoClient_Log;
            DiBoClient.ConnectionStateChanged += DiBoClient_ConnectionStateChanged;
            IP = "";
            ChannelID = 0;
                        
            preview = new ucDisplayBoardPreview();
            preview.DisplayBoardClient = this.DiBoClient;

            SettingsControl = new ucDisplayBoardSettings( this );
        }

        /// <summary>
        /// Every client message is forwarded as a Warning, and the timestamp and level are dropped.
        /// </summary>
        void DiBoClient_Log( DateTime timestamp, LogLevel level, string info )
        {
            GlobalListener.Instance.NotifyGlobalLog(this, info, GlobalLogLevel.Warning );
        }

        /// <summary>
        /// The client state is converted by the mapping extension, and the setter then filters out
        /// repeats.
        /// </summary>
        void DiBoClient_ConnectionStateChanged( DisplayBoardClient client, ConnectionState state )
        {
            ConnectionState = state.ToDisplayConnectionState();
        }

        #region Shared functions
        public event DisplayConnectionStateChangedDelegate ConnectionStateChanged;

        /// <summary>
        /// Does nothing when DiBoClient has been set to null.
        /// </summary>
        public void SetTimeOfDay(SportTime timeOfDay)
        {
            if (DiBoClient != null)
                DiBoClient.SetServerTime(timeOfDay);
        }

        DisplayConnectionState _connectionState;

        [XmlIgnore]
        public DisplayConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                // Repeated values return early, so the hook and the event fire only on real
                // transitions.
                if (value == _connectionState)
                    return;

                _connectionState = value;
                OnOutputStateChanged();
                // Passes the event, the host's invoker (possibly null), this board and the new
                // state to DisplayHelper, which raises the event.
                DisplayHelper.SignalConnectionStateChanged(ConnectionStateChanged, syncHost?.SyncInvoke, this, _connectionState);
            }
        }

        /// <summary>
        /// Disconnect failures are logged with the IP and swallowed, so callers never get an
        /// exception from here.
        /// </summary>
        public void StopListening()
		{
			try
			{
				DiBoClient.Disconnect();
			}
			catch (Exception e)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Error while disconnecting DiBo " + IP + Environment.NewLine + e, GlobalLogLevel.Warning);
			}
		}

		/// <summary>
		/// Connects to IP on the fixed port 18690 with ChannelID and returns the client's result;
		/// any exception is logged and turned into false.
		/// </summary>
		public bool StartListening()
		{
			try
			{
				return DiBoClient.Connect(IP, 18690, ChannelID);
			}
			catch (Exception e)
			{
                GlobalListener.Instance.NotifyGlobalLog(this, "Error while connecting to DiBo " + IP + Environment.NewLine + e, GlobalLogLevel.Warning);
				return false;
			}
		} 
        #endregion

        #endregion Basics

        #region Images & Video

        #region Display freetext
        /// <summary>
        /// A new Freetext is built over this board on each call and is not kept in a field here.
        /// </summary>
        public void ShowFreetext(string text)
        {
            Freetext ls = new Freetext(this);
            ls.LoadAndShow(text);
        }
        #endregion Display freetext

        #region Display Image/Video
        /// <summary>
        /// A new Media object is built over this board on each call and is given the ID to load and
        /// show.
        /// </summary>
        public void ShowMedia(int ID)
        {

            Media ls = new Media(this);
            ls.LoadAndShow( ID );
        }
        #endregion Image/Video

        #endregion Images & Video

        /// <summary>
        /// Blanks the board through the client, then resets CurrentLayout to null, which also fires
        /// OnOutputStateChanged; DiBoClient must not be null here.
        /// </summary>
        public void Clear()
        {
            DiBoClient.Clear();
            CurrentLayout = null;
        }
    }
}
