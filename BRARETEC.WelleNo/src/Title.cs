/*
 * Drives one graphics title on a GSTK5Lib server for a single scene: it creates the remote title,
 * loads and configures the scene, and plays its in, change and out animations. Nearly every
 * operation is wrapped in begin/end on the underlying title, and steps are grouped by
 * transactionBegin calls that name the title's Zone. The Scene object is called back at fixed
 * points (OnInitialize, OnShow, OnAfterShow, OnHide and others) so that it can add its own
 * commands inside the open block. The owning TitleManager supplies the connection state, settings
 * and preview image ids. Two one-shot timers play a sponsor insert by calling scene actions later.
 */
#region Using

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using GSTK5Lib;
using BRARETEC.Exceptions;
using BRARETEC.Logging;

#endregion

namespace BRARETEC.WelleNo
{
	public class Title
	{
		#region Static Readonly Objects
		/// <summary>
		/// Fixed en-US culture, so decimals format with "." and stay valid inside the bracketed
		/// vector strings. A comma-decimal culture would give "2,0", which would split the vector.
		/// </summary>
		private static CultureInfo _ci = new CultureInfo("en-US");
		#endregion

		#region Internal Fields
		/// <summary>
		/// Set to "" here and never changed in the shown code.
		/// </summary>
		internal string CrawlZone;
		private bool _isPreviewChannelTitle;
		/// <summary>
		/// The callback id from commandCallback in InitializeTitle. TitleManager compares incoming
		/// command ids with it to find out when this title has finished preloading.
		/// </summary>
		internal int PreloadId;
		#endregion

		#region Public Fields
		public Scene Scene;
		public TitleManager TitleManager;
		public string Zone;
		#endregion

		#region Private Fields
		private SceneModifier _SceneModifier;
		private GSTK5Lib.title _gsTitle;
		private Timer _tmrSponsorIn;
		private Timer _tmrSponsorOut;
		#endregion

		#region Constructor

		public Title(TitleManager titleManager, Scene scene, GSTK5Lib.title gsTitle, bool isPreviewChannelTitle)
		{
			Zone = "";
			CrawlZone = "";

			TitleManager = titleManager;
			Scene = scene;
			_gsTitle = gsTitle;
			_isPreviewChannelTitle = isPreviewChannelTitle;
			_tmrSponsorOut = new Timer();
			_tmrSponsorOut.Elapsed += tmrSponsorOut_Elapsed;
			_tmrSponsorOut.AutoReset = false;
			_tmrSponsorIn = new Timer();
			_tmrSponsorIn.Elapsed += tmrSponsorIn_Elapsed;
			_tmrSponsorIn.AutoReset = false;
			// Finds the scene modifier by case-insensitive set name. The channel's own settings
			// are searched first, then the global GStudio settings, and finally the scene's own
			// modifier is used. The first match wins.
			_SceneModifier = titleManager.Settings.SceneModifiers.FirstOrDefault(s => s.SetName.ToLower() == Scene.SetName.ToLower());
			if (_SceneModifier == null)
			{
				_SceneModifier = titleManager.GStudio.Settings.SceneModifiers
					.FirstOrDefault(s => s.SetName.ToLower() == Scene.SetName.ToLower());
			}
			if (_SceneModifier == null)
			{
				_SceneModifier = Scene.SceneModifier;
			}

			// The set name plus a new Guid gives each title its own transaction name, even when
			// two titles share a scene.
			Zone = Scene.SetName + Guid.NewGuid();
		}
		#endregion

		#region Public Methods

		#region Control Commands
		
