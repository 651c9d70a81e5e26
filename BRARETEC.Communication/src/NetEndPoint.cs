using System;
using System.ComponentModel;
using System.Net;
using BRARETEC.Exceptions;

namespace BRARETEC.Communication
{
    /// <summary>
    /// This class represents a network end point
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class NetEndPoint : SimpleBindableBase, IEquatable<NetEndPoint>
    {
        private string _hostname;
        private IPEndPoint _ipendpoint;
        private int _port;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetEndPoint"/> class.
        /// </summary>
        public NetEndPoint()
        {
            _hostname = NetworkHelper.GetIPv4Addresses()[0].ToString();
            _port = 10000;
            CreateIPEndPoint();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetEndPoint"/> class.
        /// </summary>
        /// <param name="ep">The end point.</param>
        public NetEndPoint(IPEndPoint ep)
        {
            _ipendpoint = ep;
            _hostname = ep.Address.ToString();
            _port = ep.Port;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetEndPoint"/> class.
        /// </summary>
        /// <param name="ip">The address.</param>
        /// <param name="port">The port.</param>
        public NetEndPoint(IPAddress ip, int port)
        {
            _hostname = ip.ToString();
            _port = port;
            CreateIPEndPoint();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetEndPoint"/> class.
        /// </summary>
        /// <param name="hostname">The hostname.</param>
        /// <param name="port">The port.</param>
        public NetEndPoint(string hostname, int port)
        {
            _hostname = hostname;
            _port = port;
            CreateIPEndPoint();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetEndPoint"/> class.
        /// </summary>
        /// <param name="port">The port.</param>
        public NetEndPoint(int port)
        {
            _hostname = NetworkHelper.GetIPv4Addresses()[0].ToString();
            _port = port;
            CreateIPEndPoint();
        }

        /// <summary>
        /// Creates the ip endpoint.
        /// </summary>
        private void CreateIPEndPoint()
        {
            IPAddress ip = null;
            _ipendpoint = null;

            try
            {
                if (!IPAddress.TryParse(Hostname, out ip))
                {
                    IPHostEntry ipHostInfo = Dns.GetHostEntry(Hostname);
                    if (ipHostInfo.AddressList.Length == 0)
                    {
                        ExceptionHandler.HandleException(null, "Create IP Endpoint Invalid Hostname", this);
                    }
                    foreach (var a in ipHostInfo.AddressList)
                    {
                        if (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            ip = a;
                        }
                    }
                }
                if (ip == null)
                {
                    ExceptionHandler.HandleException(null, "Create IP EndPoint", this);
                    return;
                }
                _ipendpoint = new IPEndPoint(ip, Port);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Create IP EndPoint", this);
            }
        }

        /// <summary>
        /// Gets or sets the hostname.
        /// </summary>
        /// <value>
        /// The hostname.
        /// </value>
        public string Hostname
        {
            get { return _hostname; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "255.255.255.255";
                }
                if (SetProperty(ref _hostname, value))
                {
                    CreateIPEndPoint();
                }
            }
        }

        /// <summary>
        /// Gets or sets the ip endpoint.
        /// </summary>
        /// <value>
        /// The ip endpoint.
        /// </value>
        public IPEndPoint IPEndPoint
        {
            get { return _ipendpoint; }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        public int Port
        {
            get { return _port; }
            set
            {
                if (SetProperty(ref _port, value))
                {
                    CreateIPEndPoint();
                }
            }
        }

        public bool Equals(NetEndPoint other)
        {
            if (other == null)
            {
                return false;
            }
            return Hostname == other.Hostname && Port == other.Port;
        }

        public override bool Equals(object obj)
        {
            NetEndPoint other = obj as NetEndPoint;
            if (other == null)
            {
                return false;
            }
            return Hostname == other.Hostname && Port == other.Port;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((_hostname == null ? 0 : _hostname.GetHashCode()) * 397) ^ _port;
            }
        }

        public override string ToString()
        {
            return Hostname + ":" + Port.ToString();
        }
    }
}
