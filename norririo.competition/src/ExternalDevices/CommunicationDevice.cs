/*
 * Base for devices that receive bytes from either a directly opened SerialPort or a library
 * Communicator, and put them into one shared byte queue for a subclass's processing thread.
 * StartListening resets the queue and the shutdown flag and starts DoProcess on its own thread. It
 * then opens one transport, chosen by StartOtherLayers and UseLegacySerial. StopListening sets the
 * flag, waits for that thread and tears the transport down. The serial DataReceived handler and
 * the Communicator BytesReceived handler both append to the queue, so it is a concurrent one. Each
 * start or stop ends with Status notifications so bound views re-read the connection state.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Threading;
using MoreLinq;
using norririo.resources;
using BRARETEC.Buffer;
using BRARETEC.Communication;
using BRARETEC.Communication.Communicator;

namespace norririo.competition.ExternalDevices
{
    public abstract class CommunicationDevice : ICommunicationDevice, SerialAdapter.ISerialDevice
    {
        /// <summary>
        /// Starts in legacy SerialPort mode; AfterCreation must run afterwards to switch to the
        /// Communicator path. The Communicator settings reuse the retry count and reconnect delay
        /// that OpenPortWithRetry uses. They start on COM1 independently of PortName, which only
        /// the legacy path reads.
        /// </summary>
        public CommunicationDevice()
        {
            // Created here as well as in StartListening, so the queue exists before the first
            // start.
            this.cbi = new ConcurrentQueue<Byte>();

            CommunicatorSettings = new CommunicatorSettings();
            CommunicatorSettings.Buffer.Mode = ByteBufferMode.Queue;
            CommunicatorSettings.Layer = CommunicationLayer.Serial;
            CommunicatorSettings.Serial.Port = "COM1";
            CommunicatorSettings.Serial.MaxOpenAttempts = SerialPortOpenRetryCount;
            CommunicatorSettings.Serial.ReconnectDelayMS = SerialPortReconnectDelayMs;

            UseLegacySerial = true;

            // Status reads IsConnected and ConnectionInfo back through this device, so it must be
            // created after the transport fields it reads through.
            Status = new CommunicationDeviceStatus(this);

            // A subclass can set this before StartListening to have the processing thread created
            // at AboveNormal priority.
            isHighPriority = false;
        }

        /// <summary>
        /// Sets UseLegacySerial to false whatever it held before. After this call StartListening,
        /// Send, GetConnectionInfo and GetIsConnected all go through the Communicator instead of
        /// SerialPort.
        /// </summary>
        public void AfterCreation()
        {
            UseLegacySerial = false;
        }

        /// <summary>
        /// This and the five port properties below are used only to build the legacy SerialPort;
        /// the Communicator takes its port from CommunicatorSettings.Serial.
        /// </summary>
        public string PortName { get; set; }
        public int Baud { get; set; }
        public Parity Parity { get; set; }
        public int Databits { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }

        /// <summary>
        /// Slept before each open attempt in OpenPortWithRetry and handed to the Communicator as
        /// its reconnect delay.
        /// </summary>
        protected const int SerialPortReconnectDelayMs = 500;
        /// <summary>
        /// With three attempts each preceded by a 500 ms sleep, a legacy start waits at least 500
        /// ms, and about 1500 ms in sleeps before giving up.
        /// </summary>
        private const int SerialPortOpenRetryCount = 3;
        /// <summary>
        /// Upper bound for waiting on the processing thread in StopListening and in the failure
        /// path of StartListening; on timeout the wait is only logged.
        /// </summary>
        private const int ProcessThreadJoinTimeoutMs = 2000;

        [System.Xml.Serialization.XmlIgnore]
        protected SerialPort Port { get; set; }

        /// <summary>
        /// Moves bytes from the port into the concurrent queue. It loops because more bytes can
        /// arrive while a chunk is read, and each pass sizes a new buffer to the current
        /// BytesToRead. Any exception is logged as a warning and ends this pass; the next event
        /// reads again.
        /// </summary>
        protected void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            // A closed port is skipped so no read is attempted on it.
            if (!sp.IsOpen)
            {
                return;
            }

            try
            {
                while (sp.BytesToRead > 0)
                {
                    int dataAmount = sp.BytesToRead;
                    byte[] buffer = new byte[dataAmount];

                    sp.Read(buffer, 0, dataAmount);

                    buffer.ForEach(b => this.cbi.Enqueue(b));
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Warning);
            }
        }

        private BRARETEC.Communication.Communicator.CommunicatorSettings _communicatorSettings;
        public BRARETEC.Communication.Communicator.CommunicatorSettings CommunicatorSettings
        {
            get
            {
                return this._communicatorSettings;
            }
            set
            {
                this._communicatorSettings = value;
            }
        }

        /// <summary>
        /// Runs on every state change. OnConnected is called only for Connected, but the
        /// IsConnected notification is raised each time, so a drop to another state is shown as
        /// well.
        /// </summary>
        protected virtual void Communicator_ConnectionChanged(BRARETEC.Communication.Communicator.Communicator communicator, BRARETEC.Communication.ConnectionState state)
        {
            if (state == ConnectionState.Connected)
            {
                this.OnConnected();
            }
            this.Status.NotifyIsConnected();
        }

        /// <summary>
        /// Null or empty arrays are ignored. Otherwise each byte is appended in order to the same
        /// queue the legacy serial handler fills, so the queue holds one byte stream whichever
        /// transport delivered it.
        /// </summary>
        protected virtual void Communicator_BytesReceived(object sender, object from, byte[] bytes)
        {
            try
            {
                if (bytes != null && bytes.Length > 0)
                {
                    bytes.ForEach(b => this.cbi.Enqueue(b));
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Warning);
            }
        }

        private bool _useLegacySerial;
        /// <summary>
        /// True selects the SerialPort built from PortName, Baud and the other port properties;
        /// false selects the Communicator. The constructor sets it to true and AfterCreation sets
        /// it to false.
        /// </summary>
        public bool UseLegacySerial
        {
            get
            {
                return _useLegacySerial;
            }
            set
            {
                _useLegacySerial = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        protected BRARETEC.Communication.Communicator.Communicator Communicator;

        [System.Xml.Serialization.XmlIgnore]
        protected ConcurrentQueue<byte> cbi;

        [System.Xml.Serialization.XmlIgnore]
        public CommunicationDeviceStatus Status { get; protected set; }

        [System.Xml.Serialization.XmlIgnore]
        protected Thread thProcess;


        [System.Xml.Serialization.XmlIgnore]
        protected bool shutdownRequested = false;

        [System.Xml.Serialization.XmlIgnore]
        protected bool isHighPriority;

        /// <summary>
        /// Returns false without changes when the legacy port is already open; otherwise any
        /// Communicator that is not disconnected is disconnected first. True means a transport was
        /// started or requested, not that it is connected: the Communicator connects asynchronously
        /// and reports later through Communicator_ConnectionChanged.
        /// </summary>
        public virtual bool StartListening()
        {
            if (this.Port != null && this.Port.IsOpen)
            {
                return false;
            }
            if (this.Communicator != null && this.Communicator.State != ConnectionState.Disconnected)
            {
                this.Communicator.Disconnect();
            }

            try
            {
                OnBeforeConnecting();

                // A fresh queue before the thread starts, so bytes left from a previous session
                // are discarded.
                this.cbi = new ConcurrentQueue<byte>();

                this.shutdownRequested = false;

                // The thread is started before any transport opens, so it is already running when
                // the first bytes are queued.
                this.thProcess = new Thread(this.DoProcess);

                if (this.isHighPriority)
                {
                    this.thProcess.Priority = ThreadPriority.AboveNormal;
                }

                this.thProcess.Start();

                // A subclass returning true from StartOtherLayers runs its own transport, and
                // neither SerialPort nor Communicator is started.
                if (!StartOtherLayers())
                {
                    if (UseLegacySerial)
                    {
                        this.Port = new SerialPort(this.PortName, this.Baud, this.Parity, this.Databits, this.StopBits);
                        this.Port.Handshake = this.Handshake;

                        // Throws after the last failed attempt, which reaches the catch below and
                        // stops the thread again.
                        OpenPortWithRetry();
                        this.Port.DiscardInBuffer();
                        this.Port.DiscardOutBuffer();

                        // Subscribed only after both buffers are discarded, so bytes pending from
                        // before the open are not queued.
                        this.Port.DataReceived += Port_DataReceived;
                        if (this.Port.IsOpen)
                        {
                            OnConnected();
                        }
                    }
                    else
                    {
                        // Handlers are attached only when the Communicator is first created, so
                        // repeated starts do not add duplicate handlers.
                        if (this.Communicator == null)
                        {
                            Communicator = new Communicator(CommunicatorSettings);
                            Communicator.CommunicationError += Communicator_CommunicationError;
                            Communicator.BytesReceived += this.Communicator_BytesReceived;
                            Communicator.ConnectionChanged += Communicator_ConnectionChanged;
                            Communicator.ObjectReceived += Communicator_ObjectReceived;
                        }
                        Communicator.ConnectAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the processing thread that was already started: the flag is
                // set and the thread gets up to 2000 ms to return before its reference is dropped.
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to start listening: " + ex?.ToString(), GlobalLogLevel.Error);
                this.shutdownRequested = true;
                if (this.thProcess != null && this.thProcess.IsAlive && !this.thProcess.Join(ProcessThreadJoinTimeoutMs))
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "ProcessThread did not exit within " + ProcessThreadJoinTimeoutMs + "ms", GlobalLogLevel.Error);
                }
                this.thProcess = null;
                return false;
            }

            // Raised after a successful start so bound views re-read the port name or Communicator
            // info and the connection flag.
            this.Status.NotifyConnectionInfo();
            this.Status.NotifyIsConnected();
            return true;
        }

        /// <summary>
        /// Empty hook; subclasses can override it to handle objects raised by the Communicator's
        /// ObjectReceived event.
        /// </summary>
        protected virtual void Communicator_ObjectReceived(object sender, object from, object o)
        {

        }

        private void Communicator_CommunicationError(object sender, CommunicationErrorEventArgs e)
        {
            GlobalListener.Instance.NotifyGlobalLog(this, Communicator.ToString() + ": " + e.InfoWithException, GlobalLogLevel.Error);
        }

        /// <summary>
        /// Retries only UnauthorizedAccessException and IOException; any other exception from Open
        /// leaves at once. After the third failure the last caught exception is thrown.
        /// </summary>
        private void OpenPortWithRetry()
        {
            Exception lastException = null;
            for (int attempt = 0; attempt < SerialPortOpenRetryCount; attempt++)
            {
                Thread.Sleep(SerialPortReconnectDelayMs);
                try { Port.Open(); return; }
                catch (UnauthorizedAccessException ex) { lastException = ex; }
                catch (System.IO.IOException ex) { lastException = ex; }
            }
            throw lastException ?? new InvalidOperationException($"Unable to open {PortName}");
        }


        protected virtual void OnBeforeConnecting()
        {

        }

        /// <summary>
        /// Body of the processing thread started by StartListening; StopListening waits up to 2000
        /// ms for it to return.
        /// </summary>
        protected abstract void DoProcess();

        /// <summary>
        /// Called when a connection is made: directly after a successful legacy open, or from
        /// Communicator_ConnectionChanged when the Communicator reports Connected.
        /// </summary>
        protected virtual void OnConnected()
        {

        }

        /// <summary>
        /// Teardown runs in a fixed order: OnBeforeDisconnecting, stop the processing thread,
        /// release the serial port, disconnect the Communicator, then StopOtherLayers. An exception
        /// in any step is logged and skips the remaining steps. The Status notifications and
        /// OnAfterDisconnect still run afterwards.
        /// </summary>
        public virtual void StopListening()
        {
            try
            {
                OnBeforeDisconnecting();

                this.shutdownRequested = true;

                if (this.thProcess != null)
                {
                    try
                    {
                        bool exited = this.thProcess.Join(ProcessThreadJoinTimeoutMs);
                        if (!exited)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, "ProcessThread did not exit within " + ProcessThreadJoinTimeoutMs + "ms", GlobalLogLevel.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to join ProcessThread: " + ex?.ToString(), GlobalLogLevel.Error);
                    }
                    this.thProcess = null;
                }

                if (this.Port != null)
                {
                    // The handler is removed before closing, so no further DataReceived events
                    // queue bytes during teardown.
                    this.Port.DataReceived -= Port_DataReceived;
                    if (this.Port.IsOpen)
                    {
                        // Discard failures are ignored so that Close and Dispose still run.
                        try { this.Port.DiscardInBuffer(); } catch { }
                        try { this.Port.DiscardOutBuffer(); } catch { }
                        this.Port.Close();
                    }
                    this.Port.Dispose();
                    this.Port = null;
                }

                if (this.Communicator != null)
                {
                    // Only disconnected, not disposed; the same instance and its handlers are
                    // reused on the next start.
                    this.Communicator.Disconnect();
                }

                StopOtherLayers();
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to stop listening: " + ex?.ToString(), GlobalLogLevel.Error);
            }

            this.Status.NotifyConnectionInfo();
            this.Status.NotifyIsConnected();

            OnAfterDisconnect();
        }

        protected virtual void OnBeforeDisconnecting()
        {

        }

        protected virtual void OnAfterDisconnect()
        {

        }

        /// <summary>
        /// Returning true makes StartListening skip both built-in transports; the default false
        /// keeps them.
        /// </summary>
        protected virtual bool StartOtherLayers()
        {
            return false;
        }

        protected virtual void StopOtherLayers()
        {

        }

        #region Serial Adapter
        /// <summary>
        /// In legacy mode the data is written only while the port is open, and is otherwise dropped
        /// without error. In Communicator mode it is passed straight to Communicator.Send.
        /// </summary>
        public virtual void Send(byte[] data)
        {
            if (UseLegacySerial)
            {
                if (this.Port.IsOpen)
                {
                    this.Port.Write(data, 0, data.Length);
                }
            }
            else
            {
                this.Communicator.Send(data);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string ConnectionInfo
        {
            get
            {
                return GetConnectionInfo();
            }
        }

        /// <summary>
        /// Legacy mode reports the SerialPort's port name and Communicator mode the settings'
        /// ShortInfo. An empty string means the chosen transport has not been created.
        /// </summary>
        public virtual string GetConnectionInfo()
        {
            if (UseLegacySerial)
            {
                if (Port != null)
                {
                    return Port.PortName;
                }
                return "";
            }
            if (Communicator?.Settings != null)
            {
                return Communicator.Settings.ShortInfo;
            }
            return "";
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsConnected
        {
            get
            {
                return GetIsConnected();
            }
        }

        /// <summary>
        /// Legacy mode counts as connected while the port is open. Communicator mode counts as
        /// connected only in state Connected, and any other state reads as false.
        /// </summary>
        public virtual bool GetIsConnected()
        {
            if (UseLegacySerial)
            {
                return Port != null && Port.IsOpen;
            }
            return Communicator != null && Communicator.State == ConnectionState.Connected;
        }
        #endregion
    }
}
