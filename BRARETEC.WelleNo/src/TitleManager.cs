/*
 * Owns one GSTK5Lib title manager connection to a graphics host and creates Title objects on its
 * channel or its preview channel. Connect and Disconnect keep ConnectionState in step, and each
 * change is reported to GStudio and to ConnectionStateChanged subscribers. Command callbacks from
 * the server are routed to the live titles this manager created. A callback that matches a title's
 * PreloadId marks the scene as Preloaded, and any other callback is forwarded to the scene. Titles
 * read this manager's settings, connection state and preview-id queue while they build their
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRARETEC.Exceptions;
using BRARETEC.Logging;

namespace BRARETEC.WelleNo
{
    public class TitleManager
    {
        private GSTK5Lib.TitleManager _GsTitleManager;
        public TitleManagerSettings.ConnectionTypes ConnectionState;
        public GStudio GStudio;
        /// <summary>
        /// Preview image ids that DrawAndShowPreview has scheduled, in the order their commands
        /// were committed.
        /// </summary>
        public Queue<int> PreviewChannelIds;
        public TitleManagerSettings Settings;

        public TitleManager(GStudio gStudio, TitleManagerSettings settings)
        {
            GStudio = gStudio;
            Settings = settings;
            ConnectionState = TitleManagerSettings.ConnectionTypes.NoConnection;
            PreviewChannelIds = new Queue<int>();

            _GsTitleManager = new GSTK5Lib.TitleManager();
            _GsTitleManager.onCommand += titleManager_onCommand;
            _GsTitleManager.onDisconnect += titleManager_onDisconnect;
        }

        private void titleManager_onDisconnect()
        {
            OnConnectionStateChanged();
        }

        internal Title CreateTitle(Scene scene, bool endTransaction)
        {
            return CreateTitle(scene, endTransaction, false);
        }

        /// <summary>
        /// Returns null when the scene declines processing. Preview titles use the set name with
        /// "PreviewChannel" appended and go into PreviewChannelID instead of ChannelID. A failure
        /// to create the title is treated as a lost connection: the manager disconnects, reports
        /// the error and throws ConnectionFailedException. The new title is initialised before it
        /// is returned.
        /// </summary>
        internal Title CreateTitle(Scene scene, bool endTransaction, bool usePreviewChannel)
        {
            if (!scene.OnDoProcess(this))
                return null;

            GSTK5Lib.title title;
            try
            {
                title = (!usePreviewChannel)
                    ? _GsTitleManager.createTitleInChannel(scene.SetName, Settings.ChannelID)
                    : _GsTitleManager.createTitleInChannel(scene.SetName + "PreviewChannel", Settings.PreviewChannelID);
            }
            catch (Exception e)
            {
                Disconnect();
                ExceptionHandler.HandleException(e, "Connection Failed on CreateTitle", this);
                throw new Exceptions.ConnectionFailedException(e);
            }

            Title newTitle = new Title(this, scene, title, usePreviewChannel);
            newTitle.InitializeTitle(endTransaction);

            return newTitle;
        }

        #region Events
        public delegate void CommandReceivedEventHandler(TitleManager sender, int id);

        public event CommandReceivedEventHandler CommandReceived;

        public void OnCommandReceived(int id)
        {
            if (CommandReceived != null)
            {
                CommandReceived(this, id);
            }
        }

        /// <summary>
        /// Searches the live titles of both registered and unregistered scenes, but only titles
        /// created by this manager. A single id can therefore reach several titles. CommandReceived
        /// is raised after all of them have been notified.
        /// </summary>
        private void titleManager_onCommand(int id)
        {
            foreach (Scene scene in GStudio.BaseScenes.SceneList)
            {
                foreach (Title title in scene.LiveTitles.Where(tm => tm.TitleManager == this))
                {
                    if (title.PreloadId == id)
                    {
                        GStudio.OnPreloadStateChanged(title.Scene, GStudio.PreloadState.Preloaded);
                    }
                    else
                    {
                        scene.OnCallbackReceived(title, id);
                    }
                }
            }

            foreach (Scene scene in GStudio.BaseScenes.UnregisteredSceneList)
            {
                foreach (Title title in scene.LiveTitles.Where(tm => tm.TitleManager == this))
                {
                    if (title.PreloadId == id)
                    {
                        GStudio.OnPreloadStateChanged(title.Scene, GStudio.PreloadState.Preloaded);
                    }
                    else
                    {
                        scene.OnCallbackReceived(title, id);
                    }
                }
            }

            OnCommandReceived(id);
        }
        #endregion

        /// <summary>
        /// Runs the blocking Connect on the thread pool, so state-change events from it are raised
        /// on that thread.
        /// </summary>
        public async Task ConnectAsync(TitleManagerSettings.ConnectionTypes connectionType)
        {
            await Task.Run(() =>
            {
                Connect(connectionType);
            });
        }

        #region Connection
        /// <summary>
        /// A manager that is already connected is first disconnected, which raises one state-change
        /// event, and then a second event follows when the new attempt ends. Connection errors are
        /// logged and handled here, not thrown. The state falls back to NoConnection, and
        /// direct-load scenes are initialised only after a connection succeeds.
        /// </summary>
        public void Connect(TitleManagerSettings.ConnectionTypes connectionType)
        {
            if (ConnectionState != TitleManagerSettings.ConnectionTypes.NoConnection)
            {
                Disconnect();
            }

            try
            {
                _GsTitleManager.getClient().setServerAddress(Settings.Host);
                _GsTitleManager.getClient().connect();
                ConnectionState = connectionType;

                GStudio.OnLog(LogLevel.Debug, "Connected to " + Settings.Host + " for " +
                                  ((connectionType == TitleManagerSettings.ConnectionTypes.ConnectAsLive) ? "live" : "preview"));

                this.InitDirectLoadScenes();
            }
            catch (Exception e)
            {
                ConnectionState = TitleManagerSettings.ConnectionTypes.NoConnection;
                GStudio.OnLog(LogLevel.Error,
                    "Failed connecting to " + Settings.Host + " for " +
                    ((connectionType == TitleManagerSettings.ConnectionTypes.ConnectAsLive) ? "live" : "preview") + ": " + e.Message);

                ExceptionHandler.HandleException(e, "Failed connecting to " + Settings.Host + " for " +
                    ((connectionType == TitleManagerSettings.ConnectionTypes.ConnectAsLive) ? "live" : "preview"), this);
            }
            OnConnectionStateChanged();
        }

        public void Disconnect()
        {
            // The state is cleared before the client disconnects, so it reads NoConnection even if
            // disconnect throws.
            ConnectionState = TitleManagerSettings.ConnectionTypes.NoConnection;
            _GsTitleManager.getClient().disconnect();
            OnConnectionStateChanged();
        }
        #endregion

        public event ConnectionStateChangedEventHandler ConnectionStateChanged;

        public delegate void ConnectionStateChangedEventHandler(TitleManager sender,
            TitleManagerSettings.ConnectionTypes connectionState);

        public void OnConnectionStateChanged()
        {
            GStudio.OnConnectionChanged();

            if (ConnectionStateChanged != null)
            {
                ConnectionStateChanged(this, ConnectionState);
            }
        }

        /// <summary>
        /// Initialisiert alle DirectLoadScenes, wenn noch nicht gemacht
        /// </summary>
        public void InitDirectLoadScenes()
        {
            // Returns early when GStudio, BaseScenes or the list is null or empty; otherwise each
            // scene decides for itself whether it needs titles.
            if (GStudio?.BaseScenes?.DirectLoadSceneList == null ||
                !GStudio.BaseScenes.DirectLoadSceneList.Any())
            {
                return;
            }

            foreach (Scene scene in GStudio.BaseScenes.DirectLoadSceneList)
            {
                scene.CreateDirectLoadTitlesIfNecessary(this);
            }
        }

        #region Animation

        public GSTK5Lib.Animation CreateAnimation()
        {
            return _GsTitleManager.createAnimation();
        }

        public GSTK5Lib.AnimationOptions CreateAnimationOptions()
        {
            return _GsTitleManager.createAnimationOptions();
        }

        public GSTK5Lib.AnimationOptions CreateAnimationOptions(int offset)
        {
            // Same as the overload without offset, with the offset written into the GSTK5Lib
            // options.
            var options = CreateAnimationOptions();
            options.offset = offset;
            return options;
        }

        #endregion Animation

        #region Preview Channel
        public string PreviewChannelPicturePath => $@"\\{Settings.Host}\gs2\preview.png";

        public int PreviewGenerateId()
        {
            return _GsTitleManager.getClient().previewGenerateID();
        }

        public void PreviewGetSequenceImageFiles(int previewId)
        {
            // The server writes the image sequence to this fixed local path; #### is the
            // frame-number placeholder in the file name.
            _GsTitleManager.getClient()
                .previewGetSequenceImageFiles(previewId, @"c:\gs2\preview_####.png");
        }

        public void PreviewGetStillImageFile(int previewId)
        {
            _GsTitleManager.getClient()
                .previewGetStillImageFile(previewId, @"c:\gs2\preview.png");
        }
        #endregion

        public string RenderPicturePath => $@"\\{Settings.Host}\gs2\gs2_picture.png";

        /// <summary>
        /// Asks the server to write its current render to the file that RenderPicturePath points
        /// at; any failure is ignored.
        /// </summary>
        public void GrabScreen()
        {
            try
            {
                _GsTitleManager.getClient().writeRenderPicture();
            }
            catch (Exception)
            {
            }
        }

        public string GetServerVersion()
        {
            return _GsTitleManager.getClient().getServerVersion();
        }

        public string GetToolkitVersion()
        {
            return _GsTitleManager.getToolkitVersion();
        }
        /// <summary>
        /// Parses the toolkit version string after removing " x64", using Scene's culture. For
        /// example, "5.2 x64" gives 5.2. A string that cannot be parsed gives 0.
        /// </summary>
        public float ToolkitVersion
        {
            get
            {
                float value = 0;

                try
                {
                    float.TryParse(GetToolkitVersion().Replace(" x64", ""), System.Globalization.NumberStyles.Float, Scene.ci, out value);
                }
                catch (Exception) { }

                return value;
            }
        }

        public override string ToString()
        {
            // For example, a manager for host "gfx1" that is not connected shows "gfx1
            // (NoConnection)".
            return Settings.Host + " (" + ConnectionState + ")";
        }
    }
}
