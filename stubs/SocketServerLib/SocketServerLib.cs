// Stand-in for SocketServerLib (not served): the message base, the TCP client handler and the
// server base that norririo.asynccomm's NorririoServer/NorririoClient use. Written from those callers.
// Wire format of one message: [int32 length of the rest][16 bytes client GUID][36 ASCII chars message UID][body].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SocketServerLib.Message;
using SocketServerLib.SocketHandler;

namespace SocketServerLib.Message
{
    /// <summary>A framed message: sender GUID, unique id and body.</summary>
    public abstract class AbstractMessage
    {
        private readonly byte[] _body;

        protected AbstractMessage(Guid clientGuid, byte[] body, string messageUid = null)
        {
            ClientGUID = clientGuid;
            _body = body ?? new byte[0];
            MessageUID = messageUid ?? Guid.NewGuid().ToString();
        }

        public Guid ClientGUID { get; }

        public string MessageUID { get; }

        /// <summary>Length of the body.</summary>
        public int MessageLength => _body.Length;

        /// <summary>The body.</summary>
        public byte[] GetBuffer() => _body;

        internal byte[] ToFrame()
        {
            var uid = Encoding.ASCII.GetBytes(MessageUID.PadRight(36).Substring(0, 36));
            var frame = new byte[4 + 16 + 36 + _body.Length];
            BitConverter.GetBytes(frame.Length - 4).CopyTo(frame, 0);
            ClientGUID.ToByteArray().CopyTo(frame, 4);
            uid.CopyTo(frame, 20);
            _body.CopyTo(frame, 56);
            return frame;
        }
    }

    /// <summary>Message as it came off the wire.</summary>
    internal sealed class ReceivedMessage : AbstractMessage
    {
        public ReceivedMessage(Guid clientGuid, byte[] body, string uid) : base(clientGuid, body, uid) { }
    }
}

namespace SocketServerLib.SocketHandler
{
    public delegate void ReceiveMessageDelegate(AbstractTcpSocketClientHandler handler, AbstractMessage message);
    public delegate void SocketConnectionDelegate(AbstractTcpSocketClientHandler handler);

    /// <summary>One TCP connection: reads framed messages and writes them.</summary>
    public abstract class AbstractTcpSocketClientHandler : IDisposable
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _sendLock = new object();
        private Task _queue = Task.CompletedTask; // this connection's SendAsync calls and Close, in call order
        private int _closed;

        protected AbstractTcpSocketClientHandler(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
            SocketEp = client.Client.RemoteEndPoint;
        }

        public EndPoint SocketEp { get; }

        public bool IsConnected => _closed == 0 && _client.Connected;

        public event ReceiveMessageDelegate ReceiveMessageEvent;
        public event SocketConnectionDelegate CloseConnectionEvent;

        public void StartReceive()
        {
            new Thread(ReceiveLoop) { IsBackground = true, Name = "SocketHandler" }.Start();
        }

        private void ReceiveLoop()
        {
            try
            {
                var len = new byte[4];
                while (ReadExactly(len))
                {
                    var rest = new byte[BitConverter.ToInt32(len, 0)];
                    if (rest.Length < 52 || !ReadExactly(rest)) break;
                    var guid = new byte[16];
                    Array.Copy(rest, 0, guid, 0, 16);
                    var uid = Encoding.ASCII.GetString(rest, 16, 36).TrimEnd();
                    var body = new byte[rest.Length - 52];
                    Array.Copy(rest, 52, body, 0, body.Length);
                    ReceiveMessageEvent?.Invoke(this, new ReceivedMessage(new Guid(guid), body, uid));
                }
            }
            catch (Exception)
            {
            }
            Close();
        }

        private bool ReadExactly(byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var n = _stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>Writes the message; false when the connection is gone.</summary>
        public bool Send(AbstractMessage message)
        {
            if (!IsConnected) return false;
            try
            {
                var frame = message.ToFrame();
                lock (_sendLock)
                {
                    _stream.Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (Exception)
            {
                Close();
                return false;
            }
        }

        public void SendAsync(AbstractMessage message)
        {
            lock (_sendLock) _queue = _queue.ContinueWith(_ => Send(message));
        }

        /// <summary>Closes the connection once the messages sent before it are written.</summary>
        public void Close()
        {
            lock (_sendLock) _queue = _queue.ContinueWith(_ => CloseNow());
        }

        private void CloseNow()
        {
            if (Interlocked.Exchange(ref _closed, 1) == 1) return;
            try { _client.Close(); } catch (Exception) { }
            CloseConnectionEvent?.Invoke(this);
        }

        public void Dispose() => Close();
    }

    /// <summary>Handler of an accepted or opened connection.</summary>
    public class TcpSocketClientHandler : AbstractTcpSocketClientHandler
    {
        public TcpSocketClientHandler(TcpClient client) : base(client) { }
    }
}

namespace SocketServerLib.Server
{
    /// <summary>A connected client as the server lists it.</summary>
    public class ClientInfo
    {
        public ClientInfo(AbstractTcpSocketClientHandler handler)
        {
            TcpSocketClientHandler = handler;
        }

        public AbstractTcpSocketClientHandler TcpSocketClientHandler { get; }
    }

    /// <summary>TCP server: accepts clients and raises each framed message it receives.</summary>
    public abstract class AbstractSocketServer : IDisposable
    {
        private const int BufferSize = 8192;
        private readonly List<ClientInfo> _clients = new List<ClientInfo>();
        private TcpListener _listener;
        private IPEndPoint _endPoint;

        public event ReceiveMessageDelegate ReceiveMessageEvent;
        public event SocketConnectionDelegate ConnectionEvent;
        public event SocketConnectionDelegate CloseConnectionEvent;

        public void Init(IPEndPoint endPoint)
        {
            _endPoint = endPoint;
        }

        public void StartUp()
        {
            _listener = new TcpListener(_endPoint);
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "SocketServer" }.Start();
        }

        /// <summary>The port actually bound (useful when Init was given port 0).</summary>
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public int GetBufferSize() => BufferSize;

        public List<ClientInfo> GetClientList()
        {
            lock (_clients) return _clients.ToList();
        }

        private void AcceptLoop()
        {
            var listener = _listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var handler = new TcpSocketClientHandler(client);
                var info = new ClientInfo(handler);
                lock (_clients) _clients.Add(info);
                handler.ReceiveMessageEvent += (h, m) => ReceiveMessageEvent?.Invoke(h, m);
                handler.CloseConnectionEvent += h =>
                {
                    lock (_clients) _clients.Remove(info);
                    CloseConnectionEvent?.Invoke(h);
                };
                ConnectionEvent?.Invoke(handler);
                handler.StartReceive();
            }
        }

        public void Shutdown()
        {
            try { _listener?.Stop(); } catch (Exception) { }
            foreach (var c in GetClientList()) c.TcpSocketClientHandler.Close();
        }

        public void Dispose() => Shutdown();
    }
}
