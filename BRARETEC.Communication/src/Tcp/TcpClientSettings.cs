namespace BRARETEC.Communication.Tcp
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using BRARETEC.Buffer;
    using BRARETEC.Serialization;
    #endregion

    /// <summary>
    /// Serializable and the expandable converter let the settings be persisted and shown as a
    /// nested, expandable object in property editors.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TcpClientSettings : SimpleBindableBase
    {
        private bool _autoReconnect;

        private ByteBufferSettings _buffer;

        private bool _enabled;

        private TimeSpan _keepAlive;

        private string _name;

        private SerializationMode _serialisation;

        private NetEndPoint _serverAddress;

        private bool _useCompression;

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TcpClientSettings" /> class.
        /// </summary>
        public TcpClientSettings()
        {
            // Defaults are assigned through the properties, so they pass through SetProperty like
            // any later change. ServerAddress and Buffer start as fresh instances, not null.
            ServerAddress = new NetEndPoint();
            // Both flags are set, so neither format is excluded by default.
            Serialisation = SerializationMode.Xml | SerializationMode.Binary;
            UseCompression = false;
            Name = "TcpClient1";
            AutoReconnect = true;
            Enabled = true;
            Buffer = new ByteBufferSettings();
            // Ten seconds by default; nothing here rejects a zero or negative TimeSpan.
            KeepAlive = TimeSpan.FromSeconds(10);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null Name or ServerAddress concatenates as an empty segment rather than throwing.
            // With defaults the text starts "TcpClient1: " and ends "/False".
            return Name + ": " + ServerAddress + "/" + Serialisation + "/" + UseCompression;
        }

        #endregion

        #region Public Properties

        public bool AutoReconnect
        {
            get { return _autoReconnect; }
            // The string is not derived from the property; keep it equal to the property name when
            // renaming.
            set { SetProperty(ref _autoReconnect, value, "AutoReconnect"); }
        }

        public ByteBufferSettings Buffer
        {
            get { return _buffer; }
            set { SetProperty(ref _buffer, value, "Buffer"); }
        }

        /// <summary>
        ///     Whether the client should aim to connect or of it is disabled
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value, "Enabled"); }
        }

        public TimeSpan KeepAlive
        {
            get { return _keepAlive; }
            set { SetProperty(ref _keepAlive, value, "KeepAlive"); }
        }

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, "Name"); }
        }

        /// <summary>
        ///     Gets or sets the serialisation.
        /// </summary>
        /// <value>The serialisation.</value>
        public SerializationMode Serialisation
        {
            get { return _serialisation; }
            set { SetProperty(ref _serialisation, value, "Serialisation"); }
        }

        /// <summary>
        ///     Gets or sets the server address.
        /// </summary>
        /// <value>The server address.</value>
        public NetEndPoint ServerAddress
        {
            get { return _serverAddress; }
            set { SetProperty(ref _serverAddress, value, "ServerAddress"); }
        }

        public bool UseCompression
        {
            get { return _useCompression; }
            set { SetProperty(ref _useCompression, value, "UseCompression"); }
        }

        #endregion
    }
}
