/*
 * Runs a competition server that reaches clients over a TCP listener, an MQTT broker topic space,
 * or both. Client datagrams from either route enter Receive, which records the TCP handler for
 * each client id and passes the datagram to Handle through the dispatcher. Handle answers requests
 * itself, or applies the change to the database's serie, saves it, rebroadcasts it and hands the
 * changed entities to the LapUploadManager. The program's own changes arrive through
 * GlobalListener.NetworkRelatedChanged and go out through the same Broadcast. UpdateRunState,
 * called after every start or stop, derives RunState from which transports exist and starts or
 * disposes the heartbeat timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using AsyncClientServerLib.Message;
using AsyncClientServerLib.Server;
using MQTTnet.Extensions.ManagedClient;
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using SocketServerLib.Message;
using SocketServerLib.SocketHandler;

namespace norririo.asynccomm.BrokerModel
{
    /// <summary>
    /// The competition server: on the LAN (a TCP endpoint on a chosen adapter) and/or through an
    /// internet MQTT broker under a universe. It keeps the connected clients, serves the serie,
    /// applies and saves the clients' changes and passes them on, broadcasts the program's own
    /// changes (GlobalListener.NetworkRelatedChanged) and hands them to the portal uploaders.
    /// </summary>
    public class BrokerServer : INotifyPropertyChanged
    {
        /// <summary>
        /// Client id to the TCP handler its last datagram came in on, written by Receive. SendTo
        /// checks this map first, so a client found here is answered over its socket and any other
        /// client through its broker topic.
        /// </summary>
        private readonly ConcurrentDictionary<string, AbstractTcpSocketClientHandler> _localClients = new ConcurrentDictionary<string, AbstractTcpSocketClientHandler>();
        private BasicSocketServer _localServer;
        private ManagedMqttClient _remote;
        private Timer _heartbeat;
        private BrokerServerRunState _runState;
        private string _universe;
        private DataBase _database;
        private Dispatcher _dispatcher;
        /// <summary>
        /// Portal choice kept for when no main uploader exists; SetLapServer updates it together
        /// with every uploader, and GetLapServer falls back to it.
        /// </summary>
        private LapServer _lapServer = LapServer.LapLive;

        /// <summary>
        /// The server subscribes to the global change event at construction and stays subscribed,
        /// so program changes are pushed out as soon as RunState leaves NotRunning.
        /// </summary>
        public BrokerServer(BrokerOwnerIdentitifier owner)
        {
            Owner = owner;
            Owner.ClientType = NorririoDatagramSenderType.NORRIRIO;
            ConnectedClients = new ObservableList<BrokerClientIdentitifier>();
            LapUploadManager = new LapUploadManager();
            GlobalListener.Instance.NetworkRelatedChanged += Instance_NetworkRelatedChanged;
        }

        public BrokerOwnerIdentitifier Owner { get; }

        /// <summary>Database worked on; by default the one of the running program.</summary>
        public DataBase Database
        {
            get => BrokerDatagrams.Database(_database);
            set => _database = value;
        }

        public Dispatcher Dispatcher
        {
            get => BrokerDatagrams.Dispatcher(_dispatcher);
            set => _dispatcher = value;
        }

        public ModuleVersion NodeVersion { get; set; }

        public int LocalPort { get; set; } = BrokerDatagrams.LOCAL_PORT;

        public int RemotePort { get; set; } = BrokerDatagrams.REMOTE_PORT;

        /// <summary>Where the local server's beacon goes (the LAN broadcast address) for the clients' Probe.</summary>
        public IPAddress BeaconAddress { get; set; } = IPAddress.Broadcast;

        public int BeaconPort { get; set; } = Probe.BEACON_PORT;

        public ObservableList<BrokerClientIdentitifier> ConnectedClients { get; }

        public LapUploadManager LapUploadManager { get; }

        public BrokerServerRunState RunState
        {
            get => _runState;
            // Private set: RunState is only ever written by UpdateRunState, from whether
            // _localServer and _remote are null.
            private set
            {
                _runState = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Also false after StartUpRemote has returned but before the broker is reached; the
        /// Connected and Disconnected handlers raise change notices for it.
        /// </summary>
        public bool IsRemoteConnected => _remote != null && _remote.IsConnected;

        public string Universe
        {
            get => _universe;
            private set
            {
                _universe = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A second call while a local server exists does nothing, even with a different name or
        /// address. A null ip listens on every adapter at LocalPort.
        /// </summary>
        public Task StartUpLocal(string name, IPAddress ip)
        {
            if (_localServer != null) return Task.CompletedTask;
            Owner.ClientName = name;
            var server = new BasicSocketServer();
            server.ReceiveMessageEvent += LocalServer_ReceiveMessageEvent;
            server.Init(new IPEndPoint(ip ?? IPAddress.Any, LocalPort));
            server.StartUp();
            // _localServer is assigned only after StartUp succeeds, so UpdateRunState reports a
            // local run only for a server that actually started.
            _localServer = server;
            GlobalListener.Instance.NotifyGlobalLog(this, "Local server started on " + (ip ?? IPAddress.Any) + ":" + LocalPort, GlobalLogLevel.Network);
            UpdateRunState();
            return Task.CompletedTask;
        }

        /// <summary>Connects to the internet broker under a new universe, which clients enter to join.</summary>
        public async Task StartUpRemote(string host)
        {
            // Returns at once if a broker connection already exists; a universe is only generated
            // for a fresh connection.
            if (_remote != null) return;
            Universe = NewUniverse();
            var remote = new ManagedMqttClient();
            // Broker datagrams reach Receive with a null handler, which is what marks the sender
            // as a non-local client and makes SendTo answer it through its broker topic.
            remote.ApplicationMessageReceived += (s, e) => Receive(e.Payload, null);
            remote.Connected += (s, e) => OnPropertyChanged(nameof(IsRemoteConnected));
            remote.Disconnected += (s, e) => OnPropertyChanged(nameof(IsRemoteConnected));
            // Both subscriptions are registered before StartAsync, under the new universe, and
            // _remote is set before the connection is made. As a result RunState and the heartbeat
            // already include the broker while it may still be unreachable, which the log line
            // below reports.
            await remote.SubscribeAsync(BrokerDatagrams.Topic(Universe, TopicStrings.DIRECT_TO_MASTER));
            await remote.SubscribeAsync(BrokerDatagrams.Topic(Universe, TopicStrings.BROADCAST_TO_SERVER));
            _remote = remote;
            UpdateRunState();
            // The client id joins the universe and the owner's id, so two servers with different
            // universes use different broker client ids.
            await remote.StartAsync(new ManagedMqttClientOptions {Host = host, Port = RemotePort, ClientId = "norririo-" + Universe + "-" + Owner.ClientId});
            GlobalListener.Instance.NotifyGlobalLog(this, "Remote server universe " + Universe + " on " + host + (remote.IsConnected ? "" : " (broker not reached yet)"), GlobalLogLevel.Network);
            OnPropertyChanged(nameof(IsRemoteConnected));
        }

        public Task StopLocal()
        {
            // The field is cleared before shutdown, so Broadcast and Heartbeat_Tick, which read
            // _localServer, stop using the server right away.
            var server = _localServer;
            _localServer = null;
            if (server != null)
            {
                server.ReceiveMessageEvent -= LocalServer_ReceiveMessageEvent;
                server.Shutdown();
                // Every client reached over TCP is removed from ConnectedClients as well. The key
                // list is copied first because RemoveClient also removes from _localClients during
                // the loop.
                foreach (var id in _localClients.Keys.ToList()) RemoveClient(id);
                _localClients.Clear();
            }
            UpdateRunState();
            return Task.CompletedTask;
        }

        public async Task StopRemote()
        {
            // Mirrors StopLocal. Only clients not flagged IsLocal are removed here, so LAN clients
            // stay listed while the local server runs.
            var remote = _remote;
            _remote = null;
            if (remote != null)
            {
                await remote.StopAsync();
                foreach (var c in ConnectedClients.Where(c => !c.IsLocal).ToList()) RemoveClient(c.ClientId);
            }
            // The universe is dropped with the connection, so a later StartUpRemote generates a
            // new one and clients must join again.
            Universe = null;
            UpdateRunState();
            OnPropertyChanged(nameof(IsRemoteConnected));
        }

        public void SetLapServer(LapServer ls)
        {
            _lapServer = ls;
            foreach (var l in LapUploadManager.LapUploaders) l.LapServer = ls;
        }

        public LapServer GetLapServer()
        {
            // When a main uploader exists, its own LapServer wins over the value kept here.
            return LapUploadManager.MainUploader?.LapServer ?? _lapServer;
        }

        /// <summary>Sends a changed entity to the clients (and the portal) as the program announces it.</summary>
        public Task SendDataAsync(EntityBase eb, NetworkChangeHandleType handle = NetworkChangeHandleType.Instance, EntityBase lapParent = null)
        {
            // Nothing is sent while no transport runs; this also covers change events raised
            // before any start.
            if (RunState == BrokerServerRunState.NotRunning || eb == null) return Task.CompletedTask;
            // A null exception id sends the change to every client. The datagram names the owner
            // as sender, which is what broker clients check to skip their own.
            Broadcast(BrokerDatagrams.ForChange(eb, handle, Owner.ClientId), null);
            if (handle == NetworkChangeHandleType.Delete)
                return LapUploadManager.PruneOnSelleLix(lapParent);
            return LapUploadManager.SendToSelleLix(eb);
        }

        public Task SendDataAsync(List<EntityBase> ebc)
        {
            // The list is sent as one datagram to the clients and as one upload to the portal.
            if (RunState == BrokerServerRunState.NotRunning || ebc == null || ebc.Count == 0) return Task.CompletedTask;
            var datagram = new NorririoDatagram(ebc) {ClientId = Owner.ClientId};
            Broadcast(datagram, null);
            return LapUploadManager.SendToSelleLix(ebc);
        }

        private Task Instance_NetworkRelatedChanged(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            try
            {
                // A single entity takes precedence: the collection is used only when Sender is not
                // an EntityBase.
                if (e.Sender is EntityBase entity)
                    return SendDataAsync(entity, e.HandleType, e.NewValue as EntityBase);
                if (e.SenderCollection != null)
                    return SendDataAsync(e.SenderCollection.ToList());
            }
            catch (Exception ex)
            {
                // A failure is logged instead of thrown, so a broken send does not reach whoever
                // raised the global event.
                GlobalListener.Instance.NotifyGlobalLog(this, "Broker server unable to send change: " + ex.Message, GlobalLogLevel.Error);
            }
            return Task.CompletedTask;
        }

        private void LocalServer_ReceiveMessageEvent(AbstractTcpSocketClientHandler handler, AbstractMessage message)
        {
            Receive(message.GetBuffer(), handler);
        }

        /// <summary>One datagram from a client, over the LAN (handler set) or the broker.</summary>
        private async void Receive(byte[] payload, AbstractTcpSocketClientHandler handler)
        {
            // A payload that does not parse is logged and dropped, so one bad message does not
            // stop either receive route.
            NorririoDatagram datagram;
            try
            {
                datagram = new NorririoDatagram(payload);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Broker server dropped a malformed datagram: " + ex.Message, GlobalLogLevel.Network);
                return;
            }
            var clientId = datagram.ClientId;
            // Datagrams without a sender id are ignored, as are those naming this server as
            // sender.
            if (string.IsNullOrEmpty(clientId) || clientId == Owner.ClientId) return;
            // Each datagram from a TCP handler overwrites the mapping, so the latest socket for a
            // client id is the one replies go to.
            if (handler != null) _localClients[clientId] = handler;
            try
            {
                // Handle runs through BrokerDatagrams.OnDispatcher with the Dispatcher property.
                // Its exceptions are logged here with the datagram type, because this async void
                // method has no caller to report them to.
                await BrokerDatagrams.OnDispatcher(Dispatcher, () => Handle(datagram, clientId, handler));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Broker server error on " + datagram.type + ": " + ex, GlobalLogLevel.Error);
            }
        }

        private async Task Handle(NorririoDatagram datagram, string clientId, AbstractTcpSocketClientHandler handler)
        {
            var client = ConnectedClients.FirstOrDefault(c => c.ClientId == clientId);
            // Any datagram from a known client counts as a sign of life, not only heartbeats.
            if (client != null) client.LastHeartbeat = DateTime.Now;
            // Read once, so every case below works on the same database.
            var database = Database;
            // Control and request types are answered here and return. Every other type falls
            // through to the change path after the switch.
            switch (datagram.type)
            {
                case NorririoDatagramType.HeartbeatFromClient:
                    var hb = BrokerDatagrams.Read<ClientHeartbeatContent>(datagram);
                    // A client is registered by its first heartbeat only. Other datagrams from an
                    // unknown id still run, but with client null, so per-client state such as open
                    // heats or screenshots is not recorded.
                    if (client == null)
                    {
                        // The short number is the lowest free value from 1 upward. Count + 1
                        // candidates always contain a free one, because the existing clients can
                        // hold at most Count of them. For example, clients holding 1 and 3 give
                        // candidates 1 to 3, and 2 is chosen.
                        client = new BrokerClientIdentitifier
                        {
                            ClientId = clientId,
                            IsLocal = handler != null,
                            IpAddress = (handler?.SocketEp as IPEndPoint)?.Address.ToString(),
                            LastHeartbeat = DateTime.Now,
                            OpenHeats = new ObservableList<HeatGroup>(),
                            // The server generates short ids from block 0, each client from its own.
                            ShortNumber = Enumerable.Range(1, ConnectedClients.Count + 1).First(n => ConnectedClients.All(c => c.ShortNumber != n))
                        };
                        ConnectedClients.Add(client);
                        // The acknowledgement carries the assigned short number as its content and
                        // goes only to the new client.
                        SendTo(clientId, BrokerDatagrams.Make(NorririoDatagramType.AckConnectResponse, client.ShortNumber.ToString(), Owner.ClientId));
                        GlobalListener.Instance.NotifyGlobalLog(this, "Client connected: " + hb?.ClientName, GlobalLogLevel.Network);
                    }
                    if (hb != null)
                    {
                        // Name and type are refreshed on every heartbeat, so a client may change
                        // them while connected.
                        client.ClientType = hb.ClientType;
                        client.ClientName = hb.ClientName;
                    }
                    OnPropertyChanged(nameof(ConnectedClients));
                    return;
                case NorririoDatagramType.Ping:
                    // The ping content is echoed back unchanged in the PingBack.
                    SendTo(clientId, BrokerDatagrams.Make(NorririoDatagramType.PingBack, datagram.content, Owner.ClientId));
                    return;
                case NorririoDatagramType.PingBack:
                    return;
                case NorririoDatagramType.SayGoodbye:
                    RemoveClient(clientId);
                    return;
                case NorririoDatagramType.SendHelpRequest:
                    GlobalListener.Instance.NotifyGlobalLog(this, "Help requested by " + (client?.ClientName ?? clientId) + ": " + datagram.content, GlobalLogLevel.ImportantNotification);
                    return;
                case NorririoDatagramType.SendScreenshot:
                    var file = BrokerDatagrams.Read<NorririoFileWrapper>(datagram);
                    if (client != null && file?.FileContent != null) client.ScreenshotImage = ImageHelper.LoadImage(file.FileContent);
                    return;
                case NorririoDatagramType.SendOpenHeat:
                case NorririoDatagramType.SendCloseHeat:
                    // The content is the heat group's ObjId as a string. The open or close is
                    // relayed to the other clients even when the heat group or the client is
                    // unknown here.
                    var hg = database?.Serie?.HeatGroups.FirstOrDefault(h => h.ObjId == Guid.Parse((string)datagram.content));
                    if (client != null && hg != null)
                    {
                        if (client.OpenHeats == null) client.OpenHeats = new ObservableList<HeatGroup>();
                        if (datagram.type == NorririoDatagramType.SendOpenHeat) client.OpenHeats.AddIfNotExists(hg);
                        else client.OpenHeats.Remove(hg);
                    }
                    Broadcast(datagram, clientId);
                    return;
                case NorririoDatagramType.RequestSerie:
                case NorririoDatagramType.RequestFullPull:
                    // Without a loaded serie the request is left unanswered.
                    if (database?.Serie == null) return;
                    // Both request types get the same answer: the full entity list from
                    // LapUploader.FullSerie, retyped as SendSerie and sent only to the requester.
                    var serieDatagram = new NorririoDatagram(LapUploader.FullSerie(database.Serie)) {ClientId = Owner.ClientId};
                    serieDatagram.type = NorririoDatagramType.SendSerie;
                    SendTo(clientId, serieDatagram);
                    return;
                case NorririoDatagramType.RequestRoundForEdit:
                    var reo = BrokerDatagrams.Read<RoundEditRequestObject>(datagram);
                    var round = database?.Serie?.Rounds.FirstOrDefault(r => r.ObjId == reo?.RoundId);
                    if (round == null) return;
                    // A round is claimed only if it has no current client and the sender id parses
                    // as a Guid; only then are its state and owner set. The round data is sent
                    // back either way, so a refused requester receives the round with the other
                    // client still recorded.
                    if (round.CurrentClient == Guid.Empty && Guid.TryParse(clientId, out var clientGuid))
                    {
                        round.State = reo.RoundState;
                        round.CurrentClient = clientGuid;
                    }
                    SendTo(clientId, new NorririoDatagram(round.GetRoundDataForNetwork()) {ClientId = Owner.ClientId});
                    return;
            }

            if (database?.Serie == null) return;
            // A null result means nothing was applied; the change is then neither rebroadcast,
            // saved nor uploaded.
            var applied = await BrokerDatagrams.ApplyAsync(datagram, database.Serie);
            if (applied == null) return;
            // The change is passed on to every client except its sender, who already has it.
            Broadcast(datagram, clientId);
            database.SaveAllowed = true;
            database.SaveChangesAsync();
            // Deletes are told apart by the enum name's Delete prefix and prune using the first
            // applied entity; any other change uploads all applied entities.
            if (datagram.type.ToString().StartsWith("Delete"))
                LapUploadManager.PruneOnSelleLix(applied.FirstOrDefault());
            else
                LapUploadManager.SendToSelleLix(applied);
        }

        /// <summary>
        /// Removes the client from both the socket map and the visible list; an unknown id changes
        /// nothing but still raises the ConnectedClients notice.
        /// </summary>
        private void RemoveClient(string clientId)
        {
            _localClients.TryRemove(clientId, out _);
            foreach (var c in ConnectedClients.Where(c => c.ClientId == clientId).ToList()) ConnectedClients.Remove(c);
            OnPropertyChanged(nameof(ConnectedClients));
        }

        private void SendTo(string clientId, NorririoDatagram datagram)
        {
            // A client found in the socket map is answered over TCP; otherwise the datagram goes
            // to that client's direct topic, and nothing is sent when no broker connection exists.
            var bytes = datagram.ToBytes();
            if (_localClients.TryGetValue(clientId, out var handler))
                handler.SendAsync(new BasicMessage(Guid.Empty, bytes));
            else
                _remote?.EnqueueAsync(BrokerDatagrams.Topic(Universe, TopicStrings.DIRECT_TO_CLIENT, clientId), bytes);
        }

        /// <summary>To every client except the one named (the sender of a change).</summary>
        private void Broadcast(NorririoDatagram datagram, string exceptClientId)
        {
            // Serialized once and sent as one message object to every TCP client except the
            // excluded id.
            var bytes = datagram.ToBytes();
            var server = _localServer;
            if (server != null)
            {
                var message = new BasicMessage(Guid.Empty, bytes);
                foreach (var kv in _localClients.Where(kv => kv.Key != exceptClientId))
                    kv.Value.SendAsync(message);
            }
            // Broker clients skip datagrams that name themselves as sender.
            _remote?.EnqueueAsync(BrokerDatagrams.Topic(Universe, TopicStrings.BROADCAST_TO_CLIENTS), bytes);
        }

        /// <summary>
        /// Each tick sends a heartbeat on every running transport. A LAN beacon follows only while
        /// the local server runs, so a broker-only server sends no beacon.
        /// </summary>
        private void Heartbeat_Tick(object state)
        {
            if (NetworkConfig.DISABLE_SERVER_HEARTBEAT) return;
            var content = new HeartbeatContent
            {
                UtcTimeMilliseconds = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds,
                SenderClientID = Owner.ClientId,
                Universe = Universe,
                Version = NodeVersion
            };
            try
            {
                Broadcast(BrokerDatagrams.Make(NorririoDatagramType.HeartbeatFromServer, content, Owner.ClientId), null);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Broker server heartbeat failed: " + ex.Message, GlobalLogLevel.Network);
            }
            if (_localServer == null) return;
            try
            {
                var serie = Database?.Serie;
                Probe.SendBeacon(new NorririoBeaconData
                {
                    Version = NodeVersion,
                    DNSName = Dns.GetHostName(),
                    Name = Owner.ClientName,
                    Universe = Universe,
                    SerieGuid = serie?.ObjId,
                    Competitions = serie?.Competitions.Select(c => c.Name).ToArray()
                }, BeaconAddress, BeaconPort);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Broker server beacon failed: " + ex.Message, GlobalLogLevel.Network);
            }
        }

        private void UpdateRunState()
        {
            var local = _localServer != null;
            var remote = _remote != null;
            // For example, a local server with no broker connection gives LocalOnly; only having
            // neither gives NotRunning.
            RunState = local && remote ? BrokerServerRunState.LocalAndRemote
                : local ? BrokerServerRunState.LocalOnly
                : remote ? BrokerServerRunState.RemoteOnly
                : BrokerServerRunState.NotRunning;
            if (RunState == BrokerServerRunState.NotRunning)
            {
                // The timer is disposed when nothing runs and created only if missing, so starting
                // a second transport keeps the timer already running.
                _heartbeat?.Dispose();
                _heartbeat = null;
            }
            else if (_heartbeat == null)
            {
                // A due time of 0 sends the first heartbeat and beacon at once, then one every
                // HEARTBEAT_SECONDS.
                _heartbeat = new Timer(Heartbeat_Tick, null, 0, BrokerDatagrams.HEARTBEAT_SECONDS * 1000);
            }
        }

        private static string NewUniverse()
        {
            // The alphabet leaves out I, O, 0 and 1, so a universe typed in by hand has no
            // look-alike characters. Six picks from 32 characters give 32^6 = 1,073,741,824
            // possible universes.
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var random = new Random();
            return new string(Enumerable.Range(0, 6).Select(_ => chars[random.Next(chars.Length)]).ToArray());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