		#region Initialization
		/// <summary>
		/// Creates and prepares the remote title as one begin/end block: it loads the scene, lets
		/// the Scene add its commands, preloads on live channels, then applies position, scale and
		/// node overrides. If endTransaction is false, the block stays open so later calls, such as
		/// ShowAfterPreload, can add to it and close it.
		/// </summary>
		public void InitializeTitle(bool endTransaction)
		{
		    _gsTitle.begin();

			_gsTitle.transactionBegin(Zone);

			_gsTitle.loadScene(Scene.Filename, Scene.SetName);

			Scene.OnInitialize(this);

            // Preloading is skipped both for titles on the preview channel and for managers
            // connected as preview.
            if (!_isPreviewChannelTitle && TitleManager.ConnectionState != TitleManagerSettings.ConnectionTypes.ConnectAsPreview)
		    {
		        _gsTitle.preload("");
		    }

		    
            // An enabled modifier replaces the channel zoom; the channel zoom is used only when no
            // enabled modifier exists.
            if (_SceneModifier != null && _SceneModifier.Enabled)
			{
                // Position Setter
                if (_SceneModifier.Location.X != 0 || _SceneModifier.Location.Y != 0)
				{
					_gsTitle.set(Scene.SetName, "Position",
						$"[{_SceneModifier.Location.X},{_SceneModifier.Location.Y},0]");
				}
			    
                // Zoom Setter
                if (_SceneModifier.Zoom > 0)
				{
					// Scales X and Y only and keeps Z at 1. For example, Zoom 2 sends
					// "[2.0,2.0,1]". A Zoom of 0 or less leaves the scale unchanged.
					_gsTitle.set(Scene.SetName, "Scale",
						"[" + _SceneModifier.Zoom.ToString("#0.0", _ci) + "," +
						_SceneModifier.Zoom.ToString("#0.0", _ci) + ",1]");
				}

				// Node Modifier Setter
				foreach (NodeModifier nm in _SceneModifier.NodeModifiers)
				{
					_gsTitle.set(nm.Node, nm.Property, nm.Value);
				}
			}
			else
			{
                // Channel-specific Zoom Variable-Applikation
                if (TitleManager.Settings.Zoom > 0)
				{
					// Unlike the modifier zoom, this scales all three axes. Settings.Zoom 1.5
					// gives "[1.5,1.5,1.5]".
					_gsTitle.set(Scene.SetName, "Scale",
						"[" + TitleManager.Settings.Zoom.ToString("#0.0", _ci) + "," +
						TitleManager.Settings.Zoom.ToString("#0.0", _ci) +
						"," + TitleManager.Settings.Zoom.ToString("#0.0", _ci) + "]");
				}
			}

		    _gsTitle.transactionBegin(Zone);
            // The returned id is stored so that titleManager_onCommand can report Preloaded when
            // the server echoes it back.
            PreloadId = _gsTitle.commandCallback();

		    if (endTransaction)
		    {
                try
                {
                    // Any exception from end is swallowed, so a failed commit does not stop title
                    // creation.
                    _gsTitle.end();
                }
                catch (Exception) { }
            }
        }
        #endregion

		/// <summary>
		/// Destroys the title under the given transaction name. Hide passes its own random name
		/// here.
		/// </summary>
		internal void DestroyTitle(string zone)
        {
			_gsTitle.setDestroyTransactionName(zone);
			_gsTitle.destroy();
		}

        internal void QuickDestroy()
        {
            _gsTitle.destroy();
        }

        public void CallSceneAction(string actionName)
		{
			_gsTitle.callSceneAction(actionName);
		}

		public int CommandCallback()
		{
			return _gsTitle.commandCallback();
		}
		#endregion

