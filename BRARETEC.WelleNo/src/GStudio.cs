/*
 * Coordinates one title manager per configured host with a shared scene collection, and applies
 * the configured draw, on-air and clear rules across the scenes. The constructor builds the
 * managers through its own dispatcher thread, can connect them, and starts a 100 ms timer that
 * measures time on air. OnShow stamps the start time and OnClear resets it, and the timer turns
 * that stamp into TimeOnAir while OnAir is set. OnDrawnOnAirChanged recomputes the Drawn and OnAir
 * flags from the scene states. Connection, drawn/on-air, preload and log events are queued through
 * Sync when it requires invoking, and are raised directly otherwise.
 */
using System.Windows.Threading;
using System;
using BRARETEC.Settings;
using BRARETEC.Logging;
using System.Threading.Tasks;
using System.Linq;
using System.ComponentModel;
using BRARETEC.Core.Dispatcher;
using BRARETEC.Dispatcher;
using System.Timers;

namespace BRARETEC.WelleNo
{
    public class GStudio : ILogSource, IDisposable
    {
        public GStudioSettings Settings;

        public bool GeneratePreviewImagesForHarvesting = false;

        /// <summary>
        /// Compared only against the first title manager's toolkit version; when it is lower, a
        /// warning is logged and nothing else happens.
        /// </summary>
        public float MinSupportedToolkitVersion = 1.17F;

        public TitleManager[] TitleManagers;

        private Scenes _BaseScenes;

        /// <summary>
        /// Drawn and OnAir are recomputed from the scene states by OnDrawnOnAirChanged; OnAir also
        /// gates the timer's update of TimeOnAir.
        /// </summary>
        public bool Drawn = false;

        public bool OnAir = false;

        public TimeSpan TimeOnAir = TimeSpan.Zero;
        /// <summary>
        /// Set by OnShow and reset to MinValue by OnClear; MinValue means no show is running, so
        /// the timer leaves TimeOnAir unchanged.
        /// </summary>
        private DateTime _lastShownStarted = DateTime.MinValue;

        /// <summary>
        /// When set and InvokeRequired is true, events are posted with BeginInvoke to Sync's
        /// thread; otherwise they run on the caller's thread.
        /// </summary>
        public ISynchronizeInvoke Sync { get; set; }
        public DispatcherThread DispatcherThread { get; protected set; }

        /// <summary>
        /// Sync is assigned only after the chained constructor has run, so the version warning
        /// logged during construction is raised directly on the constructing thread.
        /// </summary>
        public GStudio(ISynchronizeInvoke sync, GStudioSettings settings, bool connectOnStartup)
            : this(settings, connectOnStartup)
        {
            Sync = sync;
        }

        public GStudio(GStudioSettings settings, bool connectOnStartup)
        {
            // Created before Initialize, because Initialize builds the title managers through this
            // thread's dispatcher.
            DispatcherThread = new DispatcherThread("GStudio Dispatcher Thread", true);
            Settings = settings;

            Initialize(connectOnStartup);

            tmrOnAirCounter = new Timer();
            tmrOnAirCounter.Interval = 100;
            tmrOnAirCounter.Elapsed += new ElapsedEventHandler(tmrOnAirCounter_Elapsed);
            tmrOnAirCounter.Start();

            // With no hosts the check passes and the version string is empty.
            if (!IsToolkitVersionSupported)
                SignalLog(LogLevel.Warning, "Not recommended GStudio Toolkit version installed.\n"
                        + "Minimum recommended is "
                        + MinSupportedToolkitVersion.ToString("#0.00")
                        + ", installed is "
                        + ToolkitVersionString + ".");
        }

        private void Initialize(bool connect)
        {
            // Managers are created index for index with Settings.Hosts, so TitleManagers[i]
            // belongs to Hosts[i].
            TitleManagers = new TitleManager[Settings.Hosts.Length];
            DispatcherHelper.InvokeIfRequired(DispatcherThread?.Dispatcher, () =>
            {
                for (int i = 0; i < Settings.Hosts.Length; i++)
                    TitleManagers[i] = new TitleManager(this, Settings.Hosts[i]);
            });
            // Only hosts whose startup connection type is not NoConnection are connected.
            if (connect)
                ConnectAll();
        }

