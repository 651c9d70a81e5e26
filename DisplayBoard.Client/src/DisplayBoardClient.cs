/*
 * Connects to a display board server through a TCP client that exchanges XML-serialized packet
 * objects framed by an end signature, and keeps a bindable picture of what the server reports for
 * one channel. The settings hold host, port and channel. Changing the host or port wipes every
 * cached server value, while changing the channel wipes only the channel-specific ones. Incoming
 * objects are dispatched by runtime type: server info fills the channel lists, while status,
 * pagination and current-view packets are kept only when they match the configured channel.
 * Outgoing commands carry the current channel and pass through Send, which holds them back while a
 * transaction is open.
 */
using DisplayBoard.Communication.Packets;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRARETEC.Collections;
using BRARETEC.Communication;
using BRARETEC.Communication.Tcp;
using BRARETEC.Logging;
using BRARETEC.Serialization;
using BRARETEC.SportTime;

namespace DisplayBoard.Client
{
    /// <summary>
    /// Connection target and client identity. Every setter raises PropertyChanged even when the
    /// value is unchanged, and DisplayBoardClient relies on these notifications to drop cached
    /// server state.
    /// </summary>
    [Serializable]
    public class DisplayBoardClientSettings : BRARETEC.Settings.XmlSettings, INotifyPropertyChanged
    {
        private int _ChannelID;
        private int _Port;
        private string _Hostname;
        /// <summary>
        /// Sent to the server as the client's name in ClientInfo right after each connect.
        /// </summary>
        private string _Name;

        public int ChannelID
        {
            get { return _ChannelID; }
            set
            {
                _ChannelID = value;
                OnPropertyChanged();
            }
        }

