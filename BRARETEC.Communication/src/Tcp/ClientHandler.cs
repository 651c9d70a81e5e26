/*
 * Manages one accepted TCP connection for a TcpServer, turning incoming bytes into objects and
 * outgoing objects into bytes. Received data goes from OnReceive to OnBytesReceived, which queues
 * the arrays returned by the buffer's Analyze and starts a chain of callbacks that deserializes
 * them one at a time. Outgoing objects are serialized, optionally compressed, and may get a
 * signature appended before an asynchronous send. Disconnect, the send and receive callbacks and
 * OnSocketDisposed share _tcpsocket, _state and _shuttingdown. Events are raised directly, or
 * through BeginInvoke on the Sync target when that target requires invoke.
 */
namespace BRARETEC.Communication.Tcp
{
    #region Using Directives

    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.ComponentModel;
    using BRARETEC.Compression;
    using BRARETEC.Exceptions;
    using BRARETEC.Buffer;
    using BRARETEC.Serialization;

    #endregion

    public class ClientHandler : IDisposable
    {
        #region Constructors and Destructors

        /// <summary>
        /// Starts receiving immediately, so the first receive is issued only after every field it
        /// uses has been set; NoDelay disables Nagle batching so small frames leave at once.
        /// </summary>
        public ClientHandler(Socket tcpsocket, TcpServer server)
        {
            _server = server;
            _shuttingdown = false;
            _state = ConnectionState.Connected;
            _databuffer = new ByteBuffer(server.Settings.Buffer);
            _tcpsocket = tcpsocket;
            _tcpsocket.NoDelay = true;
            _receivequeue = new ConcurrentQueue<byte[]>();
            _isdeserializing = false;
            _remoteendpoint = new NetEndPoint((IPEndPoint)_tcpsocket.RemoteEndPoint);
            _serializer = new Serializer { Binder = server.Binder };
            _compression = new Compression();
            Name = ((IPEndPoint)tcpsocket.RemoteEndPoint).Address.ToString();


            Console.WriteLine(_tcpsocket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive));

            // The socket itself is passed as the async state so OnReceive can tell whether the
            // callback belongs to the current socket.
            _tcpsocket.BeginReceive(_databuffer.ReceiveBuffer, 0, _databuffer.ReceiveBuffer.Length, SocketFlags.None, OnReceive, _tcpsocket);
        }

        /// <summary>
        /// The chained constructor has already started receiving when _sync is assigned here, so an
        /// event from an early callback can run without marshalling.
        /// </summary>
        public ClientHandler(ISynchronizeInvoke sync, Socket tcpsocket, TcpServer server) : this(tcpsocket, server)
        {
            _sync = sync;
        }

        #endregion

        #region Events

        public event ClientHandlerBytesReceivedDelegateTcp BytesReceived;
        public event ClientHandlerConnectionChangedDelegateTcp ConnectionChanged;
        public event ClientHandlerObjectReceivedDelegateTcp ObjectReceived;

        #endregion
        #region Properties

        public string Name { get; set; }

        public NetEndPoint RemoteEndPoint
        {
            get { return _remoteendpoint; }
        }

        public ConnectionState State
        {
            get { return _state; }
        }

        [Browsable(false)]
        public ISynchronizeInvoke Sync
        {
            get { return _sync; }
            set { _sync = value; }
        }

        public Socket TcpSocket
        {
            get { return _tcpsocket; }
        }

        private Compression _compression;

        private ByteBuffer _databuffer;

        /// <summary>
        /// True while a deserialize chain is running; it is checked and claimed under
        /// _deserializelock so that only one chain runs at a time.
        /// </summary>
        private bool _isdeserializing;

        private readonly object _deserializelock = new object();

        private ConcurrentQueue<byte[]> _receivequeue;

        private NetEndPoint _remoteendpoint;

        private Serializer _serializer;

        private TcpServer _server;

        /// <summary>
        /// Set by Disconnect and cleared once the socket is released; while set, OnReceive stops
        /// re-arming and Send drops data.
        /// </summary>
        private bool _shuttingdown;

        private ConnectionState _state;

        #endregion

        private ISynchronizeInvoke _sync;

        private Socket _tcpsocket;

        /// <summary>
        /// When compression is off, the whole serialized stream is sent as one array; otherwise
        /// CompressionCompleted sends the compressed result.
        /// </summary>
        private void Compress(MemoryStream stream)
        {
            if (_server.Settings.UseCompression)
            {
                _compression.BeginCompress(stream, CompressionCompleted);
            }
            else
            {
                Send(stream.ToArray());
            }
        }

