/*
 * Wraps System.IO.Ports.SerialPort with a Disconnected/Connecting/Connected state machine, retried
 * opening, and an asynchronous read loop. Received bytes go to a ByteBuffer that cuts them into
 * packets. The packets are queued and then handled one at a time: decompressed when enabled,
 * deserialized, and raised as ObjectReceived. Sending runs the other way: an object is serialized,
 * optionally compressed, given a signature if the buffer requires one, and written with
 * BeginWrite. A generation counter shared by Connect and DisconnectSynchronized lets a newer
 * connect or disconnect cancel an older in-flight connect. Events are posted through Sync when it
 * requires invoking.
 */
using BRARETEC.Buffer;

using System;
using System.ComponentModel;
using System.Collections.Concurrent;

using System.IO;
using System.IO.Ports;
using System.Linq;

using System.Threading;
using System.Xml.Serialization;

using BRARETEC.Exceptions;
using BRARETEC.Logging;
using BRARETEC.Core.Logging;
using BRARETEC.Serialization;
using BRARETEC.Compression;
using System.Threading.Tasks;

namespace BRARETEC.Communication.Serial {
    public class SerialPort : SimpleBindableBase, ILogSource, IDisposable
    {
        /// <summary>
        /// Used in both directions: compressing outgoing data and decompressing incoming packets
        /// when Settings.UseCompression is set.
        /// </summary>
        private BRARETEC.Compression.Compression _compression;

        /// <summary>
        /// True while a deserialization chain is running. It is checked and set under
        /// _deserializeLock, so at most one chain consumes _received at a time.
        /// </summary>
        private bool _isdeserializing = false;
        private readonly object _deserializeLock = new object();

        private Serializer _serializer;
        private DateTime _lastpacketreceived;
        /// <summary>
        /// Complete packets cut out by the ByteBuffer, waiting in arrival order for
        /// DeserializeObjects.
        /// </summary>
        private ConcurrentQueue<byte[]> _received;
        /// <summary>
        /// While true, Send drops data and OnReceive stops re-arming the read. Connect clears it,
        /// and so does teardown of the tracked port.
        /// </summary>
        private bool _shuttingdown = false;

        /// <summary>
        /// Bumped by every Connect and every DisconnectSynchronized(bool). A Connect keeps its own
        /// value and treats any later change as being superseded.
        /// </summary>
        private int _connectGeneration = 0;

        private ByteBuffer _databuffer;
        public ByteBuffer Buffer { get { return _databuffer; } }

        private SerialPortSettings _settings;
        /// <summary>
        /// The ByteBuffer is built from settings.Buffer only in the constructor. Assigning new
        /// Settings later does not rebuild the buffer, although Connect reads every other setting
        /// afresh.
        /// </summary>
        public SerialPortSettings Settings
        {
            get { return _settings; }
            set { SetProperty(ref _settings, value); }
        }
        /// <summary>
        /// Forwards to Settings and clamps to at least 1, so setting 0 stores 1. The notification
        /// is raised only when the stored value actually changes.
        /// </summary>
        public int MaxOpenAttempts
        {
            get { return Settings.MaxOpenAttempts; }
            set
            {
                var clamped = Math.Max(1, value);
                if (Settings.MaxOpenAttempts != clamped)
                {
                    Settings.MaxOpenAttempts = clamped;
                    Notify("MaxOpenAttempts");
                }
            }
        }
        /// <summary>
        /// Forwards to Settings and clamps negative values to 0.
        /// </summary>
        public int ReconnectDelayMS
        {
            get { return Settings.ReconnectDelayMS; }
            set
            {
                var clamped = Math.Max(0, value);
                if (Settings.ReconnectDelayMS != clamped)
                {
                    Settings.ReconnectDelayMS = clamped;
                    Notify("ReconnectDelayMS");
                }
            }
        }

        private System.IO.Ports.SerialPort _serialPort;
        /// <summary>
        /// Null while disconnected. Each Connect replaces it with a new instance.
        /// </summary>
        public System.IO.Ports.SerialPort BasePort { get { return _serialPort; } }

        private ISynchronizeInvoke _sync;
        /// <summary>
        /// When set and InvokeRequired is true, ConnectionChanged, BytesReceived and ObjectReceived
        /// are posted to its thread with BeginInvoke instead of being called directly.
        /// </summary>
        [XmlIgnore] [Browsable(false)] public ISynchronizeInvoke Sync { get { return _sync; } set { _sync = value; } }

