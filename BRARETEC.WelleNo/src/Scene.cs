/*
 * Manages one graphics scene by keeping two lists of Title objects, live and preview, and sending
 * every command (property sets, transactions, node copies, animations, scene actions) to each
 * title in both lists, live titles first. Which TitleManager gets a title depends on its
 * connection state: live managers feed LiveTitles, and preview managers or live managers with a
 * preview channel feed PreviewTitles. Draw moves State to Drawn or OnAirButChanged, Show and
 * ShowAfterPreload move it to OnAir, and Hide returns it to Empty; each change notifies gstudio
 * and usually the DrawnOnAirChanged event. A crawl cycle copies a template node to a time-stamped
 * target, lets subclasses fill it, starts it and stores a callback id per title. When that id
 * comes back through OnCallbackReceived, the whole cycle runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Timers;

namespace BRARETEC.WelleNo
{
    public class Scene
	{
		#region Nested Scene member types

		/// <summary>
		/// Signature Execute calls once for each live and preview title.
		/// </summary>
		public delegate void TitleActionDelegate(Title title);

		#endregion Nested Scene member types

		#region Variables

		public string Filename, SetName;
		/// <summary>
		/// Draw moves Empty or Drawn to Drawn and OnAir to OnAirButChanged, Show and
		/// ShowAfterPreload set OnAir, and Hide, QuickDestroy and PreloadOnly set Empty.
		/// </summary>
		public SceneState State;
		public List<string> Texts = new List<string>();
		internal SceneModifier SceneModifier;
		protected GStudio gstudio;
		/// <summary>
		/// When true, HideLive and HidePreview empty the lists after hiding. The create helpers
		/// only run on empty lists, so the next Draw or Show builds fresh titles.
		/// </summary>
		public bool DestroyTitlesAfterHide = true;
		public string AnimationIn = "show_in", AnimationOut = "show_out", AnimationChangeIn = "show_change_in", AnimationChangeOut = "show_change_out";
		public bool UseTransactionAfterAnimationChangeOut = true;
		/// <summary>
		/// The create helpers fill these; every fan-out method walks LiveTitles before
		/// PreviewTitles.
		/// </summary>
		public List<Title> LiveTitles = new List<Title>(), PreviewTitles = new List<Title>();
		protected string crawlNode, crawlTargetNode, crawlTemplateNode;
		/// <summary>
		/// Target node of the previous crawl cycle. CrawlBegin deletes it on every cycle except the
		/// first.
		/// </summary>
		private string crawlPreviousTargetNode;
		/// <summary>
		/// Callback id per title from the latest CrawlEnd. A callback restarts the crawl only if
		/// its id equals the stored value.
		/// </summary>
		private Dictionary<Title, int> crawlCommandIds = new Dictionary<Title, int>();
		/// <summary>
		/// True makes CrawlBegin reuse the title's Zone and makes CrawlBegin and CrawlEnd skip the
		/// change-out, delete and change-in steps. Callback-driven restarts keep whatever value was
		/// last set.
		/// </summary>
		private bool noCrawlUpdateHappenedYet = true;
		/// <summary>
		/// Draw resets this to 0 when the scene is Empty; Show and ShowAfterPreload add 1 per call.
		/// </summary>
		protected int NumberShownSequentially = 0;
		/// <summary>
		/// One-shot delay timer for HideAfter. The Elapsed handler stops it before hiding.
		/// </summary>
		protected Timer tmrShowOut = new Timer();
		/// <summary>
		/// Captured by HideAfter so the timer's Hide can be posted back to the scheduling thread.
		/// </summary>
		private System.Threading.SynchronizationContext showOutContext;

		/// <summary>
		/// Passed as endTransaction when direct-load live titles are created; direct-load preview
		/// titles always get true.
		/// </summary>
		public bool EndTransactionAtCreateDirectLoadTitle = true;

        #endregion Variables

        /// <summary>
        /// Fixed en-US culture, independent of the machine's regional settings.
        /// </summary>
        public static CultureInfo ci = new CultureInfo("en-US");

        #region Constructors

        /// <summary>
        /// Derives the file from the name, e.g. "Score" gives file "Score.gse" and set "Score", and
        /// registers the scene in SceneList.
        /// </summary>
        public Scene(GStudio gstudio, string name)
			: this(gstudio, name + ".gse", name)
		{
		}

		/// <summary>
		/// Same name derivation as above, but the flag chooses between SceneList and
		/// UnregisteredSceneList.
		/// </summary>
		public Scene(GStudio gstudio, string name, bool addToSceneList)
			: this(gstudio, name + ".gse", name, null, addToSceneList)
		{
		}

		public Scene(GStudio gstudio, string filename, string set)
			: this(gstudio, filename, set, null, true)
		{
		}

		public Scene(GStudio gstudio, string filename, string set, bool addToSceneList)
			: this(gstudio, filename, set, null, addToSceneList)
		{
		}

		/// <summary>
		/// Target constructor for every other overload. With addToSceneList true,
		/// gstudio.BaseScenes must be non-null, because it is dereferenced without a check. With
		/// false, the scene is recorded only if BaseScenes exists. The timer handler is attached
		/// here, once per instance.
		/// </summary>
		public Scene(GStudio gstudio, string filename, string set, SceneModifier userSettings, bool addToSceneList)
		{
            this.gstudio = gstudio;
            if (addToSceneList)
            {
                gstudio.BaseScenes.SceneList.Add(this);
            }
            else
            {
                if (gstudio.BaseScenes != null)
                    gstudio.BaseScenes.UnregisteredSceneList.Add(this);
            }

            Filename = filename;
            SetName = set;
            SceneModifier = userSettings;

            tmrShowOut.Elapsed += new ElapsedEventHandler(tmrShowOut_Elapsed);
        }

        #region many variations on above constructors

        /// <summary>
        /// Runs the target constructor first, so these animation names replace its defaults.
        /// </summary>
        public Scene(GStudio gstudio, string filename, string set, string showIn, string showOut)
            : this(gstudio, filename, set, null, true)
        {
            AnimationIn = showIn;
            AnimationOut = showOut;
        }

        public Scene(GStudio gstudio, string filename, string set, string showIn, string showOut, string showChangeIn, string showChangeOut)
            : this(gstudio, filename, set, null, true)
        {
            AnimationIn = showIn;
            AnimationOut = showOut;
            AnimationChangeIn = showChangeIn;
            AnimationChangeOut = showChangeOut;
        }

        #endregion many variations on above constructors

        /// <summary>
        /// Returns quietly when gstudio is null or has no title managers; otherwise handles each
        /// manager in turn.
        /// </summary>
        public void CreateDirectLoadTitlesIfNecessary()
        {
            if (gstudio?.TitleManagers == null || !gstudio.TitleManagers.Any())
            {
                return;
            }

            foreach (var manager in gstudio.TitleManagers)
                this.CreateDirectLoadTitlesIfNecessary(manager);
        }

        /// <summary>
        /// Adds at most one title per manager to each list; a title already held from the same
        /// manager instance blocks a duplicate. A manager in any other connection state gets
        /// nothing here.
        /// </summary>
        public void CreateDirectLoadTitlesIfNecessary(TitleManager manager)
        {
            if (manager.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive)
            {
                if (!this.LiveTitles.Any(t => t.TitleManager == manager))
                {
                    var newTitle = manager.CreateTitle(this, EndTransactionAtCreateDirectLoadTitle);
                    if (newTitle != null)
                        LiveTitles.Add(newTitle);
                }
            }

            if (manager.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsPreview)
            {
                if (!this.PreviewTitles.Any(t => t.TitleManager == manager))
                {
                    var newTitle = manager.CreateTitle(this, true);
                    if (newTitle != null)
                        PreviewTitles.Add(newTitle);
                }
            }
        }

        /// <summary>
        /// Runs only when LiveTitles is empty, so managers connected later are ignored until the
        /// list is cleared. An IdentificationScene takes every connected manager, preview ones
        /// included, as live. Each CreateTitle failure is swallowed, so one failing manager only
        /// loses its own title and the others still run.
        /// </summary>
        private void CreateLiveTitlesIfNecessary(bool endTransaction)
        {
            if (LiveTitles.Count <= 0)
            {
                // live/prod titles = titles in TitleManagers that have been configured as "LIVE"
                var managers = gstudio.TitleManagers.Where(c => c.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive);
                if (this is BRARETEC.WelleNo.SpecialScenes.IdentificationScene)
                    managers = gstudio.TitleManagers.Where(c => c.ConnectionState != TitleManagerSettings.ConnectionTypes.NoConnection);

                foreach (var manager in managers)
                {
                    try
                    {
                        var t = manager.CreateTitle(this, endTransaction);
                        if (t != null)
                            LiveTitles.Add(t);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Runs only when PreviewTitles is empty. It takes titles from preview managers, then from
        /// live managers that have a preview channel through the three-argument CreateTitle. As in
        /// the live version, exceptions skip just that manager.
        /// </summary>
        private void CreatePreviewTitlesIfNecessary()
        {
            if (PreviewTitles.Count <= 0)
            {
                foreach (var manager in gstudio.TitleManagers.Where(c => c.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsPreview))
                {
                    try
                    {
                        var t = manager.CreateTitle(this, true);
                        if (t != null)
                            PreviewTitles.Add(t);

                    }
                    catch (Exception)
                    {
                    }
                }

                foreach (var manager in gstudio.TitleManagers.Where(c => c.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive
                                                                    && c.Settings.HasPreviewChannel))
                    try
                    {
                        var t = manager.CreateTitle(this, true, true);
                        if (t != null)
                            PreviewTitles.Add(t);
                    }
                    catch (Exception)
                    {
                    }
            }
        }

        /// <summary>
        /// Builds live titles like CreateLiveTitlesIfNecessary with endTransaction true, but leaves
        /// State and every notification untouched.
        /// </summary>
        protected void ActivateTitleAndBypassInternalState()
        {
            if (LiveTitles.Count <= 0)
            {
                foreach (var manager in gstudio.TitleManagers.Where(c => c.ConnectionState == TitleManagerSettings.ConnectionTypes.ConnectAsLive))
                {
                    try
                    {
                        var t = manager.CreateTitle(this, true);
                        if (t != null)
                            LiveTitles.Add(t);
                    }


                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Destroys and forgets every live title without changing State or raising any event;
        /// preview titles stay.
        /// </summary>
        protected void DeactivateTitleAndBypassInternalState()
        {
            foreach (Title t in LiveTitles)
            {
                t.DestroyTitle("");
            }

            LiveTitles.Clear();
        }

        /// <summary>
        /// Lets callers run one action per title; the crawl steps use it to reach every live and
        /// preview title.
        /// </summary>
        public void Execute(TitleActionDelegate del)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles))
                del(t);
        }

        /// <summary>
        /// Clears both lists and sets Empty, but unlike Hide it notifies only gstudio, not
        /// DrawnOnAirChanged or OnAfterHide.
        /// </summary>
        public void QuickDestroy()
        {
            foreach( var t in LiveTitles.Concat(PreviewTitles))
                t.QuickDestroy();

            LiveTitles.Clear();
            PreviewTitles.Clear();
            State = SceneState.Empty;
            gstudio.OnDrawnOnAirChanged();
        }
        #endregion Constructors






        #region methods

        /// <summary>
        /// The base version only clears Texts, so overrides that call base start from an empty
        /// list.
        /// </summary>
        public virtual void OnInitialize(Title title)
        {
            // overriden in concrete Scene classes
            Texts.Clear();
        }

        // this is an abstract methods - is never executed on base class Scene
        public virtual bool OnDoProcess(TitleManager titleManager)
            => true;

        /// <summary>
        /// The base version forwards to the crawl handler. An override that skips base stops
        /// callback-driven crawl restarts.
        /// </summary>
        public virtual void OnCallbackReceived(Title title, int id)
        {
            // overridden in concrete Scene classes
            this.CrawlOnCallbackReceived(title, id);
        }



        #region Title Management

        /// <summary>
        /// Every fan-out below iterates a ToList snapshot, so a call that changes either title list
        /// cannot break the loop.
        /// </summary>
        protected void Begin()
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
                t.Begin();
        }

        /// <summary>
        /// Ends a command collection.
        /// </summary>
        /// <remarks>
        /// This method should always be called after a set of commands have been executed. Data will not be changed if
        /// a collection is not ended.
        /// </remarks>
        protected void End()
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.End();
            }
        }

        /// <summary>
        /// Passes the transaction name unchanged to every title.
        /// </summary>
        protected void TransactionBegin(object transactionName)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.TransactionBegin(transactionName);
            }
        }

        protected void TransactionEnd()
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.TransactionEnd();
            }
        }

        #endregion Title Management

        #region Set properties

        /// <summary>
        /// set preview and live titles
        /// </summary>
        public void Set(string node, string property, object value)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
                t.Set(node, property, value);
        }

        /// <summary>
        /// Reaches only titles whose manager's Settings.Tag equals titleManagerTag. If no tag
        /// matches, nothing is sent. The other tagged overloads filter the same way.
        /// </summary>
        public void Set(string node, string property, object value, string titleManagerTag)
        {
            foreach (Title t in LiveTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag).Concat(PreviewTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag)).ToList())
                t.Set(node, property, value);
        }

        public void SetText(string node, object value)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
                t.SetText(node, value);
        }

        public void SetText(string node, object value, string titleManagerTag)
        {
            foreach (Title t in LiveTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag).Concat(PreviewTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag)).ToList())
            {
                t.SetText(node, value);
            }
        }

        public void SetFileName(string node, object value)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.SetFileName(node, value);
            }
        }

        public void SetFileName(string node, object value, string titleManagerTag)
        {
            foreach (Title t in LiveTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag).Concat(PreviewTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag)).ToList())
            {
                t.SetFileName(node, value);
            }
        }

        public void SetVisible(string node, bool value)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.SetVisible(node, value);
            }
        }

        public void SetVisible(string node, bool value, string titleManagerTag)
        {
            foreach (Title t in LiveTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag).Concat(PreviewTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag)).ToList())
            {
                t.SetVisible(node, value);
            }
        }

        #endregion Set properties

        #region Scene management

        protected void CopyNode(string sourceNode, string newNode)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.CopyNode(sourceNode, newNode);
            }
        }

        protected void DeleteNode(string node)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.DeleteNode(node);
            }
        }

        public void MoveParentGroup(int x, int y, int z)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.MoveParentGroup(x, y, z);
            }
        }

        protected void Animate(object animationNameOrObject, string targetNode, AnimationOptions options)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.Animate(animationNameOrObject, targetNode, options);
            }
        }

        protected void CallSceneAction(string actionName)
        {
            foreach (Title t in LiveTitles.Concat(PreviewTitles).ToList())
            {
                t.CallSceneAction(actionName);
            }
        }

        protected void CallSceneAction(string actionName, string titleManagerTag)
        {
            foreach (Title t in LiveTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag).Concat(PreviewTitles.Where(t => t.TitleManager.Settings.Tag == titleManagerTag)).ToList())
            {
                t.CallSceneAction(actionName);
            }
        }

        #endregion Scene management

        #region Draw and Show functions

        /// <summary>
        /// Creates live titles without ending their transaction, then runs the full Hide path, so
        /// whether they survive depends on DestroyTitlesAfterHide.
        /// </summary>
        public void PreloadOnly()
        {
            CreateLiveTitlesIfNecessary(false);
            Hide();
            State = SceneState.Empty;
            gstudio.OnDrawnOnAirChanged();
        }

        /// <summary>
        /// gstudio.OnDraw is skipped only when the scene is exactly OnAir; OnAirButChanged still
        /// triggers it. For example, drawing while OnAir calls neither OnDraw nor the counter reset
        /// and leaves State OnAirButChanged.
        /// </summary>
        public virtual void Draw()
        {
            if (State == SceneState.Empty)
                NumberShownSequentially = 0;
            
            if (State != SceneState.OnAir)
                gstudio.OnDraw(); 
            
            CreateLiveTitlesIfNecessary(true);
            // Preview titles are created and shown on every Draw, whatever the state.
            DrawAndShowPreview();

            switch (State)
            {
                case SceneState.Drawn:
                case SceneState.Empty:
                    State = SceneState.Drawn;
                    break;
                case SceneState.OnAir:
                case SceneState.OnAirButChanged:
                    State = SceneState.OnAirButChanged;
                    break;
            }
            gstudio.OnDrawnOnAirChanged();
            OnDrawnOnAirChanged();
        }

        /// <summary>
        /// Creates a Preview If Necessary then Shows it, see CreatePreviewTitlesIfNecessary
        /// </summary>
        private void DrawAndShowPreview()
        {
            // Creates preview titles only if the list is empty, then shows each one in the preview
            // output.
            CreatePreviewTitlesIfNecessary();
            foreach (Title t in PreviewTitles)
                t.DrawAndShowPreview();
        }

        /// <summary>
        /// Default path: titles are shown inside a transaction.
        /// </summary>
        public virtual void Show()
            => Show(useTransactionForOnShow: true);

        // show a layer of graphics with options to show
        public void Show(bool useTransactionForOnShow)
        {
            // Builds live titles, with the transaction ended, only when none exist yet.
            if (LiveTitles.Count == 0)
                CreateLiveTitlesIfNecessary(true);

            foreach (var title in LiveTitles)
                title.Show(useTransactionForOnShow);

            // Hiding preview also empties PreviewTitles when DestroyTitlesAfterHide is set, so the
            // next Draw rebuilds them.
            HidePreview();
            State = SceneState.OnAir;
            OnDrawnOnAirChanged();
            gstudio.OnDrawnOnAirChanged();
            NumberShownSequentially++;
            // Subclass hook that runs after State and all notifications are updated.
            OnAfterShow();
        }

        protected virtual void OnAfterShow()
        {
        }

        /// <summary>
        /// Like Show, but builds titles without ending their transaction and does not call the
        /// OnAfterShow hook.
        /// </summary>
        public void ShowAfterPreload()
        {
            CreateLiveTitlesIfNecessary(false);
            foreach (Title t in LiveTitles)
            {
                t.ShowAfterPreload();
            }
            HidePreview();
            State = SceneState.OnAir;
            OnDrawnOnAirChanged();
            gstudio.OnDrawnOnAirChanged();
            NumberShownSequentially++;
        }

        #endregion Draw and Show functions

        #region OnShow/OnHide functions

        public enum ShowType { Animation_In, Animation_Change, Animation_Out }

        public virtual void OnBeforeChangeOut(Title title)
        {
        }

        public virtual void OnAfterChangeOut(Title title)
        {
        }

        public virtual void OnShow(Title title)
        {
        }

        


        public virtual void OnShowInDone(Title title)
            => _ = title;

        public virtual void OnAfterShow(Title title)
            => _ = title;

        #endregion OnShow/OnHide functions

        #region Hide functions

        /// <summary>
        /// Only Empty leads to a show. Drawn, OnAir and OnAirButChanged all lead to Hide.
        /// </summary>
        public void ToggleShowHide()
        {
            if (State == SceneState.Empty)
            {
                ShowAfterPreload();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Hides each title and, if DestroyTitlesAfterHide is set, drops them so later commands no
        /// longer reach them.
        /// </summary>
        private void HideLive()
        {
            foreach (Title t in LiveTitles)
                t.Hide();

            if (DestroyTitlesAfterHide)
                LiveTitles.Clear();
        }

        private void HidePreview()
        {
            foreach (Title t in PreviewTitles)
                t.Hide();
            
            if (DestroyTitlesAfterHide)
                PreviewTitles.Clear();
        }

        /// <summary>
        /// Order matters here: titles are hidden and State is set to Empty before any listener
        /// runs, and the OnAfterHide hook comes last.
        /// </summary>
        public virtual void Hide()
        {
            HideLive();
            HidePreview();
            State = SceneState.Empty;
            gstudio.OnDrawnOnAirChanged();
            OnDrawnOnAirChanged();
            OnAfterHide();
        }

        /// <summary>
        /// Restarts a running timer, so only the latest delay counts. Interval is in milliseconds,
        /// and System.Timers.Timer rejects values of zero or less with ArgumentException.
        /// </summary>
        public virtual void HideAfter(int afterMilliseconds)
        {
            if (tmrShowOut.Enabled)
                tmrShowOut.Stop();

            // Null when the caller's thread has no SynchronizationContext; Hide then runs on the
            // timer thread.
            showOutContext = System.Threading.SynchronizationContext.Current;
            tmrShowOut.Interval = afterMilliseconds;
            tmrShowOut.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread; Hide is posted to the context that
        /// scheduled it when there is one, otherwise it runs here.
        /// </summary>
        private void tmrShowOut_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer repeats by default, so stopping it here makes the delay fire
            // once.
            tmrShowOut.Stop();
            var context = showOutContext;
            if (context != null)
                context.Post(_ => Hide(), null);
            else
                Hide();
        }


        public virtual void OnHide(Title title)
            => _ = title;

        public virtual void OnBeforeHide(Title title)
            => _ = title;

        public virtual void OnAfterHide(Title title)
            => _ = title;

        protected virtual void OnAfterHide()
            => _ = 1;

        #endregion Hide functions

        public void ShowSponsor(int duration)
        {
            // not applicable if you don't have a live title manager
            foreach (var title in LiveTitles)
                title.ShowSponsor(duration);
        }

        public void ShowSponsor(int duration, int delay)
        {
            // not applicable if you don't have a live title manager
            foreach (var title in LiveTitles)
                title.ShowSponsor(duration, delay);
        }

        public delegate void SponsorShownEventHandler(Scene scene, Title title, int duration);

        public event SponsorShownEventHandler SponsorShown;

        /// <summary>
        /// Raises SponsorShown with the given arguments; with no subscribers it does nothing.
        /// </summary>
        public void OnSponsorShown(Scene scene, Title title, int duration)
        {
            if (SponsorShown != null)
            {
                SponsorShown(scene, title, duration);
            }
        }

        /// <summary>
        /// Opens a command collection that CrawlEnd closes. After the first update the zone name is
        /// built from the time, e.g. 14:03:09 gives "zone140309". On a later update it first sets
        /// the stored id to int.MinValue, so earlier callbacks no longer match. Next it plays
        /// crawl_change_out and deletes the old target node, and last it copies the template into
        /// the new target.
        /// </summary>
        void CrawlBegin(Title authority)
        {
            authority.CrawlZone = noCrawlUpdateHappenedYet ? authority.Zone : "zone" + DateTime.Now.ToString("HHmmss");
            authority.Begin();
            if (noCrawlUpdateHappenedYet == false && !string.IsNullOrEmpty(crawlPreviousTargetNode))
            {
                crawlCommandIds[authority] = int.MinValue;
                authority.TransactionBegin(authority.CrawlZone);
                authority.CallSceneAction("crawl_change_out");
                authority.TransactionBegin(authority.CrawlZone);
                authority.DeleteNode(crawlPreviousTargetNode);
            }

            authority.CopyNode(crawlTemplateNode, crawlTargetNode);
        }

        /// <summary>
        /// Plays crawl_change_in on later updates, then starts effectCrawl under the new target. It
        /// also requests a callback, keeps its id for CrawlOnCallbackReceived, and closes the
        /// collection opened in CrawlBegin.
        /// </summary>
        void CrawlEnd(Title authority)
        {
            if (this.noCrawlUpdateHappenedYet == false)
            {
                authority.TransactionBegin(authority.CrawlZone);
                authority.CallSceneAction("crawl_change_in");
            }
            authority.TransactionBegin(authority.CrawlZone);
            authority.Set(this.crawlTargetNode + "/effectCrawl", "Start", true);

            authority.TransactionBegin(authority.CrawlZone);
            var id = authority.CommandCallback();
            crawlCommandIds[authority] = id;
            authority.End();
        }

        /// <summary>
        /// Titles with no stored id and callbacks with an old id are ignored. A match rebuilds the
        /// crawl on every title, not just the reporting one.
        /// </summary>
        void CrawlOnCallbackReceived(Title authority, int id)
        {
            if (crawlCommandIds.ContainsKey(authority))
            {
                var currentCommandId = crawlCommandIds[authority];
                if (currentCommandId == id)
                {
                    this.UpdateAndStartCrawl();
                }
            }
        }

        /// <summary>
        /// Use this function to start the crawl for the first time. this will ensure the crawl will behave different than
        /// the subsequent time you call UpdateAndRestartCrawl.
        /// </summary>
        public void StartCrawlFirstTime()
        {
            // Forces the first-run path, which uses the title's Zone and has no change-out, delete
            // or change-in.
            noCrawlUpdateHappenedYet = true;
            this.UpdateAndStartCrawl();
        }

        /// <summary>
        /// use this function to update the content of the crawl and (re)start the crawl.
        /// </summary>
        void UpdateAndStartCrawl()
        {
            // The target name comes from the time, e.g. 09:15:30 gives
            // "group_crawl/group_crawl_091530".
            crawlNode = "group_crawl";
            crawlTemplateNode = crawlNode + "/group_crawl_template";
            // Stored before crawlTargetNode is overwritten, so CrawlBegin can delete the node from
            // the previous cycle.
            crawlPreviousTargetNode = crawlTargetNode;
            crawlTargetNode = crawlNode + "/group_crawl_" + DateTime.Now.ToString("HHmmss");
            // Each phase runs on every title before the next phase starts: all begins, then all
            // element updates, then all ends.
            Execute(this.CrawlBegin);
            Execute(this.OnUpdateCrawlElements);
            Execute(this.CrawlEnd);
        }

        /// <summary>
        /// use this function to update the content of the crawl and (re)start the crawl.
        /// </summary>
        public void UpdateRestartCrawl()
        {
            // Forces the change-out, delete and change-in path before rebuilding the crawl.
            this.noCrawlUpdateHappenedYet = false;
            this.UpdateAndStartCrawl();
        }

        /// <summary>
        /// Subclass hook that fills crawlTargetNode between CrawlBegin and CrawlEnd; the base does
        /// nothing.
        /// </summary>
        protected virtual void OnUpdateCrawlElements(Title title)
            => _ = title;





        public delegate void DrawnOnAirChangedEventHandler(SceneState state);
        public event DrawnOnAirChangedEventHandler DrawnOnAirChanged;
        /// <summary>
        /// Passes the current State to subscribers.
        /// </summary>
        void OnDrawnOnAirChanged()
        {
            DrawnOnAirChanged?.Invoke(State);
        }

        /// <summary>
        /// Example: SetName "Score" while on air gives "Score - OnAir".
        /// </summary>
        public override string ToString()
            => $"{this.SetName} - {this.State.ToString()}";

        #endregion methods
    }
}
