/*
 * Runs the server side of a local competition network: it receives client messages over TCP,
 * applies the entity changes they carry to the shared Serie, and passes them on to the other
 * clients, while a UDP heartbeat announces the server. Three queues separate the threads. TCP
 * receive events go into WorkMessageQueue, which WorkTimer_Tick drains. Local change notifications
 * from GlobalListener go into BroadcastMessageQueue, which the DoBroadcast thread drains.
 * Serialized upload payloads go into UploadQueue, which UploadTimer_Tick posts over HTTP while
 * SendToSellelix is on. StartUp must run first to create the sockets, heartbeat and worker thread
 * and to arm the one-shot timers; Kill shuts these down, and a separate SignalR hub connection
 * reports its state through LiveLinkState.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using AsyncClientServerLib.Message;
using AsyncClientServerLib.Server;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SocketServerLib.Message;
using SocketServerLib.Server;
using SocketServerLib.SocketHandler;
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.competition.SelleLixLink;
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Helper;
using norririo.torrazo;
using BRARETEC.Core.Dispatcher;
using Enums = norririo.resources.Enums;

namespace norririo.asynccomm.NetworkNodes
{
    public class NorririoServer : NorririoNetworkNode
    {
        /// <summary>
        /// Dependency property behind LiveLinkState so WPF bindings see SignalR link changes; the
        /// hub event handlers set it only through the Dispatcher, because SetValue has to run on
        /// the thread that owns this object.
        /// </summary>
        public static readonly DependencyProperty LiveLinkStateProperty = DependencyProperty.Register(
            "LiveLinkState", typeof(Enums.LiveLinkState), typeof(NorririoServer), new PropertyMetadata(default(Enums.LiveLinkState)));


        /// <summary>
        /// Filled by Instance_NetworkRelatedChanged with local edits and drained only by the
        /// DoBroadcast thread; BlockingCollection lets the raising thread and that thread use it
        /// without further locking.
        /// </summary>
        private readonly BlockingCollection<BroadcastObject> BroadcastMessageQueue;
        /// <summary>
        /// Filled by TcpServer_ReceiveMessageEvent with each received message and its sending
        /// handler, and drained by WorkTimer_Tick, so socket callbacks only enqueue and message
        /// handling runs one batch per timer tick.
        /// </summary>
        private readonly BlockingCollection<BroadcastObject> WorkMessageQueue;
        /// <summary>
        /// One-shot timer: created disarmed, first armed in StartUp, and re-armed in the tick's
        /// finally block, so the next tick is scheduled only after the current one has finished.
        /// </summary>
        private readonly Timer WorkTimer;
        /// <summary>
        /// Holds serialized upload JSON from UploadData; entries are added only while
        /// SendToSellelix is true and are posted one at a time by UploadTimer_Tick.
        /// </summary>
        private readonly BlockingCollection<string> UploadQueue;
        /// <summary>
        /// Armed and re-armed the same way as WorkTimer, with UPLOADTICK_TIME as its delay.
        /// </summary>
        private readonly Timer UploadTimer;
        private readonly object LockObject = new object();
        private readonly Mutex receiveMutex = new Mutex();
        /// <summary>
        /// Set while a tick of the matching timer is working through its queue, and cleared in that
        /// tick's finally block.
        /// </summary>
        private bool UploadTimerRunning;
        private bool WorkTimerRunning;

        /// <summary>
        /// Wrapper over LiveLinkStateProperty; reads and writes must happen on the Dispatcher
        /// thread, which is why every hub handler marshals its update.
        /// </summary>
        public Enums.LiveLinkState LiveLinkState
        {
            get { return (Enums.LiveLinkState)GetValue(LiveLinkStateProperty); }
            set { SetValue(LiveLinkStateProperty, value); }
        }

        /// <summary>
        /// Base addresses of the infosystem concentrators; UpdateAllCis posts each broadcast
        /// datagram to every address in this list through SendToCis.
        /// </summary>
        public ObservableList<string> InfosystemConcentrators { get; set; }

        /// <summary>
        /// Builds the queues and disarmed timers and subscribes to change notifications, but starts
        /// no networking; sockets, heartbeat and worker thread exist only after StartUp.
        /// </summary>
        public NorririoServer(int udpport, int tcpport, NorririoClientIdentifier owner)
        {
            // Both remote channels start off: the hub link will not auto-reconnect and UploadData
            // discards payloads until each flag is set.
            SignalRshouldBeConnected = false;
            SendToSellelix = false;
            BroadcastMessageQueue = new BlockingCollection<BroadcastObject>();
            WorkMessageQueue = new BlockingCollection<BroadcastObject>();
            UploadQueue = new BlockingCollection<string>();
            // A due time and period of Timeout.Infinite create the timer stopped; StartUp arms it
            // with Change.
            WorkTimer = new Timer(WorkTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);
            UploadTimer = new Timer(UploadTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);

            ServerRunning = false;
            InfosystemConcentrators = new ObservableList<string>();

            ConnectedClients = new ObservableList<NorririoClientIdentifier>();
            ConnectedClients.CollectionChanged += connectedClients_CollectionChanged;
            Owner = owner;
            UdpPort = udpport;
            TcpPort = tcpport;
            // Replaces the process-wide Json.NET defaults so that JsonConvert calls write enums by
            // their declared names, for example a datagram type as its name rather than its
            // number.
            JsonConvert.DefaultSettings = (() =>
            {
                var settings = new JsonSerializerSettings();
                settings.Converters.Add(new StringEnumConverter { CamelCaseText = false });
                return settings;
                });

            // Feeds local entity changes into BroadcastMessageQueue; the handler ignores them
            // while ServerRunning is false, so edits made before StartUp or after Kill are not
            // broadcast.
            GlobalListener.Instance.NetworkRelatedChanged +=Instance_NetworkRelatedChanged;

        }

        private bool _serverRunning;

        /// <summary>
        /// The setter also raises ServerStatus so bindings on that property refresh together with
        /// this flag; ConnectionState, which also depends on it, is raised separately in StartUp
        /// and Kill.
        /// </summary>
        public bool ServerRunning
        {
            get { return _serverRunning; }
            private set
            {
                _serverRunning = value;
                OnPropertyChanged("ServerRunning");
                OnPropertyChanged("ServerStatus");
            }
        }

        public override String ConnectionType => "Server";

        public ObservableList<NorririoClientIdentifier> ConnectedClients { get; set; }

        private IPEndPoint localpt;

        private bool quitRequested;
        /// <summary>
        /// Body of the background thread started in StartUp; the argument is the CancellationToken
        /// boxed as object because Thread.Start takes a ParameterizedThreadStart. Each pass drains
        /// the whole queue and then sleeps 100 ms, so a local change reaches the clients within
        /// roughly a tenth of a second plus send time.
        /// </summary>
        private void DoBroadcast(object cancelToken)
        {
            while (true)
            {
                //Cancel Worker when Token is set
                if (((CancellationToken)cancelToken).IsCancellationRequested)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server received CancelationToken. Aborting Broadcasting NOW!", GlobalLogLevel.Error);
                    return;
                }
                
                try
                {
                    // This thread is the queue's only consumer, so an item counted here is still
                    // there for TryTake; the null check covers a failed take.
                    while (BroadcastMessageQueue.Count > 0)
                    {
                        try
                        {
                            BroadcastObject broadcastRequest;
                            BroadcastMessageQueue.TryTake(out broadcastRequest);
                            if (broadcastRequest == null) continue;
                            // A request carries either one entity with its handle type or a list;
                            // when both were set, the single entity would win.
                            if (broadcastRequest.Entity != null)
                            {
                                EntityBase entity = broadcastRequest.Entity;
                                // A delete goes out as a small datagram holding only the entity's
                                // ObjId as a string. Each matching is-check overwrites the type,
                                // so the last class in this list that the entity matches decides
                                // it.
                                if (broadcastRequest.HandlerType == NetworkChangeHandleType.Delete)
                                {
                                    NorririoDatagram deletegram = new NorririoDatagram();

                                    if (entity is Competitor) deletegram.type = NorririoDatagramType.DeleteCompetitor;
                                    if (entity is Club) deletegram.type = NorririoDatagramType.DeleteClub;
                                    if (entity is SingleEntry) deletegram.type = NorririoDatagramType.DeleteSingleEntry;
                                    if (entity is MultiEntry) deletegram.type = NorririoDatagramType.DeleteMultiEntry;
                                    if (entity is HeatGroup) deletegram.type = NorririoDatagramType.DeleteHeatGroup;
                                    if (entity is RelayMember) deletegram.type = NorririoDatagramType.DeleteRelayMember;
                                    if (entity is Height) deletegram.type = NorririoDatagramType.DeleteHeight;
                                    if (entity is SquadStart) deletegram.type = NorririoDatagramType.DeleteSquadStart;
                                    if (entity is Event) deletegram.type = NorririoDatagramType.DeleteEvent;
                                    if (entity is Round) deletegram.type = NorririoDatagramType.DeleteRound;
                                    deletegram.content = entity.ObjId.ToString();

                                    BasicMessage message = new BasicMessage(Owner.Sender_guid, deletegram.ToBytes());

                                    // ExceptHandler is null for locally raised changes, so
                                    // removing it from the recipient list in BroadcastMessage
                                    // removes nothing and no client is excluded.
                                    BroadcastMessage(message, broadcastRequest.ExceptHandler);
                                }
                                else
                                {
                                    // Adds and updates go to all TCP clients and the concentrators
                                    // through BroadcastEntity, then are wrapped again for the
                                    // upload queue; SendToSelleLix builds that payload even when
                                    // uploads are off, and UploadData then drops it.
                                    BroadcastEntity(entity);
                                    NorririoDatagram liveLinking = new NorririoDatagram(broadcastRequest.Entity);
                                    SendToSelleLix(liveLinking);
                                }
                                
                                
                            }
                            else if (broadcastRequest.EntityList != null)
                            {
                                // Collections are offered to the upload queue first and then sent
                                // to TCP clients; no concentrator post is made for them.
                                NorririoDatagram collectionDatagram = new NorririoDatagram(broadcastRequest.EntityList);
                                SendToSelleLix(collectionDatagram);
                                
                                BasicMessage message = new BasicMessage(Owner.Sender_guid, collectionDatagram.ToBytes());
                                BroadcastMessage(message, broadcastRequest.ExceptHandler);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    Thread.Sleep(100);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Registered in the constructor; it only enqueues, so the thread raising the change never
        /// waits for network I/O. It is declared async but has no await, so it completes
        /// synchronously. A sender that is not an EntityBase, or an event with neither sender nor
        /// collection, yields an empty request, which DoBroadcast skips because both Entity and
        /// EntityList are null.
        /// </summary>
        async Task Instance_NetworkRelatedChanged(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            if (!ServerRunning)
                return;

            BroadcastObject broadcastObject = new BroadcastObject();
            if (e.Sender != null)
            {
                EntityBase entity = e.Sender as EntityBase;
                if (entity != null)
                {
                    broadcastObject.Entity = entity;
                    broadcastObject.HandlerType = e.HandleType;
                }

            }
            else if (e.SenderCollection != null)
            {
                // ToList copies the collection, so later changes to the source do not alter what
                // gets broadcast.
                broadcastObject.EntityList = e.SenderCollection.ToList();
            }
            BroadcastMessageQueue.Add(broadcastObject);
        }


        private void connectedClients_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Completes synchronously despite async; it only enqueues, and payloads offered while
        /// SendToSellelix is false are discarded, not held back for later.
        /// </summary>
        public async Task UploadData(string payload)
        {
            if (SendToSellelix)
            {
                UploadQueue.Add(payload);
            }
        }

        /// <summary>
        /// Sends a GET for the relative path in api against SellelixServerUrl and blocks the caller
        /// until the response arrives. On a success status the JSON body becomes a LapApiReturn; an
        /// error result also shows a message box before it is returned. A failed status or an
        /// unparsable body is logged with the raw body, and the method returns null.
        /// SellelixServerUrl must be set first, since new Uri throws on null.
        /// </summary>
        public LapApiReturn LapApiCall(string api)
        {
            
            using (var client = new HttpClient())
            {
                // The relative api path is resolved against BaseAddress, so the base must end with
                // a slash to keep its last segment; every URL that SetLapServer assigns does.
                client.BaseAddress = new Uri(SellelixServerUrl);

                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                
                HttpResponseMessage response = client.GetAsync(api).Result;  // Blocking call! Program will wait here until a response is received or a timeout occurs.

                GlobalListener.Instance.NotifyGlobalLog(this, response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    try
                    {
                        var result = JsonConvert.DeserializeObject<LapApiReturn>(response.Content.ReadAsStringAsync().Result);
                        if (result.Error)
                        {
                            MessageBox.Show(result.Message);
                            GlobalListener.Instance.NotifyGlobalLog(this, result.Message, GlobalLogLevel.LapUploadError);
                        }
                        else
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, result.Message, GlobalLogLevel.LapUpload);
                        }
                        return result;
                    }
                    catch (Exception)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, response.Content.ReadAsStringAsync().Result, GlobalLogLevel.Warning);
                    }
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, response.Content.ReadAsStringAsync().Result, GlobalLogLevel.Warning);
                }
            }
            return null;
        }


        /// <summary>
        /// Flattens the whole Serie into one list, the serie itself first and then each child
        /// collection, and wraps it in a single datagram. With sendOnBackground the upload is built
        /// here and posted synchronously, and the server's parsed reply is returned. Otherwise the
        /// datagram goes through SendToSelleLix as type SendSerie into the upload queue, and the
        /// method returns null.
        /// </summary>
        public LapApiReturn SendLapFull(Serie serie, bool sendOnBackground = false)
        {
            var dList = new List<EntityBase>() { serie };
            dList.AddRange(serie.Competitions);
            dList.AddRange(serie.Events);
            dList.AddRange(serie.Classes);
            dList.AddRange(serie.Categories);
            dList.AddRange(serie.Rounds);
            dList.AddRange(serie.EventsClasses);
            dList.AddRange(serie.Clubs);
            dList.AddRange(serie.Competitors);
            dList.AddRange(serie.SingleEntries);
            dList.AddRange(serie.MultiEntries);
            dList.AddRange(serie.MultiPoints);
            dList.AddRange(serie.Heights);
            dList.AddRange(serie.Results);
            dList.AddRange(serie.Fees);
            dList.AddRange(serie.Sessions);
            dList.AddRange(serie.AlternativeEvaluationsValues);
            dList.AddRange(serie.AlternativeEvaluations);
            dList.AddRange(serie.Relaymembers);
            dList.AddRange(serie.EvaluationGroups);
            dList.AddRange(serie.Squads);
            dList.AddRange(serie.RoundSquads);
            dList.AddRange(serie.HeatGroups);
            dList.AddRange(serie.Weathers);
            dList.AddRange(serie.Subevents);
            dList.AddRange(serie.EventItems);
            dList.AddRange(serie.IntermediateTimes);
            dList.AddRange(serie.IntermediateTimeValues);
            dList.AddRange(serie.TrackingRecordItems);
            dList.AddRange(serie.Records);
            dList.AddRange(serie.EventItems);

            var datagram = new NorririoDatagram(dList);

            if (sendOnBackground)
            {
                // Rewrites namespace prefixes inside the serialized content so that type names
                // match the receiving side. The second Replace matches text produced by the first:
                // the root prefix is swapped first, and only then is the nested network namespace
                // rewritten, so the two calls must stay in this order.
                var repString = datagram.content.ToString().Replace("norririo.competition", "SelleLix")
                    .Replace("SelleLix.NetworkJsonCompetition", "SelleLix.Models.Competitions.NetworkDto");

                var lapDg = new LapDatagram();
                // Licence and NodeVersion are optional; when they are null, the corresponding
                // upload fields keep their defaults.
                if (Licence != null)
                {
                    lapDg.LicenceHash = Licence.Filecode;
                }
                if (NodeVersion != null)
                {
                    lapDg.UploaderVersion = NodeVersion;
                }
                lapDg.SerieObjId = Database.Serie.ObjId;
                lapDg.content = repString;
                lapDg.type = datagram.type;

                lapDg.type = NorririoDatagramType.SendSerie;

                // TypeNameHandling.Auto writes a $type entry only where the runtime type differs
                // from the declared one, so polymorphic content can be rebuilt when it is read
                // back.
                var jsonRepresentation = JsonConvert.SerializeObject(lapDg, Formatting.Indented,
                    new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
                return SendPayloadToLap(jsonRepresentation);
            }
            else
            {
                SendToSelleLix(datagram, NorririoDatagramType.SendSerie);
            }

            return null;
        }

        /// <summary>
        /// Records whether the hub link should stay up: ConnectSignalR sets it after a successful
        /// start, DisconnectSignalR clears it, and HubConnection_Closed reads it to choose between
        /// reconnecting and reporting Disconnected.
        /// </summary>
        public bool SignalRshouldBeConnected { get; set; }
        /// <summary>
        /// Asks the hub for one heat's list by HeatId, blocking until the reply arrives, then
        /// copies its content into the local HeatGroup with the same ObjId and records the remote
        /// change stamp and download time. A reply that parses to null, or a heat missing locally,
        /// changes nothing. Any failure is logged at Debug level and swallowed. norririoHub must
        /// already exist from ConnectSignalR.
        /// </summary>
        public void LoadListContentFromSignalR(HeatInformation selection)
        {
            try
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Requesting List Content for: " + selection, GlobalLogLevel.Trace);
                string ret = norririoHub.Invoke<string>("GetListData", selection.HeatId).Result;
                GlobalListener.Instance.NotifyGlobalLog(this, "Received List Content for: " + selection, GlobalLogLevel.Trace);
                try
                {
                    var HeatList = JsonConvert.DeserializeObject<LiveStartlist>(ret);
                    var localHeat =
                        Database.Serie.HeatGroups.FirstOrDefault(a => (a.ObjId == selection.HeatId));
                    if (HeatList != null && localHeat != null)
                    {
                        HeatList.TransferContentAsync(localHeat).Wait();
                        // A null or zero remote stamp becomes 1 before it is copied, so the heat's
                        // transfer fields receive a non-zero value after every successful
                        // download.
                        if (HeatList.LastRemoteChange == null || HeatList.LastRemoteChange == 0)
                            HeatList.LastRemoteChange = 1;
                        localHeat.LastBrivaToTransfer = HeatList.LastRemoteChange;
                        localHeat.BrivaToHeatInformation.LastRemoteUpdate = HeatList.LastRemoteChange;
                        // Stores local time as DateTime ticks (100-nanosecond units).
                        localHeat.BrivaToHeatInformation.LastDownloadFromServer = DateTime.Now.Ticks;
                    }
                }
                catch(Exception e)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Debug);
                }
                
            }
            catch(Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Debug);
            }
        }


        /// <summary>
        /// Creates a new HubConnection on each call and moves the five event handlers from the
        /// previous connection to the new one, so repeated connects do not stack subscriptions. The
        /// start is raced against a 5-second delay. The method returns true and sets
        /// SignalRshouldBeConnected only when Start finishes first without faulting; on timeout the
        /// start task keeps running in the background.
        /// </summary>
        public async Task<bool> ConnectSignalR()
        {
            if (hubConnection != null)
            {
                hubConnection.Reconnecting -= HubConnection_Reconnecting;
                hubConnection.Reconnected -= HubConnection_Reconnected;
                hubConnection.ConnectionSlow -= HubConnection_ConnectionSlow;
                hubConnection.StateChanged -= HubConnection_StateChanged;
                hubConnection.Closed -= HubConnection_Closed;
            }
            
            string url = @"https://tec.sellelix.net/";
            hubConnection = new HubConnection(url);            
            norririoHub = hubConnection.CreateHubProxy("NorririoHub");

            hubConnection.Reconnecting += HubConnection_Reconnecting;
            hubConnection.Reconnected += HubConnection_Reconnected;
            hubConnection.ConnectionSlow += HubConnection_ConnectionSlow;
            hubConnection.StateChanged += HubConnection_StateChanged;
            hubConnection.Closed += HubConnection_Closed;

            if (hubConnection != null) GlobalListener.Instance.NotifyGlobalLog(this, "Connecting LiveLink to: " + hubConnection.Url, GlobalLogLevel.Trace);

            var connecter = hubConnection.Start();
            // WhenAny does not rethrow the winner's exception, so a failed Start must be detected
            // through its Status instead of a catch.
            var completedTask = await Task.WhenAny(connecter, Task.Delay(5000));
            // Checked before comparing tasks because a Start that faults quickly also wins the
            // race.
            if (connecter.Status == TaskStatus.Faulted)
                return false;

            if (completedTask == connecter)
            {
                SignalRshouldBeConnected = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fires RequestClientList for the current competition's ObjId without awaiting the call's
        /// task. Only synchronous exceptions reach the catch, such as hubConnection or
        /// Database.Serie.CurrentCompetition being null.
        /// </summary>
        public void RequestBrivaToHeatInfos()
        {
            try
            {
                if (hubConnection.State != Microsoft.AspNet.SignalR.Client.ConnectionState.Connected)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Hub not Connected on HeatListRequest", GlobalLogLevel.Trace);
                    return;
                }
                GlobalListener.Instance.NotifyGlobalLog(this, "Requesting Remote Heat Info List", GlobalLogLevel.Trace);
                norririoHub.Invoke("RequestClientList", Database.Serie.CurrentCompetition.ObjId);
            }
            catch(Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Debug);
            }
        }

        

        /// <summary>
        /// Clears the flag before stopping, so the Closed handler, which reads it, reports
        /// Disconnected instead of scheduling a reconnect. A null hubConnection before the first
        /// connect ends in the catch and is logged.
        /// </summary>
        public void DisconnectSignalR()
        {
            SignalRshouldBeConnected = false;
            try
            {
                hubConnection.Stop();
                GlobalListener.Instance.NotifyGlobalLog(this, "Disconnected from: " + hubConnection.Url, GlobalLogLevel.Trace);
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Stop LiveLink", GlobalLogLevel.Debug);
            }
        }

        /// <summary>
        /// Raised on a SignalR thread, so the work is queued to the Dispatcher, where LiveLinkState
        /// may be set. If the link should stay up, it shows Reconnecting, waits 5 seconds, calls
        /// ConnectSignalR and, on success, asks again for the heat info list; otherwise it shows
        /// Disconnected.
        /// </summary>
        private void HubConnection_Closed()
        {
            Dispatcher.BeginInvoke(new Action(async () =>
            {
                if (SignalRshouldBeConnected)
                {
                    LiveLinkState = Enums.LiveLinkState.Reconnecting;
                    GlobalListener.Instance.NotifyGlobalLog(this, "SignalR Disconnected, Trying Reconnect in 5 Seconds", GlobalLogLevel.Debug);

                    // The await inside the dispatcher lambda releases the UI thread during the
                    // 5-second wait instead of blocking it.
                    await Task.Delay(5000);
                    if (!await ConnectSignalR())
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Reconnect Failed", GlobalLogLevel.Debug);
                    }
                    else
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Reconnect Success", GlobalLogLevel.Trace);
                        RequestBrivaToHeatInfos();
                    }
                }
                else
                {
                    LiveLinkState = Enums.LiveLinkState.Disconnected;
                }
            }));
            // Runs at once on the SignalR thread, before the queued dispatcher work.
            GlobalListener.Instance.NotifyGlobalLog(this, "SignalR Connection Disconnected", GlobalLogLevel.Debug);
        }

        /// <summary>
        /// Only the Connected state is mapped here; Reconnecting, Reconnected, Slow and
        /// Disconnected come from the dedicated handlers.
        /// </summary>
        private void HubConnection_StateChanged(StateChange obj)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (obj.NewState == Microsoft.AspNet.SignalR.Client.ConnectionState.Connected)
                {
                    LiveLinkState = Enums.LiveLinkState.Connected;
                }
            }));
            GlobalListener.Instance.NotifyGlobalLog(this, "SignalR Change from " + obj.OldState + " to: " + obj.NewState, GlobalLogLevel.Trace);
        }

        /// <summary>
        /// Marshals the Slow state to the Dispatcher thread; the log line runs at once on the
        /// SignalR thread.
        /// </summary>
        private void HubConnection_ConnectionSlow()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                LiveLinkState = Enums.LiveLinkState.Slow;
            }));
            GlobalListener.Instance.NotifyGlobalLog(this, "SignalR Connection Slow", GlobalLogLevel.Debug);
        }

        /// <summary>
        /// Marshals the Reconnected state to the Dispatcher thread; the heat list is not requested
        /// again here, unlike after a full reconnect in HubConnection_Closed.
        /// </summary>
        private void HubConnection_Reconnected()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                LiveLinkState = Enums.LiveLinkState.Reconnected;
            }));
            GlobalListener.Instance.NotifyGlobalLog(this, "SignalR Connection Reconnected", GlobalLogLevel.Debug);
        }

        /// <summary>
        /// Marshals the Reconnecting state to the Dispatcher thread, as HubConnection_Closed also
        /// does before its own retry.
        /// </summary>
        private void HubConnection_Reconnecting()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                LiveLinkState = Enums.LiveLinkState.Reconnecting;
            }));
            GlobalListener.Instance.NotifyGlobalLog(this, "SignalR Connection Reconnecting", GlobalLogLevel.Debug);
        }

        private bool _sendToSellelix;

        /// <summary>
        /// Controls the upload path: UploadData discards payloads while this is false, and
        /// UploadTimer_Tick stops draining, so payloads queued earlier stay in UploadQueue until it
        /// becomes true again.
        /// </summary>
        public bool SendToSellelix
        {
            get { return _sendToSellelix; }
            set
            {
                _sendToSellelix = value;
                OnPropertyChanged("SendToSellelix");
            }
        }

        /// <summary>
        /// Green while the server runs, yellow otherwise; it is an ordinary property, so StartUp
        /// and Kill raise its change notification explicitly.
        /// </summary>
        public override Brush ConnectionState
        {
            get
            {
                if (ServerRunning)
                {
                    return Brushes.LawnGreen;
                }
                return Brushes.Yellow;
            }
        }

        /// <summary>
        /// Wraps a datagram's content for upload. Namespace prefixes are rewritten as in
        /// SendLapFull, and the licence code, uploader version and Serie id are added. When
        /// typeoverride is given, it replaces the datagram's own type. The JSON goes to UploadData,
        /// which queues it only when SendToSellelix is true. df.content must not be null, since
        /// ToString is called on it.
        /// </summary>
        public void SendToSelleLix(NorririoDatagram df, NorririoDatagramType? typeoverride = null)
        {
            var repString = df.content.ToString().Replace("norririo.competition", "SelleLix")
                .Replace("SelleLix.NetworkJsonCompetition", "SelleLix.Models.Competitions.NetworkDto");

                var lapDg = new LapDatagram();
            if (Licence != null)
            {
                lapDg.LicenceHash = Licence.Filecode;
            }
            if (NodeVersion != null)
            {
                lapDg.UploaderVersion = NodeVersion;
            }
            // Database.Serie must be loaded here, or this line throws.
            lapDg.SerieObjId = Database.Serie.ObjId;
            lapDg.content = repString;
            lapDg.type = df.type;
            if (typeoverride != null)
            {
                lapDg.type = (NorririoDatagramType)typeoverride;
            }

            var jsonRepresentation = JsonConvert.SerializeObject(lapDg, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
            // UploadData's task is not awaited, but that method completes synchronously, so the
            // payload is already queued or dropped when this returns.
            UploadData(jsonRepresentation);
        }

        /// <summary>
        /// Queues the datagram for upload, then posts its content to each concentrator in list
        /// order. Returns false if any SendToCis call reports false, for example when the content
        /// is not a string, and true for an empty list.
        /// </summary>
        public bool UpdateAllCis(NorririoDatagram df)
        {
            SendToSelleLix(df);

            bool returnValue = true;
            foreach (var url in InfosystemConcentrators)
            {
                if (!SendToCis(url, df.type, df.content))
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Only string content can be posted; any other content returns false before a request is
        /// made. Competitor datagrams go to the address plus "/athlete", and every other type goes
        /// to the address itself. Errors while posting are caught and logged at Error level.
        /// </summary>
        public bool SendToCis(string address, NorririoDatagramType transmissionType, object sendcontent)
        {
            string json = "";

            if (sendcontent is string)
            {
                json = (string)sendcontent;
            }
            else
            {
                return false;
            }

            string uploadurl = address;
            if (transmissionType == NorririoDatagramType.SendCompetitor)
            {
                uploadurl += "/athlete";
            }

            // UploadString blocks until the request finishes, so a slow concentrator delays the
            // caller, such as the broadcast thread or the work timer.
            using (WebClient client = new WebClient())
            {
                try
                {
                    client.UploadString(
                    uploadurl,
                    "POST",
                    json);
                }
                catch (Exception e)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error updating CIS: " + e, GlobalLogLevel.Error);
                }
            }

            return true;
        }

        public void UpdateInfosystem(string address)
        {
        }

        /// <summary>
        /// Clears the client list, stops and disposes the heartbeat, shuts down, unhooks and
        /// disposes the TCP server, and cancels the broadcast thread, which stops at its next token
        /// check. The null checks cover Kill before StartUp. Because ServerRunning becomes false,
        /// the TCP send helpers skip every later send even though TcpServer still holds its
        /// reference.
        /// </summary>
        public void Kill()
        {
            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server received KILL Sig", GlobalLogLevel.Error);
            quitRequested = true;
            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server clearing Clientslist", GlobalLogLevel.Info);
            ConnectedClients.Clear();
            if (HeartbeatTimer != null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server stopping Heartbeat", GlobalLogLevel.Info);
                HeartbeatTimer.Stop();
                HeartbeatTimer.Dispose();
            }
            
            if (TcpServer != null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server closing TCP Channels", GlobalLogLevel.Info);
                TcpServer.Shutdown();
                TcpServer.ReceiveMessageEvent -= TcpServer_ReceiveMessageEvent;
                TcpServer.Dispose();
            }
            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server setting CancellationToken on Workers", GlobalLogLevel.Info);
            if (_serverCancellationTokenSource != null) _serverCancellationTokenSource.Cancel();
            ServerRunning = false;
            OnPropertyChanged("ConnectionState");
            OnPropertyChanged("ConnectionType");
            GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server kill success. Sending Notification to UI", GlobalLogLevel.Info);
        }


        /// <summary>
        /// hubConnection and norririoHub are replaced on each ConnectSignalR call and stay null
        /// until the first one; RequestBrivaToHeatInfos and DisconnectSignalR handle that case
        /// through their catch blocks.
        /// </summary>
        public HubConnection hubConnection;
        public IHubProxy norririoHub;

        /// <summary>
        /// Runs every 5 seconds from the dispatcher timer set up in StartUp. It sends a
        /// HeartbeatFromServer datagram carrying the UTC time by UDP to senderpt and by TCP to
        /// every listed client, then checks each client's last-seen time. For example, a client
        /// last seen 20 seconds ago gets a Sender_lastSeen notification so bindings re-read it,
        /// while one seen 4 seconds ago does not.
        /// </summary>
        private void HeartbeatTimer_Elapsed()
        {
            var heartbeatGram = new NorririoDatagram()
            {
                type = NorririoDatagramType.HeartbeatFromServer,
                content = DateTime.UtcNow
            };
            var heartbeat = new BasicMessage(Owner.Sender_guid, heartbeatGram.ToBytes());
            
            UdpSend(heartbeat);
            if (TcpServer != null)
                TcpBroadcast(heartbeat);

            for (int i = 0; i < ConnectedClients.Count; i++)
            {
                if (DateTime.Now.Subtract(ConnectedClients[i].Sender_lastSeen).TotalSeconds > 15)
                {
                    // The index is passed as an argument instead of being captured, because a
                    // for-loop variable is shared by every closure and would have its final value
                    // by the time the queued action runs at ApplicationIdle.
                    Dispatcher.BeginInvoke(new Action<int>((int idx) =>
                    {
                        ConnectedClients[idx].Notify("Sender_lastSeen");
                    }), DispatcherPriority.ApplicationIdle, i);
                }
            }
            OnPropertyChanged("ConnectedClients");
        }

        /// <summary>
        /// Wraps the datagram with the owner's Sender_guid and sends it without waiting for the
        /// send to complete.
        /// </summary>
        public void TcpSendAsync(NorririoDatagram datagram, AbstractTcpSocketClientHandler clienthandler)
        {
            BasicMessage message = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
            TcpSendAsync(message, clienthandler);
        }

        /// <summary>
        /// Sends are skipped silently before StartUp has created TcpServer, and after Kill has
        /// cleared ServerRunning.
        /// </summary>
        public void TcpSendAsync(BasicMessage message, AbstractTcpSocketClientHandler clienthandler)
        {
            if (TcpServer == null) return;
            if (ServerRunning)
            {

                clienthandler.SendAsync(message);
            }
        }

        /// <summary>
        /// Blocking counterpart of TcpSendAsync, with the same wrapping and the same guards.
        /// </summary>
        public void TcpSend(NorririoDatagram datagram, AbstractTcpSocketClientHandler clienthandler)
        {
            BasicMessage message = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
            TcpSend(message, clienthandler);
        }
        public void TcpSend(BasicMessage message, AbstractTcpSocketClientHandler clienthandler)
        {
            if (TcpServer == null) return;
            if (ServerRunning)
            {
                clienthandler.Send(message);
            }
        }

        /// <summary>
        /// Sends to an explicit list of handlers; a failure on one handler is swallowed so the rest
        /// still receive the message. A null or empty list sends nothing.
        /// </summary>
        public void TcpBroadcast(BasicMessage message, IEnumerable<AbstractTcpSocketClientHandler> handlers)
        {
            if (TcpServer == null) return;
            if (ServerRunning && handlers != null && handlers.Any())
            {
                foreach (var handler in handlers)
                {
                    try
                    {
                        TcpSendAsync(message, handler);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sends to every client in the TCP server's current list, skipping any that throw.
        /// </summary>
        public void TcpBroadcast(BasicMessage message)
        {
            if (TcpServer == null) return;
            if (ServerRunning)
            {
                foreach (var client in TcpServer.GetClientList())
                {
                    try
                    {
                        TcpSendAsync(message, client.TcpSocketClientHandler);
                        
                    }
                    catch (Exception) 
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sends one round's network form to a single client; WorkTimer_Tick uses it to answer
        /// RequestRoundForEdit.
        /// </summary>
        private void SendRoundToClient(AbstractTcpSocketClientHandler handler, Round round)
        {
            NorririoDatagram sendRound = new NorririoDatagram(round.GetRoundDataForNetwork());
            BasicMessage bmRound = new BasicMessage(Owner.Sender_guid, sendRound.ToBytes());
            TcpSendAsync(bmRound, handler);
        }

        /// <summary>
        /// Sends the heat group to one client, then its intermediate time values and heights, then
        /// each entry directly followed by that entry's results, one datagram each, in that order.
        /// The entry collection and each entry's results must not be null, since only the first two
        /// collections are checked.
        /// </summary>
        private void SendHeatgroupToClient(AbstractTcpSocketClientHandler handler, HeatGroup heatGroup)
        {
            NorririoDatagram sendHeatGroup = new NorririoDatagram(heatGroup);
            BasicMessage bmRound = new BasicMessage(Owner.Sender_guid, sendHeatGroup.ToBytes());
            TcpSendAsync(bmRound, handler);

            if (heatGroup.IntermediateTimeValues != null && heatGroup.IntermediateTimeValues.Count > 0)
            {
                foreach (var d in heatGroup.IntermediateTimeValues)
                {
                    sendHeatGroup = new NorririoDatagram(d);
                    bmRound = new BasicMessage(Owner.Sender_guid, sendHeatGroup.ToBytes());
                    TcpSendAsync(bmRound, handler);
                }
            }

            if (heatGroup.Heights != null && heatGroup.Heights.Count > 0)
            {
                foreach (var d in heatGroup.Heights)
                {
                    sendHeatGroup = new NorririoDatagram(d);
                    bmRound = new BasicMessage(Owner.Sender_guid, sendHeatGroup.ToBytes());
                    TcpSendAsync(bmRound, handler);
                }
            }

            foreach (var entry in heatGroup.Entries)
            {
                sendHeatGroup = new NorririoDatagram(entry);
                bmRound = new BasicMessage(Owner.Sender_guid, sendHeatGroup.ToBytes());
                TcpSendAsync(bmRound, handler);


                foreach (var r in entry.Results)
                {
                    sendHeatGroup = new NorririoDatagram(r);
                    bmRound = new BasicMessage(Owner.Sender_guid, sendHeatGroup.ToBytes());
                    TcpSendAsync(bmRound, handler);
                }
            }
        }

        /// <summary>
        /// Sends one message to senderpt, which is the broadcast address unless StartUp received
        /// another address. The socket's send buffer is set to one byte more than the payload
        /// before each send, so the buffer can hold the whole datagram. UdpSender exists only after
        /// StartUp for a LiveServer owner.
        /// </summary>
        public void UdpSend(BasicMessage message)
        {
            var buf = message.GetBuffer();
            UdpSender.Client.SendBufferSize = buf.Length + 1;
            UdpSender.Send(buf, buf.Length, senderpt);

        }
        /// <summary>
        /// Same as the BasicMessage overload, but it sends the raw datagram bytes without a message
        /// header.
        /// </summary>
        public void UdpSend(NorririoDatagram datagram)
        {
            var buf = datagram.ToBytes();
            UdpSender.Client.SendBufferSize = buf.Length + 1;
            UdpSender.Send(buf, buf.Length, senderpt);
        }

        /// <summary>
        /// Target for every UdpSend: the address given to StartUp (broadcast by default) on
        /// UdpPort.
        /// </summary>
        private IPEndPoint senderpt;

        /// <summary>
        /// Created only in StartUp for a LiveServer owner; the broadcast methods that take an
        /// exceptHandler call GetClientList on it without a null check, so they require StartUp to
        /// have run.
        /// </summary>
        public BasicSocketServer TcpServer;
        private UdpClient UdpSender;
        private CancellationTokenSource _serverCancellationTokenSource;

        /// <summary>
        /// Networking is set up only for an owner of type LiveServer; for any other owner,
        /// ServerRunning stays false and only the property notifications are raised. The order is:
        /// TCP listener on every interface at TcpPort, UDP broadcast sender, 5-second heartbeat,
        /// cancellable broadcast thread, then both one-shot timers. ServerRunning becomes true
        /// last, so change capture and the send helpers work only once every part exists.
        /// Exceptions are rethrown to the caller and leave ServerRunning false.
        /// </summary>
        public void StartUp(IPAddress udpSenderAddress = null)
        {
            ServerRunning = false;
            quitRequested = false;
            if (udpSenderAddress == null)
            {
                // IPAddress.Broadcast is the limited broadcast address, so heartbeats reach every
                // host on the local segment.
                udpSenderAddress = IPAddress.Broadcast;
            }

            localpt = new IPEndPoint(IPAddress.Loopback, UdpPort);
            senderpt = new IPEndPoint(udpSenderAddress, UdpPort);

            if (Owner.Sender_type == NorririoDatagramSenderType.LiveServer)
            {
                try
                {
                    TcpServer = new BasicSocketServer();
                    TcpServer.ReceiveMessageEvent += TcpServer_ReceiveMessageEvent;
                    TcpServer.Init(new IPEndPoint(IPAddress.Any, TcpPort));
                    TcpServer.StartUp();

                    GlobalListener.Instance.NotifyGlobalLog(this, "Server Buffer:" + TcpServer.GetBufferSize(), GlobalLogLevel.Error);
                    UdpSender = new UdpClient();
                    UdpSender.ExclusiveAddressUse = false;
                    UdpSender.EnableBroadcast = true;

                    HeartbeatTimer = new SmartDispatcherTimer(TimeSpan.FromSeconds(5));
                    HeartbeatTimer.TickAction = HeartbeatTimer_Elapsed;
                    HeartbeatTimer.Start();
                    _serverCancellationTokenSource = new CancellationTokenSource();
                    // IsBackground lets the process exit while this thread is still looping.
                    Thread broadcastThread = new Thread(DoBroadcast) { IsBackground = true };
                    broadcastThread.Start(_serverCancellationTokenSource.Token);
                    // A period of -1 makes each timer fire once; the tick methods re-arm them in
                    // finally.
                    WorkTimer.Change(WORKTICK_TIME, -1);
                    UploadTimer.Change(UPLOADTICK_TIME, -1);


                    ServerRunning = true;
                }
                catch (Exception)
                {
                    throw;
                }

            }

            OnPropertyChanged("ConnectionState");
            OnPropertyChanged("ConnectionType");
        }

        /// <summary>
        /// Runs on the socket library's thread and only enqueues. The sending handler is stored as
        /// ExceptHandler so WorkTimer_Tick can reply to that client and leave it out of
        /// rebroadcasts.
        /// </summary>
        private void TcpServer_ReceiveMessageEvent(AbstractTcpSocketClientHandler handler, AbstractMessage message)
        {
            try
            {
                var broadcast = new BroadcastObject();
                broadcast.Message = message;
                broadcast.ExceptHandler = handler;

                WorkMessageQueue.Add(broadcast);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Base address for every HTTP call in this class; it must be set, for example through
        /// SetLapServer, before LapApiCall or SendPayloadToLap runs.
        /// </summary>
        public string SellelixServerUrl { get; set; }

        /// <summary>
        /// Maps the enum to one of three base URLs; a value that matches no case leaves the current
        /// URL unchanged.
        /// </summary>
        public void SetLapServer(Enums.LapServer ls)
        {
            try
            {
                switch (ls)
                {
                    case Enums.LapServer.LapLive:
                        SellelixServerUrl = "https://sellelix.net/";
                        break;
                    case Enums.LapServer.LapDemo:
                        SellelixServerUrl = "https://demo.sellelix.net/";
                        break;
                    case Enums.LapServer.Internal:
                        SellelixServerUrl = "https://test.sellelix.net/";
                        break;
                }
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to determine LapServer, default to Main", GlobalLogLevel.Error);
                SellelixServerUrl = "https://sellelix.net/";
            }
        }

        /// <summary>
        /// POSTs a JSON payload to api/CompetitionsApi relative to SellelixServerUrl and blocks
        /// until the reply arrives. A successful non-error reply stores the returned remote id and
        /// link on the current competition. An error reply is logged, and result code 2 also raises
        /// an ImportantNotification. Returns the parsed reply, or null after logging the raw body
        /// when the status fails or the body cannot be parsed.
        /// </summary>
        private LapApiReturn SendPayloadToLap(string payload)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(SellelixServerUrl);

                // HTTP POST
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));


                // Wraps the body so it is sent in 4096-byte chunks with a progress callback that
                // does nothing.
                ProgressableStreamContent content =
                new ProgressableStreamContent(
                    new StringContent(payload, Encoding.UTF8, "application/json"),
                    4096,
                    (sent, total) =>
                    {
                    });

                HttpResponseMessage response = client.PostAsync("api/CompetitionsApi", content).Result;  // Blocking call! Program will wait here until a response is received or a timeout occurs.

                GlobalListener.Instance.NotifyGlobalLog(this, response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    try
                    {
                        var result = JsonConvert.DeserializeObject<LapApiReturn>(response.Content.ReadAsStringAsync().Result);
                        if (result.Error)
                        {
                            switch (result.Code)
                            {
                                case 2:
                                    GlobalListener.Instance.NotifyGlobalLog(this, "Wettkampf zum Upload bei LA.portal geschlossen, muss wieder geöffnet werden!",
                                          GlobalLogLevel.ImportantNotification);
                                    break;
                                default:
                                    break;
                            }
                            GlobalListener.Instance.NotifyGlobalLog(this, result.Message, GlobalLogLevel.LapUploadError);
                        }
                        else
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, result.Message, GlobalLogLevel.LapUpload);
                            Database.Serie.CurrentCompetition.SelleLixId = result.RemoteId;
                            Database.Serie.CurrentCompetition.SelleLixLink = result.RemoteURL;
                        }
                        return result;
                    }
                    catch (Exception)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, response.Content.ReadAsStringAsync().Result, GlobalLogLevel.Warning);
                    }
                }

                else
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, response.Content.ReadAsStringAsync().Result, GlobalLogLevel.Warning);
                }
            }

            return null;


        }

        /// <summary>
        /// Runs on a thread-pool thread each time the one-shot UploadTimer fires, and posts the
        /// queued payloads in order, each one synchronously, so a slow request delays the rest. The
        /// finally block re-arms the timer even when uploads are off or a post throws, so the next
        /// tick starts UPLOADTICK_TIME after this one ends.
        /// </summary>
        private void UploadTimer_Tick(object state)
        {
            try
            {

                if (UploadTimerRunning) return;
                UploadTimerRunning = true;
                if (!SendToSellelix) return;
                while (UploadQueue.Count > 0)
                {
                    string payload;
                    // TryTake waits at most 200 ms for an item; this tick is the queue's only
                    // consumer.
                    UploadQueue.TryTake(out payload, 200);
                    DispatcherHelper.DoEvents();
                    SendPayloadToLap(payload);
                }

            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server Error: " + e, GlobalLogLevel.Error);
            }
            finally
            {
                UploadTimer.Change(UPLOADTICK_TIME, -1);
                UploadTimerRunning = false;
            }
        }

        /// <summary>
        /// Drains WorkMessageQueue and handles each client message by datagram type. Heartbeats
        /// register or refresh clients, and heat open/close requests update a client's OpenHeats.
        /// Entity sends and deletes are applied to Database.Serie and passed on to the other
        /// clients, and a whole-serie request is answered to the requester only. Each message that
        /// is handled is acknowledged to its sender, and saving is held back during the batch and
        /// done once afterwards on the Dispatcher when data changed.
        /// </summary>
        private void WorkTimer_Tick(object state)
        {
            try
            {
                if (WorkTimerRunning) return;
                WorkTimerRunning = true;
                bool needsSave = false;
                while (WorkMessageQueue.Count > 0)
                {
                    GlobalListener.Instance.Notificate = false;

                    BroadcastObject broadcastRequest;
                    WorkMessageQueue.TryTake(out broadcastRequest, 200);
                    if (broadcastRequest != null)
                    {
                        if (Database != null)
                        {
                            // Saving stays disabled while the batch applies remote changes; the
                            // finally block turns it back on even if handling throws.
                            Database.SaveAllowed = false;
                        }

                        // The datagram is rebuilt from the raw message buffer; senderClient is
                        // matched by the GUID in the message and is null for a client not yet
                        // registered by a heartbeat.
                        NorririoDatagram datagram = new NorririoDatagram(broadcastRequest.Message.GetBuffer());

                        NorririoClientIdentifier senderClient = ConnectedClients.FirstOrDefault(c => c.Sender_guid == broadcastRequest.Message.ClientGUID);

                        switch (datagram.type)
                        {
                            case NorririoDatagramType.HeartbeatFromClient:

                                // The heartbeat's content is the client's own identifier. For an
                                // unknown GUID, that identifier is added as a new client with its
                                // socket endpoint, and the licence is sent to that client only
                                // when it covers the NORRIRIO module. A known client only has its
                                // last-seen time and ident refreshed.
                                NorririoClientIdentifier tmpClient = (NorririoClientIdentifier)(datagram.content);
                                if (senderClient != null)
                                {
                                    senderClient.Sender_lastSeen = DateTime.Now;
                                    senderClient.Sender_ident = tmpClient.Sender_ident;
                                    if (senderClient.OpenHeats == null)
                                    {
                                        senderClient.OpenHeats = new ObservableList<HeatGroup>();
                                    }
                                }
                                else
                                {
                                    tmpClient.Sender_lastSeen = DateTime.Now;
                                    try
                                    {
                                        // Reading the endpoint may fail; the error is ignored, and
                                        // the client is then added without an endpoint.
                                        IPEndPoint sep = (IPEndPoint)broadcastRequest.ExceptHandler.SocketEp;
                                        if (sep != null)
                                        {
                                            tmpClient.IpEndPoint = sep;
                                        }
                                    }
                                    catch (Exception)
                                    { 
                                    }
                                    
                                    ConnectedClients.Add(tmpClient);
                                    if (tmpClient.OpenHeats == null)
                                    {
                                        tmpClient.OpenHeats = new ObservableList<HeatGroup>();
                                    }
                                    if (Licence != null)
                                        if (Licence.IsModuleLicensed(NorririoModule.NORRIRIO))
                                        {
                                            TcpSendAsync(new NorririoDatagram()
                                            {
                                                type = NorririoDatagramType.SendLicence,
                                                content = Licence
                                            }, broadcastRequest.ExceptHandler);
                                        }
                                }
                                
                                OnPropertyChanged("ConnectedClients");

                                break;

                            case NorririoDatagramType.SayGoodbye:

                                if (senderClient != null)
                                {
                                    ConnectedClients.Remove(senderClient);
                                    OnPropertyChanged("ConnectedClients");
                                }

                                break;

                            case NorririoDatagramType.SendOpenHeat:

                                GlobalListener.Instance.NotifyGlobalLog(this, "Server received OpenHeat from Client", GlobalLogLevel.Info);

                                if (senderClient != null)
                                {
                                    // The content must be a heat id string, since Guid.Parse
                                    // throws otherwise; the outer catch then ends this batch, and
                                    // the remaining queued messages wait for the next tick.
                                    Guid toOpen = Guid.Parse(datagram.content as string);
                                    HeatGroup hg = Database.Serie.HeatGroups.FirstOrDefault(r => r.ObjId == toOpen);
                                    if (hg != null)
                                    {
                                        if (senderClient.OpenHeats == null)
                                        {
                                            senderClient.OpenHeats = new ObservableList<HeatGroup>();
                                        }
                                        // AddIfNotExists keeps each heat at most once per client
                                        // when the open request repeats.
                                        senderClient.OpenHeats.AddIfNotExists(hg);
                                    }
                                }
                                OnPropertyChanged("ConnectedClients");

                                break;

                            case NorririoDatagramType.SendCloseHeat:

                                GlobalListener.Instance.NotifyGlobalLog(this, "Server received CloseHeat from Client", GlobalLogLevel.Info);

                                if (senderClient != null)
                                {
                                    Guid toClose = Guid.Parse(datagram.content as string);
                                    HeatGroup closedHeat = Database.Serie.HeatGroups.FirstOrDefault(r => r.ObjId == toClose);
                                    if (closedHeat != null)
                                    {
                                        // OpenHeats is not null-checked here; both heartbeat
                                        // branches above create it for every client they register.
                                        if (senderClient.OpenHeats.Contains(closedHeat))
                                        {
                                            senderClient.OpenHeats.Remove(closedHeat);
                                        }
                                    }
                                }
                                OnPropertyChanged("ConnectedClients");

                                break;

                            case NorririoDatagramType.RequestUpdateFile:

                                // The update is read from update_latest.exe in an Update folder
                                // under the user's Personal folder, and sent whole, as one
                                // SendFile datagram, to the requesting client.
                                string updatePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                    "NORRIRIO", "Update") + Path.DirectorySeparatorChar + "update_latest.exe";
                                if (System.IO.File.Exists(updatePath))
                                {
                                    MemoryStream ms = new MemoryStream();
                                    using (FileStream fs = new FileStream(updatePath, FileMode.Open))
                                    {
                                        fs.CopyTo(ms);
                                    }
                                    NorririoFileWrapper wrap = new NorririoFileWrapper()
                                    {
                                        FileContent = ms.ToArray(),
                                        FileType = FileType.Update,
                                        Filename = "update_latest.exe",
                                    };

                                    NorririoDatagram toSend = new NorririoDatagram()
                                    {
                                        type = NorririoDatagramType.SendFile,
                                        content = wrap
                                    };

                                    TcpSendAsync(toSend, broadcastRequest.ExceptHandler);
                                }
                                else
                                {
                                    GlobalListener.Instance.NotifyGlobalLog(this, "Client requested Update, but File not found", GlobalLogLevel.Error);
                                    return;
                                }

                                break;

                            case NorririoDatagramType.SendScreenshot:

                                // The content must be a NorririoFileWrapper; the image is decoded
                                // even for an unknown sender and then discarded.
                                var newimage = ImageHelper.LoadImage((datagram.content as NorririoFileWrapper).FileContent);
                                if (senderClient != null)
                                {
                                    senderClient.ScreenshotImage = newimage;
                                }

                                break;

                            case NorririoDatagramType.SendSerie:

                                break;

                            case NorririoDatagramType.RequestRoundForEdit:


                                // Locks the round to the first client that requests it: state and
                                // CurrentClient are set only while CurrentClient is Guid.Empty,
                                // but the round data goes back to any known requester. For
                                // example, client A requests an unlocked round and becomes
                                // CurrentClient; client B's later request leaves the lock with A,
                                // but B still receives the round.
                                RoundEditRequestObject reo = (RoundEditRequestObject)datagram.content;
                                if (reo == null)
                                {
                                    return;
                                }
                                Guid roundid = reo.RoundId;

                                var openround = Database.Serie.Rounds.FirstOrDefault(r => r.ObjId == roundid);

                                if (openround != null && senderClient != null)
                                {
                                    if (openround.CurrentClient == Guid.Empty)
                                    {
                                        openround.State = reo.RoundState;
                                        openround.CurrentClient = senderClient.Sender_guid;
                                    }

                                    SendRoundToClient(broadcastRequest.ExceptHandler, openround);
                                }
                                break;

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
                            case NorririoDatagramType.SendSubevent:
                            case NorririoDatagramType.SendEventItem:
                            case NorririoDatagramType.SendAlternativeEvaluation:
                            case NorririoDatagramType.SendIntermediateTimeValue:
                            case NorririoDatagramType.SendFee:
                            case NorririoDatagramType.SendMultiPoint:
                            case NorririoDatagramType.SendRoundSquad:
                            case NorririoDatagramType.SendAlternativeEvaluationValue:
                            case NorririoDatagramType.SendCategory:
                                // Every single-entity send type takes this path. GetEntity
                                // resolves the datagram against Database.Serie, and the resulting
                                // entity is serialized again, sent to every client except the one
                                // it came from, and posted to the concentrators.
                                EntityBase entity = datagram.GetEntity(Database.Serie);
                                BroadcastEntity(entity, broadcastRequest.ExceptHandler);
                                needsSave = true;
                                break;
                            case NorririoDatagramType.SendCollection:
                                // Same as the single-entity path, for a whole collection in one
                                // datagram.
                                var entityCollection = datagram.GetEntityCollection(Database.Serie);
                                BroadcastEntityCollection(entityCollection, broadcastRequest.ExceptHandler);
                                needsSave = true;
                                break;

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

                                // The delete is applied to the Serie first, then the received
                                // datagram is re-sent unchanged to all other clients; deletes are
                                // not posted to the concentrators.
                                datagram.DeleteEntity(Database.Serie);
                                BasicMessage bmd = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
                                BroadcastMessage(bmd, broadcastRequest.ExceptHandler);
                                needsSave = true;
                                break;

                            case NorririoDatagramType.RequestSerie:

                                // The whole Serie is flattened into one list, serie first, and
                                // sent as a single SendSerie datagram to the requesting client
                                // only.
                                List<EntityBase> dList = new List<EntityBase>();
                                Serie serie = Database.Serie;
                                dList.Add(serie);
                                dList.AddRange(serie.Competitions);
                                dList.AddRange(serie.Events);
                                dList.AddRange(serie.Classes);
                                dList.AddRange(serie.Categories);
                                dList.AddRange(serie.Rounds);
                                dList.AddRange(serie.EventsClasses);
                                dList.AddRange(serie.Clubs);
                                dList.AddRange(serie.Competitors);
                                dList.AddRange(serie.SingleEntries);
                                dList.AddRange(serie.MultiEntries);
                                dList.AddRange(serie.MultiPoints);
                                dList.AddRange(serie.Heights);
                                dList.AddRange(serie.Results);
                                dList.AddRange(serie.Fees);
                                dList.AddRange(serie.Sessions);
                                dList.AddRange(serie.AlternativeEvaluations);
                                dList.AddRange(serie.AlternativeEvaluationsValues);
                                dList.AddRange(serie.Relaymembers);
                                dList.AddRange(serie.EvaluationGroups);
                                dList.AddRange(serie.Squads);
                                dList.AddRange(serie.RoundSquads);
                                dList.AddRange(serie.HeatGroups);
                                dList.AddRange(serie.Weathers);
                                dList.AddRange(serie.Subevents);
                                dList.AddRange(serie.EventItems);
                                dList.AddRange(serie.IntermediateTimes);
                                dList.AddRange(serie.IntermediateTimeValues);
                                dList.AddRange(serie.TrackingRecordItems);
                                dList.AddRange(serie.Records);

                                NorririoDatagram send = new NorririoDatagram(dList);
                                send.type = NorririoDatagramType.SendSerie;

                                BasicMessage bm = new BasicMessage(Owner.Sender_guid, send.ToBytes());
                                TcpSendAsync(bm, broadcastRequest.ExceptHandler);
                                break;
                            default:
                                // Unknown types are only logged, and they are still acknowledged
                                // below.
                                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to handle Paket with Type: " + datagram.type);
                                break;
                        }

                        // The acknowledgement echoes the received MessageUID, so the sender can
                        // match it to its message; it is sent for every type that reaches this
                        // point, including SendSerie, which does nothing.
                        NorririoDatagram success = new NorririoDatagram();
                        success.type = NorririoDatagramType.SuccessReceivedMessage;
                        success.content = broadcastRequest.Message.MessageUID;
                        BasicMessage successMessage = new BasicMessage(Owner.Sender_guid, success.ToBytes());

                        TcpSendAsync(successMessage, broadcastRequest.ExceptHandler);
                    }
                }
                // Saves once per batch, not once per message; the save is queued on the Dispatcher
                // at Loaded priority so it runs on the UI thread, and SaveAllowed is turned back
                // on there first.
                if ((Database != null)&needsSave)
                {
                    Dispatcher.BeginInvoke(new Action(async () =>
                    {
                        Database.SaveAllowed = true;
                        Database.SaveChangesAsync();
                    }),DispatcherPriority.Loaded);
                    

                }
                GlobalListener.Instance.Notificate = true;
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "NORRIRIO Server Error: " + e, GlobalLogLevel.Error);
            }
            finally
            {
                if (Database != null)
                {
                    Database.SaveAllowed = true;
                }
                WorkTimerRunning = false;
                // Re-arming in finally keeps processing going after an exception; the next tick
                // starts WORKTICK_TIME after this one ends.
                WorkTimer.Change(WORKTICK_TIME, -1);
            }
        }

        /// <summary>
        /// Sends an entity to every TCP client and to the concentrators; DoBroadcast uses it for
        /// local changes, which have no originating client to exclude.
        /// </summary>
        public void BroadcastEntity(EntityBase entity)
        {
            NorririoDatagram datagram = new NorririoDatagram(entity);
            BasicMessage message = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
            TcpBroadcast(message);
            UpdateAllCis(datagram);
        }

        /// <summary>
        /// Leaves exceptHandler out of the recipient list so the client that sent the change does
        /// not get its own echo back; requires TcpServer from StartUp.
        /// </summary>
        public void BroadcastEntity(EntityBase entity, AbstractTcpSocketClientHandler exceptHandler)
        {
            NorririoDatagram datagram = new NorririoDatagram(entity);
            BasicMessage message = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());
            var everybody = TcpServer.GetClientList().Select(cl => cl.TcpSocketClientHandler).ToList();
            everybody.Remove(exceptHandler);

            TcpBroadcast(message, everybody);
            UpdateAllCis(datagram);

        }

        /// <summary>
        /// Collection version of BroadcastEntity with the same exclusion, sending the whole list as
        /// one datagram to the clients and posting it to the concentrators.
        /// </summary>
        public void BroadcastEntityCollection(List<EntityBase> entityCollection, AbstractTcpSocketClientHandler exceptHandler)
        {
            NorririoDatagram datagram = new NorririoDatagram(entityCollection);
            BasicMessage message = new BasicMessage(Owner.Sender_guid, datagram.ToBytes());

            var everybody = TcpServer.GetClientList().Select(cl => cl.TcpSocketClientHandler).ToList();
            everybody.Remove(exceptHandler);

            TcpBroadcast(message, everybody);
            UpdateAllCis(datagram);
        }

        /// <summary>
        /// Removing a handler that is not in the list, including null, removes nothing, so every
        /// listed client receives the message.
        /// </summary>
        public void BroadcastMessage(BasicMessage bm, AbstractTcpSocketClientHandler exceptHandler)
        {
            var everybody = TcpServer.GetClientList().Select(cl => cl.TcpSocketClientHandler).ToList();
            everybody.Remove(exceptHandler);

            TcpBroadcast(bm, everybody);
        }

        public void BroadcastMessage(BasicMessage bm)
        {
            TcpBroadcast(bm);
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this class's own PropertyChanged event; CallerMemberName would supply the
        /// caller's name, though every call in this class passes an explicit property name.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
