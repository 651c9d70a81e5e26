/*
 * Runs the client side of a TCP link to a server that it finds through UDP heartbeats, and keeps a
 * local database in step with that server in both directions. Incoming TCP messages are parsed on
 * the socket callback into WorkMessageQueue. A one-shot timer drains that queue and applies
 * entities, deletions, versions, files and licences to Database. Local changes reported by
 * GlobalListener go onto BroadcastMessageQueue and a background thread sends them; sends made
 * while ShouldBeConnected is set also wait in OutputMessageQueue until the server acknowledges
 * their MessageUID, and whatever is left is resent after a reconnect. StartClient starts the
 * timers and UDP receive, Kill tears everything down, and Start rebuilds the sockets and heartbeat
 * timer afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AsyncClientServerLib.Client;
using AsyncClientServerLib.Message;
using SocketServerLib.Message;
using SocketServerLib.SocketHandler;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using norririo.resources;
using System.Windows.Threading;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Windows;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Controls;
using norririo.torrazo;
using WPFLocalizeExtension.Extensions;

#region Resharpers to ingore
// ReSharper disable FunctionComplexityOverflow
// ReSharper disable CyclomaticComplexity

#endregion

namespace norririo.asynccomm.NetworkNodes
{
    /// <summary>
    /// Keeps three queues, each with its own consumer. WorkMessageQueue is filled by the TCP
    /// receive callback and emptied by WorkTimer_Tick. BroadcastMessageQueue is filled by
    /// Instance_NetworkRelatedChanged and emptied by the DoBroadcast thread. OutputMessageQueue
    /// holds sent messages until the server acknowledges them. The TcpClient field is replaced
    /// whenever the connection closes or a connect hits a disposed client, so code should read the
    /// field afresh rather than keep a reference to the old client.
    /// </summary>
    public class NorririoClient : NorririoNetworkNode
    {
        /// <summary>
        /// Filled by Instance_NetworkRelatedChanged and drained only by the DoBroadcast thread, so
        /// local changes are sent off the thread that raised them.
        /// </summary>
        private readonly BlockingCollection<BroadcastObject> BroadcastMessageQueue;
        /// <summary>
        /// Local UDP bind address (any interface, the given udpport); kept so that Start can bind a
        /// fresh UdpClient to the same port.
        /// </summary>
        private readonly IPEndPoint localpt;
        /// <summary>
        /// Messages waiting for a SuccessReceivedMessage from the server, matched by MessageUID.
        /// Send adds to it only while ShouldBeConnected and allowQueue are both true.
        /// WorkTimer_Tick removes the acknowledged ones, and TcpClient_ConnectionEvent resends the
        /// rest on a later connection.
        /// </summary>
        private readonly BlockingCollection<BasicMessage> OutputMessageQueue;
        /// <summary>
        /// TCP port that ConnectToIp pairs with the address taken from a UDP heartbeat to build the
        /// server endpoint.
        /// </summary>
        private readonly int tcpport;
        /// <summary>
        /// Parsed datagrams from TcpClient_ReceiveMessageEvent, taken in arrival order by
        /// WorkTimer_Tick.
        /// </summary>
        private readonly BlockingCollection<NorririoDatagram> WorkMessageQueue;
        /// <summary>
        /// Created disabled and always armed as a one-shot with an Infinite period; each tick
        /// schedules the next one in its finally block.
        /// </summary>
        private readonly Timer WorkTimer;
        private IPEndPoint _currentEp;
        private bool _isConnected;
        private Competition competition;
        /// <summary>
        /// Sender of the last UDP packet, written by EndReceive by reference. ConnectToIp uses its
        /// Address, and the heartbeat check resets it to any:0 when contact is lost.
        /// </summary>
        private IPEndPoint inEndPoint;
        /// <summary>
        /// Time of the last TCP message of at least 40 bytes, compared by heartbeatTimer_Elapsed.
        /// Until the first message arrives it holds DateTime's default value, so the gap is huge
        /// and the link reads as lost.
        /// </summary>
        private DateTime lastcontact;
        /// <summary>
        /// Set by Kill and cleared by Start; while it is set, the UDP receive callback stops
        /// re-arming itself.
        /// </summary>
        private bool quitRequested;
        public BasicSocketClient TcpClient;
        private UdpClient UdpReceiver;
        /// <summary>
        /// Set at the start of each WorkTimer_Tick pass and cleared in its finally block.
        /// </summary>
        private bool WorkTimerRunning;
        /// <summary>
        /// Its token is handed to the DoBroadcast thread, and Kill cancels it to end that thread.
        /// </summary>
        private CancellationTokenSource _clientCancellationTokenSource;

        /// <summary>
        /// Builds the queues, the disabled work timer, the UDP socket and a TCP client with its
        /// three handlers, then starts the broadcast thread and subscribes to GlobalListener
        /// changes. Nothing is received or processed until StartClient arms the UDP receive and the
        /// work timer. sync is stored as DispatcherISynchronizeInvoke and may be null.
        /// </summary>
        public NorririoClient(int udpport, int tcpport, NorririoClientIdentifier owner, DispatcherISynchronizeInvoke sync = null)
        {
            OutputMessageQueue = new BlockingCollection<BasicMessage>();
            WorkMessageQueue = new BlockingCollection<NorririoDatagram>();
            BroadcastMessageQueue = new BlockingCollection<BroadcastObject>();

            // dueTime and period are both Infinite, so the timer exists but does not fire until
            // StartClient calls Change.
            WorkTimer = new Timer(WorkTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);

            // Stays false until the first TCP connection completes. Because of that, the first
            // connection skips the backlog resend and the serie request, and Send queues nothing
            // before then.
            ShouldBeConnected = false;
            Owner = owner;
            DispatcherISynchronizeInvoke = sync;

            this.tcpport = tcpport;

            // DefaultSettings is process-wide for Json.NET, so from here on every call that relies
            // on default settings writes enums as their names instead of numbers; CamelCaseText
            // false keeps those names unchanged.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                Converters =
                {
                    new StringEnumConverter
                    {
                        CamelCaseText = false
                    }
                }
            };

            localpt = new IPEndPoint(IPAddress.Any, udpport);
            UdpReceiver = new UdpClient();
            UdpReceiver.ExclusiveAddressUse = false; // only if you want to send/receive on same machine.
            UdpReceiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // Binding to any local address on udpport lets this socket receive the server
            // heartbeats that ExecuteUdpReceive uses to find the server.
            UdpReceiver.Client.Bind(localpt);
            UdpReceiver.Client.ReceiveTimeout = 3000;

            TcpClient = new BasicSocketClient();
            // All three handlers must be attached to every new BasicSocketClient, and the same
            // trio is repeated wherever TcpClient is replaced.
            TcpClient.ReceiveMessageEvent += TcpClient_ReceiveMessageEvent;
            TcpClient.CloseConnectionEvent += TcpClient_CloseConnectionEvent;
            TcpClient.ConnectionEvent += TcpClient_ConnectionEvent;

            inEndPoint = new IPEndPoint(IPAddress.Any, 0);
            // Hooks the base class's existing heartbeat timer; Start later swaps in a new
            // five-second SmartDispatcherTimer with the same action.
            HeartbeatTimer.TickAction = heartbeatTimer_Elapsed;

            _clientCancellationTokenSource = new CancellationTokenSource();
            // A background thread does not keep the process alive; this one runs DoBroadcast until
            // the token is cancelled.
            var tThread = new Thread(DoBroadcast)
            {
                IsBackground = true
            };
            tThread.Start(_clientCancellationTokenSource.Token);

            // Local entity changes reported anywhere in the process reach BroadcastMessageQueue
            // through this handler; Kill unsubscribes it.
            GlobalListener.Instance.NetworkRelatedChanged += Instance_NetworkRelatedChanged;
            
        }

        #region Public Properties
        
        /// <summary>
        /// Means the client has connected at least once and is expected to stay connected. Besides
        /// choosing the UI texts, it decides whether Send queues messages, whether a new connection
        /// resends the queue, and whether the heartbeat check runs.
        /// </summary>
        public bool ShouldBeConnected { get; set; }

        public DispatcherISynchronizeInvoke DispatcherISynchronizeInvoke { get; set; }
        
        public Competition Competition {
            get { return competition; }
            set
            {
                competition = value;
                // Raised with no arguments on every set, even when the value has not changed.
                if (CompetitionUpdate != null) CompetitionUpdate();
            }
        }

        public bool IsConnected
        {
            get
            {
                // True only when the socket library reports a live connection and the flag set by
                // the heartbeat and connection handlers is also true; either one alone is not
                // enough.
                return TcpClient != null && TcpClient.IsConnected && _isConnected;
            }
            set
            {
                // Every set raises change notices for the three UI-bound properties, and every set
                // to false raises ConnectionLost. A run of missed heartbeats therefore raises
                // ConnectionLost once per heartbeat tick.
                _isConnected = value;
                OnPropertyChanged("IsConnected");
                OnPropertyChanged("ConnectionState");
                OnPropertyChanged("ConnectionType");
                if (!value && ConnectionLost != null)
                    ConnectionLost();
            }
        }

        public override string ConnectionType
        {
            get
            {
                // Precedence is connected, then expected but down, then never connected;
                // ConnectionState maps the same three cases to green, red and yellow.
                if (IsConnected) return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:client");
                if (ShouldBeConnected) return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:client_disconnected");
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:stand_alone");
            }
        }

        public override System.Windows.Media.Brush ConnectionState
        {
            get
            {
                if (IsConnected) return System.Windows.Media.Brushes.LawnGreen;
                if (ShouldBeConnected) return System.Windows.Media.Brushes.Red;
                return System.Windows.Media.Brushes.Yellow;
            }
        }

        /// <summary>
        /// Set only in TcpClient_ConnectionEvent, and only when a ConnectionChanged handler is
        /// attached.
        /// </summary>
        public IPEndPoint CurrentEp
        {
            get { return _currentEp; }
            set { _currentEp = value; OnPropertyChanged("CurrentEp"); }
        }

        #endregion

        #region Workers
        /// <summary>
        /// Receives command codes and interprets them as a norririo special
        /// </summary>
        /// <param name="state"></param>
        private void WorkTimer_Tick(object state)
        {
            try
            {
                if (WorkTimerRunning) return;
                WorkTimerRunning = true;
                // Read Network Packet if available
                var dbReload = false;
                // Drains the whole queue in one pass. GlobalListener.Notificate is held false
                // while commands are applied and is set true again after the loop.
                while (WorkMessageQueue.Count > 0)
                {
                    GlobalListener.Instance.Notificate = false;

                    NorririoDatagram command;
                    // TryTake waits up to 200 ms and leaves command null on timeout; the null
                    // check below skips that case.
                    WorkMessageQueue.TryTake(out command, 200);
                    if (command != null)
                    {
                        // Saving is blocked while each command is applied; the finally block and
                        // the deferred save after the loop turn it back on.
                        if (Database != null)
                            Database.SaveAllowed = false;

                        // Inside this switch, continue moves the while loop on to the next queued
                        // command rather than only leaving the switch.
                        switch (command.type)
                        {
                            // Acknowledgement from the server, whose content is the MessageUID of
                            // an earlier send. Removing the message from OutputMessageQueue stops
                            // it being resent on the next connection; an unknown id is ignored.
                            case NorririoDatagramType.SuccessReceivedMessage:
                                var msgUuid = command.content as string;
                                var msg = OutputMessageQueue.FirstOrDefault(m => m.MessageUID == msgUuid);
                                if (msg == null) continue;

                                OutputMessageQueue.Remove(msg);
                                GlobalListener.Instance.NotifyGlobalLog(this, "Removed Msg: " + msgUuid, GlobalLogLevel.Error);

                                continue;


                            case NorririoDatagramType.HeartbeatFromServer:
                                // Send Heartbeat
                                GlobalListener.Instance.NotifyGlobalLog(this, "Current Queue state:" + OutputMessageQueue.Count, GlobalLogLevel.Error);
                                // Replies at once with a client heartbeat carrying Owner, sent
                                // synchronously and never queued for acknowledgement.
                                var heartbeat = new NorririoDatagram
                                {
                                    type = NorririoDatagramType.HeartbeatFromClient,
                                    content = Owner
                                };
                                SendDatagram(heartbeat, false, false);

                                continue;


                            // Full serie from the server. The entities are materialised against
                            // the current serie and saved straight away. Then, if a DatabaseUpdate
                            // handler exists, the first Serie among them becomes Database.Serie,
                            // is added to the context if its ObjId is new, and is passed to the
                            // handler.
                            case NorririoDatagramType.SendSerie:
                                #region Send Serie

                                try
                                {
                                    if (Database == null || Database.Serie == null)
                                    {
                                        GlobalListener.Instance.NotifyGlobalLog(this, "Received Single Network Packet, but no DB or Serie loaded, skipping");
                                        continue;
                                    }
                                    var entities = command.GetEntityCollection(Database.Serie);
                                    Database.SaveAllowed = true;
                                    Database.SaveChanges(true);

                                    if (DatabaseUpdate != null)
                                    {
                                        var serie = entities.FirstOrDefault(s => s.GetType() == typeof(Serie)) as Serie;
                                        Database.Serie = serie;

                                        // Checks the context's serie ObjIds to decide whether the
                                        // serie is new. The add is saved through
                                        // Dispatcher.Invoke, which blocks this tick until the save
                                        // on the dispatcher thread is done.
                                        if (!Database.Context.dbsSeries.Select(s => s.ObjId).Contains(serie.ObjId))
                                        {
                                            Database.Context.dbsSeries.Add(serie);
                                            Dispatcher.Invoke(() =>
                                            {
                                                Database.SaveChanges(true);
                                            }, DispatcherPriority.Normal);
                                        }
                                        
                                        DatabaseUpdate(serie);
                                    }
                                }
                                catch (Exception wse)
                                {
                                    GlobalListener.Instance.NotifyGlobalLog(this, "Error on loading Structur from Server: " + wse.ToString(), GlobalLogLevel.Critical);
                                }
                                finally
                                {
                                    // Notifications are switched back on even when loading fails;
                                    // the next queued command switches them off again.
                                    GlobalListener.Instance.Notificate = true;
                                }
                                continue;
                                #endregion

                            // Single-entity updates change only the in-memory serie. dbReload
                            // defers the save to one dispatcher call after the whole queue is
                            // drained, so a burst of ten updates costs one save rather than ten.
                            case NorririoDatagramType.SendCompetition:
                            case NorririoDatagramType.SendRound:
                            case NorririoDatagramType.SendSingleEntry:
                            case NorririoDatagramType.SendMultiEntry:
                            case NorririoDatagramType.SendResult:
                            case NorririoDatagramType.SendCompetitor:
                            case NorririoDatagramType.SendHeatGroup:
                            case NorririoDatagramType.SendClass:
                            case NorririoDatagramType.SendEventsClasses:
                            case NorririoDatagramType.SendClub:
                            case NorririoDatagramType.SendHeight:
                            case NorririoDatagramType.SendRelayMember:
                            case NorririoDatagramType.SendIntermediateTime:
                            case NorririoDatagramType.SendEvent:
                            case NorririoDatagramType.SendSquadStart:
                            case NorririoDatagramType.SendWeather:
                            case NorririoDatagramType.SendAlternativeEvaluation:
                            case NorririoDatagramType.SendCategory:
                                if (Database == null || Database.Serie == null)
                                {
                                    GlobalListener.Instance.NotifyGlobalLog(this, "Received Single Network Packet, but no DB or Serie loaded, skipping");
                                    continue;
                                }
                                command.GetEntity(Database.Serie);
                                dbReload = true;
                                continue;

                            // Same handling as the single-entity case, for a datagram that carries
                            // several entities.
                            case NorririoDatagramType.SendCollection:
                                if (Database == null || Database.Serie == null)
                                {
                                    GlobalListener.Instance.NotifyGlobalLog(this, "Received Collection Network Packet, but no DB or Serie loaded, skipping");
                                    continue;
                                }
                                command.GetEntityCollection(Database.Serie);
                                dbReload = true;
                                continue;

                            

                            // Deletions from the server, applied through DeleteEntity against the
                            // current serie and saved by the same deferred save.
                            case NorririoDatagramType.DeleteCompetitor:
                            case NorririoDatagramType.DeleteRound:
                            case NorririoDatagramType.DeleteEvent:
                            case NorririoDatagramType.DeleteHeatGroup:
                            case NorririoDatagramType.DeleteRelayMember:
                            case NorririoDatagramType.DeleteHeight:
                            case NorririoDatagramType.DeleteSquadStart:
                            case NorririoDatagramType.DeleteSingleEntry:
                            case NorririoDatagramType.DeleteMultiEntry:
                            case NorririoDatagramType.DeleteClub:
                                if (Database == null || Database.Serie == null)
                                {
                                    GlobalListener.Instance.NotifyGlobalLog(this, "Received Delete Network Packet, but no DB or Serie loaded, skipping");
                                    continue;
                                }
                                command.DeleteEntity(Database.Serie);
                                dbReload = true;
                                continue;

                          
                                

                            // Compares this node's version with the server's. On a mismatch the
                            // user is asked through a modal box, which holds this tick until
                            // answered, and a Yes sends a RequestUpdateFile datagram. A null
                            // NodeVersion skips the check.
                            case NorririoDatagramType.SendVersion:
                                var serverVersion = command.content as Version;
                                if (NodeVersion != null && !NodeVersion.Equals(serverVersion))
                                {
                                    if (MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:version_check_update_client_server_text"),NodeVersion,serverVersion), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:version_check_update_client_server_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                                    {
                                        SendDatagram(new NorririoDatagram{content = "GIVE UPDATE", type=NorririoDatagramType.RequestUpdateFile });
                                    }
                                }
                                continue;

                            // Passes the wrapper to FileReceived; with no handler attached, the
                            // file is dropped.
                            case NorririoDatagramType.SendFile:
                                var fileWrapper = command.content as NorririoFileWrapper;
                                if (FileReceived != null)
                                    FileReceived(fileWrapper);
                                continue;
                            // Keeps the licence only if it covers the NORRIRIO module; otherwise
                            // the current Licence stays. break here leaves only the switch, so the
                            // loop carries on as with continue.
                            case NorririoDatagramType.SendLicence:
                                var license = command.content as NorririoLicense;
                                if (license != null && license.IsModuleLicensed(NorririoModule.NORRIRIO))
                                    Licence = license;
                                break;
                        }
                    }
                }
                // Runs once per drain: saving is re-enabled and an async save is queued on the
                // dispatcher at Loaded priority.
                if (Database != null && dbReload)
                    Dispatcher.BeginInvoke(new Action(async () =>
                    {
                        Database.SaveAllowed = true;
                        Database.SaveChangesAsync();
                    }), DispatcherPriority.Loaded);
                GlobalListener.Instance.Notificate = true;
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Norririo Client Error: " + ex, GlobalLogLevel.Error);
            }
            finally
            {
                // Always re-enables saving and schedules the next tick WORKTICK_TIME later, even
                // after an exception, so one bad command does not stop later processing.
                if(Database!=null)
                    Database.SaveAllowed = true;
                WorkTimerRunning = false;
                WorkTimer.Change(WORKTICK_TIME, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Starts processing. It starts the heartbeat check, posts the first UDP receive (each
        /// callback posts the next one), and schedules the first work tick. WorkTimerRunning is
        /// cleared first so that the first tick runs.
        /// </summary>
        public void StartClient()
        {
            HeartbeatTimer.Start();

            DoUdpReceive();

            WorkTimerRunning = false;
            WorkTimer.Change(WORKTICK_TIME, Timeout.Infinite);
        }

        #endregion

        #region Events
        /// <summary>
        /// NonSerialized on the backing field keeps subscribed handlers out of any binary
        /// serialisation of the node; the same holds for each event below.
        /// </summary>
        [field: NonSerialized]
        public event OnCompetitionUpdate CompetitionUpdate;
        [field: NonSerialized]
        public event OnConnectionLost ConnectionLost;
        [field: NonSerialized]
        public event OnDatabaseUpdate DatabaseUpdate;
        [field: NonSerialized]
        public event OnFileReceived FileReceived;
        [field: NonSerialized]
        public event OnConnectionEventHandler ConnectionChanged;
        #endregion

        #region Networker

        // EVENTS ----------------------------------

        private void TcpClient_ConnectionEvent(AbstractTcpSocketClientHandler handler)
        {
            // Called by the socket client when a TCP connection is made. The heartbeat timer is
            // started if needed so loss detection begins. ConnectionChanged receives the server
            // endpoint and the current ShouldBeConnected, which is false on the first connection
            // after construction or Kill. Only on later connections is the backlog resent and the
            // serie requested.
            GlobalListener.Instance.NotifyGlobalLog(this, "Found Connection to Server");
            var conn = ConnectionChanged;
            IsConnected = TcpClient.IsConnected;
            if (!HeartbeatTimer.IsEnabled) HeartbeatTimer.Start();
            if (conn != null) {
                IPEndPoint ep = null;
                // If the endpoint lookup throws, the error is ignored and the handler receives a
                // null endpoint.
                try { ep = handler.SocketEp as IPEndPoint; }
                catch (Exception) { }

                CurrentEp = ep;
                conn(ep, ShouldBeConnected);
            }
            if (ShouldBeConnected)
            {
                try
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Firing OutputQueue");
                    // Resend loop. Each message is taken and sent synchronously without
                    // re-queueing, so once resent it no longer waits for an acknowledgement. On
                    // the first failure that message goes back at the tail of the queue and the
                    // loop stops, leaving the rest for the next connection.
                    while (OutputMessageQueue.Count > 0)
                    {
                        BasicMessage ttm;
                        OutputMessageQueue.TryTake(out ttm, 5);
                        if (!Send(TcpClient, ttm, false, false))
                        {
                            OutputMessageQueue.Add(ttm);
                            break;
                        }
                    }
                    // Request Serie
                    RequestSerie();
                } catch(Exception ex) {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Problem dequeueing OutputQueue: " + ex);
                }
            }
            // Set last, so the branch above runs only from the second connection onward; from now
            // on Send queues messages and the heartbeat check is active.
            ShouldBeConnected = true;
            GlobalListener.Instance.NotifyGlobalLog(this, "Connection routine finished");
        }

        /// <summary>
        /// Body of the background broadcast thread. Every 100 ms it empties BroadcastMessageQueue,
        /// turns each item into a datagram and sends it asynchronously through Send with queueing
        /// allowed. Exceptions per item and per pass are swallowed, so a failing item is lost but
        /// the thread keeps running. Only cancellation of the token ends the thread, and it is
        /// checked once per pass.
        /// </summary>
        private void DoBroadcast(object cancelToken)
        {
            while (true)
            {
                if (((CancellationToken)cancelToken).IsCancellationRequested)
                {
                    GlobalListener.Instance.NotifyGlobalLog(
                        this,
                        "NORRIRIO Client received CancelationToken. Aborting Broadcasting NOW!",
                        GlobalLogLevel.Error
                        );
                    return;
                }

                try
                {
                    while (BroadcastMessageQueue.Count > 0)
                    {
                        try
                        {
                            BroadcastObject broadcast;
                            BroadcastMessageQueue.TryTake(out broadcast);
                            if (broadcast != null)
                            {
                                if (broadcast.Entity != null)
                                {
                                    var entity = broadcast.Entity;
                                    // Opening a heat, closing a heat and reopening a round send
                                    // only the entity's ObjId as text; the handler type chooses
                                    // the datagram type.
                                    if (broadcast.HandlerType == NetworkChangeHandleType.OpenHeat)
                                    {
                                        var datagram = new NorririoDatagram
                                        {
                                            type = NorririoDatagramType.SendOpenHeat,
                                            content = entity.ObjId.ToString()
                                        };
                                        var msg = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
                                        Send(TcpClient, msg);
                                    }
                                    else if (broadcast.HandlerType ==  NetworkChangeHandleType.CloseHeat)
                                    {
                                        var datagram = new NorririoDatagram
                                        {
                                            type = NorririoDatagramType.SendCloseHeat,
                                            content = entity.ObjId.ToString()
                                        };
                                        var msg = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
                                        Send(TcpClient, msg);
                                    }
                                    else if (broadcast.HandlerType == NetworkChangeHandleType.ReopenRound)
                                    {
                                        var datagram = new NorririoDatagram
                                        {
                                            type = NorririoDatagramType.ReopenRound,
                                            content = entity.ObjId.ToString() 
                                        };
                                        var msg = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
                                        Send(TcpClient, msg);
                                    }
                                    else if (broadcast.HandlerType == NetworkChangeHandleType.Delete)
                                    {
                                        // Maps the entity's runtime type to the matching delete
                                        // type, checked in this order; any other type leaves the
                                        // datagram type at its default. Only the ObjId travels.
                                        var datagram = new NorririoDatagram();

                                        if (entity is Competitor)
                                            datagram.type = NorririoDatagramType.DeleteCompetitor;
                                        else if (entity is Club)
                                            datagram.type = NorririoDatagramType.DeleteClub;
                                        else if (entity is SingleEntry)
                                            datagram.type = NorririoDatagramType.DeleteSingleEntry;
                                        else if (entity is MultiEntry)
                                            datagram.type = NorririoDatagramType.DeleteMultiEntry;
                                        else if (entity is HeatGroup)
                                            datagram.type = NorririoDatagramType.DeleteHeatGroup;
                                        else if (entity is RelayMember)
                                            datagram.type = NorririoDatagramType.DeleteRelayMember;
                                        else if (entity is Height)
                                            datagram.type = NorririoDatagramType.DeleteHeight;
                                        else if (entity is SquadStart)
                                            datagram.type = NorririoDatagramType.DeleteSquadStart;
                                        else if (entity is Round)
                                            datagram.type = NorririoDatagramType.DeleteRound;
                                        else if (entity is Event)
                                            datagram.type = NorririoDatagramType.DeleteEvent;

                                        datagram.content = entity.ObjId.ToString();
                                        var msg = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
                                        Send(TcpClient, msg);
                                    }
                                    else
                                    {
                                        //Entity
                                        SendEntity(entity);
                                    }
                                }
                                else if (broadcast.EntityList != null)
                                {
                                    //Collection
                                    var datagram = new NorririoDatagram(broadcast.EntityList);
                                    // An entity list goes out as one collection datagram built
                                    // from the list.
                                    var msg = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
                                    Send(TcpClient, msg);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            
                        }
                    }
                    // Pause between passes, so a new item waits up to about 100 ms before it is
                    // sent.
                    Thread.Sleep(100);
                }
                catch (Exception)
                {
                    
                }
            }
        }
# region createBroadcast
        /// <summary>
        /// Encodes the image as PNG in memory and sends it as a screenshot file wrapper. It uses
        /// SendDatagram's defaults, so it is queued for acknowledgement while ShouldBeConnected is
        /// true.
        /// </summary>
        public void SendScreenshot(System.Drawing.Image img)
        {
            var imageStream = new MemoryStream();
            img.Save(imageStream, ImageFormat.Png);

            var wrapper = new NorririoFileWrapper
            {
                FileContent = imageStream.ToArray(),
                FileType = FileType.Screenshot,
                Filename = "screenshot.png"
            };

            var msg = new NorririoDatagram
            {
                type = NorririoDatagramType.SendScreenshot,
                content = wrapper
            };

            SendDatagram(msg);
        }

        /// <summary>
        /// GlobalListener change handler; it only enqueues and leaves the sending to DoBroadcast.
        /// An entity takes precedence over a collection. If Sender is set but is not an EntityBase,
        /// an empty BroadcastObject is still queued and DoBroadcast sends nothing for it.
        /// </summary>
        private async Task Instance_NetworkRelatedChanged(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            var msg = new BroadcastObject();
            if (e.Sender != null)
            {
                //Send Entity
                var ent = e.Sender as EntityBase;
                if (ent != null)
                {
                    msg.Entity = ent;
                    msg.HandlerType = e.HandleType;
                }
            }
            else if (e.SenderCollection != null)
            {
                //Send Enumeration
                if (e.SenderCollection != null) msg.EntityList = e.SenderCollection.ToList();
            }
            BroadcastMessageQueue.Add(msg);
        }
        #endregion
        /// <summary>
        /// Heartbeat check, run on each HeartbeatTimer tick while ShouldBeConnected is true. If the
        /// last TCP message is more than 6 seconds old (for example 7.2 s), the UDP endpoint is
        /// reset, the link is marked lost and a client heartbeat is sent synchronously without
        /// queueing; otherwise the flag goes back to true. With the five-second timer that Start
        /// creates, a silent server is noticed within about 6 to 11 seconds.
        /// </summary>
        private void heartbeatTimer_Elapsed()
        {
            if (!ShouldBeConnected) return;
            var diff = DateTime.Now.Subtract(lastcontact).TotalSeconds;
            
            if (diff > 6)
            {
                inEndPoint = new IPEndPoint(IPAddress.Any, 0);
                GlobalListener.Instance.NotifyGlobalLog(this, "Heartbeat missing since " + diff);
                IsConnected = false;
                var heartbeat = new NorririoDatagram
                {
                    type = NorririoDatagramType.HeartbeatFromClient,
                    content = Owner
                };
                var heartbeatMessage = new BasicMessage(Owner.Sender_guid, heartbeat.ToBytes());
                Send(TcpClient, heartbeatMessage, false, false);
                return;
            }
            IsConnected = true;
        }

        /// <summary>
        /// When the socket closes, the old client is detached from all three handlers and replaced
        /// with a new, unconnected one, so a later ConnectToIp works on a fresh object.
        /// ShouldBeConnected stays true, so the next server heartbeat over UDP starts a reconnect
        /// and the backlog is resent.
        /// </summary>
        private void TcpClient_CloseConnectionEvent(AbstractTcpSocketClientHandler handler)
        {
            TcpClient.ConnectionEvent -= TcpClient_ConnectionEvent;
            TcpClient.ReceiveMessageEvent -= TcpClient_ReceiveMessageEvent;
            TcpClient.CloseConnectionEvent -= TcpClient_CloseConnectionEvent;
            TcpClient = new BasicSocketClient();
            TcpClient.ConnectionEvent += TcpClient_ConnectionEvent;
            TcpClient.ReceiveMessageEvent += TcpClient_ReceiveMessageEvent;
            TcpClient.CloseConnectionEvent += TcpClient_CloseConnectionEvent;
            IsConnected = TcpClient.IsConnected;
            GlobalListener.Instance.NotifyGlobalLog(this, "Lost Socket Connection to Server");
        }

        private void TcpClient_ReceiveMessageEvent(AbstractTcpSocketClientHandler handler, AbstractMessage message)
        {
            // Runs on the socket library's callback. Messages shorter than 40 bytes are ignored
            // and do not count as contact. Anything longer refreshes lastcontact before parsing,
            // so even a message that fails to parse keeps the link alive. Parsed datagrams are
            // only enqueued here; WorkTimer_Tick applies them.
            if (message.MessageLength < 40) return;
            try { lastcontact = DateTime.Now; } catch (Exception) { }
            try
            {
                var command = new NorririoDatagram(message.GetBuffer());
                WorkMessageQueue.Add(command);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error receiving Message: " + ex, GlobalLogLevel.Error);
                GlobalListener.Instance.Notificate = true;
            }
        }

        // UDP, DATA HANDLING -----------------------

        public void Kill()
        {
            // Shutdown order: say goodbye over TCP while the socket is still open, stop taking
            // local changes, close UDP, cancel the broadcast thread, then stop the timers and
            // close TCP. A failed goodbye is logged and the remaining steps still run. With
            // ShouldBeConnected false, ConnectionType falls back to the stand-alone text once
            // IsConnected reads false.
            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client received KILL Sig", GlobalLogLevel.Error);
            try {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client saying Goodbye to Server");
                var goodbyemessage = new NorririoDatagram
                {
                    type = NorririoDatagramType.SayGoodbye,
                    content = Owner
                };
                var hellomsg = new BasicMessage(Owner.Sender_guid, goodbyemessage.ToBytes());
                Send(TcpClient, hellomsg, false, false);
            }
            catch (Exception ex) { GlobalListener.Instance.NotifyGlobalLog(this, "Unable to say goodbye to Server: " + ex, GlobalLogLevel.Error); }
            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client sent Goodbye to Server, detaching Events");
            GlobalListener.Instance.NetworkRelatedChanged -= Instance_NetworkRelatedChanged;
            try
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client Closing UDP Channels");
                // Closing the socket ends any pending receive; ExecuteUdpReceive then meets
                // ObjectDisposedException and logs it.
                UdpReceiver.Client.Close();
            }catch (Exception) {}

            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client sending CancellationToken to Workers");
            // The broadcast thread sees the cancellation at the top of its next pass and exits
            // after its current pass.
            _clientCancellationTokenSource.Cancel();
            quitRequested = true;
            ShouldBeConnected = false;
            if (WorkTimer != null) {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client stopping Worktimer");
                WorkTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            if (HeartbeatTimer != null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client stopping Heartbeat");
                HeartbeatTimer.Stop();
                HeartbeatTimer.Dispose();
            }
            if (TcpClient != null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client closing TCP Channels");
                TcpClient.Close();
                TcpClient.ReceiveMessageEvent -= TcpClient_ReceiveMessageEvent;
            }
            OnPropertyChanged("ConnectionState");
            OnPropertyChanged("ConnectionType");
            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Client kill success. Sending Notification to UI");
        }

        /// <summary>
        /// Rebuilds the client after Kill: a new UDP socket bound to the same local port, a new TCP
        /// client with its handlers, and a new five-second heartbeat timer running the check. It
        /// starts nothing itself; StartClient still has to run before anything is received or
        /// processed.
        /// </summary>
        public void Start()
        {
            quitRequested = false;
            UdpReceiver = new UdpClient();
            UdpReceiver.ExclusiveAddressUse = false; // only if you want to send/receive on same machine.
            UdpReceiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            UdpReceiver.Client.Bind(localpt);
            UdpReceiver.Client.ReceiveTimeout = 3000;

            TcpClient = new BasicSocketClient();
            TcpClient.CloseConnectionEvent += TcpClient_CloseConnectionEvent;
            TcpClient.ConnectionEvent += TcpClient_ConnectionEvent;
            TcpClient.ReceiveMessageEvent += TcpClient_ReceiveMessageEvent;

            HeartbeatTimer = new SmartDispatcherTimer(TimeSpan.FromSeconds(5)) {TickAction = heartbeatTimer_Elapsed};

            OnPropertyChanged("ConnectionState");
            OnPropertyChanged("ConnectionType");
        }

        /// <summary>
        /// Wraps the datagram in a BasicMessage stamped with Owner.Sender_guid and sends it through
        /// the overload below.
        /// </summary>
        private bool Send(BasicSocketClient client, NorririoDatagram datagram, bool allowQueue = true, bool sendAsync = true)
        {
            var msg = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
            return Send(client, msg, allowQueue, sendAsync);
        }

        /// <summary>
        /// Common send path. When ShouldBeConnected and allowQueue are both true, the message goes
        /// onto OutputMessageQueue to wait for an acknowledgement, whether or not the send
        /// succeeds. An async send returns true without knowing the outcome. A sync send returns
        /// the client's result, which the resend loop in TcpClient_ConnectionEvent uses to decide
        /// when to stop.
        /// </summary>
        private bool Send(BasicSocketClient client, BasicMessage message, bool allowQueue = true, bool sendAsync = true)
        {
            var isSent = false;
            if (ShouldBeConnected && allowQueue)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Outbound Msg: " + message.MessageUID);
                OutputMessageQueue.Add(message);
            }
            if (sendAsync)
            {
                client.SendAsync(message);
                isSent = true;
            } else
            {
                isSent = client.Send(message);
            }

            // Only logs: an unqueued message sent while the socket is down is not kept anywhere.
            if (!TcpClient.IsConnected && ShouldBeConnected && !allowQueue) GlobalListener.Instance.NotifyGlobalLog(this, "Client dropped Message!");
            return isSent;
        }

        /// <summary>
        /// Connects TcpClient to ipad on tcpport, on the dispatcher thread. If the client was
        /// disposed, a new one is created and wired up without connecting; the next UDP server
        /// heartbeat that arrives while TCP is down calls this method again.
        /// </summary>
        public void ConnectToIp(IPAddress ipad)
        {
            try
            {
                var newEndPoint = new IPEndPoint(ipad, tcpport);
                Dispatcher.Invoke(() => {
                    TcpClient.Connect(newEndPoint);
                }, DispatcherPriority.Normal);
            }
            catch (ObjectDisposedException)
            {
                Dispatcher.Invoke(() => {
                    TcpClient = new BasicSocketClient();
                    TcpClient.ConnectionEvent += TcpClient_ConnectionEvent;
                    TcpClient.ReceiveMessageEvent += TcpClient_ReceiveMessageEvent;
                    TcpClient.CloseConnectionEvent += TcpClient_CloseConnectionEvent;
                }, DispatcherPriority.Normal);
            }
        }

        private void ExecuteUdpReceive(IAsyncResult res)
        {
            // UDP receive callback. The next receive is posted before this packet is handled, so
            // the socket is listening again while this one is processed. A server heartbeat that
            // arrives while TCP is down makes this client connect to the heartbeat's sender
            // address, unless Owner's sender type is Other.
            try
            {
                if (quitRequested)
                    return;
                // EndReceive writes the sender into inEndPoint by reference, and the connect below
                // relies on that address.
                var data = UdpReceiver.EndReceive(res, ref inEndPoint);
                if (!quitRequested)
                    DoUdpReceive();
                var command = new NorririoDatagram(data);
                // Refreshes the connection flag on every UDP packet, so while TCP is down each
                // packet raises ConnectionLost again.
                IsConnected = TcpClient.IsConnected;
                if (TcpClient != null && !TcpClient.IsConnected && command.type == NorririoDatagramType.HeartbeatFromServer && Owner.Sender_type != NorririoDatagramSenderType.Other)
                {
                    try
                    {
                        ConnectToIp(inEndPoint.Address);
                    }
                    catch (Exception ex) { GlobalListener.Instance.NotifyGlobalLog(this, "Critical Error on Connect via UDP IP" + ex); }
                }
                else if (TcpClient != null && command.type == NorririoDatagramType.HeartbeatFromServer && Owner.Sender_type != NorririoDatagramSenderType.Other)
                {
                    try
                    {
                        var heartbeat = new NorririoDatagram
                        {
                            type = NorririoDatagramType.HeartbeatFromClient,
                            content = Owner
                        };
                        var msg = new BasicMessage(Owner.Sender_guid, heartbeat.ToBytes());
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Ping Transmission failed in unknown state: " + ex + " Starting Reconnection");
                        TcpClient.Close();
                    }
                }
            }
            catch (ObjectDisposedException odx)
            {
                // Reached when Kill or Start has closed the old UDP socket while a receive was
                // still pending.
                GlobalListener.Instance.NotifyGlobalLog(this, "UDP Received something after Shutdown " + odx);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Something went wrong in UDP: " + ex);
            }
        }

        /// <summary>
        /// Posts one asynchronous receive, and ExecuteUdpReceive posts the next. Exceptions here
        /// are swallowed, and after one no receive is pending until this method runs again.
        /// </summary>
        private void DoUdpReceive()
        {
            try
            {
                UdpReceiver.BeginReceive(ExecuteUdpReceive, null);
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks the server for a round in a target state. It is sent once, asynchronously, and not
        /// queued for acknowledgement, so it is lost if the link is down.
        /// </summary>
        public void RequestRoundForEdit(Round requestedRound, RoundState targetState)
        {
            var msg = new NorririoDatagram();
            var roundEdit = new RoundEditRequestObject
            {
                RoundId = requestedRound.ObjId,
                RoundState = targetState,
            };
            msg.type = NorririoDatagramType.RequestRoundForEdit;
            msg.content = roundEdit;
            var dm = new BasicMessage(Owner.Sender_guid, msg.ToBytes());
            Send(TcpClient, dm, false, true);
        }



        /// <summary>
        /// Serialises the entity into a datagram and passes it through SendDatagram and SendMessage
        /// to Send with the same flags.
        /// </summary>
        public bool SendEntity(EntityBase entity, bool allowQueue = true, bool sendAsync = true)
        {
            var com = new NorririoDatagram(entity);
            GlobalListener.Instance.NotifyGlobalLog(this, "Client sending Entity over Network: " + entity);
            return SendDatagram(com, allowQueue, sendAsync);
        }

        public bool SendDatagram(NorririoDatagram df, bool allowQueue = true, bool sendAsync = true)
        {
            var msg = new BasicMessage(Owner.Sender_guid, df.ToBytes());
            return SendMessage(msg, allowQueue, sendAsync);
        }

        public bool SendMessage(BasicMessage bm, bool allowQueue = true, bool sendAsync = true)
        {
            return Send(TcpClient, bm, allowQueue, sendAsync);
        }

        /// <summary>
        /// Sent with Send's defaults, so it is queued for acknowledgement while ShouldBeConnected
        /// is true.
        /// </summary>
        public void RequestCompetition()
        {
            var hello = new NorririoDatagram
            {
                type = NorririoDatagramType.RequestCompetition,
                content = "REQUEST COMPETITION"
            };
            var hellomsg = new BasicMessage(Owner.Sender_guid, hello.ToBytes());
            Send(TcpClient, hellomsg);
        }

        /// <summary>
        /// Called after each reconnect. The server's reply arrives as a SendSerie datagram and is
        /// handled in WorkTimer_Tick.
        /// </summary>
        public void RequestSerie()
        {
            var hello = new NorririoDatagram
            {
                type = NorririoDatagramType.RequestSerie,
                content = "REQUEST SERIE"
            };
            var hellomsg = new BasicMessage(Owner.Sender_guid, hello.ToBytes());
            Send(TcpClient, hellomsg);
        }
    }

        #endregion


}