        public int Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                OnPropertyChanged();
            }
        }

        public string Hostname
        {
            get { return _Hostname; }
            set
            {
                _Hostname = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Name is left null here, so ClientInfo carries a null name unless one is set.
        /// </summary>
        public DisplayBoardClientSettings()
        {
            ChannelID = 0;
            Port = 18690;
            Hostname = "127.0.0.1";
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Reading the event into a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// The client's own connection state, mapped one to one from the library's state in
    /// Client_ConnectionChanged.
    /// </summary>
    public enum ConnectionState { Connecting, Connected, Disconnected };

    public class DisplayBoardClient : BRARETEC.SimpleBindableBase, BRARETEC.Logging.ILogSource
    {
        #region SEVER_RELOADED_EVENTS
        
        /// <summary>
        /// Raised straight from the receive handler, after ServerVersion and both channel lists
        /// have been reloaded from the packet.
        /// </summary>
        public event Action<DisplayBoardClient, ServerInfo> ServerInfoReceived;
        /// <summary>
        /// Raised only for statuses of the configured channel, after LastChannelStatus has been
        /// replaced.
        /// </summary>
        public event Action<DisplayBoardClient, ChannelStatus> ChannelStatusReceived;
        #endregion

        #region COMMANDS

        /// <summary>
        /// Optional gate checked by LoadLayout, ShowLayout and ShowLayoutPlaylist, which pass their
        /// own method name, e.g. "ShowLayout". Returning false drops the command without notice,
        /// and null allows everything. Hide, unload, clear, property and method commands do not
        /// consult it.
        /// </summary>
        public Func<DisplayBoardClient, string, bool> CanSendLayoutCommand { get; set; }

        #endregion

        /// <summary>
        /// Optional synchronizer, also handed to the TCP client and the log helper. When present
        /// and off-thread, ConnectionStateChanged is marshalled through it.
        /// </summary>
        private System.ComponentModel.ISynchronizeInvoke _sync;

        public TcpClient Client
        {
            get; private set;
        }

        /// <summary>
        /// Copied into the SendCurrenView flag of ShowLayout and ShowLayoutPlaylist packets. The
        /// same pattern applies to the Hide, Unload and Clear flags below, and all four start true
        /// in the constructor.
        /// </summary>
        private bool _RequestCurrentViewAfterShow;
        public bool RequestCurrentViewAfterShow
        {
            get { return _RequestCurrentViewAfterShow; }
            set 
            {
                _RequestCurrentViewAfterShow = value;
                OnPropertyChanged();
            }
        }

        private bool _RequestCurrentViewAfterHide;
        public bool RequestCurrentViewAfterHide
        {
            get { return _RequestCurrentViewAfterHide; }
            set 
            {
                _RequestCurrentViewAfterHide = value;
                OnPropertyChanged();
            }
        }

        private bool _RequestCurrentViewAfterUnload;
        public bool RequestCurrentViewAfterUnload
        {
            get { return _RequestCurrentViewAfterUnload; }
            set 
            {
                _RequestCurrentViewAfterUnload = value;
                OnPropertyChanged();
            }
        }

        private bool _RequestCurrentViewAfterClear;
        public bool RequestCurrentViewAfterClear
        {
            get { return _RequestCurrentViewAfterClear; }
            set
            {
                _RequestCurrentViewAfterClear = value;
                OnPropertyChanged();
            }
        }

        private DisplayBoardClientSettings _Settings;
        public DisplayBoardClientSettings Settings
        {
            get { return _Settings; }
            // Moves the change subscription from the old object to the new one, then resets server
            // state because the cached data belonged to the old target.
            set 
            {
                if (_Settings != null)
                {
                    _Settings.PropertyChanged -= Settings_PropertyChanged;
                }
                
                _Settings = value;
                
                if (_Settings != null)
                {
                    _Settings.PropertyChanged += Settings_PropertyChanged;
                }
                // During construction this runs before the channel lists exist, which
                // ResetServerState tolerates with null-conditional clears.
                ResetServerState();
                OnPropertyChanged();
            }
        }
        private string _ApplicationName;
        public string ApplicationName
        {
            get { return _ApplicationName; }
            set 
            {
                _ApplicationName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reported to the server in ClientInfo alongside ApplicationName.
        /// </summary>
        private string _ApllicationVersion;
        public string ApllicationVersion
        {
            get { return _ApllicationVersion; }
            set 
            {
                _ApllicationVersion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Taken from the last ServerInfo and set back to null by every reset.
        /// </summary>
        private string _ServerVersion;
        public string ServerVersion
        {
            get { return _ServerVersion; }
            private set 
            {
                _ServerVersion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Pairs of channel ID and name, taken from the server's legacy list or built from
        /// ServerChannelInfos when that list is absent.
        /// </summary>
        private BRARETEC.Collections.ObservableList<Tuple<int, string>> _ServerChannels;
        public BRARETEC.Collections.ObservableList<Tuple<int, string>> ServerChannels
        {
            get { return _ServerChannels; }
            private set 
            {
                _ServerChannels = value;
                OnPropertyChanged();
            }
        }

        private BRARETEC.Collections.ObservableList<ChannelInfo> _ServerChannelInfos;
        public BRARETEC.Collections.ObservableList<ChannelInfo> ServerChannelInfos
        {
            get { return _ServerChannelInfos; }
            private set
            {
                _ServerChannelInfos = value;
                OnPropertyChanged();
            }
        }

        private ChannelStatus _LastChannelStatus;
        public ChannelStatus LastChannelStatus
        {
            get { return _LastChannelStatus; }
            private set 
            {
                _LastChannelStatus = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The last pagination packet for the configured channel. It is cleared whenever a layout
        /// command is sent, so stale page numbers are not shown.
        /// </summary>
        private PaginationInfo _LastPaginationInfo;
        public PaginationInfo LastPaginationInfo
        {
            get { return _LastPaginationInfo; }
            private set
            {
                _LastPaginationInfo = value;
                OnPropertyChanged();
            }
        }

        private string _PaginationText;
        public string PaginationText
        {
            get { return _PaginationText; }
            private set
            {
                _PaginationText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// First channel info whose ID matches the configured channel. It is null while the list is
        /// empty or has no match, and changes are announced by NotifyChannelInfoChanged, not by a
        /// setter.
        /// </summary>
        public ChannelInfo CurrentChannelInfo => ServerChannelInfos?.FirstOrDefault(c => (c.ChannelID == Settings.ChannelID));

        /// <summary>
        /// A live status for the configured channel wins. Otherwise the channel info from
        /// ServerInfo is used, and null means neither source knows the channel yet.
        /// </summary>
        public bool? IsConnectedChannelLayoutPackage
        {
            get
            {
                if (LastChannelStatus != null && LastChannelStatus.ChannelID == Settings.ChannelID)
                {
                    return LastChannelStatus.IsLayoutPackage;
                }

                var channel = CurrentChannelInfo;
                if (channel != null)
                {
                    return channel.IsLayoutPackage;
                }

                return null;
            }
        }

        public DisplayBoardClient() : this(null, new DisplayBoardClientSettings())
        { }

        public DisplayBoardClient(System.ComponentModel.ISynchronizeInvoke sync) : this(sync, new DisplayBoardClientSettings())
        { }

        public DisplayBoardClient(DisplayBoardClientSettings settings) : this(null, settings)
        { }

        /// <summary>
        /// Packets collected while a transaction is open. TransactionEnd sends the whole list as
        /// one object.
        /// </summary>
        readonly List<object> _transactionPackets = new List<object>();
        public DisplayBoardClient(System.ComponentModel.ISynchronizeInvoke sync, DisplayBoardClientSettings settings)
        {
            // The field is set directly, so no State change notification is raised during
            // construction.
            _state = ConnectionState.Disconnected;
            _sync = sync;

            // The end signature is appended on send and cut off on receive to frame each XML
            // packet. ServerAddress starts empty and is filled in by Connect.
            Client = new TcpClient(_sync, new TcpClientSettings()
            {
                Buffer = new BRARETEC.Buffer.ByteBufferSettings()
                {
                    AppendSignature = true,
                    CutOffSignature = true,
                    Mode = BRARETEC.Buffer.ByteBufferMode.Str,
                    Signature = Communication.Definitions.PacketEndSignatur
                },
                Enabled = true,
                Serialisation = SerializationMode.XML,
                ServerAddress = new NetEndPoint(),
                UseCompression = false,
                Name = "PacketClient"
            });

            // Assigned only after Client exists, since the setter's reset runs immediately.
            Settings = settings;

            Client.ObjectReceived += Client_ObjectReceived;
            Client.ConnectionChanged += Client_ConnectionChanged;

            RequestCurrentViewAfterClear = true;
            RequestCurrentViewAfterUnload = true;
            RequestCurrentViewAfterHide = true;
            RequestCurrentViewAfterShow = true;

            // These instances are created once and later refilled with LoadFrom or Clear, never
            // replaced, so bindings keep pointing at the same lists.
            ServerChannels = new ObservableList<Tuple<int, string>>();
            ServerChannelInfos = new ObservableList<ChannelInfo>();

            // Image shown until a CurrentView for the configured channel replaces it. Resets do
            // not restore it.
            CurrentViewImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("/DisplayBoard.Client;component/Resources/DradetraScreen_HalfHD.png", UriKind.Relative));

        }


        /// <summary>
        /// Objects of any type other than the four handled below are ignored.
        /// </summary>
        private void Client_ObjectReceived(TcpClient sender, object o)
        {
            //packet arrived
            if (o is CurrentView)
            {
                OnCurrentViewReceived(o as CurrentView);
            }
            else
            if (o is ServerInfo)
            {
                var server = o as ServerInfo;
                ServerVersion = server.ApllicationVersion;

                // Missing lists are treated as empty. Without a legacy list, each ChannelInfo
                // becomes a pair, e.g. channel 2 named "Finish" gives (2, "Finish").
                var channels = server.Channels ?? new List<ChannelInfo>();
                var legacyChannels = server.LegacyChannels ?? channels.Select(c => new Tuple<int, string>(c.ChannelID, c.Name)).ToList();

                ServerChannelInfos.LoadFrom(channels);
                ServerChannels.LoadFrom(legacyChannels);
                
                // Dropping the old status makes IsConnectedChannelLayoutPackage fall back to the
                // freshly loaded channel info until a new status arrives.
                LastChannelStatus = null;
                NotifyChannelInfoChanged();

                ServerInfoReceived?.Invoke(this, server);
            }
            else
            if (o is ChannelStatus)
            {
                var status = o as ChannelStatus;
                // Statuses for other channels are discarded without raising any event.
                if (status.ChannelID != Settings.ChannelID)
                {
                    return;
                }

                LastChannelStatus = status;
                NotifyChannelInfoChanged();

                ChannelStatusReceived?.Invoke(this, status);

            }
            else
            if (o is PaginationInfo)
            {
                OnPaginationInfoReceived(o as PaginationInfo);
            }
        }

        private void OnPaginationInfoReceived(PaginationInfo packet)
        {
            if (packet.Channel != Settings.ChannelID)
            {
                return;
            }

            LastPaginationInfo = packet;
            // With CurrentPage 2 and TotalPages 5 the text is "2/5". With a single page, or
            // CurrentPage 0, the text is empty.
            PaginationText = packet.TotalPages > 1 && packet.CurrentPage > 0 ? packet.CurrentPage + "/" + packet.TotalPages : string.Empty;
        }

        private void ClearPaginationInfo()
        {
            LastPaginationInfo = null;
            PaginationText = string.Empty;
        }

        /// <summary>
        /// Both computed properties depend on LastChannelStatus, ServerChannelInfos and
        /// Settings.ChannelID, so they are announced by hand whenever any of those change.
        /// </summary>
        private void NotifyChannelInfoChanged()
        {
            OnPropertyChanged(nameof(CurrentChannelInfo));
            OnPropertyChanged(nameof(IsConnectedChannelLayoutPackage));
        }

        /// <summary>
        /// Forgets everything learned from the server. CurrentViewImage is left as it is.
        /// </summary>
        private void ResetServerState()
        {
            LastChannelStatus = null;
            LastCurrentViewPacket = null;
            ServerVersion = null;
            ServerChannelInfos?.Clear();
            ServerChannels?.Clear();
            ClearPaginationInfo();

            NotifyChannelInfoChanged();
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new host or port means a different server, so everything is dropped. A channel
            // change keeps the server version and channel lists but drops channel-specific data.
            // Connect writes all three settings, so it triggers these branches too.
            if (e.PropertyName == nameof(Settings.Hostname) || e.PropertyName == nameof(Settings.Port))
            {
                ResetServerState();
            }
            else
            if (e.PropertyName == nameof(Settings.ChannelID))
            {
                LastChannelStatus = null;
                LastCurrentViewPacket = null;
                ClearPaginationInfo();

                NotifyChannelInfoChanged();
            }
        }

        private System.Windows.Media.ImageSource _CurrentViewImage;
        public System.Windows.Media.ImageSource CurrentViewImage
        {
            get { return _CurrentViewImage; }
            set 
            {
                _CurrentViewImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Newest accepted view, used to reject out-of-order packets. It is cleared on reset, so
        /// the first view afterwards is always taken.
        /// </summary>
        private CurrentView LastCurrentViewPacket { get; set; }
        
        private void OnCurrentViewReceived(CurrentView packet)
        {
            if (packet.Channel != Settings.ChannelID)
            {
                return;
            }

            // If the last timestamp was 100, packets stamped 100 or 90 are dropped and one stamped
            // 101 is shown.
            if (LastCurrentViewPacket != null && packet.TimeStamp <= LastCurrentViewPacket.TimeStamp)
            {
                return;
            }
            LastCurrentViewPacket = packet;

            var newImage = packet.GetBitmapImage();
            {
                CurrentViewImage = newImage;
            }
        }

        public bool Connect()
        {
            return Connect(Settings.Hostname, Settings.Port, Settings.ChannelID);
        }

        /// <summary>
        /// Returns false without touching any state when the host is blank or the port is zero or
        /// negative. True only means the endpoint was set and Client.Connect was called; the
        /// outcome arrives later through State and ConnectionStateChanged.
        /// </summary>
        public bool Connect(string ip, int port, int channelID)
        {
            if (string.IsNullOrWhiteSpace(ip) || port <= 0)
            {
                return false;
            }
            ResetServerState();

            // Each assignment raises Settings_PropertyChanged, which clears the same state again
            // as the values change.
            Settings.ChannelID = channelID;
            Settings.Hostname = ip;
            Settings.Port = port;

            Client.Settings.ServerAddress = new NetEndPoint(ip, port);
            Client.Connect();
            return true;
        }

        public void Disconnect()
        {
            ResetServerState();

            Client.Disconnect(false);
        }

        /// <summary>
        /// Every transition clears cached server state. On Connected, ClientInfo is sent before
        /// State changes and before handlers are notified, so the server learns the channel first.
        /// </summary>
        void Client_ConnectionChanged(TcpClient sender, BRARETEC.Communication.ConnectionState state)
        {
            ResetServerState();

            if (state == BRARETEC.Communication.ConnectionState.Connected)
            {
                SendClientInfo();
            }

            switch (state)
            {
                case BRARETEC.Communication.ConnectionState.Connecting:
                    State = ConnectionState.Connecting;
                    break;
                case BRARETEC.Communication.ConnectionState.Connected:
                    State = ConnectionState.Connected;
                    break;
                case BRARETEC.Communication.ConnectionState.Disconnected:
                    State = ConnectionState.Disconnected;
                    break;
            }

            SignalLog(LogLevel.Info, "DisplayBoard (C. " + Settings.ChannelID + " @ " + Client?.Settings?.ServerAddress?.Hostname + "): " + State);

            if (ConnectionStateChanged != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                {
                    // BeginInvoke queues the handler asynchronously with the state value read at
                    // this moment.
                    _sync.BeginInvoke(ConnectionStateChanged, new object[] { this, _state });
                }
                else
                {
                    ConnectionStateChanged(this, _state);
                }
            }
        }

        public event Action<DisplayBoardClient, ConnectionState> ConnectionStateChanged;

        ConnectionState _state;
        public ConnectionState State
        {
            get { return _state; }
            set { SetProperty(ref _state, value, nameof(State)); }
        }

        bool _transactionAcitve;
        
        /// <summary>
        /// While a transaction is open the packet is only queued. Otherwise it goes straight to the
        /// TCP client.
        /// </summary>
        public void Send(object packet)
        {
            if (_transactionAcitve)
            {
                _transactionPackets.Add(packet);
                return;
            }
            Client.Send(packet);
        }
        
        /// <summary>
        /// Goes through Send, so it is queued as well if a transaction happens to be open.
        /// </summary>
        protected void SendClientInfo()
        {
            var packet = new ClientInfo()
            {
                Channel = Settings.ChannelID,
                Name = Settings.Name,
                ApplicationName = ApplicationName,
                ApllicationVersion = ApllicationVersion
            };
            Send(packet);
        }

        public void SetServerTime()
        {
            SetServerTime(SportTime.Now);
        }

        /// <summary>
        /// Sends the raw ticks together with the time of day formatted to millisecond precision.
        /// </summary>
        public void SetServerTime(BRARETEC.SportTime.SportTime timeOfDay)
        {
            var packet = new SetServerTimeOfDay()
            {
                Ticks = timeOfDay.Ticks,
                FormattedTimeOfDay = timeOfDay.GetTimeOfDay(Precision.Milliseconds)
            };
            Send(packet);
        }

        public void SetBrightness(int brightness)
        {
            var packet = new SetBrightness()
            {
                Channel = Settings.ChannelID,
                Brightness = brightness
            };
            Send(packet);
        }

        /// <summary>
        /// Only the first Begin clears the queue. A nested Begin keeps packets already queued.
        /// </summary>
        public void TransactionBegin()
        {
            if (!_transactionAcitve)
            {
                _transactionPackets.Clear();
            }
            _transactionAcitve = true;
        }

        /// <summary>
        /// The flag is cleared first so that Send passes the list to the TCP client instead of
        /// queuing it. The list is sent even when empty or when no Begin came first.
        /// </summary>
        public void TransactionEnd()
        {
            _transactionAcitve = false;
            Send(_transactionPackets);
        }

        public void LoadLayout(string filename, string uniqueName)
        {
            if (!CanSendLayoutCommandPacket(nameof(LoadLayout)))
            {
                return;
            }
            ClearPaginationInfo();

            var packet = new LoadLayout()
            {
                Channel = Settings.ChannelID,
                FileName = filename,
                Name = uniqueName,
            };
            Send(packet);
        }

        /// <summary>
        /// Uses a name made of "Layout_" and a new GUID.
        /// </summary>
        public void LoadLayout(string filename)
        {
            string name = DisplayBoardClientHelper.GenerateLayoutName();
            LoadLayout(filename, name);
        }

        public void LoadLayout(DisplayBoardClientLayout layout)
        {
            LoadLayout(layout.FileName, layout.Name);
        }

        /// <summary>
        /// clearOthers goes into the packet's ClearOthers field and defaults to true.
        /// </summary>
        public void ShowLayout(string name, bool clearOthers = true)
        {
            if (!CanSendLayoutCommandPacket(nameof(ShowLayout)))
            {
                return;
            }
            ClearPaginationInfo();

            var packet = new ShowLayout()
            {
                Channel = Settings.ChannelID,
                Name = name,
                SendCurrenView = RequestCurrentViewAfterShow,
                ClearOthers = clearOthers
            };
            Send(packet);
        }

        public void ShowLayout(DisplayBoardClientLayout layout)
        {
            ShowLayout(layout.Name);
        }

        /// <summary>
        /// Not gated by CanSendLayoutCommand, unlike Load and Show.
        /// </summary>
        public void HideLayout(string name)
        {
            ClearPaginationInfo();

            var packet = new HideLayout()
            {
                Channel = Settings.ChannelID,
                Name = name,
                SendCurrenView = RequestCurrentViewAfterHide
            };
            Send(packet);
        }

        public void HideLayout(DisplayBoardClientLayout layout)
        {
            HideLayout(layout.Name);
        }

        public void UnloadLayout(string name)
        {
            ClearPaginationInfo();

            var packet = new UnloadLayout()
            {
                Channel = Settings.ChannelID,
                Name = name,
                SendCurrenView = RequestCurrentViewAfterUnload
            };
            Send(packet);
        }

        public void UnloadLayout(DisplayBoardClientLayout layout)
        {
            UnloadLayout(layout.Name);
        }

        /// <summary>
        /// Gated like ShowLayout, and the same RequestCurrentViewAfterShow flag decides whether a
        /// current view is requested.
        /// </summary>
        public void ShowLayoutPlaylist(string name, List<LayoutPlaylistEntry> entries, bool repeat = false)
        {
            if (!CanSendLayoutCommandPacket(nameof(ShowLayoutPlaylist)))
            {
                return;
            }
            ClearPaginationInfo();

            var packet = new ShowLayoutPlaylist()
            {
                Channel = Settings.ChannelID,
                SendCurrenView = RequestCurrentViewAfterShow,
                PlaylistName = name,
                Repeat = repeat,
                Entries = entries
            };
            Send(packet);
        }

        /// <summary>
        /// Null gate means allowed. Otherwise the callback's answer decides.
        /// </summary>
        private bool CanSendLayoutCommandPacket(string commandName)
        {
            return CanSendLayoutCommand == null || CanSendLayoutCommand(this, commandName);
        }

        public void ShowLayoutPlaylist(DisplayBoardClientLayoutPlaylist playlist)
        {
            ShowLayoutPlaylist(playlist.Name, playlist.Entries, playlist.Repeat);
        }

        /// <summary>
        /// Asks the server to clear the configured channel, with the view request taken from
        /// RequestCurrentViewAfterClear.
        /// </summary>
        public void Clear()
        {
            ClearPaginationInfo();

            var packet = new Clear()
            {
                Channel = Settings.ChannelID,
                SendCurrenView = RequestCurrentViewAfterClear,
            };
            Send(packet);
        }

        /// <summary>
        /// Shorthand for setting the element property named "Text".
        /// </summary>
        public void SetText(string layoutName, string elementName, string text)
        {
            SetProperty(layoutName, elementName, "Text", text);
        }

        public void SetProperty(string layoutName, string elementName, string propertyName, object value)
        {
            var packet = new SetProperty()
            {
                Channel = Settings.ChannelID,
                LayoutName = layoutName,
                ElementName = elementName,
                PropertyName = propertyName,
                Value = value
            };
            Send(packet);
        }

        /// <summary>
        /// values travels as an object array inside the packet and may be empty.
        /// </summary>
        public void CallMethod(string layoutName, string elementName, string methodName, params object[] values)
        {
            var packet = new CallMethod()
            {
                Channel = Settings.ChannelID,
                LayoutName = layoutName,
                ElementName = elementName,
                MethodName = methodName,
                Values = values
            };
            Send(packet);
        }

        /// <summary>
        /// Raised through LogHelper together with _sync.
        /// </summary>
        public event LogDelegate Log;

        void SignalLog(LogLevel level, string message)
        {
            BRARETEC.Core.Logging.LogHelper.SignalLog(Log, _sync, level, message);
        }
    }
}