        private ConnectionState _state;

        public SerialPort() 
            : this(new SerialPortSettings()) { }
        public SerialPort(SerialPortSettings settings)
            : this(null, settings) { }
        /// <summary>
        /// settings must not be null, because its Buffer is read right away. The port is not opened
        /// here, and the state starts as Disconnected.
        /// </summary>
        public SerialPort(ISynchronizeInvoke sync, SerialPortSettings settings)
        {
            Settings = settings;

            _sync = sync;
            _shuttingdown = false;

            _databuffer = new ByteBuffer(settings.Buffer);

            _state = ConnectionState.Disconnected;

            _serializer = new Serializer();
            _compression = new BRARETEC.Compression.Compression();
            _received = new ConcurrentQueue<byte[]>();
            _isdeserializing = false;
        }

        /// <summary>
        /// Blocks the caller while opening, including retry sleeps. Returns at once when disabled
        /// or already connected. A connect that is still in progress is torn down first, and then a
        /// fresh attempt starts.
        /// </summary>
        public void Connect()
        {
            if (!Settings.Enabled)
                return;

            // Keep a local reference to the port; Disconnect can replace _serialPort meanwhile.
            System.IO.Ports.SerialPort serialPort = null;
            int connectGeneration = 0;
            try
            {
                if (State == ConnectionState.Connected && !_shuttingdown)
                    return;
                if (State == ConnectionState.Connecting && !_shuttingdown)
                    DisconnectSynchronized(false);

                // Any older Connect still inside OpenPortWithRetry sees the new generation before
                // its next attempt and throws "superseded".
                connectGeneration = Interlocked.Increment(ref _connectGeneration);
                _shuttingdown = false;

                // Invalid settings are corrected and written back. An empty port becomes COM1, and
                // DataBits is clamped to 5..8, so 9 becomes 8 and 4 becomes 5.
                if (string.IsNullOrWhiteSpace(Settings.Port))
                    Settings.Port = "COM1";
                if (Settings.DataBits < 5) Settings.DataBits = 5;
                if (Settings.DataBits > 8) Settings.DataBits = 8;
                serialPort = new System.IO.Ports.SerialPort(Settings.Port, Settings.BaudRate, Settings.Parity, Settings.DataBits, Settings.StopBits) {
                    Handshake = Settings.Handshake,
                    WriteTimeout = 1000 // One Second
                };
                // The port is published before Open, so a DisconnectSynchronized running during
                // the open can find and close it.
                _serialPort = serialPort;
                
                if (Settings.Handshake == Handshake.None && Settings.UseHardwareHandshakeWhenNone)
                {
                    // Raise lines for legacy modems that gate transmit on DSR/CTS without RTS/CTS flow control.
                    serialPort.RtsEnable = true;
                    serialPort.DtrEnable = true;
                }

                // These handlers are attached to this instance only. DetachBaseSerialPortEvents
                // removes them during teardown.
                serialPort.ErrorReceived += _serialPort_ErrorReceived;
                serialPort.PinChanged += _serialPort_PinChanged;

                // Connecting is signalled before the open. A second Connect arriving now takes the
                // teardown branch above.
                SignalConnectionChanged(ConnectionState.Connecting);
                    // Returns only when the port is open. Otherwise it throws, and the exception
                    // reaches the catch below.
                    OpenPortWithRetry(serialPort, connectGeneration);

                // If a disconnect or a newer connect replaced the port or the generation during
                // the open, this port is closed without touching the shared state.
                if (!ReferenceEquals(_serialPort, serialPort) || connectGeneration != Volatile.Read(ref _connectGeneration))
                {
                    DisconnectSynchronized(serialPort, false);
                    return;
                }

                if (serialPort.IsOpen)
                {
                    // Drops bytes that were left in the driver buffers before the read loop
                    // starts.
                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();

                    _lastpacketreceived = DateTime.Now;
                    // The read loop is started before Connected is signalled.
                    BeginReceive(serialPort);
                    SignalConnectionChanged(ConnectionState.Connected);
                }
                else
                {
                    AbortOnPortError(serialPort, null, null);
                }
            }
            catch (Exception ex)
            {
                // Only the current attempt, or a failure before the port was created (for example
                // the constructor rejecting the settings), reports an error. A superseded attempt
                // just closes its own port quietly.
                if (serialPort == null || (ReferenceEquals(_serialPort, serialPort) && connectGeneration == Volatile.Read(ref _connectGeneration)))
                    AbortOnPortError(serialPort ?? _serialPort, ex, "Connect");
                else
                    DisconnectSynchronized(serialPort, false);
            }
        }

