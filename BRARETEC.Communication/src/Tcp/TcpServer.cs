/*
 * Runs a TCP listener that accepts IPv4 clients, wraps each accepted socket in a ClientHandler
 * kept in an observable list, and relays the handlers' connect, disconnect, byte and object events
 * to its own subscribers. Start binds the socket and begins an asynchronous accept loop. In that
 * loop each OnAcceptClient callback re-arms the next accept and checks the new client against
 * Settings.AcceptedClients. A handler leaves the list when it reports Disconnected, which is also
 * what lets DisconnectAllClients and Stop empty the list. Events are raised through the optional
 * ISynchronizeInvoke, so subscribers such as UI code can run on its thread.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using BRARETEC.Buffer;
using BRARETEC.Collections;
using BRARETEC.Exceptions;
using BRARETEC.Logging;
using System.Xml.Serialization;

namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// The converter lets designers show this object's properties as an expandable node.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Serializable]
    public class TcpServer : SimpleBindableBase, IDisposable, ILogSource
    {
        #region Events

        /// <summary>
        /// Event that gets called, when bytes where received.
        /// </summary>
        public event ClientHandlerBytesReceivedDelegateTcp BytesReceived;

        /// <summary>
        /// Event that gets called, when a new client connected.
        /// </summary>
        public event ServerClientConnectedDelegateTcp ClientConnected;

        /// <summary>
        /// Event that gets called, when a client disconnected.
        /// </summary>
        public event ServerClientDisconnectedDelegateTcp ClientDisconnected;

        /// <summary>
        /// Event that gets called, when log information is generated.
        /// </summary>
        public event LogDelegate Log;

        /// <summary>
        /// Event that gets called, when a regular object where received.
        /// </summary>
        public event ClientHandlerObjectReceivedDelegateTcp ObjectReceived;

        /// <summary>
        /// Event that gets called, when the state changes.
        /// </summary>
        public event ServerStateChangedDelegateTcp StateChanged;

        /// <summary>
        /// Event that gets called, when a client that is not accepted tries to connect.
        /// </summary>
        public event ServerUnauthorizedConnectTcp UnauthorizedConnect;

        /// <summary>
        /// Event that gets called, when there are any communication errors
        /// </summary>
        public event EventHandler<CommunicationErrorEventArgs> CommunicationError;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpServer"/> class with no settings.
        /// </summary>
        public TcpServer() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpServer"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public TcpServer(TcpServerSettings settings) : this(null, settings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpServer"/> class.
        /// <param name="sync">The synchronize object.</param>
        /// </summary>
        /// <param name="settings">The settings.</param>
        public TcpServer(System.ComponentModel.ISynchronizeInvoke sync, TcpServerSettings settings)
        {
            // Settings may be null here, as the parameterless constructor passes null; Start and
            // ToString read Settings without a check, so it has to be set before either is called.
            Settings = settings;
            _sync = sync;
            // Within this class, handlers are added only by AddClientHandler and removed only by
            // ch_ConnectionChanged or by Dispose clearing the list.
            _clients = new ObservableList<ClientHandler>();
            _shuttingdown = false;
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Adds the clienthandler.
        /// </summary>
        private void AddClientHandler(Socket tcpsocket)
        {
            var target = new NetEndPoint(((System.Net.IPEndPoint)tcpsocket.RemoteEndPoint));
            ClientHandler ch = null;

            // The handler gets the same sync object as the server when one is set, matching what
            // the Sync setter pushes to existing handlers.
            if (_sync != null)
            {
                ch = new ClientHandler(_sync, tcpsocket, this);
            }
            else
            {
                ch = new ClientHandler(tcpsocket, this);
            }
            // The server subscribes before the handler joins the list and before ClientConnected
            // fires, so its disconnect and data events reach the server from the moment
            // subscribers learn of it.
            ch.ConnectionChanged += new ClientHandlerConnectionChangedDelegateTcp(ch_ConnectionChanged);
            ch.BytesReceived += new ClientHandlerBytesReceivedDelegateTcp(ch_BytesReceived);
            ch.ObjectReceived += new ClientHandlerObjectReceivedDelegateTcp(ch_ObjectReceived);
            _clients.Add(ch);
            SignalClientConnected(ch);
        }

        /// <summary>
        /// Ch_s the bytes received.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="bytes">The bytes.</param>
        private void ch_BytesReceived(ClientHandler client, byte[] bytes)
        {
            SignalClientBytesReceived(client,bytes);
        }

        /// <summary>
        /// Ch_s the connection changed.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="state">The state.</param>
        private void ch_ConnectionChanged(ClientHandler client, ConnectionState state)
        {
            // The Contains check makes removal and the ClientDisconnected event happen once per
            // handler even if Disconnected is reported more than once; other states are ignored.
            if (state == ConnectionState.Disconnected && _clients.Contains(client))
            {
                _clients.Remove(client);
                SignalClientDisconnected(client);
            }

        }

        /// <summary>
        /// Ch_s the object received.
        /// </summary>
        /// <param name="o">The o.</param>
        private void ch_ObjectReceived(ClientHandler client, object o)
        {
            SignalClientObjectReceived(client, o);
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Relies on each Disconnect ending in a Disconnected report that ch_ConnectionChanged
        /// turns into removal from the list; Clients[0] then names the next handler, and the loop
        /// ends when the list is empty.
        /// </summary>
        public void DisconnectAllClients()
        {
            while (Clients.Count > 0)
            {
                Clients[0].Disconnect();
            }
        }

        /// <summary>
        /// Only asks the handler to disconnect; list removal and ClientDisconnected follow from its
        /// Disconnected report.
        /// </summary>
        public void DisconnectClient(ClientHandler client)
        {
            client.Disconnect();
        }

        /// <summary>
        /// Dispose the instance.
        /// </summary>
        public void Dispose()
        {
            // Stop runs first so the listener closes and clients are disconnected while the list
            // still exists; afterwards Clients returns null.
            Stop();
            _clients.Clear();
            _clients = null;
        }

        /// <summary>
        /// Called when [accept client].
        /// </summary>
        /// <param name="result">The result.</param>
        private void OnAcceptClient(IAsyncResult result)
        {
            Socket tcpsocket = null;
            // Closing the listener in Stop completes the pending accept and calls back here;
            // _shuttingdown, set before Close, and the null socket, set right after, both keep
            // that callback from calling EndAccept or re-arming the loop.
            if (!_shuttingdown && _tcpsocket!=null)
            {
                // A callback while State is anything but Running does nothing, which also ends the
                // accept loop since no new BeginAccept is issued.
                if (State == ServerState.Running)
                {
                    try
                    {
                        // A failed EndAccept leaves tcpsocket null: the error goes to
                        // ExceptionHandler, the loop is still re-armed below, and the client step
                        // is skipped.
                        tcpsocket = _tcpsocket.EndAccept(result);
                    }
                    catch (Exception e)
                    {
                        ExceptionHandler.HandleException(e, "Accept Client", this);
                    }
                    try
                    {
                        // The next accept is armed before the new client is filtered and wrapped,
                        // so that work doesn't hold back other pending connections.
                        _tcpsocket.BeginAccept(new AsyncCallback(OnAcceptClient), null);
                    }
                    catch (Exception e)
                    {
                        ExceptionHandler.HandleException(e, "Accept Client", this);
                    }
                    if (tcpsocket != null)
                    {
                        var remote = new NetEndPoint(((IPEndPoint)tcpsocket.RemoteEndPoint));
                        // A null or empty AcceptedClients list admits every client; a non-empty
                        // list admits only endpoints it contains by NetEndPoint equality. Example:
                        // with one entry in the list, any other remote is reported through
                        // UnauthorizedConnect and its socket closed at once.
                        if (Settings.AcceptedClients != null)
                        {
                            if (Settings.AcceptedClients.Contains(remote) || Settings.AcceptedClients.Count == 0)
                            {
                                AddClientHandler(tcpsocket);
                            }
                            else
                            {
                                SignalUnauthorizedConnect(remote);
                                tcpsocket.Close();
                            }
                        }
                        else
                        {
                            AddClientHandler(tcpsocket);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Broadcasts the same object to every handler currently in the list, in list order; with
        /// no clients it does nothing.
        /// </summary>
        public void Send(object data)
        {
            foreach (ClientHandler c in _clients)
            {
                c.Send(data);
            }
        }

        /// <summary>
        /// Byte variant of the broadcast; each handler receives the same array instance.
        /// </summary>
        public void Send(byte[] data)
        {
            foreach (ClientHandler c in _clients)
            {
                c.Send(data);
            }
        }

        /// <summary>
        /// Sends to one handler without checking that it belongs to this server's list.
        /// </summary>
        public void Send(ClientHandler client, object data)
        {
            client.Send(data);
        }

        public void Send(ClientHandler client, byte[] data)
        {
            client.Send(data);
        }

        /// <summary>
        /// Signals the client bytes received.
        /// </summary>
        private void SignalClientBytesReceived(ClientHandler client, byte[] bytes)
        {
            // Logged before the subscriber check, so the Verbose line appears even when no one
            // handles BytesReceived.
            SignalLog(LogLevel.Verbose, client +" - Bytes received");
            if (BytesReceived != null)
            {
                // With a sync object whose thread differs from the caller, the event is queued
                // with BeginInvoke and this method returns without waiting; otherwise subscribers
                // run synchronously on whichever thread raised the handler event. Every Signal
                // method below follows this pattern.
                if (_sync != null && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(BytesReceived, new object[] { client,bytes });
                }
                else
                {
                    BytesReceived(client,bytes);
                }

            }
        }

        /// <summary>
        /// Signals the client connected.
        /// </summary>
        private void SignalClientConnected(ClientHandler client)
        {
            // Log lines use the server's ToString, that is the settings text, as prefix, with +
            // for a connect and - for a disconnect.
            SignalLog(LogLevel.Information, ToString() + ": + " + client.ToString());
            if (ClientConnected != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(ClientConnected, new object[] { this, client });
                }
                else
                {
                    ClientConnected(this, client);
                }
            }
        }

        /// <summary>
        /// Signals the client disconnected.
        /// </summary>
        private void SignalClientDisconnected(ClientHandler client)
        {
            SignalLog(LogLevel.Information, ToString() + ": - " + client.ToString());
            if (ClientDisconnected != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(ClientDisconnected, new object[] { this, client });
                }
                else
                {
                    ClientDisconnected(this, client);
                }
            }
        }

        /// <summary>
        /// Signals the client object received.
        /// </summary>
        /// <param name="o">The o.</param>
        private void SignalClientObjectReceived(ClientHandler client, object o)
        {
            // A null object is dropped with no log entry and no ObjectReceived event.
            if (o != null)
            {
                SignalLog(LogLevel.Verbose, client.ToString() + " - Object received - " + o.ToString());
                if (ObjectReceived != null)
                {
                    if (_sync != null && _sync.InvokeRequired)
                    {
                        _sync.BeginInvoke(ObjectReceived, new object[] { client, o});
                    }
                    else
                    {
                        ObjectReceived(client, o);
                    }
                }
            }
        }

        /// <summary>
        /// Signals the log.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="message">The message.</param>
        private void SignalLog(LogLevel level, string message)
        {
            if (Log != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                {
                    // The timestamp is taken here in local time, before any marshalling, so a
                    // queued log entry keeps the moment it was raised.
                    _sync.BeginInvoke(Log, new object[] { DateTime.Now, level, message });
                }
                else
                {
                    Log(DateTime.Now, level, message);
                }
            }
        }

        /// <summary>
        /// Signals the state of the server changed.
        /// </summary>
        /// <param name="state">The state.</param>
        private void SignalServerStateChanged(ServerState state)
        {
            // _state is written first so the log line, the event argument and the property change
            // all read the new value.
            _state = state;
            SignalLog(LogLevel.Information, ToString() + ": " + State.ToString());
            if (StateChanged != null)
            {

                if (_sync != null && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(StateChanged, new object[] { this, State });
                }
                else
                {
                    StateChanged(this, State);
                }
            }
            // State has no setter, so this Notify is the only change notification bindings get for
            // it.
            Notify("State");
        }

        private void SignalUnauthorizedConnect(NetEndPoint client)
        {
            // Subscribers get only the remote endpoint; OnAcceptClient closes the socket right
            // after this call.
            SignalLog(LogLevel.Warning, ToString() + " Unauthorized Connect from " + client);
            if (UnauthorizedConnect != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(UnauthorizedConnect, new object[] { this, client });
                }
                else
                {
                    UnauthorizedConnect(this, client);
                }
            }
        }

        /// <summary>
        /// Starts the Server.
        /// </summary>
        public void Start()
        {
            // A disabled server returns at once: no socket is created and State stays unchanged.
            if (Settings.Enabled)
            {
                try
                {
                    _tcpsocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                    _tcpsocket.NoDelay = true;
                    _tcpsocket.DontFragment = false;
                    // Binding to an endpoint already in use throws here; the catch passes it to
                    // ExceptionHandler, and State is not set to Running.
                    _tcpsocket.Bind(Settings.LocalEndPoint.IPEndPoint);
                    // The system queues up to 3 pending connections while they wait to be
                    // accepted.
                    _tcpsocket.Listen(3);
                    _tcpsocket.BeginAccept(new AsyncCallback(OnAcceptClient), null);
                    // Running is signalled only after every socket step has succeeded.
                    SignalServerStateChanged(ServerState.Running);
                }
                catch (Exception p)
                {
                    ExceptionHandler.HandleException(p, "Start", this);
                }
            }
        }

        /// <summary>
        /// Stops the Server.
        /// </summary>
        public void Stop()
        {
            // Exceptions anywhere in the shutdown are discarded without logging or an
            // ExceptionHandler call.
            try
            {
                // Stop on a server that never started, or that has already stopped, does nothing
                // and raises no StateChanged.
                if (_tcpsocket != null)
                {
                    _shuttingdown = true;
                    _tcpsocket.Close();
                    // _tcpsocket is cleared before the clients are disconnected, so a late accept
                    // callback sees no listener; Stopped is signalled only after the list is
                    // empty.
                    _tcpsocket = null;
                    DisconnectAllClients(); 
                    SignalServerStateChanged(ServerState.Stopped);
                    _shuttingdown = false;
                }
            }
            catch (Exception)
            {
            }
        }

        public override string ToString()
        {
            return Settings.ToString();
        }

        #endregion Public Methods

        #region Public Properties
                
            /// <summary>
            /// Hidden from designers and XML; the setter swaps the list without touching any
            /// handler's event subscriptions.
            /// </summary>
            [Browsable(false)]
            [XmlIgnore]
        public ObservableList<ClientHandler> Clients
        {
            get { return _clients; }
            set { _clients = value; }
        }

        /// <summary>
        /// True only while Stop is tearing down the listener and clients.
        /// </summary>
        public bool IsShuttingDown
        {
            get { return _shuttingdown; }
        }

        /// <summary>
        /// Resolves the types read from clients with the binary or SOAP formatter; null reads every type.
        /// Each ClientHandler takes it when its client connects.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public System.Runtime.Serialization.SerializationBinder Binder { get; set; }

        /// <summary>
        /// Start reads LocalEndPoint and Enabled once, while OnAcceptClient reads AcceptedClients
        /// on every connection, so a new filter list applies to the next client.
        /// </summary>
        public TcpServerSettings Settings
        {
            get { return _settings; }
            set { SetProperty(ref _settings, value); }
        }

        public ServerState State
        {
            get { return _state; }
        }
        
        [Browsable(false)]
        [XmlIgnore]
        public ISynchronizeInvoke Sync
        {
            get
            {
                return _sync;
            }
            set
            {
                // Existing handlers are updated in place; handlers created later take _sync in
                // AddClientHandler.
                _sync = value;
                foreach (ClientHandler ch in Clients)
                {
                    ch.Sync = _sync;
                }
            }
        }

        #endregion Public Properties

        #region Private Fields

        private ObservableList<ClientHandler> _clients;
        /// <summary>
        /// Guards OnAcceptClient during Stop; set before the listener closes and reset after
        /// Stopped is signalled.
        /// </summary>
        private bool _shuttingdown = false;
        private ServerState _state;
        private System.ComponentModel.ISynchronizeInvoke _sync = null;
        /// <summary>
        /// Listening socket; null before Start and after Stop, which OnAcceptClient and Stop both
        /// test.
        /// </summary>
        private Socket _tcpsocket;
        private TcpServerSettings _settings;

        #endregion Private Fields
    }

}
