/*
 * Wraps an ASP.NET Core SignalR client connection and turns it into typed .NET events and async
 * calls. RecreateHubConnection must run before anything else: it builds the connection, maps the
 * library's connection events onto ConnectionStateChanged, starts a five-second heartbeat timer
 * and registers the incoming-message handlers. Connect then starts the connection for a given
 * serie guid, which the heartbeat keeps sending. Most outgoing methods invoke a server hub method
 * by name, report failures through LogError and rethrow. Each successful heartbeat also refreshes
 * TimeshiftInMilliseconds from the server clock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using BrivaTo2.LinkObjects;
using BrivaTo2.LinkObjects.Enums;

namespace norririo.interop
{
    public class BrivaTo2Communicator
    {
        /// <summary>
        /// Null until RecreateHubConnection runs, and ConnectionState, Connect, DoHeartbeat and
        /// every send method dereference it.
        /// </summary>
        private HubConnection? _hubConnection;
        /// <summary>
        /// Kept so that RecreateHubConnection() with no argument, as in Connect's retry path,
        /// reuses the last URL.
        /// </summary>
        private string? _hubUrl;
        private Timer? heartbeatTick;
        /// <summary>
        /// Sent with every heartbeat and set by Connect or SetSerieId.
        /// </summary>
        private Guid _serieGuid;

        public event Action<string>? LogError;
        public event Action<string>? LogInfo;


        public event Action<HeatGroup>? HeatGroupReceived;
        public event Action<Returnbeat>? ReturnbeatReceived;
        public event Action<CurrentCursor>? CurrentCursorReceived;
        public event Action<DropActionParams>? DropActionReceived;
        public event Action<BrivaTo2ConnectionState>? ConnectionStateChanged;
        public event Action<string, Guid?>? MessageReceived;
        public event Action<Guid>? RequestPoolMergeReceived;
        public event Action<Guid>? RequestPoolMergeAvailableInformation;

        /// <summary>
        /// Local UTC time minus server time, in milliseconds. For example, local 12:00:01.500
        /// against server 12:00:00.000 gives 1500, so the value is positive when the local clock
        /// runs ahead.
        /// </summary>
        public long TimeshiftInMilliseconds { get; set; }  

        public void RecreateHubConnection(string? newHubUrl = null)
        {

            // A null or whitespace argument keeps the previously stored URL.
            if (!string.IsNullOrWhiteSpace(newHubUrl))
            {
                this._hubUrl = newHubUrl;
            }
            if (string.IsNullOrWhiteSpace(this._hubUrl))
            {
                throw new Exception("No HUB URL set!");
            }

            // The old connection is disposed without awaiting, so its disposal can still be
            // running while the replacement is built.
            if (_hubConnection != null)
            {
                _ = _hubConnection.DisposeAsync().AsTask();
            }
            _hubConnection = new HubConnectionBuilder()
              .WithUrl(this._hubUrl)
              .WithAutomaticReconnect()
              .Build();

            _hubConnection.Reconnected += async (newId) =>
            {
                ConnectionStateChanged?.Invoke(BrivaTo2ConnectionState.Connected);

            };
            _hubConnection.Reconnecting += async (error) =>
            {
                ConnectionStateChanged?.Invoke(BrivaTo2ConnectionState.Reconnecting);

            };
            // When the close carries an error, the handler waits and then starts again. A close
            // with a null error raises only the state event.
            _hubConnection.Closed += async (error) =>
            {
                ConnectionStateChanged?.Invoke(BrivaTo2ConnectionState.Disconnected);

                if (error != null)
                {
                    // Wait for a few seconds, and then try to reconnect
                    // with a new connection.
                    var rnd = new Random();
                    // Random.Next(0, 5) returns 0 to 4, so the delay is 0, 1000, 2000, 3000 or
                    // 4000 ms.
                    await Task.Delay(rnd.Next(0, 5) * 1000);
                    // Reads the field when the handler runs, so it starts whichever connection is
                    // current at that moment.
                    await _hubConnection.StartAsync();
                }
            };
            heartbeatTick?.Dispose();
            // Due time zero makes the first tick fire immediately, and later ticks follow every
            // five seconds. The connection passed as state is ignored because DoHeartbeat reads
            // the field.
            heartbeatTick = new Timer(DoHeartbeat, _hubConnection, new TimeSpan(0, 0, 0, 0, 0), new TimeSpan(0, 0, 5));

            // Handlers registered with On belong to one connection instance, so each new
            // connection needs them bound again.
            this._bindMessageEvents();
        }

        public BrivaTo2Communicator()
        {
          
            this.TimeshiftInMilliseconds = 0;
           
        }

        /// <summary>
        /// Maps the library state onto BrivaTo2ConnectionState, and any unlisted state becomes
        /// Disconnected. None is never returned here.
        /// </summary>
        public BrivaTo2ConnectionState ConnectionState
        {
            get
            {
                switch (_hubConnection.State)
                {
                    case HubConnectionState.Connected:
                        return BrivaTo2ConnectionState.Connected;
                    case HubConnectionState.Connecting:
                        return BrivaTo2ConnectionState.Connecting;
                    case HubConnectionState.Disconnected:
                        return BrivaTo2ConnectionState.Disconnected;
                    case HubConnectionState.Reconnecting:
                        return BrivaTo2ConnectionState.Reconnecting;
                    default:
                        return BrivaTo2ConnectionState.Disconnected;
                }
            }
        }


        /// <summary>
        /// This is async void because it serves as the Timer callback, and the catch keeps
        /// exceptions from escaping onto the thread pool. Ticks are skipped while the connection is
        /// not Connected.
        /// </summary>
        private async void DoHeartbeat(object? state)
        {
            try
            {
                if (_hubConnection.State == HubConnectionState.Connected)
                {
                    await _hubConnection.InvokeAsync("SendHeartbeat", _serieGuid);

                    // GetTimeshiftInMilliseconds logs and rethrows, so its failures are reported
                    // twice: once there and once in this catch.
                    await GetTimeshiftInMilliseconds();
                }
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
            }
        }

        /// <summary>
        /// Each registration ties a server-side method name to the matching event. A renamed string
        /// stops that event silently.
        /// </summary>
        public void _bindMessageEvents()
        {
            _hubConnection.On<HeatGroup>("ReceiveHeatgroup", (hg) =>
       {
           HeatGroupReceived?.Invoke(hg);
       });

            _hubConnection.On<Returnbeat>("Returnbeat", (rb) =>
              {
                  ReturnbeatReceived?.Invoke(rb);
              });

            _hubConnection.On<CurrentCursor>("SendCurrentCursor", (cc) =>
            {
                CurrentCursorReceived?.Invoke(cc);
            });

            _hubConnection.On<DropActionParams>("SendDropAction", (cc) =>
            {
                DropActionReceived?.Invoke(cc);
            });


            _hubConnection.On<string, Guid?>("ReceiveMessage", (t,g) =>
            {
                MessageReceived?.Invoke(t,g);
            });


            _hubConnection.On<Guid>("RequestPoolMerge", (t) =>
            {
                RequestPoolMergeReceived?.Invoke(t);
            });

            _hubConnection.On<Guid>("RequestPoolMergeAvailableInformation", (t) =>
            {
                RequestPoolMergeAvailableInformation?.Invoke(t);
            });

        }

 

        /// <summary>
        /// Raises Connecting, and then Connected once StartAsync succeeds. An
        /// InvalidOperationException rebuilds the connection, waits 0 to 4 seconds and calls
        /// Connect again, repeating until a start succeeds or a different exception is thrown. Any
        /// other exception is logged and rethrown.
        /// </summary>
        public async Task Connect(Guid serieGuid)
        {
            ConnectionStateChanged?.Invoke(BrivaTo2ConnectionState.Connecting);

            // Stored before starting, because the heartbeat timer is already ticking and must send
            // this guid.
            this._serieGuid = serieGuid;
            try
            {

                await this._hubConnection.StartAsync();


                ConnectionStateChanged?.Invoke(BrivaTo2ConnectionState.Connected);

             

            }
            catch (InvalidOperationException iop)
            {
                // try again!
                this.RecreateHubConnection();
             
                // Wait for a few seconds, and then try to reconnect
                // with a new connection.
                var rnd = new Random();
                await Task.Delay(rnd.Next(0, 5) * 1000);
                await Connect(serieGuid);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
           
        }

        public async Task<bool> SendHeatgroup(HeatGroup hg)
        {
            try
            {
                // The server's boolean reply is returned as is.
                return await this._hubConnection.InvokeAsync<bool>("SendHeatgroup", hg);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }


        public async Task<long> GetTimeshiftInMilliseconds()
        {
            try
            {
                var timestamp = await this.GetServertime();
                // The local time is taken after the reply arrives, so the return trip's latency is
                // counted as part of the shift.
                var timeshift = DateTime.UtcNow - timestamp;
                this.TimeshiftInMilliseconds = (long)timeshift.TotalMilliseconds;
              
                return this.TimeshiftInMilliseconds;
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }


        public async Task<DateTime> GetServertime()
        {
            try
            {
                return await this._hubConnection.InvokeAsync<DateTime>("GetServertime");
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }


        public async Task SendPoolMergeAvailableInformation(Guid targetGrop, PoolMergeAvailableStatus status)
        {
            try
            {
                 // Arguments are positional, so the target comes first and the status second.
                 await this._hubConnection.InvokeAsync("SendPoolMergeAvailableInformation", targetGrop, status);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }


        public async Task SendMessage(string text, Guid? targetGrop)
        {
            try
            {
                // The target is sent before the text, the reverse of this method's parameter
                // order.
                await this._hubConnection.InvokeAsync("SendMessage",targetGrop, text);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }


        public async Task SendCompetition(Competition comp)
        {
            try
            {
                await this._hubConnection.InvokeAsync("SendCompetition", comp);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Errors here are logged but not rethrown. The heartbeat timer keeps running and skips its
        /// ticks while disconnected.
        /// </summary>
        public async Task Disconnect()
        {
            try
            {
                await _hubConnection.StopAsync();
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
            }
        }

        /// <summary>
        /// Changes the guid used by later heartbeats without reconnecting.
        /// </summary>
        public void SetSerieId(Guid serieId)
        {
            this._serieGuid = serieId;
        }

      
        /// <summary>
        /// Returns nothing from the server, unlike RequestImmediatelyHeatgroup, which awaits the
        /// heat group itself.
        /// </summary>
        public async Task RequestHeatGroup(Guid hgId)
        {
            try
            {
                await this._hubConnection.InvokeAsync("RequestHeatGroup", hgId);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }

        public async Task<HeatGroup> RequestImmediatelyHeatgroup(Guid hgId)
        {
            try
            {
                return await this._hubConnection.InvokeAsync<HeatGroup>("RequestImmediatelyHeatgroup", hgId);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }

     

        public async Task SendHeatGroupRankUpdate(HeatGroupRankUpdate hgu)
        {
            try
            {
                await this._hubConnection.InvokeAsync("SendHeatGroupRankUpdate", hgu);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }


        public async Task<long> ClearServerCache(Guid competitionId)
        {
            try
            {
                // Passes the server's long reply straight through.
                return await this._hubConnection.InvokeAsync<long>("ClearServerCache", competitionId);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }


        public async Task ResetCursors(Guid hgObjId)
        {
            try
            {
                await this._hubConnection.InvokeAsync("ResetCursors",hgObjId);
            }
            catch (Exception ex)
            {
                LogError?.Invoke(ex.ToString());
                throw;
            }
        }
    }

}