        /// <summary>
        /// Runs the blocking Connect, retries and sleeps included, on the thread pool.
        /// </summary>
        public System.Threading.Tasks.Task ConnectAsync()
        {
            return System.Threading.Tasks.Task.Run(() => { Connect(); });
        }

        /// <summary>
        /// Tries Open up to max(1, MaxOpenAttempts) times and sleeps only between attempts. With 3
        /// attempts and 500 ms, at most two sleeps add up to 1000 ms. Only access and I/O errors
        /// are retried; any other exception escapes at once. After the last failure, the last
        /// caught exception is rethrown.
        /// </summary>
        private void OpenPortWithRetry(System.IO.Ports.SerialPort serialPort, int connectGeneration)
        {
            Exception lastException = null;
            var attempts = Math.Max(1, Settings.MaxOpenAttempts);
            var delay = Math.Max(0, Settings.ReconnectDelayMS);

            for (int attempt = 0; attempt < attempts; attempt++)
            {
                // Checked before each attempt, so a disconnect or a newer connect stops the
                // retries.
                if (connectGeneration != Volatile.Read(ref _connectGeneration))
                    throw new InvalidOperationException("Connect was superseded.");
                try
                {
                    serialPort.Open();
                    return;
                }
                catch (System.UnauthorizedAccessException ex) { lastException = ex; }
                catch (System.IO.IOException ex) { lastException = ex; }

                if (attempt < attempts - 1 && delay > 0)
                    System.Threading.Thread.Sleep(delay);
            }

            throw lastException ?? new InvalidOperationException("Unable to open " + Settings.Port);
        }