        /// <summary>
        /// The old managers are disconnected before the array is replaced, so managers built from
        /// earlier settings are not left connected; the new array comes from the current
        /// Settings.Hosts.
        /// </summary>
        public void ReInitialize(bool connect)
        {
            DisconnectAll();
            TitleManagers = new TitleManager[0];
            Initialize(connect);
        }

        /// <summary>
        /// Scenes are quick-destroyed before the managers disconnect. The empty array afterwards
        /// makes every count property return zero and IsToolkitVersionSupported return true.
        /// </summary>
        public virtual void Close()
        {
            OnClear(true);
            DisconnectAll();
            TitleManagers = new TitleManager[0];
        }

        public Scenes BaseScenes
        {
            // When nothing has been assigned, every read builds a new Scenes without storing it,
            // so changes made through one read are not seen by the next.
            get => _BaseScenes == null ? new Scenes(this) : _BaseScenes;
            set
            {
                _BaseScenes = value;
                // Registration runs on every assignment, after the field is updated.
                _BaseScenes.RegisterScenes();
            }
        }

        public void ConnectAll()
        {
            // Connects one manager at a time, each with its own configured startup connection
            // type.
            foreach (TitleManager manager in TitleManagers.Where((t) => t.Settings.StartupConnectionType != TitleManagerSettings.ConnectionTypes.NoConnection))
                manager.Connect(manager.Settings.StartupConnectionType);
        }

        public void ConnectAllAsync()
        {
            // Issues the startup connects concurrently; the method returns once every ConnectAsync
            // call has returned.
            Parallel.ForEach(TitleManagers.Where((t) => t.Settings.StartupConnectionType != TitleManagerSettings.ConnectionTypes.NoConnection),
                (manager) =>
                {
                    manager.ConnectAsync(manager.Settings.StartupConnectionType);
                });
        }

        public void DisconnectAll()
        {
            // Calls Disconnect on every manager, whatever its current state.
            foreach (TitleManager manager in TitleManagers)
                manager.Disconnect();
        }

        public delegate void ConnectionChangedEventHandler();
        public event ConnectionChangedEventHandler ConnectionChanged;
        public void OnConnectionChanged()
        {
            // Without subscribers nothing is raised; the BeginInvoke path does not wait for the
            // handlers.
            if (ConnectionChanged != null)
                if (Sync != null && Sync.InvokeRequired)
                    Sync.BeginInvoke(ConnectionChanged, new object[] { });
                else
                    ConnectionChanged();
        }

