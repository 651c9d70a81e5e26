using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using BRARETEC.Buffer;
using BRARETEC.Exceptions;
using BRARETEC.Serialization;
using BRARETEC.Logging;
using System.IO;
using System.Net.NetworkInformation;

namespace BRARETEC.Communication.Udp
{
    public class UdpClient : SimpleBindableBase, ILogSource, IDisposable
    {
        // data stream
        private bool _shutdown;
        private Compression.Compression _compression;
        private ByteBuffer _databuffer;
        private bool _isdeserializing;
        private readonly object _deserializeLock = new object();
        private Serializer _serializer;
        private ConcurrentQueue<byte[]> _received;

        // connection
        private ConnectionState _state;

        // support synchronous calls to the packet events
        private ISynchronizeInvoke _sync;

        // Listen 
        protected System.Net.Sockets.UdpClient _receiveUdpClient;

        // Send statics
        private static System.Net.Sockets.UdpClient _sendUdpClient;

        /// <summary>
        /// Settings defining this data stream
        /// </summary>
        private UdpSettings _settings;

        /// <summary>
        /// Provides access to the client's buffer
        /// </summary>
        public ByteBuffer Buffer
        {
            get { return _databuffer; }
        }

        /// <summary>
        /// Occurs when any communication error occurs.
        /// </summary>
        public event EventHandler<CommunicationErrorEventArgs> CommunicationError;

        protected static System.Net.Sockets.UdpClient SendUdpClient
        {
            get
            {
                if (_sendUdpClient != null)
                {
                    return _sendUdpClient;
                }
                _sendUdpClient = new System.Net.Sockets.UdpClient();
                _sendUdpClient.ExclusiveAddressUse = false;
                _sendUdpClient.EnableBroadcast = true;
                return _sendUdpClient;
            }
        }

        /// <summary>
        /// Occurs when [connection state changed].
        /// </summary>
        public event ConnectionStateChangedDelegateUdp ConnectionStateChanged;

        /// <summary>
        /// Occurs when [bytes received].
        /// </summary>
        public event ClientBytesReceivedDelegateUdp BytesReceived;

#pragma warning disable
        /// <summary>
        /// Occurs when [data received].
        /// </summary>
        public event ClientObjectReceivedDelegateUdp DataReceived;

        /// <summary>
        /// Occurs when [data received].
        /// </summary>
        public event ClientObjectReceivedDelegateUdp DataReceivedUnsynced;
#pragma warning disable

        /// <summary>
        /// Occurs when [log notification].
        /// </summary>
        public event LogDelegate Log;

        /// <summary>
        /// Initializes a new instance of the <see cref="UdpClient"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public UdpClient(UdpSettings settings) : this(null, settings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UdpClient"/> class.
        /// </summary>
        /// <param name="sync">The sync object.</param>
        /// <param name="settings">The settings.</param>
        public UdpClient(ISynchronizeInvoke sync, UdpSettings settings)
        {
            Settings = settings;
            _sync = sync;
            _state = ConnectionState.Disconnected;
            _databuffer = new ByteBuffer(settings.Buffer);
            _serializer = new Serializer();
            _compression = new Compression.Compression();
            _received = new ConcurrentQueue<byte[]>();
            _isdeserializing = false;
        }

        /// <summary>
        /// Connects the send and receive clients.
        /// </summary>
        public void Connect()
        {
            Disconnect();
            if (Settings.Enabled)
            {
                try
                {
                    _shutdown = false;
                    _receiveUdpClient = new System.Net.Sockets.UdpClient();
                    _receiveUdpClient.ExclusiveAddressUse = false;
                    _receiveUdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    _receiveUdpClient.EnableBroadcast = true;
                    _receiveUdpClient.Client.Bind(Settings.LocalEndPoint.IPEndPoint);
                    if (Settings.UseMultiCastGroup && Settings.MultiCastGroup != null && Settings.MultiCastGroup.IPEndPoint != null && Settings.MultiCastGroup.IPEndPoint.Address != null)
                    {
                        _receiveUdpClient.JoinMulticastGroup(Settings.MultiCastGroup.IPEndPoint.Address, Settings.LocalEndPoint.IPEndPoint.Address);
                    }
                    SignalConnectionStateChanged(ConnectionState.Connected);
                    _receiveUdpClient.BeginReceive(new AsyncCallback(OnReceive), _receiveUdpClient);
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e, "Connecting to " + Settings.LocalEndPoint, this);
                }
            }
        }