        /// <summary>
        /// Fire-and-forget: returns immediately and runs Connect on the thread pool after the
        /// delay. A negative delay is treated as 0.
        /// </summary>
        protected void DelayedConnect(int millisecondsDelay = 1)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                if (millisecondsDelay < 0)
                    millisecondsDelay = 0;
                if (millisecondsDelay > 0)
                    System.Threading.Thread.Sleep(millisecondsDelay);
                Connect();
            });
        }

        /// <summary>
        /// If any port state is active, it disconnects asynchronously with a reconnect afterwards,
        /// so Connect runs after ReconnectDelayMS. Otherwise it calls Connect synchronously on the
        /// caller's thread.
        /// </summary>
        public void Reconnect()
        {
            if (State != ConnectionState.Disconnected)
                Disconnect(true);
            else
                Connect();
        }

        /// <summary>
        /// Call the Disconnect in a new task.
        /// </summary>
        /// <param name="reconnectAfterwards"></param>
        public void Disconnect(bool reconnectAfterwards = false)
        {
            // Returns before the port is closed, so callers cannot wait for the teardown to
            // finish.
            System.Threading.Tasks.Task.Run(() =>
            {
                DisconnectSynchronized(reconnectAfterwards);
            });
        }

        /// <summary>
        /// Bumps the generation so an in-flight Connect aborts. While connecting, it closes the
        /// half-open port directly. Otherwise it hands over to the per-port overload.
        /// </summary>
        private void DisconnectSynchronized(bool reconnectAfterwards = false)
        {
            // In this case a requested reconnect is not scheduled.
            if (State == ConnectionState.Disconnected && _serialPort == null)
            {
                // Obviously already disconnected.
                return;
            }

            Interlocked.Increment(ref _connectGeneration);
            // If the port is already null below, this flag stays true until the next Connect
            // clears it.
            _shuttingdown = true;
            
            if (State == ConnectionState.Connecting && _serialPort != null)
            {
                try
                {
                    // _serialPort still has a valid handle (Open() failed or was still in-flight).
                    // Detach handlers and close it first to prevent the event from firing and
                    // calling Disconnect(serialPort) recursively later.
                    DetachBaseSerialPortEvents(_serialPort);
                    if (_serialPort.IsOpen)
                        _serialPort.Close();
                    _serialPort = null; // Prevent DisconnectSynchronized(serialPort) from also acting on it.
                }
                catch (Exception) { }
            }

            // Nothing is left to close, so only the state is reported.
            if (_serialPort == null)
            {
                SignalConnectionChanged(ConnectionState.Disconnected);
                if (reconnectAfterwards)
                    DelayedConnect(Settings.ReconnectDelayMS);

                return;
            }
            DisconnectSynchronized(_serialPort, reconnectAfterwards);
        }

        /// <summary>
        /// Queues the per-port teardown on the thread pool. AbortOnPortError therefore returns
        /// without waiting for the close.
        /// </summary>
        private void Disconnect(System.IO.Ports.SerialPort serialPort, bool reconnectAfterwards = false) {
            System.Threading.Tasks.Task.Run(() =>
            {
                DisconnectSynchronized(serialPort, reconnectAfterwards);
            });
        }
        /// <summary>
        /// Closes and disposes the given port. State changes only when this port is still the
        /// tracked _serialPort; a stale port is released without changing the state. With a null
        /// port, only the optional reconnect is scheduled.
        /// </summary>
        private void DisconnectSynchronized(System.IO.Ports.SerialPort serialPort, bool reconnectAfterwards = false)
        {
            try {
                if (serialPort == null)
                {
                    if (reconnectAfterwards)
                        DelayedConnect(Settings.ReconnectDelayMS);
                    return;
                }

                //Detach events per instance
                DetachBaseSerialPortEvents(serialPort);
    
                if (serialPort.IsOpen)
                {
                    try {
                        // Flushing before closing lets pending output be written. Errors are
                        // swallowed so that Close still runs.
                        serialPort.BaseStream.Flush();
                        serialPort.BaseStream.Close();   
                    } catch (Exception) {}
                
                    serialPort.Close();
                }
                
                if (ReferenceEquals(_serialPort, serialPort))
                {
                    //Only update state if this serialPort is the currently tracked instance.
                    _serialPort = null;
                    SignalConnectionChanged(ConnectionState.Disconnected);
                    _shuttingdown = false;
                }

                try
                {
                    serialPort.Dispose();
                }
                catch (System.ObjectDisposedException)
                {
                    //Already disposed somewhere?
                }
                
                if (reconnectAfterwards)
                    DelayedConnect(Settings.ReconnectDelayMS);
            }
            catch (Exception) {
                //Current port is faulted and/or closed unexpectedly. Report disconnect,
                //but only if this was the tracked instance.

                if (serialPort != null && ReferenceEquals(_serialPort, serialPort))
                {
                    //Preserve an explicit failed-open reconnecting state if this cleanup
                    //races with Connect's async catch path.
                    if (!reconnectAfterwards || State != ConnectionState.Connecting)
                        SignalConnectionChanged(ConnectionState.Disconnected);

                    // Detaching again is harmless, because removing a handler that is not attached
                    // does nothing.
                    DetachBaseSerialPortEvents(serialPort);
                    _serialPort = null;

                    _shuttingdown = false;

                    if (reconnectAfterwards)
                        DelayedConnect(Settings.ReconnectDelayMS);
                }
            }
        }

        /// <summary>
        /// Stops a port that is being closed from raising errors or pin changes back into this
        /// object.
        /// </summary>
        protected void DetachBaseSerialPortEvents(System.IO.Ports.SerialPort serialPort)
        {
            if (serialPort == null)
                return;
            try {
                serialPort.ErrorReceived -= _serialPort_ErrorReceived;
                serialPort.PinChanged -= _serialPort_PinChanged;
            } catch (ObjectDisposedException) {
                //Already disposed
            }
        }
        
        /// <summary>
        /// Raised for errors reported by the driver, for aborts, and for failures in SetSerialPin.
        /// </summary>
        public event EventHandler<CommunicationErrorEventArgs> CommunicationError;
        /// <summary>
        /// Every error type is reported. The connection is aborted only if the port is no longer
        /// open; otherwise the connection stays up.
        /// </summary>
        private void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (e == null || !(sender is System.IO.Ports.SerialPort serialPort))
                return;
            var info = "Serial Port Error Received: " + e.EventType.ToString();
            Events.OnEvent(CommunicationError, this, new CommunicationErrorEventArgs(serialPort, info, null));

            if (!serialPort.IsOpen)
                AbortOnPortError(serialPort, null, "Port closed at " + info);
        }

        /// <summary>
        /// Reports the failure to ExceptionHandler (ex may be null) and raises CommunicationError.
        /// It then queues a disconnect of that port without a reconnect. With a null port, the
        /// queued disconnect does nothing.
        /// </summary>
        private void AbortOnPortError(System.IO.Ports.SerialPort serialPort, Exception ex, string info = null)
        {
            string extendedString = "Serial Port abortion";
            if (!string.IsNullOrWhiteSpace(info))
                extendedString += " | " + info;

            ExceptionHandler.HandleException(ex, extendedString, serialPort);
            Events.OnEvent(CommunicationError, this, new CommunicationErrorEventArgs(serialPort, extendedString, ex));
            Disconnect(serialPort);
        }

        /// <summary>
        /// Reads into the shared ReceiveBuffer. The port is passed as the async state, so OnReceive
        /// knows which instance completed.
        /// </summary>
        private void BeginReceive(System.IO.Ports.SerialPort serialPort)
        {
            try {
                serialPort.BaseStream.BeginRead(_databuffer.ReceiveBuffer, 0, _databuffer.ReceiveBuffer.Length, OnReceive, serialPort);
            } catch (Exception ex) {
                AbortOnPortError(serialPort, ex, "BeginReceive");
            }
        }
        private void OnReceive(System.IAsyncResult ar)
        {
            if (!(ar.AsyncState is System.IO.Ports.SerialPort serialPort))
            {
                AbortOnPortError(null, null, "Receive: no port");
                return;
            }

            // Returning here without EndRead or re-arming ends the read loop for this port.
            if (_shuttingdown || State != ConnectionState.Connected)
                return;

            if (serialPort == null || !serialPort.IsOpen)
            {
                AbortOnPortError(serialPort, null, "Receive: Port closed");
                return;
            }
            int readCount = 0;
            try {
                readCount = serialPort.BaseStream.EndRead(ar);
            } catch (Exception ex) {
                AbortOnPortError(serialPort, ex, "OnReceive EndRead");
                return;
            }

            // A zero-byte read means the stream ended, so it is treated as a lost connection.
            if (readCount == 0)
            {
                AbortOnPortError(serialPort, null, "OnReceive 0 Bytes");
                return;                
            }

            _lastpacketreceived = DateTime.Now;

            // The bytes are processed before the next read is started, so ReceiveBuffer cannot be
            // overwritten while Analyze reads it.
            OnBytesReceived(readCount);

            // A port that was replaced meanwhile does not re-arm, so its loop ends here.
            if (ReferenceEquals(_serialPort, serialPort))
                BeginReceive(serialPort);
        }

        /// <summary>
        /// Raises BytesReceived with the raw bytes just read. ByteBuffer.Analyze turns them into
        /// zero or more complete packets, which are queued, and a deserialization chain starts if
        /// none is running. An override replaces this whole pipeline unless it calls base.
        /// </summary>
        protected virtual void OnBytesReceived(int bytesReceived)
        {
            SignalBytesReceived(ByteBuffer.GetBufferSequence(_databuffer.ReceiveBuffer, 0, bytesReceived));

            var packets = _databuffer.Analyze(bytesReceived);
            foreach (var packet in packets)
            {
                _received.Enqueue(packet);
            }

            // The check and the set happen together under the lock. Two reads finishing close
            // together therefore cannot start two chains.
            lock (_deserializeLock)
            {
                if (_isdeserializing)
                    return;
                _isdeserializing = true;
            }
            DeserializeObjects();
        }

        /// <summary>
        /// Handles one packet per call. The chain continues from DeserializationCompleted, or by
        /// recursion when a dequeue yields nothing. Producers enqueue before they take the lock, so
        /// any packet is either seen by this empty-check or starts a new chain.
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
            if (!_received.TryDequeue(out var packet))
            {
                DeserializeObjects();
                return;
            }
            if (packet == null)
            {
                DeserializeObjects();
                return;
            }

            // The same Settings.Serialisation mode is used here and in Send(object). Both steps
            // complete asynchronously through callbacks.
            if (Settings.UseCompression)
                _compression.BeginDecompress(new MemoryStream(packet), DecompressCompleted);
            else
                _serializer.BeginDeserialize(new MemoryStream(packet), Settings.Serialisation, null, DeserializationCompleted);
        }
        private void DecompressCompleted(System.IAsyncResult ar) {
            var data = _compression.EndDecompress(ar);

            _serializer.BeginDeserialize(new MemoryStream(data), Settings.Serialisation, null, DeserializationCompleted);
        }
        /// <summary>
        /// The object is raised before the next packet is taken, so objects arrive in packet order.
        /// </summary>
        private void DeserializationCompleted(System.IAsyncResult ar)
        {
            object data = _serializer.EndDeserialize(ar);
            
            SignalObjectReceived(data);
            
            DeserializeObjects(); //This checks if we still have packages in the queue.
        }

        /// <summary>
        /// Data is dropped silently unless the port is connected, not shutting down, and present.
        /// The write is asynchronous, and failures surface through OnSendCompleted or
        /// AbortOnPortError.
        /// </summary>
        public virtual void Send(byte[] data)
        {
            if (State == ConnectionState.Connected && !_shuttingdown && _serialPort != null)
            {
                try {
                    // When the buffer settings require a signature, it is added before the bytes
                    // go out.
                    if (_databuffer.NeedsSignatureAppending())
                        data = _databuffer.AppendSignature(data);

                    if (_serialPort.IsOpen)
                        _serialPort.BaseStream.BeginWrite(data,0,data.Length, OnSendCompleted, _serialPort);
                    else
                        AbortOnPortError(_serialPort, null, "Send: Port closed");
                } catch (Exception ex) {
                    AbortOnPortError(_serialPort, ex, "Send");
                }
            }
        }
        /// <summary>
        /// EndWrite must be called to complete the write and to surface any write error.
        /// </summary>
        private void OnSendCompleted(System.IAsyncResult ar)
        {
            if (!(ar.AsyncState is System.IO.Ports.SerialPort serialPort))
            {
                AbortOnPortError(null, null, "SendCompleted: no port");
                return;
            }            

            if (!serialPort.IsOpen)
            {
                AbortOnPortError(null, null, "SendCompleted: port closed");
                return;
            }                

            try {
                serialPort.BaseStream.EndWrite(ar);
            } catch (Exception ex) {
                AbortOnPortError(serialPort, ex, "SendCompleted");
            }
        }

        /// <summary>
        /// Returns before anything is written. Serialization, optional compression and the final
        /// Send(byte[]) run in callbacks, so the data is dropped if the port is no longer connected
        /// by then.
        /// </summary>
        public virtual void Send(object data) {

            var ms = new MemoryStream();
            _serializer.BeginSerialize(ms, data, Settings.Serialisation
                                                , null
                                                , SerializeCompleted);
        }
        private void SerializeCompleted(System.IAsyncResult ar)
        {
            var ms = (MemoryStream)_serializer.EndSerialize(ar);

            Compress(ms);
        }

        /// <summary>
        /// Without compression, the serialized stream's bytes are sent as they are.
        /// </summary>
        private void Compress(MemoryStream ms) {
            if (Settings.UseCompression)
                _compression.BeginCompress(ms, CompressCompleted);
            else
                Send(ms.ToArray());
        }
        private void CompressCompleted(System.IAsyncResult ar)
        {
            var data = _compression.EndCompress(ar);

            Send(data);
        }
                
        public event LogDelegate Log;
        private void SignalLog(LogLevel level, string message)
        {
            LogHelper.SignalLog(Log, _sync, level, message);
        }


        public event BytesReceivedDelegateSerial BytesReceived;
        /// <summary>
        /// With a Sync that requires invoking, the handler is posted and not awaited. Otherwise it
        /// runs on the I/O callback thread.
        /// </summary>
        private void SignalBytesReceived(byte[] bytes)
        {
            if (BytesReceived != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                    _sync.BeginInvoke(BytesReceived, new object[]{this,bytes});
                else
                    BytesReceived(this,bytes);
            }
        }

        public event ObjectReceivedDelegateSerial ObjectReceived;
        /// <summary>
        /// Only non-null objects are logged, but ObjectReceived is raised for null results too.
        /// </summary>
        private void SignalObjectReceived(object o)
        {
            if (o != null)
                SignalLog(LogLevel.Message, ToString() + ": Object Received - " + (o == null ? null : o.ToString()));

            if (ObjectReceived != null)
            {
                if (_sync != null && _sync.InvokeRequired)
                    _sync.BeginInvoke(ObjectReceived, new object[]{this,o});
                else
                    ObjectReceived(this,o);
            }
        }
        
        public ConnectionState State
        {
            get { return _state; }
        }
        public event ConnectionStateChangedDelegateSerial ConnectionChanged;
        /// <summary>
        /// Equal states are ignored, so signalling Disconnected twice raises one change. Binding
        /// notification, a log line and ConnectionChanged follow each real change.
        /// </summary>
        private void SignalConnectionChanged(ConnectionState state)
        {
            if (state != State)
            {
                _state = state;
                Notify("State");
                SignalLog(LogLevel.Info, ToString() + ": " + State.ToString());

                if (ConnectionChanged != null)
                {
                    if (_sync != null && _sync.InvokeRequired)
                        _sync.BeginInvoke(ConnectionChanged, new object[]{this,State});
                    else
                        ConnectionChanged(this,State);
                }
            }
        }

        /// <summary>
        /// The last reported pin levels. They start false and are never reset on reconnect.
        /// </summary>
        bool dsr,cts,cd;
        public event EventHandler<SerialPinChangedEventArgs> PinChanged;
        /// <summary>
        /// Ignores events from ports that are no longer tracked. A pin is reported only when its
        /// level differs from the last reported one. Ring and Break events fall through without any
        /// effect.
        /// </summary>
        private void _serialPort_PinChanged(object sender, System.IO.Ports.SerialPinChangedEventArgs e)
        {
            var serialPort = sender as System.IO.Ports.SerialPort;
            if (serialPort == null || !ReferenceEquals(serialPort, _serialPort))
                return;
            switch (e.EventType)
            {
                case SerialPinChange.DsrChanged:
                    var isdsr = serialPort.DsrHolding;
                    if (isdsr != dsr)
                    {
                        dsr = isdsr;
                        SignalPinChanged(SerialPins.DataSetReady, isdsr);
                    }
                    break;
                case SerialPinChange.CtsChanged:
                    var iscts = serialPort.CtsHolding;
                    if (iscts != cts)
                    {
                        cts = iscts;
                        SignalPinChanged(SerialPins.ClearToSend, iscts);
                    }
                    break;
                case SerialPinChange.CDChanged:
                    var iscd = serialPort.CDHolding;
                    if (iscd != cd)
                    {
                        cd = iscd;
                        SignalPinChanged(SerialPins.DataCarrierDetect, iscd);
                    }
                    break;
            }
        }
        private void SignalPinChanged(SerialPins pin, bool isSet)
        {
            Events.OnEvent(PinChanged, this, new SerialPinChangedEventArgs(pin, isSet));
        }
        /// <summary>
        /// Only DataTerminalReady is acted on. Any other pin, or having no port, returns without a
        /// change.
        /// </summary>
        internal void SetSerialPin(SerialPins pin, bool isSet)
        {
            if (pin != SerialPins.DataTerminalReady || _serialPort == null)
                return;

            try
            {
                _serialPort.DtrEnable = isSet;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "SetSerialPin", this);
                Events.OnEvent(CommunicationError, this, new CommunicationErrorEventArgs(this, "SetSerialPin", ex));
            }
        }

        /// <summary>
        /// Disposes the port without detaching handlers, and the state stays as it is, so no
        /// ConnectionChanged is raised.
        /// </summary>
        public void Dispose()
        {
            if (_serialPort != null) 
            {
                _serialPort.Dispose();
                _serialPort = null;
            }
        }

        /// <summary>
        /// Also used as the prefix of every log line.
        /// </summary>
        public override string ToString()
        {
            return Settings.ToString();
        }

        // Available serial ports on this machine
        public static string[] AvailablePorts {
            // Sorted with the default string comparer, so COM10 comes before COM2.
            get { return System.IO.Ports.SerialPort.GetPortNames().OrderBy(p => p).ToArray(); }
        }

        // Common baud rates
        public static int[] ValidBaudRates {
            // A new array is built on each call, so callers may change the copy they get.
            get { return new int[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800, 921600 }; }
        }
        public static int[] ValidDataBits
        {
            get { return new int[] { 5,6,7,8,9 }; }
        }
        public static Parity[] ValidParities
        {
            // Lists every defined member of the enum.
            get { return (Parity[])Enum.GetValues(typeof(Parity)); }
        }
        public static StopBits[] ValidStopBits
        {
            get { return (StopBits[])Enum.GetValues(typeof(StopBits)); }
        }
        public static Handshake[] ValidHandshakes
        {
            get { return (Handshake[])Enum.GetValues(typeof(Handshake)); }
        }
    }
}
