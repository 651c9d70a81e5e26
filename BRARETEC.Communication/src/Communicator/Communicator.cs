/*
 * Puts four transports (TCP client, TCP server, UDP and serial) behind one object, and creates
 * only the one that the settings' layer selects. Connect copies the shared buffer, serialisation
 * and compression settings into that layer's settings, builds the transport and subscribes to its
 * events. Disconnect stops whichever transport exists and unsubscribes from it. Received bytes,
 * objects, state changes and log lines from the transport are raised again as the communicator's
 * own events, marshalled through the optional ISynchronizeInvoke when it reports that an invoke is
 * required. Send routes data to the active transport by layer.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using BRARETEC.Communication.Serial;
using BRARETEC.Communication.Tcp;
using BRARETEC.Communication.Udp;
using BRARETEC.Logging;
namespace BRARETEC.Communication.Communicator
{
    public class Communicator : SimpleBindableBase, ILogSource, IDisposable
    {
        private CommunicatorSettings _settings;

        public CommunicatorSettings Settings
        {
            get { return _settings; }
            set { SetProperty(ref _settings, value, nameof(Settings)); }
        }

        /// <summary>
        /// Connect clears all four transport properties through Disconnect before creating one, so
        /// after a Connect only the property for the selected layer is set; Disconnect and Dispose
        /// set them back to null.
        /// </summary>
        public TcpServer TcpServer { get; protected set; }

        public TcpClient TcpClient { get; protected set; }

        public UdpClient UdpClient { get; protected set; }

        public SerialPort SerialPort { get; protected set; }

        /// <summary>
        /// Raised with the communicator as sender and the transport's event args passed on
        /// unchanged, whichever transport reported the error.
        /// </summary>
        public event EventHandler<CommunicationErrorEventArgs> CommunicationError;

        /// <summary>
        /// Without a sync object, the bytes, object and state events are raised directly on
        /// whatever thread the transport raised them from.
        /// </summary>
        public Communicator(CommunicatorSettings settings) : this (null, settings)
        {
        }
        
        /// <summary>
        /// State starts as Disconnected by writing the field directly, so this initial value
        /// produces no ConnectionChanged event and no log entry.
        /// </summary>
        public Communicator(ISynchronizeInvoke sync, CommunicatorSettings settings)
        {
            Settings = settings;
            _sync = sync;
            _state = ConnectionState.Disconnected;
        }

        /// <summary>
        /// Refreshes the settings' Info texts and restarts the transport only when the communicator
        /// is not Disconnected; a disconnected communicator picks up new settings on its next
        /// Connect, because Connect reads Settings afresh.
        /// </summary>
        public void ApplySettings()
        {
            Settings?.TriggerInfoNotification();

            if (State == ConnectionState.Disconnected)
                return;

            Disconnect();
            Connect();
        }

        /// <summary>
        /// Unlike ApplySettings, this connects even from the Disconnected state.
        /// </summary>
        public void ReConnect()
        {
            if (State != ConnectionState.Disconnected)
                Disconnect();

            Connect();
        }

        /// <summary>
        /// Tears down any existing transport, then builds the one for Settings.Layer only if
        /// Settings.Enabled is true; when it is false the communicator stays disconnected with no
        /// transport. Settings must be non-null here.
        /// </summary>
        public void Connect()
        {
            Disconnect();

            if (!Settings.Enabled)
                return;

            switch (Settings.Layer)
            {
                case CommunicationLayer.TcpClient:
                {
                    // The layer gets a cloned copy of the shared buffer settings instead of the
                    // Settings.Buffer object itself, and the shared serialisation and compression
                    // values overwrite what the layer settings held, so the Compact defaults set
                    // in CommunicatorSettings become Json on connect.
                    Settings.TcpClient.Buffer = DeepObjectCopier.Clone(Settings.Buffer);
                    Settings.TcpClient.Serialisation = Settings.Serialisation;
                    Settings.TcpClient.UseCompression = Settings.UseCompression;

                    TcpClient = new TcpClient(Settings.TcpClient);
                    // Handlers are attached before Connect so that state changes, data and log
                    // lines raised while connecting are already forwarded.
                    TcpClient.Log += TcpClient_Log;
                    TcpClient.CommunicationError += TcpClient_CommunicationError;
                    TcpClient.ConnectionChanged += TcpClient_ConnectionChanged;
                    TcpClient.BytesReceived += TcpClient_BytesReceived;
                    TcpClient.ObjectReceived += TcpClient_ObjectReceived;
                    TcpClient.Connect();
                    break;
                }

                case CommunicationLayer.TcpServer:
                {
                    // Same pattern as the TCP client, except that the server uses Start and
                    // reports a ServerState, which TcpServer_StateChanged maps to a
                    // ConnectionState.
                    Settings.TcpServer.Buffer = DeepObjectCopier.Clone(Settings.Buffer);
                    Settings.TcpServer.Serialisation = Settings.Serialisation;
                    Settings.TcpServer.UseCompression = Settings.UseCompression;
                    TcpServer = new TcpServer(Settings.TcpServer);
                    TcpServer.Log += TcpServer_Log;
                    TcpServer.CommunicationError += TcpServer_CommunicationError;
                    TcpServer.StateChanged += TcpServer_StateChanged;
                    TcpServer.BytesReceived += TcpServer_BytesReceived;
                    TcpServer.ObjectReceived += TcpServer_ObjectReceived;
                    TcpServer.Start();
                    break;
                }

                case CommunicationLayer.Udp:
                {
                    Settings.Udp.Buffer = DeepObjectCopier.Clone(Settings.Buffer);
                    Settings.Udp.Serialisation = Settings.Serialisation;
                    Settings.Udp.UseCompression = Settings.UseCompression;
                    UdpClient = new UdpClient(Settings.Udp);
                    UdpClient.Log += UdpClient_Log;
                    UdpClient.CommunicationError += UdpClient_CommunicationError;
                    UdpClient.ConnectionStateChanged += UdpClient_ConnectionStateChanged;
                    UdpClient.BytesReceived += UdpClient_BytesReceived;
                    UdpClient.ObjectReceived += UdpClient_ObjectReceived;
                    UdpClient.Connect();
                    break;
                }

                case CommunicationLayer.Serial:
                {
                    Settings.Serial.Buffer = DeepObjectCopier.Clone(Settings.Buffer);
                    Settings.Serial.Serialisation = Settings.Serialisation;
                    Settings.Serial.UseCompression = Settings.UseCompression;
                    SerialPort = new SerialPort(Settings.Serial);
                    SerialPort.Log += SerialPort_Log;
                    SerialPort.CommunicationError += SerialPort_CommunicationError;
                    SerialPort.ConnectionChanged += SerialPort_ConnectionChanged;
                    SerialPort.BytesReceived += SerialPort_BytesReceived;
                    SerialPort.ObjectReceived += SerialPort_ObjectReceived;
                    SerialPort.Connect();
                    break;
                }
            }
        }

        /// <summary>
        /// Runs the whole of Connect on a thread-pool thread; exceptions from it surface through
        /// the returned Task instead of reaching the caller directly.
        /// </summary>
        public Task ConnectAsync()
        {
            return Task.Run(()=> Connect());
        }

        /// <summary>
        /// Each transport is stopped before its handlers are removed, so a state change raised
        /// while stopping still reaches SignalConnectionChanged. The final Disconnected signal
        /// covers the case where no transport raised one, and because SignalConnectionChanged
        /// ignores an unchanged state, it does not produce a duplicate event.
        /// </summary>
        public void Disconnect()
        {
            if (TcpServer!=null)
            {
                TcpServer.Stop();
                TcpServer.StateChanged -= TcpServer_StateChanged;
                TcpServer.BytesReceived -= TcpServer_BytesReceived;
                TcpServer.ObjectReceived -= TcpServer_ObjectReceived;
                TcpServer.CommunicationError -= TcpServer_CommunicationError;
                TcpServer.Log -= TcpServer_Log;
                TcpServer = null;
            }

            if (TcpClient != null)
            {
                TcpClient.Disconnect(false);
                TcpClient.ConnectionChanged -= TcpClient_ConnectionChanged;
                TcpClient.BytesReceived -= TcpClient_BytesReceived;
                TcpClient.ObjectReceived -= TcpClient_ObjectReceived;
                TcpClient.CommunicationError -= TcpClient_CommunicationError;
                TcpClient.Log -= TcpClient_Log;
                TcpClient = null;
            }

            if (UdpClient!=null)
            {   
                UdpClient.Disconnect();
                UdpClient.ConnectionStateChanged -= UdpClient_ConnectionStateChanged;
                UdpClient.BytesReceived -= UdpClient_BytesReceived;
                UdpClient.ObjectReceived -= UdpClient_ObjectReceived;
                UdpClient.CommunicationError -= UdpClient_CommunicationError;
                UdpClient.Log -= UdpClient_Log;
                UdpClient = null;
            }
            
            if (SerialPort!=null)
            {
                SerialPort.Disconnect(false);
                SerialPort.ConnectionChanged -= SerialPort_ConnectionChanged;
                SerialPort.BytesReceived -= SerialPort_BytesReceived;
                SerialPort.ObjectReceived -= SerialPort_ObjectReceived;
                SerialPort.CommunicationError -= SerialPort_CommunicationError;
                SerialPort.Log -= SerialPort_Log;
                SerialPort = null;
            }

            SignalConnectionChanged(ConnectionState.Disconnected);
        }

        #region Bytes

        public event BytesReceivedDelegateCommunicator BytesReceived;

        /// <summary>
        /// Raises BytesReceived with the communicator as sender and the transport as from; for the
        /// TCP server that transport is the per-client ClientHandler. When a sync object requires
        /// invoking, the call is queued with BeginInvoke and returns at once; otherwise the
        /// handlers run synchronously on the transport's thread.
        /// </summary>
        private void SignalBytesReceived(object receiver, byte[] bytes)
        {
            if (BytesReceived != null)
            {
                if (_sync != null)
                {
                    if (_sync.InvokeRequired)
                    {
                        _sync.BeginInvoke(BytesReceived, new object[] { this, receiver, bytes });
                        return;
                    }
                }

                BytesReceived(this, receiver, bytes);
            }
        }
        
        private void SerialPort_BytesReceived(SerialPort sender, byte[] bytes)
        {
            SignalBytesReceived(sender, bytes);
        }

        /// <summary>
        /// The UDP sender endpoint is not forwarded, so subscribers receive only the UdpClient
        /// instance.
        /// </summary>
        private void UdpClient_BytesReceived(UdpClient sender, byte[] bytes, NetEndPoint from)
        {
            SignalBytesReceived(sender, bytes);
        }

        /// <summary>
        /// The ClientHandler tells subscribers which connected client sent the bytes.
        /// </summary>
        private void TcpServer_BytesReceived(ClientHandler sender, byte[] bytes)
        {
            SignalBytesReceived(sender, bytes);
        }

        private void TcpClient_BytesReceived(TcpClient sender, byte[] bytes)
        {
            SignalBytesReceived(sender, bytes);
        }

        #endregion

        #region Objects

        public event ObjectReceivedDelegateCommunicator ObjectReceived;

        /// <summary>
        /// Logs at Debug level using the object's ToString, but only for non-null objects; a null
        /// object is still passed on to subscribers.
        /// </summary>
        private void SignalObjectReceived(object receiver, object o)
        {
            if (o!=null)
                SignalLog(LogLevel.Debug, ToString()+ ": Object Received - " + o);

            if (ObjectReceived != null)
            {
                if (_sync != null)
                {
                    if (_sync.InvokeRequired)
                    {
                        _sync.BeginInvoke(ObjectReceived, new object[] { this, receiver, o });
                        return;
                    }
                }

                ObjectReceived(this, receiver, o);
            }
        }
        
        private void SerialPort_ObjectReceived(SerialPort sender, object o)
        {
            SignalObjectReceived(sender, o);
        }

        private void UdpClient_ObjectReceived(UdpClient client, object o)
        {
            SignalObjectReceived(client, o);
        }

        private void TcpServer_ObjectReceived(ClientHandler sender, object o)
        {
            SignalObjectReceived(sender, o);
        }

        private void TcpClient_ObjectReceived(TcpClient sender, object o)
        {
            SignalObjectReceived(sender, o);
        }
        #endregion

        #region Send

        /// <summary>
        /// Sends only when enabled. While Connected, the data goes to the transport for the current
        /// layer, and the null checks skip a missing transport. When not Connected, only the UDP
        /// layer sends, addressing Settings.Udp.RemoteEndPoint explicitly with the shared
        /// serialisation, compression and buffer settings; the other layers drop the data without
        /// notice.
        /// </summary>
        public virtual void Send(byte[] data)
        {
            if (!Settings.Enabled)
                return;

            if (State == ConnectionState.Connected)
            { 
                switch (Settings.Layer)
                {
                    case CommunicationLayer.TcpClient:
                        TcpClient?.Send(data);
                        break;

                    case CommunicationLayer.TcpServer:
                        TcpServer?.Send(data);
                        break;

                    case CommunicationLayer.Udp:
                        UdpClient?.Send(data);
                        break;

                    case CommunicationLayer.Serial:
                        SerialPort?.Send(data);
                        break;
                }
            }
            else
            {
                if (Settings.Layer == CommunicationLayer.Udp)
                {
                    // The cast to object selects the overload with an object payload, the same one
                    // that Send(object) uses below.
                    UdpClient.Send(Settings.Udp.RemoteEndPoint, (object)data, Settings.Serialisation, Settings.UseCompression, Settings.Buffer);
                }
            }
        }

        /// <summary>
        /// Mirrors Send(byte[]) for object payloads; the transport does the serialising, using the
        /// layer settings that Connect filled in.
        /// </summary>
        public virtual void Send(object data)
        {
            if (!Settings.Enabled)
                return;

            if (State == ConnectionState.Connected)
            {
                switch (Settings.Layer)
                {
                    case CommunicationLayer.TcpClient:
                        TcpClient?.Send(data);
                        break;

                    case CommunicationLayer.TcpServer:
                        TcpServer?.Send(data);
                        break;

                    case CommunicationLayer.Udp:
                        UdpClient?.Send(data);
                        break;

                    case CommunicationLayer.Serial:
                        SerialPort?.Send(data);
                        break;
                }
            }
            else
            {
                if (Settings.Layer == CommunicationLayer.Udp)
                {
                    UdpClient.Send(Settings.Udp.RemoteEndPoint, data, Settings.Serialisation, Settings.UseCompression, Settings.Buffer);
                }
            }
        }

        #endregion

        #region state

        private ConnectionState _state;
        public ConnectionState State => _state;
        
        public event ConnectionStateChangedDelegateCommunicator ConnectionChanged;

        /// <summary>
        /// Changes State only when the new value differs, so repeated signals of the same state
        /// produce no property notification, log entry or event. The field and the State
        /// notification are updated on the calling thread before the event is queued, so a queued
        /// handler gets the state captured in its arguments, while reading State from it returns
        /// the latest value.
        /// </summary>
        private void SignalConnectionChanged(ConnectionState state)
        {
            if (state != State)
            {
                _state = state;
                Notify("State");
                SignalLog(LogLevel.Info, this + ": " + State);

                if (ConnectionChanged != null)
                {
                    if (_sync != null)
                    {
                        if ( _sync.InvokeRequired)
                        {
                            _sync.BeginInvoke(ConnectionChanged, new object[] { this, State });
                            return;
                        }
                    }

                    ConnectionChanged(this, State);
                }
            }

        }

        private void SerialPort_ConnectionChanged(SerialPort serialPort, ConnectionState state)
        {
             SignalConnectionChanged(state);
        }

        private void UdpClient_ConnectionStateChanged(UdpClient client, ConnectionState state)
        {
            SignalConnectionChanged(state);
        }

        /// <summary>
        /// Running maps to Connected, and any other server state maps to Disconnected; the mapping
        /// looks only at the server state, not at whether any client is attached.
        /// </summary>
        private void TcpServer_StateChanged(TcpServer sender, ServerState state)
        {
            SignalConnectionChanged(state == ServerState.Running ? ConnectionState.Connected : ConnectionState.Disconnected );
        }

        private void TcpClient_ConnectionChanged(TcpClient sender, ConnectionState state)
        {
            SignalConnectionChanged(state);
        }

        #endregion

        #region log

        public event LogDelegate Log;

        /// <summary>
        /// The transports' timestamps are dropped; each log line is forwarded through LogHelper
        /// together with the sync object.
        /// </summary>
        private void SignalLog(LogLevel level, string message)
        {
            Core.Logging.LogHelper.SignalLog(Log, _sync, level, message);
        }

        private void SerialPort_Log(DateTime timestamp, LogLevel level, string info)
        {
            SignalLog(level, info);
        }
        
        private void UdpClient_Log(DateTime timestamp, LogLevel level, string info)
        {
            SignalLog(level, info);
        }

        private void TcpServer_Log(DateTime timestamp, LogLevel level, string info)
        {
            SignalLog(level, info);
        }

        private void TcpClient_Log(DateTime timestamp, LogLevel level, string info)
        {
            SignalLog(level, info);
        }
        #endregion
        #region errors

        private void TcpClient_CommunicationError(object sender, CommunicationErrorEventArgs e)
        {
            Events.OnEvent(CommunicationError, this, e);
        }

        private void TcpServer_CommunicationError(object sender, CommunicationErrorEventArgs e)
        {
            Events.OnEvent(CommunicationError, this, e);
        }

        private void UdpClient_CommunicationError(object sender, CommunicationErrorEventArgs e)
        {
            Events.OnEvent(CommunicationError, this, e);
        }

        private void SerialPort_CommunicationError(object sender, CommunicationErrorEventArgs e)
        {
            Events.OnEvent(CommunicationError, this, e);
        }
        #endregion
        
        #region sync

        private ISynchronizeInvoke _sync;
        
        /// <summary>
        /// XmlIgnore keeps the sync object out of XML serialisation and Browsable(false) hides it
        /// from property grids; setting it after construction changes how later events are raised.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public ISynchronizeInvoke Sync
        {
            get => _sync;
            set => _sync = value;
        }
        #endregion

        /// <summary>
        /// Disposes whichever transport exists without unsubscribing or signalling, so State keeps
        /// its last value, which differs from Disconnect.
        /// </summary>
        public void Dispose()
        {
            TcpServer?.Dispose();
            TcpServer = null;

            TcpClient?.Dispose();
            TcpClient = null;

            UdpClient?.Dispose();
            UdpClient = null;

            SerialPort?.Dispose();
            SerialPort = null;
        }

        /// <summary>
        /// Used in log messages; requires Settings to be non-null.
        /// </summary>
        public override string ToString()
        {
            return Settings.ToString();
        }
    }
}
