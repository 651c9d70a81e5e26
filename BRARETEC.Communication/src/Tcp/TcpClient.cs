/*
 * Keeps one TCP connection to the server address in its settings, reports each change of
 * connection state, and turns received bytes into objects. Connect starts an asynchronous connect.
 * OnConnected then starts a keep-alive thread and a receive loop, in which OnReceive hands each
 * chunk to OnBytesReceived; that method raises BytesReceived, splits the chunk into packets with
 * ByteBuffer.Analyze and queues them. DeserializeObjects drains the queue one packet at a time,
 * decompressing first when compression is on, and each completion callback calls it again. Sending
 * an object runs the chain the other way: serialize, optionally compress, then Send(byte[]).
 * Events go through Sync with BeginInvoke when it requires marshalling, otherwise they run on the
 * socket or worker thread; all these paths share _tcpsocket and _shuttingdown.
 */
namespace BRARETEC.Communication.Tcp
{
    #region Using Directives

    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Xml.Serialization;
    using BRARETEC.Compression;
    using BRARETEC.Buffer;
    using BRARETEC.Core.Logging;
    using BRARETEC.Exceptions;
    using BRARETEC.Logging;
    using BRARETEC.Serialization;

    #endregion

    public class TcpClient : SimpleBindableBase, ILogSource, IDisposable
    {
        #region Constructors and Destructors

        public TcpClient() : this(new TcpClientSettings())
        {
        }

        /// <summary>
        /// With no sync object, every event is raised on the thread that caused it, often a socket
        /// callback thread.
        /// </summary>
        public TcpClient(TcpClientSettings settings) : this(null, settings)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TcpClient" /> class.
        /// </summary>
        public TcpClient(ISynchronizeInvoke sync, TcpClientSettings settings)
        {
            // settings must not be null, because the constructor reads settings.Buffer below, and
            // Connect and ToString read Settings.
            Settings = settings;
            _sync = sync;
            _shuttingdown = false;
            // ReceiveBuffer in this ByteBuffer is what BeginReceive fills and what Analyze splits
            // into packets; Send also asks it whether outgoing data needs a signature.
            _databuffer = new ByteBuffer(settings.Buffer);
            _state = ConnectionState.Disconnected;
            _serializer = new Serializer();
            _compression = new Compression();
            // Packets that wait to be deserialized, filled in OnBytesReceived and drained by
            // DeserializeObjects.
            _received = new ConcurrentQueue<byte[]>();
            _isdeserializing = false;
        }

        #endregion

        public ByteBuffer Buffer
        {
            get { return _databuffer; }
        }

        public event EventHandler<CommunicationErrorEventArgs> CommunicationError;

        #region Properties

        public TcpClientSettings Settings
        {
            get { return _settings; }
            set { SetProperty(ref _settings, value, "Settings"); }
        }

        public NetEndPoint LocalEndPoint
        {
            get
            {
                // Null before the first Connect and after a disconnect has cleared the socket.
                if (Socket != null)
                {
                    return new NetEndPoint((IPEndPoint)Socket.LocalEndPoint);
                }
                return null;
            }
        }

        public NetEndPoint RemoteEndPoint
        {
            // Read from the settings rather than from the socket, so it is available before a
            // connection exists.
            get { return Settings.ServerAddress; }
        }