        private void CompressionCompleted(IAsyncResult result)
        {
            Send(_compression.EndCompress(result));
        }

        private void DecompressCompleted(IAsyncResult result)
        {
            var bytes = _compression.EndDecompress(result);
            // Decompressed bytes take the same deserialize path as uncompressed ones, so both
            // routes end in DeserializationCompleted.
            _serializer.BeginDeserialize(new MemoryStream(bytes), _server.Settings.Serialisation, null, DeserializationCompleted);
        }

        private void DeserializationCompleted(IAsyncResult result)
        {
            var o = _serializer.EndDeserialize(result);
            SignalObjectReceived(o);
            // Recursing here after each object keeps queued frames in arrival order and processes
            // exactly one at a time.
            DeserializeObjects();
        }

        /// <summary>
        /// Ends the chain by clearing _isdeserializing under the lock only when the queue is empty.
        /// Any frame enqueued after that check will find the flag cleared and start a new chain.
        /// </summary>
        private void DeserializeObjects()
        {
            lock (_deserializelock)
            {
                if (_receivequeue.IsEmpty)
                {
                    _isdeserializing = false;
                    return;
                }
            }

            _isdeserializing = true;

            // A failed dequeue or a null entry is skipped by recursing, so the chain keeps
            // draining the queue rather than stopping early.
            if (!_receivequeue.TryDequeue(out var bytes))
            {
                DeserializeObjects();
                return;
            }

            if (bytes == null)
            {
                DeserializeObjects();
                return;
            }

            if (_server.Settings.UseCompression)
            {
                _compression.BeginDecompress(new MemoryStream(bytes), DecompressCompleted);
            }
            else
            {
                _serializer.BeginDeserialize(new MemoryStream(bytes), _server.Settings.Serialisation, null, DeserializationCompleted);    
            }
        }

        public void Disconnect()
        {
            // A second call after a completed disconnect does nothing, because both conditions
            // hold only once the socket has been released.
            if (State == ConnectionState.Disconnected && _tcpsocket == null)
            {
                return;
            }

            _shuttingdown = true;

            // While still connecting there is nothing to shut down, so the socket is closed
            // outright and the null check below reports Disconnected.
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

            if (_tcpsocket == null)
            {
                SignalConnectionChanged(ConnectionState.Disconnected);
                return;
            }

            try
            {
                // Shutdown stops both directions before the asynchronous disconnect; if either
                // call throws, the handler is marked Disconnected at once instead of waiting for
                // OnDisconnect.
                _tcpsocket.Shutdown(SocketShutdown.Both);
                _tcpsocket.BeginDisconnect(false, OnDisconnect, _tcpsocket);
            }
            catch (Exception)
            {
                SignalConnectionChanged(ConnectionState.Disconnected);

                _tcpsocket = null;
            }
        }

        public void Dispose()
        {
            Disconnect();
        }

        /// <summary>
        /// Subscribers see the raw bytes of this read first; only then is the buffer analysed into
        /// frames and queued for deserialization.
        /// </summary>
        protected virtual void OnBytesReceived(int bytesreceived)
        {
            SignalBytesReceived(ByteBuffer.GetBufferSequence(_databuffer.ReceiveBuffer, 0, bytesreceived));

            var list = _databuffer.Analyze(bytesreceived);
            foreach (var bytes in list)
            {
                _receivequeue.Enqueue(bytes);
            }

            // Claims the deserialize flag under the lock, so that when several reads overlap, only
            // one of them starts a chain and the others just add frames to the queue.
            bool start;
            lock (_deserializelock)
            {
                start = !_isdeserializing;
                _isdeserializing = true;
            }

            if (start)
            {
                DeserializeObjects();
            }
        }

        private void OnDisconnect(IAsyncResult ar)
        {
            // An ObjectDisposedException means the socket is already gone; any other failure still
            // disposes it so it is not leaked.
            var socket = (Socket)ar.AsyncState;
            try
            {
                socket.EndDisconnect(ar);
                socket.Dispose();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception)
            {
                socket.Dispose();
            }

            // Only the socket that is still current may change the state, so a late callback for a
            // replaced socket has no effect.
            if (_tcpsocket == socket)
            {
                _tcpsocket = null;
                SignalConnectionChanged(ConnectionState.Disconnected);
                _shuttingdown = false;
            }
        }

