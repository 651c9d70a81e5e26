// Stand-in for AsyncClientServerLib (not served): BasicMessage, BasicSocketServer and
// BasicSocketClient as norririo.asynccomm's NorririoServer/NorririoClient call them, on the SocketServerLib stand-in.
using System;
using System.Net;
using System.Net.Sockets;
using SocketServerLib.Message;
using SocketServerLib.Server;
using SocketServerLib.SocketHandler;

namespace AsyncClientServerLib.Message
{
    /// <summary>A message carrying the sender's GUID and a byte body.</summary>
    public class BasicMessage : AbstractMessage
    {
        public BasicMessage(Guid clientGuid, byte[] body) : base(clientGuid, body) { }
    }
}

namespace AsyncClientServerLib.Server
{
    public class BasicSocketServer : AbstractSocketServer
    {
    }
}

namespace AsyncClientServerLib.Client
{
    /// <summary>TCP client speaking the framed messages of the server.</summary>
    public class BasicSocketClient : IDisposable
    {
        private AbstractTcpSocketClientHandler _handler;

        public event ReceiveMessageDelegate ReceiveMessageEvent;
        public event SocketConnectionDelegate ConnectionEvent;
        public event SocketConnectionDelegate CloseConnectionEvent;

        public bool IsConnected => _handler != null && _handler.IsConnected;

        public void Connect(IPEndPoint endPoint)
        {
            var client = new TcpClient();
            client.Connect(endPoint);
            var handler = new TcpSocketClientHandler(client);
            handler.ReceiveMessageEvent += (h, m) => ReceiveMessageEvent?.Invoke(h, m);
            handler.CloseConnectionEvent += h => CloseConnectionEvent?.Invoke(h);
            _handler = handler;
            ConnectionEvent?.Invoke(handler);
            handler.StartReceive();
        }

        public bool Send(AbstractMessage message) => _handler != null && _handler.Send(message);

        public void SendAsync(AbstractMessage message) => _handler?.SendAsync(message);

        public void Close() => _handler?.Close();

        public void Dispose() => Close();
    }
}
