/*
 * Holds the values a TcpServer reads: the local endpoint it binds, whether Start may open it, the
 * client filter list, buffer, serialisation and compression choices, and a name. Each setter goes
 * through SetProperty so data-bound editors see changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using BRARETEC.Buffer;
using BRARETEC.Serialization;


namespace BRARETEC.Communication.Tcp
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Serializable]
    public class TcpServerSettings : SimpleBindableBase
    {
        #region Public Constructors

        /// <summary>
        /// Defaults bind to every local IPv4 interface with JSON serialisation, no compression, and
        /// an empty AcceptedClients list, which TcpServer treats as admitting any client.
        /// </summary>
        public TcpServerSettings()
        {
            LocalEndPoint = new NetEndPoint();
            LocalEndPoint.Hostname = IPAddress.Any.ToString();
            Serialisation = SerializationMode.Json;
            AcceptedClients = new List<NetEndPoint>();
            Buffer = new ByteBufferSettings();
            UseCompression = false;
            Name = "TcpServer1";
            Enabled = true;
        }

        #endregion Public Constructors

        #region Private Fields

        private List<NetEndPoint> _acceptedClients;
        private BRARETEC.Buffer.ByteBufferSettings _buffer;
        private bool _enabled;
        private NetEndPoint _localEndPoint;
        private string _name;
        private SerializationMode _serialisation;
        private bool _useCompression;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Only assigning a new list raises a change notice here; adding or removing entries on the
        /// existing list doesn't go through this setter.
        /// </summary>
        public List<NetEndPoint> AcceptedClients
        {
            get { return _acceptedClients; }
            set { SetProperty(ref _acceptedClients, value, "AcceptedClients"); }
        }

        public ByteBufferSettings Buffer
        {
            get { return _buffer; }
            set { SetProperty(ref _buffer, value, "Buffer"); }
        }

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

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, "Name"); }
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

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Example: with the defaults this gives TcpServer1, a colon, the endpoint text, then
        /// /Json/False.
        /// </summary>
        public override string ToString()
        {
            return Name+": "+LocalEndPoint.ToString()+"/"+ Serialisation.ToString()+"/"+UseCompression.ToString();
        }

        #endregion Public Methods
    }
}