		#region TitleManager Control
		/// <summary>
		/// Draws the title on the current channel and plays either its in animation or its change
		/// animation. When harvesting is enabled on a preview channel title, it also schedules a
		/// preview image under an id from the server and queues that id once the block has been
		/// committed.
		/// </summary>
		internal void DrawAndShowPreview()
		{
			string zone = Zone;

			// Set to StillImage here, so the still-image branches below are the ones taken.
			PreviewChannelImageMode imageMode = PreviewChannelImageMode.StillImage;

			bool harvestingEnabled = _isPreviewChannelTitle && TitleManager.GStudio.GeneratePreviewImagesForHarvesting;

			int previewId = int.MinValue;

			if (harvestingEnabled)
			{
				try
				{
					// If getting an id fails, previewId stays int.MinValue, which the checks below
					// treat as having no id, and the commands are rolled normally.
					previewId = TitleManager.PreviewGenerateId();
				}
				catch (Exception) { }
			}

			_gsTitle.begin();
			if (harvestingEnabled && previewId > int.MinValue && imageMode == PreviewChannelImageMode.ImageSequences)
			{
				_gsTitle.previewScheduleBegin(previewId);
			}
			_gsTitle.transactionBegin(zone);

			#region Change Animation
			// Unlike Show, this path also plays the change-out animation for the plain OnAir
			// state, not only for OnAirButChanged.
			if (Scene.State == SceneState.OnAir || Scene.State == SceneState.OnAirButChanged)
			{
				Scene.OnBeforeChangeOut(this);

				_gsTitle.transactionBegin(zone);
				_gsTitle.callSceneAction(Scene.AnimationChangeOut);

				if (Scene.UseTransactionAfterAnimationChangeOut)
				{
					_gsTitle.transactionBegin(zone);
				}

				Scene.OnAfterChangeOut(this);
			}
			#endregion

			Scene.OnShow(this);

			if (Scene.State >= SceneState.Empty && Scene.State < SceneState.OnAir)
			{
				// AnimationIn may hold several action names separated by "|", and they are called
				// in order. An empty string still gives one element, so one call is made with an
				// empty name.
				string[] animationIns = Scene.AnimationIn.Split("|".ToCharArray());

				foreach (string animationIn in animationIns)
				{
					string actionName = animationIn;
					if (_SceneModifier != null &&
						_SceneModifier.UsePreviewActions &&
						TitleManager.ConnectionState ==
						TitleManagerSettings.ConnectionTypes.ConnectAsPreview)
					{
						// For example, "in|loop" on a preview connection whose modifier has
						// UsePreviewActions set becomes "in_preview" and then "loop_preview".
						actionName += "_preview";
					}

					_gsTitle.callSceneAction(actionName);
				}
			}
			else if (Scene.State == SceneState.OnAir || Scene.State == SceneState.OnAirButChanged)
			{
				string[] animationChangeIns = Scene.AnimationChangeIn.Split("|".ToCharArray());

				foreach (string animationChangeIn in animationChangeIns)
				{
					_gsTitle.callSceneAction(animationChangeIn);
				}
			}

			_gsTitle.transactionBegin(zone);

			if (harvestingEnabled && previewId > int.MinValue)
			{
				if (imageMode == PreviewChannelImageMode.StillImage)
				{
					// For a still image, the transaction is rolled and a new one opened before
					// previewSchedule, so the snapshot comes after the animations.
					_gsTitle.transactionRoll(zone);
					_gsTitle.transactionBegin(zone);
				}
				if (imageMode == PreviewChannelImageMode.StillImage)
				{
					_gsTitle.previewSchedule(previewId);
				}
				else if (imageMode == PreviewChannelImageMode.ImageSequences)
				{
					_gsTitle.previewScheduleEnd(previewId);
				}
			}
			else
			{
				_gsTitle.transactionRoll(zone);
			}

			try
			{
				_gsTitle.end();
			}
			catch (Exception) { }

			if (harvestingEnabled && previewId > int.MinValue)
			{
				// The id is queued only after end, so whatever reads PreviewChannelIds sees ids
				// whose commands have been sent.
				TitleManager.PreviewChannelIds.Enqueue(previewId);
			}

			Scene.OnAfterShow(this);
		}
		/// <summary>
		/// Calls no begin of its own and ends with end, so it relies on a begin that is still open,
		/// such as the one InitializeTitle leaves when endTransaction is false. If end throws,
		/// OnAfterShow is skipped.
		/// </summary>
		public void ShowAfterPreload()
		{
			_gsTitle.transactionBegin(Zone);
			Scene.OnShow(this);

			_gsTitle.transactionBegin(Zone);
			
			string[] animationIns = Scene.AnimationIn.Split("|".ToCharArray());

			foreach (string animationIn in animationIns)
			{
				_gsTitle.callSceneAction(animationIn);
			}

			try
			{
				_gsTitle.end();
			}
			catch (Exception) { return; }
			Scene.OnAfterShow(this);
		}