        public TitleManager GetFirstLiveTitleManager()
        {
            // Returns null when no manager is live. The lock serializes with other code locking
            // this instance, but the count properties below read without it.
            lock (this)
                return TitleManagers.Where((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive)
                    .FirstOrDefault();
        }

        public TitleManager GetFirstPreviewChannelTitleManager()
        {
            // Matches managers whose current state is the enum's zero value and whose settings
            // declare a preview channel.
            lock (this)
                return TitleManagers.Where((t) => t.ConnectionState == default(TitleManagerSettings.ConnectionTypes)
                    && t.Settings.HasPreviewChannel).FirstOrDefault();
        }

        public TitleManager GetFirstPreviewTitleManager()
        {
            lock (this)
                return TitleManagers.Where((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsPreview)
                .FirstOrDefault();
        }

        public int ConnectedLiveTitles => TitleManagers.Count((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive);
        public int ConnectedPreviewTitles => TitleManagers.Count((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsPreview);
        public int ConnectedTitles => TitleManagers.Count((t) => t.ConnectionState != TitleManagerSettings.ConnectionTypes.NoConnection);

        /// <summary>
        /// Configured-live count minus currently-live count. For example, three hosts configured
        /// live with one connected gives 2; the result goes negative when more managers are live
        /// than configured.
        /// </summary>
        public int MissingLiveTitles =>
            TitleManagers.Count((t) => t.Settings.StartupConnectionType == TitleManagerSettings.ConnectionTypes.ConnectAsLive)
            - TitleManagers.Count((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive);

        public int MissingPreviewTitles =>
            TitleManagers.Count((t) => t.Settings.StartupConnectionType == TitleManagerSettings.ConnectionTypes.ConnectAsPreview)
            - TitleManagers.Count((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsPreview);

        /// <summary>
        /// Counts any connection type, so a manager configured live but connected as preview does
        /// not count as missing here.
        /// </summary>
        public int MissingTitles =>
            TitleManagers.Count((t) => t.Settings.StartupConnectionType != TitleManagerSettings.ConnectionTypes.NoConnection)
            - TitleManagers.Count((t) => t.ConnectionState != TitleManagerSettings.ConnectionTypes.NoConnection);

        /// <summary>
        /// AllowMultipleDraws returns at once, without a preload notification. OnlyOneDrawnPerTime
        /// first hides every drawn scene, then reports Preloading with no scene.
        /// </summary>
        public virtual void OnDraw()
        {
            switch (Settings.DrawBehaviour)
            {
                case GStudioSettings.DrawBehaviours.AllowMultipleDraws:
                    return;
                case GStudioSettings.DrawBehaviours.OnlyOneDrawnPerTime:
                    foreach (Scene scene in BaseScenes.SceneList.Where((s) => s.State == SceneState.Drawn))
                        scene.Hide();
                    break;
            }
            OnPreloadStateChanged(null, PreloadState.Preloading);
        }

        public virtual void OnShow()
        {
            // On-air scenes are hidden only if a drawn scene is waiting to replace them, so
            // showing with nothing drawn leaves the current on-air content up.
            if (Settings.OnAirBehaviour == GStudioSettings.OnAirBehaviours.OnlyOneOnAirPerTime)
            {
                if (BaseScenes.SceneList.Where((s) => s.State == SceneState.Drawn).Any())
                    foreach (Scene scene in BaseScenes.SceneList.Where((s) => s.State == SceneState.OnAir || s.State == SceneState.OnAirButChanged))
                        scene.Hide();
            }
            // Scenes that are already on air but changed are shown again, so their pending changes
            // go to air.
            foreach (Scene scene in BaseScenes.SceneList.Where((s) => s.State == SceneState.Drawn || s.State == SceneState.OnAirButChanged))
                scene.Show();

            // The stamp is set even when no scene was shown; the timer counts only while OnAir is
            // true.
            _lastShownStarted = DateTime.Now;
            OnPreloadStateChanged(null, PreloadState.NoNeedForPreloading);
        }

        public virtual void OnClear(bool quickDestroy)
        {
            // quickDestroy ignores ClearBehaviour and quick-destroys every scene that is not
            // empty.
            if (quickDestroy)
            {
                foreach (Scene scene in BaseScenes.SceneList.Where((s) => s.State != SceneState.Empty))
                    scene.QuickDestroy();
            }
            else
            {
                switch (Settings.ClearBehaviour)
                {
                    case GStudioSettings.ClearBehaviours.ClearOnAirAndDrawn:
                        foreach (Scene scene in BaseScenes.SceneList.Where((s) => s.State != SceneState.Empty))
                            scene.Hide();
                        break;

                    // Acts in stages: the first call hides on-air scenes, and only a call that
                    // finds none on air hides the drawn ones. A drawn scene under an on-air one
                    // therefore needs two clears.
                    case GStudioSettings.ClearBehaviours.ClearOnAirThenDrawn:
                        bool found = false;
                        foreach (Scene scene in BaseScenes.SceneList.Where((s) => s.State == SceneState.OnAir || s.State == SceneState.OnAirButChanged))
                        {
                            scene.Hide();
                            found = true;
                        }
                        if (!found)
                            foreach (Scene scene in BaseScenes.SceneList.Where((s) => s.State == SceneState.Drawn))
                                scene.Hide();
                        break;
                }
            }
            // Stops the timer from updating; TimeOnAir keeps its last value and is not reset to
            // zero here.
            _lastShownStarted = DateTime.MinValue;
            OnPreloadStateChanged(null, PreloadState.NoNeedForPreloading);
        }

        public delegate void DrawnOnAirChangedEventHandler(bool drawn, bool onair);
        public event DrawnOnAirChangedEventHandler DrawnOnAirChanged;
        public void OnDrawnOnAirChanged()
        {
            // OnAirButChanged counts toward both flags, so a single such scene gives Drawn = true
            // and OnAir = true.
            Drawn = BaseScenes.SceneList.Count((s) => s.State == SceneState.Drawn || s.State == SceneState.OnAirButChanged) > 0;
            OnAir = BaseScenes.SceneList.Count((s) => s.State == SceneState.OnAir || s.State == SceneState.OnAirButChanged) > 0;
            if (DrawnOnAirChanged != null)
                if (Sync != null && Sync.InvokeRequired)
                    Sync.BeginInvoke(DrawnOnAirChanged, new object[] { Drawn, OnAir });
                else
                    DrawnOnAirChanged(Drawn, OnAir);
        }

        public void GrabScreensFromLive()
        {
            // Only managers currently connected live are asked to grab; the preview variant below
            // does the same for preview connections.
            foreach (TitleManager manager in TitleManagers.Where((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive))
            {
                manager.GrabScreen();
            }
        }

        public void GrabScreensFromPreview()
        {
            foreach (TitleManager manager in TitleManagers.Where((t) => t.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsPreview))
            {
                manager.GrabScreen();
            }
        }
        private Timer tmrOnAirCounter;
        /// <summary>
        /// Runs every 100 ms on a thread-pool thread, because no synchronizing object is set.
        /// TimeOnAir is measured from the last OnShow, not accumulated across shows.
        /// </summary>
        private void tmrOnAirCounter_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (OnAir && _lastShownStarted > DateTime.MinValue)
            {
                TimeOnAir = DateTime.Now.Subtract(_lastShownStarted);
            }
        }

        public bool IsToolkitVersionSupported => TitleManagers.Length == 0 ?
                true :
                TitleManagers[0].ToolkitVersion >= MinSupportedToolkitVersion;

        /// <summary>
        /// Formats with at least one integer digit and two decimals, so 1.2 becomes "1.20".
        /// </summary>
        public string ToolkitVersionString => TitleManagers.Length == 0 ?
                "" :
                TitleManagers[0].ToolkitVersion.ToString("##0.00");

        public enum PreloadState
        {
            Preloaded, Preloading, NoNeedForPreloading
        }

        public delegate void PreloadStateChangedEventHandler(Scene scene, PreloadState state);
        public event PreloadStateChangedEventHandler PreloadStateChanged;
        /// <summary>
        /// Called with a null scene by OnDraw, OnShow and OnClear, so handlers must accept null.
        /// </summary>
        public virtual void OnPreloadStateChanged(Scene scene, PreloadState state)
        {
            if (PreloadStateChanged != null)
                if (Sync != null && Sync.InvokeRequired)
                    Sync.BeginInvoke(PreloadStateChanged, new object[] { scene, state });
                else
                    PreloadStateChanged(scene, state);
        }
        public void OnLog(LogLevel level, string message)
        {
            SignalLog(level, message);
        }

        public event LogDelegate Log;

        /// <summary>
        /// The timestamp is taken when the message is raised or posted, and every message is
        /// prefixed with "GStudio: ".
        /// </summary>
        private void SignalLog(LogLevel level, string info)
        {
            if (Log != null)
            {
                if (Sync != null && Sync.InvokeRequired)
                    Sync.BeginInvoke(Log, new object[] { DateTime.Now, level, "GStudio: " + info });
                else
                    Log(DateTime.Now, level, "GStudio: " + info);
            }
        }

        public bool Disposed { get; protected set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~GStudio()
        {
            Dispose(false);
        }

        /// <summary>
        /// Repeated calls return at once. Only the explicit Dispose path releases the dispatcher
        /// thread; the finalizer path just marks the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed) return;

            if (disposing)
            {
                DispatcherThread?.Dispose();
                DispatcherThread = null;
            }

            Disposed = true;
        }
    }
}
