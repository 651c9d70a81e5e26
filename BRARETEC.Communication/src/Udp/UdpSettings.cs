/*
 * Holds the configuration for one UDP endpoint as a bindable object that can be serialized and
 * expanded in a property grid through ExpandableObjectConverter. The constructor fills in
 * defaults, and every property stores into its backing field through SetProperty, passing its own
 * name as a string. ToString condenses the name, local endpoint, serialization mode and
 * compression flag into one line for display.
 */
namespace BRARETEC.Communication.Udp
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Net;
    using System.Xml.Serialization;
    using BRARETEC.Buffer;
    using BRARETEC.Serialization;

    #endregion

    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UdpSettings : SimpleBindableBase
    {
        private bool _enabled;
        private NetEndPoint _localEndPoint;
        private NetEndPoint _multiCastGroup;
        private string _name;
        private NetEndPoint _remoteEndPoint;
        private ByteBufferSettings _buffer;
        private SerializationMode _serialisation;
        private bool _useCompression;
        private bool _useMultiCastGroup;
        private bool _UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast;

        public UdpSettings()
        {
            LocalEndPoint = new NetEndPoint();
            LocalEndPoint.Hostname = IPAddress.Any.ToString();
            MultiCastGroup = new NetEndPoint();
            RemoteEndPoint = new NetEndPoint();
            Name = "UdpClient1";
            UseCompression = false;
            UseMultiCastGroup = false;
            // Both flags are combined with a bitwise OR into one SerializationMode value.
            Serialisation = SerializationMode.Xml | SerializationMode.Binary;
            // TcpClientSettings keeps the default ByteBufferSettings, but here the buffer mode is
            // set to StartAndEnd.
            Buffer = new ByteBufferSettings { Mode = ByteBufferMode.StartAndEnd };
            Enabled = true;
        }

        public override string ToString()
        {
            // With the defaults this begins "UdpClient1: " followed by the local endpoint's text;
            // RemoteEndPoint and the multicast settings are left out.
            return Name + ": " + LocalEndPoint + "/"
                                                + Serialisation.ToString() + "/" + UseCompression;
        }

        /// <summary>
        /// The name strings passed to SetProperty are literals, so renaming a property means
        /// updating its string too.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value, "Enabled"); }
        }

        public NetEndPoint LocalEndPoint
        {
            get { return _localEndPoint; }
            set { SetProperty(ref _localEndPoint, value, "LocalEndPoint"); }
        }

        public NetEndPoint MultiCastGroup
        {
            get { return _multiCastGroup; }
            set { SetProperty(ref _multiCastGroup, value, "MultiCastGroup"); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, "Name"); }
        }

        public NetEndPoint RemoteEndPoint
        {
            get { return _remoteEndPoint; }
            set { SetProperty(ref _remoteEndPoint, value, "RemoteEndPoint"); }
        }

        public ByteBufferSettings Buffer
        {
            get { return _buffer; }
            set { SetProperty(ref _buffer, value, "Buffer"); }
        }

        public SerializationMode Serialisation
        {
            get { return _serialisation; }
            set { SetProperty(ref _serialisation, value, "Serialisation"); }
        }

        public bool UseCompression
        {
            get { return _useCompression; }
            set { SetProperty(ref _useCompression, value, "UseCompression"); }
        }

        public bool UseMultiCastGroup
        {
            get { return _useMultiCastGroup; }
            set { SetProperty(ref _useMultiCastGroup, value, "UseMultiCastGroup"); }
        }

        public bool UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast
        {
            get => this._UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast;
            // Same pattern as the other properties, written with expression-bodied accessors.
            set => this.SetProperty(ref _UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast, value, "UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast");
        }
    }
}