		/// <summary>
		/// Plays the title live. When useTransactionForOnShow is false, the Scene's OnShow and
		/// OnShowInDone commands go into a separate "sidebysideexecution" transaction instead of
		/// the title's Zone, while the animations stay in Zone.
		/// </summary>
		internal void Show(bool useTransactionForOnShow)
		{
            _gsTitle.begin();

			#region Change Animation
			// Only OnAirButChanged plays the change-out animation here; a title already OnAir
			// without changes gets neither animation.
			if (Scene.State == SceneState.OnAirButChanged)
			{
				Scene.OnBeforeChangeOut(this);

				_gsTitle.transactionBegin(Zone);
				_gsTitle.callSceneAction(Scene.AnimationChangeOut);

				if (Scene.UseTransactionAfterAnimationChangeOut)
				{
					_gsTitle.transactionBegin(Zone);
				}

				Scene.OnAfterChangeOut(this);
			}
            #endregion

            _gsTitle.transactionBegin(useTransactionForOnShow ? Zone : "sidebysideexecution");
			Scene.OnShow(this);

			_gsTitle.transactionBegin(Zone);

			if (Scene.State >= SceneState.Empty && Scene.State < SceneState.OnAir)
			{
				string[] animationIns = Scene.AnimationIn.Split("|".ToCharArray());

				foreach (string animationIn in animationIns)
				{
					_gsTitle.callSceneAction(animationIn);
				}
			}
			else if (Scene.State == SceneState.OnAirButChanged)
			{
				// As in DrawAndShowPreview, AnimationChangeIn is split on "|" and each action
				// is called in order.
				string[] animationChangeIns = Scene.AnimationChangeIn.Split("|".ToCharArray());

				foreach (string animationChangeIn in animationChangeIns)
				{
					_gsTitle.callSceneAction(animationChangeIn);
				}
			}

			_gsTitle.transactionBegin(useTransactionForOnShow ? Zone : "sidebysideexecution");

			Scene.OnShowInDone(this);

			_gsTitle.transactionBegin(Zone);

			try
			{
				_gsTitle.end();
			}
			catch (Exception) { return; }
			// Reached only when end succeeds; an exception from end returns before OnAfterShow.
			Scene.OnAfterShow(this);
		}

		/// <summary>
		/// Plays the out animation only for titles that are on air, under a fresh random
		/// transaction name. That same name is then passed to DestroyTitle when the scene destroys
		/// titles after hide.
		/// </summary>
		internal void Hide()
		{
			string zone = Path.GetRandomFileName();

			if (Scene.State == SceneState.OnAir || Scene.State == SceneState.OnAirButChanged)
			{
				_gsTitle.begin();

				_gsTitle.transactionBegin(zone);
				Scene.OnBeforeHide(this);

				_gsTitle.transactionBegin(zone);
				Scene.OnHide(this);

				_gsTitle.transactionBegin(zone);
				string[] animationOuts = Scene.AnimationOut.Split("|".ToCharArray());

				foreach (string animationOut in animationOuts)
				{
					_gsTitle.callSceneAction(animationOut);
				}

				_gsTitle.transactionBegin(zone);

				Scene.OnAfterHide(this);
				try
				{
					_gsTitle.end();
				}
				catch (Exception) { return; }
			}

			// This also runs for titles that were not on air, but not when end threw, because that
			// path returns early.
			if (Scene.DestroyTitlesAfterHide)
            {
                DestroyTitle(zone);
            }
		}
		#endregion

