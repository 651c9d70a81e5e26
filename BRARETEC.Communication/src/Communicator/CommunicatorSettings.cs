/*
 * Holds the configuration of a communicator: the layer to use, the shared buffer, serialisation
 * and compression settings, and one settings object per transport. Enabled and Name are pushed
 * down into all four transport settings whenever they are set. Every change raises notifications
 * for the derived Info and ShortInfo texts so that bound views refresh. The constructor creates
 * the transport settings first because the Enabled and Name setters dereference them.
 */
using System;
using System.ComponentModel;
using BRARETEC.Buffer;
using BRARETEC.Communication.Serial;
using BRARETEC.Communication.Tcp;
using BRARETEC.Communication.Udp;
using BRARETEC.Serialization;

namespace BRARETEC.Communication.Communicator
{
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CommunicatorSettings : SimpleBindableBase
    {
        private bool _enabled;
        [Category("General")]
        public bool Enabled
        {
            get => _enabled;
            // Propagates to all four transport settings on every assignment, even when the value
            // is unchanged, so those settings must already be non-null.
            set
            {
                if (SetProperty(ref _enabled, value, nameof(Enabled)))
                    TriggerInfoNotification();

                TcpServer.Enabled = _enabled;
                TcpClient.Enabled = _enabled;
                Udp.Enabled = _enabled;
                Serial.Enabled = _enabled;
            }
        }

        private string _name;
        [Category("General")]
        public string Name
        {
            get => _name;
            // Each transport name gets its layer appended: a Name of "Plant" makes the TCP
            // server's name "Plant - TcpServer", and a null Name yields " - TcpServer".
            set
            {
                if (SetProperty(ref _name, value, nameof(Name)))
                    TriggerInfoNotification();

                TcpServer.Name = _name + " - " + CommunicationLayer.TcpServer;
                TcpClient.Name = _name + " - " + CommunicationLayer.TcpClient;
                Udp.Name = _name + " - " + CommunicationLayer.Udp;
                Serial.Name = _name + " - " + CommunicationLayer.Serial;
            }
        }

        private CommunicationLayer _layer;
        [Category("General")]
        public CommunicationLayer Layer
        {
            get => _layer;
            set
            {
                if (SetProperty(ref _layer, value, nameof(Layer)))
                    TriggerInfoNotification();
            }
        }
        
        /// <summary>
        /// Cloned into the active layer's settings by Communicator.Connect, and passed as it is for
        /// UDP sends made while not connected.
        /// </summary>
        private ByteBufferSettings _buffer;
        [Category("General")]
        public ByteBufferSettings Buffer
        {
            get => _buffer;
            set
            {
                if (SetProperty(ref _buffer, value, nameof(Buffer)))
                    TriggerInfoNotification();
            }
        }

        private SerializationMode _serialisation;
        [Category("General")]
        public SerializationMode Serialisation
        {
            get => _serialisation;
            set
            {
                if (SetProperty(ref _serialisation, value, nameof(Serialisation)))
                    TriggerInfoNotification();
            }
        }

        private bool _useCompression;
        [Category("General")]
        public bool UseCompression
        {
            get => _useCompression;
            set
            {
                if (SetProperty(ref _useCompression, value, nameof(UseCompression)))
                    TriggerInfoNotification();
            }
        }
        
        private TcpClientSettings _tcpClient;
        [Category("TCP")]
        public TcpClientSettings TcpClient
        {
            get => _tcpClient;
            // Unlike the general setters, this one raises the Info notification even when
            // SetProperty reports no change.
            set
            {
                SetProperty(ref _tcpClient, value, nameof(TcpClient));
                TriggerInfoNotification();
            }
        }

        private TcpServerSettings _tcpServer;
        [Category("TCP")]
        public TcpServerSettings TcpServer
        {
            get => _tcpServer;
            set
            {
                SetProperty(ref _tcpServer, value, nameof(TcpServer));
                TriggerInfoNotification();
            }
        }

        private UdpSettings _udp;
        [Category("UDP")]
        public UdpSettings Udp
        {
            get => _udp;
            set
            {
                SetProperty(ref _udp, value, nameof(Udp));
                TriggerInfoNotification();
            }
        }
        
        private SerialPortSettings _serial;
        [Category("Serial")]
        public SerialPortSettings Serial
        {
            get => _serial;
            set
            {
                SetProperty(ref _serial, value, nameof(Serial));
                TriggerInfoNotification();
            }
        }

        public CommunicatorSettings()
        {
            // The per-layer Compact and no-compression values set here are overwritten by the
            // shared Serialisation and UseCompression on each Connect; UDP gets no buffer here and
            // receives a clone at connect time.
            TcpServer =  new TcpServerSettings()
            {
                Buffer = new ByteBufferSettings() { Mode = ByteBufferMode.ReadOnEnd },
                Serialisation = SerializationMode.Compact,
                UseCompression = false
            };

            TcpClient = new TcpClientSettings()
            {
                Buffer = new ByteBufferSettings() { Mode = ByteBufferMode.ReadOnEnd },
                Serialisation = SerializationMode.Compact,
                UseCompression = false
            };

            Udp = new UdpSettings()
            {
                Serialisation = SerializationMode.Compact,
                UseCompression = false

            };

            Serial = new SerialPortSettings()
            {
                BaudRate = 9600,
                Buffer = new ByteBufferSettings() { Mode = ByteBufferMode.ReadOnEnd },
                Serialisation = SerializationMode.Compact,
                UseCompression = false
            };

            // Name and Enabled are set after the transport settings because their setters write
            // into them.
            Name = "Communicator";
            // Default buffer mode with a single carriage-return byte as the signature.
            Buffer = new ByteBufferSettings() {Mode = default(ByteBufferMode), Signature = new[] {Convert.ToByte('\r')}};
            // Json is the serialisation that is actually applied to the transports when
            // connecting.
            Serialisation = SerializationMode.Json;
            UseCompression = false;

            Enabled = true;
        }

        public override string ToString()
        {
            // For a TCP client named "Communicator" this gives "Communicator: TcpClient | ", then
            // the server address, then " | Json".
            var result = Name + ": " + Layer + " | ";
            switch (Layer)
            {
                case CommunicationLayer.TcpClient: result += TcpClient.ServerAddress; break;
                case CommunicationLayer.TcpServer: result += TcpServer.LocalEndPoint; break;
                case CommunicationLayer.Udp: result += Udp.LocalEndPoint; break;
                case CommunicationLayer.Serial: result += Serial.Port; break;
            }
            result += " | " + Serialisation;

            return result;
        }
        public string ToShortString()
        {
            // Shorter form without the name or serialisation, for example "Serial | " followed by
            // the port.
            var result = Layer + " | ";
            switch (Layer)
            {
                case CommunicationLayer.TcpClient: result += TcpClient.ServerAddress; break;
                case CommunicationLayer.TcpServer: result += TcpServer.LocalEndPoint; break;
                case CommunicationLayer.Udp: result += Udp.LocalEndPoint; break;
                case CommunicationLayer.Serial: result += Serial.Port; break;
            }
            
            return result ;
        }

        /// <summary>
        /// Computed on every read; TriggerInfoNotification raises the change notifications that
        /// make bindings read these again.
        /// </summary>
        public string Info => ToString();

        public string ShortInfo => ToShortString();

        #region Notification
        public void TriggerInfoNotification()
        {
            Notify("Info");
            Notify("ShortInfo");
        }
        #endregion

    }
}