        /// <summary>
        /// Runs when a send or EndSend meets an already disposed socket and treats that as a
        /// completed disconnect.
        /// </summary>
        private void OnSocketDisposed(Socket disposedSocket)
        {
            if (disposedSocket == _tcpsocket)
            {
                _tcpsocket = null;
                SignalConnectionChanged(ConnectionState.Disconnected);
                _shuttingdown = false;
            }
        }

        private void OnReceive(IAsyncResult ar)
        {
            var socket = (Socket)ar.AsyncState;
            var receivesizeInBytes = 0;
            // Completions that arrive after shutdown has begun, or while not Connected, are
            // ignored and the receive is not re-armed.
            if (!_shuttingdown && State == ConnectionState.Connected)
            {
                // Try to receive..
                try
                {
                    receivesizeInBytes = socket.EndReceive(ar);
                }
                catch (Exception)
                {
                    Disconnect();
                    return;
                }

                // If the value received is 0, our connection has been closed
                if (receivesizeInBytes == 0)
                {
                    Disconnect();
                    return;
                }

                // We did receive data, call evaluation delegate
                OnBytesReceived(receivesizeInBytes);

                // The next receive is started only if the socket was not replaced or released
                // during event handling, for example by Disconnect called from a handler.
                if (_tcpsocket == socket)
                {
                    _tcpsocket.BeginReceive(_databuffer.ReceiveBuffer, 0, _databuffer.ReceiveBuffer.Length, SocketFlags.None, OnReceive, socket);
                }
            }
        }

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
            catch (ObjectDisposedException)
            {
                OnSocketDisposed(socket);
            }
            catch (Exception ex)
            {
                // Any other send failure is reported through ExceptionHandler and then closes the
                // connection.
                ExceptionHandler.HandleException(ex, "SendCompleted", this);
                Disconnect();
            }
        }

        /// <summary>
        /// Returns before any bytes are sent; the data travels on through SerializeCompleted,
        /// Compress and Send(byte[]).
        /// </summary>
        public void Send(object data)
        {
            var ms = new MemoryStream();
            _serializer?.BeginSerialize(ms, data, _server.Settings.Serialisation, null, SerializeCompleted); 
        }

        /// <summary>
        /// Data is dropped without error when there is no socket, shutdown is in progress, the data
        /// is null or the state is not Connected.
        /// </summary>
        private void Send(byte[] data)
        {
            if (_tcpsocket != null && !_shuttingdown)
            {
                if (data != null)
                {
                    if (State == ConnectionState.Connected)
                    {
                        try
                        {
                            // Poll with a zero timeout checks for a pending socket error without
                            // blocking; if one is reported, nothing is sent.
                            if (!_tcpsocket.Poll(0, SelectMode.SelectError))
                            {
                                // The signature is added only when the buffer says it is needed,
                                // so the receiving side's Analyze can find the frame boundaries.
                                if (_databuffer != null && _databuffer.NeedsSignatureAppending())
                                {
                                    data = _databuffer.AppendSignature(data);
                                }

                                _tcpsocket?.BeginSend(data, 0, data.Length, SocketFlags.None, OnSendCompleted, _tcpsocket);
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            OnSocketDisposed(_tcpsocket);
                        }
                        catch (Exception)
                        {
                            Disconnect();
                        }
                    }
                }
            }
        }

        private void SerializeCompleted(IAsyncResult result)
        {
            // EndSerialize returns the MemoryStream passed to BeginSerialize, which Compress then
            // sends either as-is or compressed.
            var bytes = (MemoryStream)_serializer.EndSerialize(result);
            Compress(bytes);
        }

        private void SignalBytesReceived(byte[] bytes)
        {
            if (BytesReceived != null)
            {
                // With a Sync target that requires invoke, the event is queued with BeginInvoke
                // and the receive thread does not wait for handlers.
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

        private void SignalConnectionChanged(ConnectionState state)
        {
            // Repeated reports of the same state are ignored, so Disconnect, OnDisconnect and
            // OnSocketDisposed raise Disconnected at most once per change.
            if (_state == state)
            {
                return;
            }
            // The state is stored before the event is raised, so handlers that read State see the
            // new value.
            _state = state;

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

        private void SignalObjectReceived(object o)
        {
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

        public override string ToString()
        {
            return Name;
        }
    }
}