        public Socket Socket
        {
            get { return _tcpsocket; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public ISynchronizeInvoke Sync
        {
            get { return _sync; }
            set { _sync = value; }
        }

        /// <summary>
        /// Resolves the types read from the server with the binary or SOAP formatter; null reads every type.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public System.Runtime.Serialization.SerializationBinder Binder
        {
            get { return _serializer.Binder; }
            set { _serializer.Binder = value; }
        }

        #endregion
        private Compression _compression;

        /// <summary>
        /// Set while a deserialization chain is running and checked under _deserializeLock, so a
        /// second OnBytesReceived does not start a second chain.
        /// </summary>
        private bool _isdeserializing;

        private readonly object _deserializeLock = new object();

        private Serializer _serializer;

        private static readonly ManualResetEvent TimeoutObject = new ManualResetEvent(false);

        /// <summary>
        /// Set on connect and on each received chunk; the keep-alive thread compares against it.
        /// </summary>
        private DateTime _lastpacketreceived;

        private ConcurrentQueue<byte[]> _received;

        /// <summary>
        /// Set by Disconnect and cleared when teardown finishes or Connect starts again; while set,
        /// OnReceive stops reading and Send sends nothing.
        /// </summary>
        private bool _shuttingdown;

        #region Properties

        #region Fields

        private ByteBuffer _databuffer;

        private TcpClientSettings _settings;

        private Socket _tcpsocket;

        private ISynchronizeInvoke _sync;

        /// <summary>
        /// Changed only in SignalConnectionChanged, so each change is notified and raised.
        /// </summary>
        private ConnectionState _state;

        #region ISource Members

        public event LogDelegate Log;

        private void SignalLog(LogLevel level, string message)
        {
            LogHelper.SignalLog(Log, _sync, level, message);
        }

        #endregion

        #endregion

        #endregion

        #region Events

        public event ClientBytesReceivedDelegateTcp BytesReceived;
        public event ClientObjectReceivedDelegateTcp ObjectReceived;
        #endregion

        private void SignalBytesReceived(byte[] bytes)
        {
            if (BytesReceived != null)
            {
                // When marshalling is needed, the handler is queued with BeginInvoke and this
                // method returns without waiting.
                if (_sync != null && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(BytesReceived, new object[] { this, bytes });
                }
                else
                {
                    BytesReceived(this, bytes);
                }
            }
        }
        private void SignalObjectReceived(object o)
        {
            if (o != null)
            {
                // A null object is not logged but still raises ObjectReceived.
                SignalLog(LogLevel.Debug, ToString() + ": Object Received - " + o);
            }

            if (ObjectReceived != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(ObjectReceived, new object[] { this, o });
                }
                else
                {
                    ObjectReceived(this, o);
                }
            }
        }

        public ConnectionState State
        {
            get { return _state; }
        }

        public event ClientConnectionChangedDelegateTcp ConnectionChanged;
        private void SignalConnectionChanged(ConnectionState state)
        {
            // Repeated reports of the same state are ignored, so two Disconnected reports raise
            // one event.
            if (state != State)
            {
                _state = state;

                // State has no setter, so bindings are told of the change here.
                Notify("State");

                SignalLog(LogLevel.Information, ToString() + ": " + State);



                if (ConnectionChanged != null)
                {
                    if (_sync != null && _sync.InvokeRequired)
                    {
                        _sync.BeginInvoke(ConnectionChanged, new object[] { this, State });
                    }
                    else
                    {
                        ConnectionChanged(this, State);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Only the socket is released; no state change is signalled and State keeps its value.
            if (_tcpsocket != null)
            {
                _tcpsocket.Dispose();
                _tcpsocket = null;
            }
        }
        public override string ToString()
        {
            return Settings.ToString();
        }

        #region Public Methods and Operators
        /// <summary>
        ///     Connects to the remote port
        /// </summary>
        public void Connect()
        {
            // A disabled client does nothing: no socket is created and State is unchanged.
            if (!Settings.Enabled)
            {
                return;
            }

            try
            {
                // Only an established connection that is not shutting down blocks a new attempt;
                // while Connecting, or during shutdown, a new socket is created.
                if (State == ConnectionState.Connected && !_shuttingdown)
                {
                    return;
                }

                // Cleared so that OnReceive and Send work on the new connection.
                _shuttingdown = false;

                // Without a server address Connect returns silently and State stays as it was.
                if (RemoteEndPoint == null || RemoteEndPoint.IPEndPoint == null)
                {
                    return;
                }

                _tcpsocket = new Socket(RemoteEndPoint.IPEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                _tcpsocket.NoDelay = true;
                // Disables lingering, so closing the socket does not wait for unsent data.
                _tcpsocket.LingerState = new LingerOption(false, 0);
                SignalConnectionChanged(ConnectionState.Connecting);
                // The socket itself is the async state, so the callback acts on the socket that
                // started the attempt even if _tcpsocket has been replaced since.
                _tcpsocket.BeginConnect(RemoteEndPoint.IPEndPoint, OnConnected, _tcpsocket);
            }
            catch (Exception)
            {
                // Any failure here goes to Disconnect, which, while Connecting, closes the socket
                // and signals Disconnected.
                Disconnect();
            }
        }
        #endregion

        private void OnConnected(IAsyncResult ar)
        {
            if (!(ar.AsyncState is Socket socket))
            {
                OnSocketError(null);
                return;
            }

            try
            {
                // EndConnect throws when the attempt failed; OnSocketError then retries when
                // AutoReconnect is set and this is still the current socket.
                socket.EndConnect(ar);

                SignalConnectionChanged(ConnectionState.Connected);
                // Reset before the keep-alive thread starts, so it does not measure from an older
                // time.
                _lastpacketreceived = DateTime.Now;
                KeepAlive();
                BeginReceive(socket);
            }
            catch
            {
                OnSocketError(socket);
                return;
            }
        }

        private void KeepAlive()
        {
            var keepalive = new Thread(
                () =>
                    {
                        // The thread sleeps one KeepAlive interval between checks and ends on its
                        // next check after State leaves Connected; a zero interval ends it at
                        // once.
                        while (State == ConnectionState.Connected && Settings.KeepAlive.Ticks > 0)
                        {
                            if ((DateTime.Now.TimeOfDay - Settings.KeepAlive).Ticks > _lastpacketreceived.Ticks)
                            {
                                // A stale connection is handled like a socket error: it is
                                // disconnected and, with AutoReconnect, connected again.
                                OnSocketError(_tcpsocket);
                            }
                            Thread.Sleep(Settings.KeepAlive);
                        }
                    });
            keepalive.Name = Settings.Name.ToAsciiString() + " Keep Alive Thread";
            // A background thread does not keep the process alive.
            keepalive.IsBackground = true;
            keepalive.Start();
        }

        #region Public Methods and Operators
        /// <summary>
        ///     Reconnects to the remote port
        /// </summary>
        public void Reconnect()
        {
            if (State != ConnectionState.Disconnected)
            {
                Disconnect(true);
            }
            else
            {
                Connect();
            }
        }
        #endregion

        #region Public Methods and Operators
        /// <summary>
        ///     Disconnects from the remote IP
        /// </summary>
        public void Disconnect(bool reconnectAfterwards = false)
        {
            // Already down with no socket: nothing to do, and no event is raised.
            if (State == ConnectionState.Disconnected &&
                _tcpsocket == null)
            {
                return;
            }

            // Stops OnReceive and Send while the socket is being torn down.
            _shuttingdown = true;

            // A socket that is still connecting has no connection to shut down, so it is closed
            // outright; if Close throws, _tcpsocket stays set and the graceful path below is used.
            if (State == ConnectionState.Connecting)
            {
                if (_tcpsocket != null)
                {
                    try
                    {
                        _tcpsocket.Close();
                        _tcpsocket = null;
                    }
                    catch (Exception)
                    {
                        // Its ok, we are just shutting down
                    }
                }
            }

            // With no socket left, Disconnected is signalled directly and, if asked, a new Connect
            // is started at once.
            if (_tcpsocket == null)
            {
                SignalConnectionChanged(ConnectionState.Disconnected);
                if (reconnectAfterwards)
                {
                    Connect();
                }
                return;
            }

            Disconnect(_tcpsocket, reconnectAfterwards);
        }
        #endregion

        private void OnSocketError(Socket socket)
        {
            // Only errors on the current socket may trigger AutoReconnect; an older, replaced
            // socket is just torn down.
            if (socket == _tcpsocket)
            {
                Disconnect(socket, Settings != null && Settings.AutoReconnect);
            }
            else
            {
                Disconnect(socket);
            }
        }



        private void Disconnect(Socket socket, bool reconnectAfterwards = false)
        {
            try
            {
                // A null socket, reported when OnConnected gets no socket as state, has nothing to
                // close; only the reconnect request is honoured.
                if (socket == null)
                {
                    if (reconnectAfterwards)
                    {
                        Connect();
                    }
                    return;
                }

                // Shuts down both directions, then disconnects asynchronously; the callback chosen
                // decides whether a new Connect follows.
                socket.Shutdown(SocketShutdown.Both);

                if (reconnectAfterwards)
                {
                    socket.BeginDisconnect(false, OnDisconnectAndReconnect, socket);
                }
                else
                {
                    socket.BeginDisconnect(false, OnDisconnect, socket);
                }
            }
            catch (Exception)
            {
                // When Shutdown or BeginDisconnect throws, cleanup runs here synchronously, but
                // only if the failing socket is still the current one.
                if (_tcpsocket != null)
                {
                    if (_tcpsocket == socket)
                    {
                        // Example: with AutoReconnect, a failed connect makes Shutdown throw on
                        // the unconnected socket, so no Disconnected event is raised and State
                        // stays Connecting while Connect retries.
                        if (!reconnectAfterwards || State != ConnectionState.Connecting)
                        {
                            SignalConnectionChanged(ConnectionState.Disconnected);
                        }
                        _tcpsocket = null;
                        _shuttingdown = false;
                        if (reconnectAfterwards)
                        {
                            Connect();
                        }
                    }
                }
            }
        }

        private void OnDisconnectAndReconnect(IAsyncResult ar)
        {
            // OnDisconnect runs first, so the old socket is cleared and Disconnected signalled
            // before Connect builds a new one.
            OnDisconnect(ar);
            Connect();
        }

        private void OnDisconnect(IAsyncResult ar)
        {
            var socket = (Socket)ar.AsyncState;
            try
            {
                // The socket is disposed whether or not EndDisconnect succeeds.
                socket.EndDisconnect(ar);
                socket.Dispose();
            }
            catch (Exception)
            {
                socket.Dispose();
            }
            // A late callback for a replaced socket leaves the shared state of the newer
            // connection alone.
            if (_tcpsocket == socket)
            {
                _tcpsocket = null;
                SignalConnectionChanged(ConnectionState.Disconnected);
                _shuttingdown = false;
            }
        }

        private void BeginReceive(Socket socket)
        {
            // Each receive writes from offset 0 of the shared ReceiveBuffer, so the next read is
            // started only after OnBytesReceived has handled this chunk.
            socket.BeginReceive(_databuffer.ReceiveBuffer, 0, _databuffer.ReceiveBuffer.Length, SocketFlags.None, OnReceive, socket);
        }

        private void OnReceive(IAsyncResult ar)
        {
            // When shutting down or not Connected, the completed receive is neither ended nor
            // renewed, which ends the receive loop.
            var socket = (Socket)ar.AsyncState;
            var receivesize = 0;
            // If we're not shutting down...
            if (!_shuttingdown && State == ConnectionState.Connected)
            {
                // Try to receive..
                try
                {
                    receivesize = socket.EndReceive(ar);
                }
                catch (Exception)
                {
                    OnSocketError(socket);
                    return;
                }

                // If the value received is 0, our connection has been closed
                if (receivesize == 0)
                {
                    // A zero-byte read means the peer closed the connection.
                    OnSocketError(socket);
                    return;
                }

                _lastpacketreceived = DateTime.Now;

                // We did receive data, call our evaluation delegate
                OnBytesReceived(receivesize);

                // Only the current socket re-arms its receive; a replaced socket's loop stops
                // here.
                if (_tcpsocket == socket)
                {
                    BeginReceive(socket);
                }
            }
        }

        /// <summary>
        ///     Called then bytes have been received
        /// </summary>
        /// <param name="bytesreceived"></param>
        protected virtual void OnBytesReceived(int bytesreceived)
        {
            // BytesReceived sees each raw chunk before packet splitting, whatever the packet
            // boundaries are.
            SignalBytesReceived(ByteBuffer.GetBufferSequence(_databuffer.ReceiveBuffer, 0, bytesreceived));

            var list = _databuffer.Analyze(bytesreceived);

            foreach (var bytes in list)
            {
                _received.Enqueue(bytes);
            }

            // Checking and setting the flag under the lock lets only one caller start
            // DeserializeObjects; other callers leave their packets in the queue for the running
            // chain.
            lock (_deserializeLock)
            {
                if (_isdeserializing)
                {
                    return;
                }
                _isdeserializing = true;
            }

            DeserializeObjects();

        }

        /// <summary>
        /// Each call takes one packet and starts async work whose completion calls back here; with
        /// three packets queued, three deserializations run in turn and the fourth call finds the
        /// queue empty and clears the flag.
        /// </summary>
        private void DeserializeObjects()
        {
            lock (_deserializeLock)
            {
                if (_received.Count == 0)
                {
                    _isdeserializing = false;
                    return;
                }

                _isdeserializing = true;
            }

            // A failed dequeue or a null packet is skipped and the next packet is tried.
            if (!_received.TryDequeue(out var bytes))
            {
                DeserializeObjects();
                return;
            }

            if (bytes == null)
            {
                DeserializeObjects();
                return;
            }

            // With compression on, DecompressCompleted deserializes the decompressed bytes and
            // then continues the chain.
            if (Settings.UseCompression)
            {
                _compression.BeginDecompress(new MemoryStream(bytes), DecompressCompleted);    
            }
            else
            {
                _serializer.BeginDeserialize(new MemoryStream(bytes), Settings.Serialisation, null, DeserializationCompleted);    
            }
        }



        #region Public Methods and Operators
        /// <summary>
        ///     Sends the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        public virtual void Send(byte[] data)
        {
            // Data is dropped silently when not connected, during shutdown, with no socket, or
            // when data is null.
            if (State == ConnectionState.Connected && !_shuttingdown && _tcpsocket != null)
            {
                if (data != null)
                {
                    try
                    {
                        if (_databuffer != null && _databuffer.NeedsSignatureAppending())
                        {
                            // AppendSignature returns the bytes that are actually sent.
                            data = _databuffer.AppendSignature(data);
                        }

                        _tcpsocket?.BeginSend(data, 0, data.Length, SocketFlags.None, OnSendCompleted, _tcpsocket);
                    }
                    catch (Exception ex)
                    {
                        // A send failure is reported and then handled like a socket error, which
                        // may reconnect.
                        ExceptionHandler.HandleException(ex, "Send", this);
                        OnSocketError(_tcpsocket);
                    }
                }
            }
        }
        #endregion

        private void OnSendCompleted(IAsyncResult ar)
        {
            if (!(ar.AsyncState is Socket socket))
            {
                return;
            }

            try
            {
                socket.EndSend(ar);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "SendCompleted", this);
                OnSocketError(_tcpsocket);
            }
        }

        #region Public Methods and Operators
        /// <summary>
        ///     Serializes and then sends the object
        /// </summary>
        /// <param name="data"></param>
        public virtual void Send(object data)
        {
            // The stream is filled by the serializer; SerializeCompleted passes it on through
            // Compress to Send(byte[]), so the object is only sent if the client is still
            // connected when that chain reaches Send.
            var ms = new MemoryStream();
            _serializer?.BeginSerialize(ms, data, Settings.Serialisation, null, SerializeCompleted);
        }
        #endregion

        private void SerializeCompleted(IAsyncResult ar)
        {
            var bytes = (MemoryStream)_serializer.EndSerialize(ar);
            Compress(bytes);
        }

        private void Compress(MemoryStream ms)
        {
            if (Settings.UseCompression)
            {
                _compression.BeginCompress(ms, CompressCompleted);
            }
            else
            {
                // Without compression, the whole stream content is sent as one packet.
                Send(ms.ToArray());
            }
        }

        private void CompressCompleted(IAsyncResult ar)
        {
            Send(_compression.EndCompress(ar));
        }

        private void DecompressCompleted(IAsyncResult ar)
        {

            var bytes = _compression.EndDecompress(ar);
            _serializer.BeginDeserialize(new MemoryStream(bytes), Settings.Serialisation, null, DeserializationCompleted);
        }

        private void DeserializationCompleted(IAsyncResult ar)
        {
            var o = _serializer.EndDeserialize(ar);
            // Each result, null included, is raised before the next packet is taken, so objects
            // are raised in the order they were queued.
            SignalObjectReceived(o);
            DeserializeObjects();
        }
    }
}
