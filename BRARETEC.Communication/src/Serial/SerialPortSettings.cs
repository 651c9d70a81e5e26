/*
 * Holds one serial connection's configuration with change notification, defaults for 9600 8N1 with
 * no handshake, and clamped retry values. In a property grid it expands in place, and Port and
 * BaudRate offer drop-downs. SerialPort reads it on each connect, send and received packet.
 */
using System;
using System.IO.Ports;
using BRARETEC.Buffer;

using BRARETEC.Serialization;

using System.ComponentModel;
using BRARETEC.Communication.Serial.Converter;

namespace BRARETEC.Communication.Serial {
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SerialPortSettings : SimpleBindableBase
    {
        private bool _enabled;
        private string _name;
        private string _port;
        private int _baudRate;
        private int _dataBits;
        private Parity _parity;
        private StopBits _stopBits;
        private Handshake _handshake;
        private bool _useHardwareHandshakeWhenNone;
        private ByteBufferSettings _buffer;
        private SerializationMode _serialisation;
        private bool _useCompression;
        private int _maxOpenAttempts;
        private int _reconnectDelayMS;

        /// <summary>
        /// The defaults raise RTS and DTR because Handshake is None and
        /// UseHardwareHandshakeWhenNone is true. Opening gets 3 attempts with 500 ms between them.
        /// </summary>
        public SerialPortSettings()
            : base() {
            Name = "SerialPort";
            Port = "COM1";
            BaudRate = 9600;
            DataBits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            UseHardwareHandshakeWhenNone = true;
            Buffer = new ByteBufferSettings();
            Serialisation = SerializationMode.TextSerialized;
            UseCompression = false;
            MaxOpenAttempts = 3;
            ReconnectDelayMS = 500;
            Enabled = true;
        }

        /// <summary>
        /// With the defaults this yields "SerialPort: COM1/9600/8/None/One/None/TextSerialized".
        /// </summary>
        public override string ToString()
        {
            return Name + ": " + Port + "/" + BaudRate.ToString() + "/" + DataBits.ToString() + "/" + 
                    Parity.ToString() + "/" + StopBits.ToString() + "/" + Handshake.ToString() + "/" + 
                    Serialisation.ToString();
        }

        /// <summary>
        /// When false, SerialPort.Connect returns without doing anything.
        /// </summary>
        public bool Enabled { get { return _enabled; } set { SetProperty(ref _enabled, value); } }
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }
        [TypeConverter(typeof(PortConverter))] public string Port { get { return _port; } set { SetProperty(ref _port, value); } }
        [TypeConverter(typeof(BaudRateConverter))] public int BaudRate { get { return _baudRate; } set { SetProperty(ref _baudRate, value); } }
        /// <summary>
        /// No range check here. SerialPort.Connect clamps the value to 5..8 and writes it back.
        /// </summary>
        public int DataBits {
            get { return _dataBits; }
            set { SetProperty(ref _dataBits, value); }
        }
        public Parity Parity { get { return _parity; } set { SetProperty(ref _parity, value); } }
        public StopBits StopBits { get { return _stopBits; } set { SetProperty(ref _stopBits, value); } }
        public Handshake Handshake { get { return _handshake; } set { SetProperty(ref _handshake, value); } }
        // Legacy external modems (including telephone dial-up modems) inhibit transmit unless DSR/CTS are asserted.
        // When enabled, RTS and DTR are raised on connect; this only applies when Handshake is None.
        // Disable this to leave RTS/DTR low when Handshake is None.
        public bool UseHardwareHandshakeWhenNone { get { return _useHardwareHandshakeWhenNone; } set { SetProperty(ref _useHardwareHandshakeWhenNone, value); } }
        /// <summary>
        /// SerialPort uses this only in its constructor to build its ByteBuffer.
        /// </summary>
        public ByteBufferSettings Buffer { get { return _buffer; } set { SetProperty(ref _buffer, value); } }
        public SerializationMode Serialisation { get { return _serialisation; } set { SetProperty(ref _serialisation, value); } }
        public bool UseCompression { get { return _useCompression; } set { SetProperty(ref _useCompression, value); } }
        /// <summary>
        /// Clamped before SetProperty, so 0 or a negative value is stored as 1.
        /// </summary>
        public int MaxOpenAttempts { get { return _maxOpenAttempts; } set { SetProperty(ref _maxOpenAttempts, Math.Max(1, value)); } }
        /// <summary>
        /// Negative delays are stored as 0, which means retries and reconnects happen without
        /// waiting.
        /// </summary>
        public int ReconnectDelayMS { get { return _reconnectDelayMS; } set { SetProperty(ref _reconnectDelayMS, Math.Max(0, value)); } }
    }
}