		public void Begin()
		{
			_gsTitle.begin();
		}

		public void End()
		{
			try
			{
				_gsTitle.end();
			}
			catch (Exception) { }
		}

		#region Transaction Helpers
		public void TransactionBegin(object transactionName)
		{
			_gsTitle.transactionBegin(transactionName);
		}

		public void TransactionEnd()
		{
			_gsTitle.transactionEnd();
		}
		#endregion

		#region Property Setter
		public void Set(string node, string property, object value)
		{
			_gsTitle.set(node, property, value);
		}

		public void SetText(string node, object value)
		{
			_gsTitle.set(node, "Text", value);
		}

		public void SetFileName(string node, object value)
		{
			_gsTitle.set(node, "FileName", value);
		}

		public void SetVisible(string node, bool value)
		{
			// The value is sent as the strings "true" or "false", not as a bool.
			_gsTitle.set(node, "Visible", (value) ? "true" : "false");
		}
		#endregion

		public void CopyNode(string sourceNode, string newNode)
		{
			_gsTitle.copyNode(sourceNode, newNode);
		}

		public void DeleteNode(string node)
		{
			_gsTitle.deleteNode(node);
		}

		internal void MoveParentGroup(int x, int y, int z)
		{
			// Moves the scene's root node, which is named by SetName. For example, (10, -5, 0)
			// sends "[10,-5,0]".
			_gsTitle.set(Scene.SetName, "Position", $"[{x},{y},{z}]");
		}

		#region Animation

		/// <summary>
		/// A null options value is passed on as null; otherwise the wrapped GSTK5Lib options are
		/// used.
		/// </summary>
		public void Animate(object animationNameOrObject, string targetNode, AnimationOptions options)
		{
			((GSTK5Lib.IGSTitle)_gsTitle).animate(animationNameOrObject, targetNode, (options != null) ? options.GsAnimationOptions : null);
		}

		public AnimationOptions GetAnimationOptions()
		{
			return new AnimationOptions(TitleManager.CreateAnimationOptions());
		}

		public AnimationOptions GetAnimationOptions(AnimationOptions.AnimationPlayMode playMode)
		{
			return new AnimationOptions(TitleManager.CreateAnimationOptions()){ PlayMode = playMode };
		}

		public AnimationOptions GetAnimationOptions(int offset)
		{
			return new AnimationOptions(TitleManager.CreateAnimationOptions()){ Offset = offset };
		}
		#endregion

		#region Sponsor
		/// <summary>
		/// Shows the sponsor at once and hides it after duration milliseconds. System.Timers raises
		/// Elapsed on a thread-pool thread, so hide_sponsor is called from that thread.
		/// </summary>
		public void ShowSponsor(int duration)
		{
			if (_gsTitle == null)
				return;

			_tmrSponsorOut.Interval = duration;

			CallSceneAction("show_sponsor");
			_tmrSponsorOut.Start();
		}

		/// <summary>
		/// Waits delay milliseconds, then shows the sponsor and starts the hide timer with
		/// duration. Both timers are one-shot because AutoReset is false.
		/// </summary>
		public void ShowSponsor(int duration, int delay)
		{
			if (_gsTitle == null)
				return;

			_tmrSponsorOut.Interval = duration;
			_tmrSponsorIn.Interval = delay;

			_tmrSponsorIn.Start();
		}
		#endregion
		#endregion

		#region Timers

		private void tmrSponsorOut_Elapsed(object sender, ElapsedEventArgs e)
		{
			CallSceneAction("hide_sponsor");
		}

		private void tmrSponsorIn_Elapsed(object sender, ElapsedEventArgs e)
		{
			CallSceneAction("show_sponsor");
			_tmrSponsorOut.Start();
		}

		#endregion Timers

		#region Enums
		public enum PreviewChannelImageMode
		{
			StillImage = 0,
			ImageSequences,
		}
		#endregion
	}
}
