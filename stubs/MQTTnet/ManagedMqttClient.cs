// Stand-in for MQTTnet 4's managed client (MQTTnet.Extensions.ManagedClient), which the served
// MQTTnet 5 (net8.0+) cannot provide on net48. A small MQTT 3.1.1 client over TCP: CONNECT,
// SUBSCRIBE, PUBLISH at QoS 0, PINGREQ keep-alive; it reconnects by itself, re-subscribes and
// sends publishes queued while it was offline. Written for the calls of norririo.asynccomm's broker classes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MQTTnet.Extensions.ManagedClient
{
    public class ManagedMqttClientOptions
    {
        public string Host { get; set; }
        public int Port { get; set; } = 1883;
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");
        public TimeSpan KeepAlive { get; set; } = TimeSpan.FromSeconds(15);
        public TimeSpan AutoReconnectDelay { get; set; } = TimeSpan.FromSeconds(5);
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(string topic, byte[] payload)
        {
            Topic = topic;
            Payload = payload;
        }

        public string Topic { get; }
        public byte[] Payload { get; }
    }

    public class ManagedMqttClient : IDisposable
    {
        private readonly object _writeLock = new object();
        private readonly ConcurrentQueue<KeyValuePair<string, byte[]>> _pending = new ConcurrentQueue<KeyValuePair<string, byte[]>>();
        private readonly List<string> _subscriptions = new List<string>();
        private ManagedMqttClientOptions _options;
        private CancellationTokenSource _cts;
        private TcpClient _tcp;
        private Stream _stream;
        private ushort _packetId;

        public bool IsStarted => _cts != null;
        public bool IsConnected { get; private set; }

        public event EventHandler<MqttApplicationMessageReceivedEventArgs> ApplicationMessageReceived;
        public event EventHandler Connected;
        public event EventHandler Disconnected;

        /// <summary>Starts the connection loop; returns once the first connect attempt is done.</summary>
        public async Task StartAsync(ManagedMqttClientOptions options)
        {
            if (_cts != null) return;
            _options = options;
            _cts = new CancellationTokenSource();
            var first = new TaskCompletionSource<bool>();
            var token = _cts.Token;
            var loop = Task.Run(() => RunAsync(first, token));
            // Waits up to ten seconds for the first connection attempt, whereas MQTTnet's managed
            // client only starts its background connection loop in StartAsync and returns without
            // waiting for a connection.
            await Task.WhenAny(first.Task, Task.Delay(10000));
        }

        public Task SubscribeAsync(string topic)
        {
            lock (_subscriptions)
            {
                if (!_subscriptions.Contains(topic)) _subscriptions.Add(topic);
            }
            if (IsConnected) TrySend(Subscribe(topic));
            return Task.CompletedTask;
        }

        /// <summary>Publishes now when connected, else keeps it until the connection is back.</summary>
        public Task EnqueueAsync(string topic, byte[] payload)
        {
            // When connected, the packet is written on the caller's thread before this returns;
            // MQTTnet's managed client only adds the message to its queue and publishes it from
            // its own background loop.
            if (!IsConnected || !TrySend(Publish(topic, payload)))
                _pending.Enqueue(new KeyValuePair<string, byte[]>(topic, payload));
            return Task.CompletedTask;
        }

        public Task StopAsync()
        {
            var cts = _cts;
            _cts = null;
            if (cts == null) return Task.CompletedTask;
            if (IsConnected) TrySend(new byte[] { 0xE0, 0x00 });
            cts.Cancel();
            CloseSocket();
            return Task.CompletedTask;
        }

        private async Task RunAsync(TaskCompletionSource<bool> first, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    _tcp = new TcpClient();
                    await _tcp.ConnectAsync(_options.Host, _options.Port);
                    _stream = _tcp.GetStream();
                    TrySend(Connect());
                    var connack = ReadPacket(out var type);
                    if (type != 2 || connack.Length < 2 || connack[1] != 0)
                        throw new IOException("MQTT connection refused");
                    IsConnected = true;
                    lock (_subscriptions)
                        foreach (var s in _subscriptions) TrySend(Subscribe(s));
                    while (_pending.TryDequeue(out var p)) TrySend(Publish(p.Key, p.Value));
                    first.TrySetResult(true);
                    Connected?.Invoke(this, EventArgs.Empty);
                    var pinger = Task.Run(() => PingLoop(token));
                    while (!token.IsCancellationRequested)
                    {
                        var body = ReadPacket(out type);
                        if (type == 3) OnPublish(body);
                    }
                }
                catch (Exception)
                {
                }
                var wasConnected = IsConnected;
                IsConnected = false;
                CloseSocket();
                first.TrySetResult(false);
                if (wasConnected) Disconnected?.Invoke(this, EventArgs.Empty);
                try { await Task.Delay(_options.AutoReconnectDelay, token); } catch (TaskCanceledException) { }
            }
        }

        private async Task PingLoop(CancellationToken token)
        {
            var stream = _stream;
            while (!token.IsCancellationRequested && IsConnected && stream == _stream)
            {
                try { await Task.Delay(TimeSpan.FromTicks(_options.KeepAlive.Ticks / 2), token); } catch (TaskCanceledException) { return; }
                if (stream == _stream) TrySend(new byte[] { 0xC0, 0x00 });
            }
        }

        private void OnPublish(byte[] body)
        {
            var qos = 0; // only QoS 0 is subscribed, so no packet identifier follows the topic
            var topicLength = (body[0] << 8) | body[1];
            var topic = Encoding.UTF8.GetString(body, 2, topicLength);
            var offset = 2 + topicLength + (qos > 0 ? 2 : 0);
            var payload = new byte[body.Length - offset];
            Array.Copy(body, offset, payload, 0, payload.Length);
            ApplicationMessageReceived?.Invoke(this, new MqttApplicationMessageReceivedEventArgs(topic, payload));
        }

        private byte[] ReadPacket(out int type)
        {
            var header = ReadBytes(1)[0];
            type = header >> 4;
            int length = 0, multiplier = 1;
            byte digit;
            do
            {
                digit = ReadBytes(1)[0];
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            return ReadBytes(length);
        }

        private byte[] ReadBytes(int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = _stream.Read(buffer, read, count - read);
                if (n <= 0) throw new IOException("MQTT connection closed");
                read += n;
            }
            return buffer;
        }

        private bool TrySend(byte[] packet)
        {
            try
            {
                lock (_writeLock) _stream.Write(packet, 0, packet.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void CloseSocket()
        {
            try { _tcp?.Close(); } catch (Exception) { }
        }

        private byte[] Connect()
        {
            var body = new List<byte>();
            body.AddRange(Str("MQTT"));
            body.Add(4);    // protocol level 3.1.1
            body.Add(0x02); // clean session
            var keepAlive = (int)_options.KeepAlive.TotalSeconds;
            body.Add((byte)(keepAlive >> 8));
            body.Add((byte)keepAlive);
            body.AddRange(Str(_options.ClientId));
            return Packet(0x10, body);
        }

        private byte[] Subscribe(string topic)
        {
            var id = ++_packetId == 0 ? ++_packetId : _packetId;
            var body = new List<byte> { (byte)(id >> 8), (byte)id };
            body.AddRange(Str(topic));
            // Subscriptions and publishes here use QoS 0 only, with no acknowledgement or retain
            // flag, while MQTTnet's client also offers QoS 1 and 2.
            body.Add(0); // QoS 0
            return Packet(0x82, body);
        }

        private static byte[] Publish(string topic, byte[] payload)
        {
            var body = new List<byte>(Str(topic));
            body.AddRange(payload);
            return Packet(0x30, body);
        }

        private static byte[] Str(string s)
        {
            var b = Encoding.UTF8.GetBytes(s);
            var r = new byte[b.Length + 2];
            r[0] = (byte)(b.Length >> 8);
            r[1] = (byte)b.Length;
            b.CopyTo(r, 2);
            return r;
        }

        private static byte[] Packet(byte header, List<byte> body)
        {
            var packet = new List<byte> { header };
            var length = body.Count;
            do
            {
                var digit = (byte)(length % 128);
                length /= 128;
                if (length > 0) digit |= 0x80;
                packet.Add(digit);
            } while (length > 0);
            packet.AddRange(body);
            return packet.ToArray();
        }

        public void Dispose() => StopAsync();
    }
}