        /// <summary>
        /// Disconnects the send and receive clients
        /// </summary>
        public void Disconnect()
        {
            if ((_receiveUdpClient != null) && (State == ConnectionState.Connected))
            {
                _shutdown = true;
                _receiveUdpClient.Close();
                _receiveUdpClient = null;
            }
            SignalConnectionStateChanged(ConnectionState.Disconnected);
        }

        /// <summary>
        /// Handles the disposal of the underlying client
        /// </summary>
        /// <param name="disposedClient">The client that was disposed</param>
        private void OnClientDisposed(System.Net.Sockets.UdpClient disposedClient)
        {
            if (disposedClient == _receiveUdpClient)
            {
                _receiveUdpClient = null;
                SignalConnectionStateChanged(ConnectionState.Disconnected);
                _shutdown = true;
            }
        }

        /// <summary>
        /// Called after receive finished.
        /// </summary>
        /// <param name="result">The result.</param>
        private void OnReceive(IAsyncResult result)
        {
            var UdpClient = result.AsyncState as System.Net.Sockets.UdpClient;
            if (UdpClient == null) return;

            try
            {
                // get data
                var ep = new IPEndPoint(IPAddress.Any, 0);
                var receiveBytes = UdpClient.EndReceive(result, ref ep);

                SignalBytesReceived(ByteBuffer.GetBufferSequence(receiveBytes, 0, receiveBytes.Length), new NetEndPoint(ep));

                // direct deserialize callback
                if (DataReceived != null || DataReceivedUnsynced != null)
                {
                    var m = new MemoryStream(receiveBytes);
                    if (Settings.UseCompression)
                    {
                        m = new MemoryStream(_compression.Decompress(m));
                    }
                    var o = _serializer.Deserialize(m, Settings.Serialisation);
                    SignalDataReceived(o, new NetEndPoint(ep));
                }

                // buffered
                _databuffer.CheckAndIncreaseReceiveBufferSize(receiveBytes.Length);
                System.Buffer.BlockCopy(receiveBytes, 0, _databuffer.ReceiveBuffer, 0, receiveBytes.Length);

                foreach (byte[] msg in _databuffer.Analyze(receiveBytes.Length))
                {
                    _received.Enqueue(msg);
                }

                bool start;
                lock (_deserializeLock)
                {
                    start = !_isdeserializing;
                    _isdeserializing = true;
                }
                if (start)
                {
                    DeserializeObjects();
                }

                // Loop if we dont shut down
                if (!_shutdown && (UdpClient == _receiveUdpClient))
                {
                    UdpClient.BeginReceive(new AsyncCallback(OnReceive), UdpClient);
                }
            }
            catch (ObjectDisposedException)
            {
                OnClientDisposed(UdpClient);
            }
            catch (Exception e)
            {
                // Expect no exceptions if we are closed or closing
                if (_receiveUdpClient?.Client != null)
                {
                    ExceptionHandler.HandleException(e, "Receiving", this);
                }

                // Keep listening after a failed datagram
                if (!_shutdown && (UdpClient == _receiveUdpClient))
                {
                    try
                    {
                        UdpClient.BeginReceive(new AsyncCallback(OnReceive), UdpClient);
                    }
                    catch (ObjectDisposedException)
                    {
                        OnClientDisposed(UdpClient);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex, "Receiving", this);
                    }
                }
            }
        }

        /// <summary>
        /// Deserializes the objects.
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
            }
            _isdeserializing = true;

            byte[] data;
            if (!_received.TryDequeue(out data))
            {
                DeserializeObjects();
                return;
            }

            if (data == null)
            {
                DeserializeObjects();
                return;
            }

            if (Settings.UseCompression)
            {
                _compression.BeginDecompress(new MemoryStream(data), DecompressCompleted);
                return;
            }

            _serializer.BeginDeserialize(new MemoryStream(data), Settings.Serialisation, null, DeserializationCompleted);
        }

        private void DecompressCompleted(IAsyncResult ar)
        {
            byte[] data = _compression.EndDecompress(ar);
            _serializer.BeginDeserialize(new MemoryStream(data), Settings.Serialisation, null, DeserializationCompleted);
        }

        private void DeserializationCompleted(IAsyncResult ar)
        {
            object o = _serializer.EndDeserialize(ar);
            SignalObjectReceived(o);
            DeserializeObjects();
        }

        /// <summary>
        /// Sends the packet asynchronously
        /// </summary>
        /// <param name="data">The object to send.</param>
        public virtual void Send(object data)
        {
            var ms = new MemoryStream();
            _serializer.BeginSerialize(ms, data, Settings.Serialisation, null, SerializeCompleted);
        }

        private void SerializeCompleted(IAsyncResult ar)
        {
            var ms = (MemoryStream)_serializer.EndSerialize(ar);
            Compress(ms);
        }

        private void Compress(MemoryStream ms)
        {
            if (Settings.UseCompression)
            {
                _compression.BeginCompress(ms, CompressCompleted);
                return;
            }
            Send(ms.ToArray());
        }

        private void CompressCompleted(IAsyncResult ar)
        {
            Send(_compression.EndCompress(ar));
        }

        /// <summary>
        /// Sends the packet asynchronously
        /// </summary>
        /// <param name="data">The bytes to send.</param>
        public void Send(byte[] data)
        {
            try
            {
                if (Settings.RemoteEndPoint != null) // This avoids huge Log in index.text, due to repeated{ NullReferenceException: Object reference not set to an instance of an object }
                {
                    if (Settings.UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast && object.Equals(Settings.RemoteEndPoint.IPEndPoint.Address, IPAddress.Broadcast))
                    {
                        var rp = Settings.RemoteEndPoint;
                        var bcIps = NetworkHelper.GetIPv4SubnetBroadcastAddressesCached();
                        foreach (var bcIp in bcIps)
                        {
                            Send(new NetEndPoint(bcIp, rp.Port), data, Settings.Buffer);    
                        }
                    }
                    else
                    {
                        Send(Settings.RemoteEndPoint, data, Settings.Buffer);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Send", this);
            }
        }

        /// <summary>
        /// Sends the packet synchronously
        /// </summary>
        /// <param name="data">The object to send.</param>
        public void SendSync(object data)
        {
            try
            {
                if (Settings.RemoteEndPoint != null)
                {
                    Send(Settings.RemoteEndPoint, data, Settings.Serialisation, Settings.UseCompression, Settings.Buffer);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Send", this);
            }
        }

        /// <summary>
        /// Sends the packet asynchronously
        /// </summary>
        /// <param name="nep">The client.</param>
        /// <param name="data">The object to send.</param>
        public void Send(NetEndPoint nep, object data)
        {
            try
            {
                Send(nep, data, Settings.Serialisation, Settings.UseCompression, Settings.Buffer);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Send", this);
            }
        }

        /// <summary>
        /// Sends the packet asynchronously
        /// </summary>
        /// <param name="nep">The net end point.</param>
        /// <param name="data">The object to send.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="compression">The use compression.</param>
        public static void Send(NetEndPoint nep, object data, SerializationMode mode, bool compression, ByteBufferSettings bufferSettings = null)
        {
            try
            {
                var ms = new MemoryStream();
                StaticSerializer.Serialize(ms, data, mode);

                if (compression)
                {
                    var compressed = StaticCompression.Compress(ms);
                    Send(nep, compressed, bufferSettings);
                }
                else
                {
                    Send(nep, ms.ToArray(), bufferSettings);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Send");
            }
        }

        /// <summary>
        /// Sends the bytes asynchronously
        /// </summary>
        /// <param name="nep">The net end point.</param>
        /// <param name="data">The bytes to send.</param>
        /// <returns></returns>
        public static void Send(NetEndPoint nep, byte[] data, ByteBufferSettings bufferSettings = null)
        {
            try
            {
                if (bufferSettings != null)
                {
                    if (ByteBuffer.NeedsSignatureAppending(bufferSettings))
                    {
                        data = ByteBuffer.AppendSignature(bufferSettings, data);
                    }
                }

                SendUdpClient.BeginSend(data, data.Length, nep.IPEndPoint, new AsyncCallback(OnSendCompleted), SendUdpClient);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "BeginSend");
            }
        }

        /// <summary>
        /// Called on send completed.
        /// </summary>
        /// <param name="ar">The ar.</param>
        private static void OnSendCompleted(IAsyncResult ar)
        {
            var UdpClient = ar?.AsyncState as System.Net.Sockets.UdpClient;
            if (UdpClient == null) return;
            try
            {
                UdpClient.EndSend(ar);
            }
            catch (ObjectDisposedException)
            {
                if (UdpClient == _sendUdpClient)
                {
                    _sendUdpClient = null;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "SendCompleted", ar?.AsyncState);
            }
        }

        /// <summary>
        /// Signals the connection state changed.
        /// </summary>
        /// <param name="state">The state.</param>
        private void SignalConnectionStateChanged(ConnectionState state)
        {
            if (State == state)
            {
                return;
            }
            _state = state;
            SignalLog(LogLevel.Trace, ToString() + " : " + State.ToString());

            if (ConnectionStateChanged != null)
            {
                if ((_sync != null) && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(ConnectionStateChanged, new object[] { this, State });
                }
                else
                {
                    ConnectionStateChanged(this, State);
                }
            }
            Notify("State");
        }

        /// <summary>
        /// Signals the bytes received, pays attention to the sync (cross thread) invokation options.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        private void SignalBytesReceived(byte[] bytes, NetEndPoint from)
        {
            if (BytesReceived != null)
            {
                if ((_sync != null) && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(BytesReceived, new object[] { this, bytes, from });
                    return;
                }
                BytesReceived(this, bytes, from);
            }
        }

        /// <summary>
        /// Signals the object received, pays attention to the sync (cross thread) invokation options.
        /// </summary>
        /// <param name="o">The o.</param>
        private void SignalDataReceived(object o, NetEndPoint from)
        {
            if (o != null)
            {
                SignalLog(LogLevel.Debug, ToString() + " : data received - " + o.ToString());
            }
            else
            {
                SignalLog(LogLevel.Debug, ToString() + " : data received - NULL");
            }

            if (DataReceivedUnsynced != null)
            {
                DataReceivedUnsynced(this, o, from);
            }

            if (DataReceived != null)
            {
                if ((_sync != null) && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(DataReceived, new object[] { this, o, from });
                    return;
                }
                DataReceived(this, o, from);
            }
        }

        /// <summary>
        /// Occurs when [object received].
        /// </summary>
        public event ObjectReceivedDelegateUdp ObjectReceived;

        /// <summary>
        /// Signals the object received, pays attention to the sync (cross thread) invokation options.
        /// </summary>
        /// <param name="o">The o.</param>
        private void SignalObjectReceived(object o)
        {
            if (o != null)
            {
                SignalLog(LogLevel.Debug, ToString() + ": Object Received - " + o.ToString());
            }

            if (ObjectReceived != null)
            {
                if ((_sync != null) && _sync.InvokeRequired)
                {
                    _sync.BeginInvoke(ObjectReceived, new object[] { this, o });
                    return;
                }
                ObjectReceived(this, o);
            }
        }

        /// <summary>
        /// Signals the log.
        /// </summary>
        /// <param name="level">The log level.</param>
        /// <param name="message">The message.</param>
        private void SignalLog(LogLevel level, string message)
        {
            if (Log != null)
            {
                if ((_sync != null) && (_sync.InvokeRequired))
                {
                    _sync.BeginInvoke(Log, new object[] { DateTime.Now, level, message });
                    return;
                }
                Log(DateTime.Now, level, message);
            }
        }

        public override string ToString()
        {
            return "UdpClient [" + Settings.ToString() + "]";
        }

        // Properties
        #region Properties

        #region Static

        /// <summary>
        /// The default static compression object
        /// </summary>
        internal static Compression.Compression StaticCompression = new Compression.Compression();

        /// <summary>
        /// The default static serializer
        /// </summary>
        internal static Serializer StaticSerializer = new Serializer();

        #endregion Static

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public UdpSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                SetProperty(ref _settings, value);
            }
        }

        /// <summary>
        /// Gets the connection state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public ConnectionState State
        {
            get
            {
                return _state;
            }
        }

        /// <summary>
        /// This is used to call the data events on a specific thread, e.g. the gui
        /// thread, to handle cross thread calls. Setting this value to the form of a gui
        /// component, that uses data received in the events, prevents these cross thread
        /// calls.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public ISynchronizeInvoke Sync
        {
            get
            {
                return _sync;
            }
            set
            {
                _sync = value;
            }
        }
        #endregion Properties

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (_receiveUdpClient != null)
            {
                _shutdown = true;
                _receiveUdpClient.Close();
                _receiveUdpClient = null;
            }
        }
    }
}
