/*
 * Drives a broadcast graphics output through GStudio. The feed setting is turned into a list of
 * host connections, and a GStudio plus a matching AthleticScenes set are created from it; each
 * show request is then handed to a single scene. GStudio reports on-air and preview changes
 * through DrawnOnAirChanged, and the feed mirrors them into bindable properties and raises
 * OnAirOrPreviewedChanged. The Next methods only page further when the scene still shows the same
 * heat group, round, competition or schedule selection. Some interface members are empty or simply
 * return false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRARETEC;
using BRARETEC.WelleNo;
using BRARETEC.Core;
using norririo.competition;
using norririo.liveboard.LorvelioGS2.Scenes;
using norririo.liveboard.LiveBoardData;
using norririo.liveboard.InsertData;
using norririo.liveboard.PreparedInserts;
using System.Windows;
using norririo.competition.Helper;
using Dradetra.Athletics.Enums;

namespace norririo.liveboard.LorvelioGS2
{
    public class LorvelioFeed : SimpleBindableBase, IFeed, IDisposable
    {
        #region Properties

        private readonly ISynchronizeInvoke Sync;
        private App _app;
        public GStudio GS2 { get; protected set; }
        public AthleticScenes Scenes { get; private set; }
        public LorvelioFeedSetting Settings { get; set; }

        private bool _onAir;
        /// <summary>
        /// Backing field for Previewed.
        /// </summary>
        private bool _dawn;
        /// <summary>
        /// Backing field for OnAirOrPreviewed, which is the OR of the on-air and drawn flags.
        /// </summary>
        private bool _onAirOrDrawn;

        private LiveBoardDtoFactory _dtoFactory;
        public LiveBoardDtoFactory DtoFactory
        {
            get { return _dtoFactory; }
            private set { _dtoFactory = value; }
        }

        public bool OnAir
        {
            get { return _onAir; }
            private set
            {
                // OnAirOrPreviewedChanged is raised only when SetProperty reports a change, so
                // repeated equal values do not fire it.
                if (this.SetProperty(ref _onAir, value))
                {
                    OnAirOrPreviewedChanged?.Invoke();
                }
            }
        }

        public bool Previewed
        {
            get { return _dawn; }
            private set
            {
                if (SetProperty(ref _dawn, value))
                {
                    OnAirOrPreviewedChanged?.Invoke();
                }
            }
        }

        public bool OnAirOrPreviewed
        {
            get { return _onAirOrDrawn; }
            // Setting this raises no OnAirOrPreviewedChanged, because listeners are notified
            // through the OnAir and Previewed setters.
            private set
            {
                SetProperty(ref _onAirOrDrawn, value);
            }
        }

        public event Action OnAirOrPreviewedChanged;

        #endregion


        /// <summary>
        /// GStudio must exist before AthleticScenes, which receives it; the scenes are then set as
        /// its BaseScenes, and the state handler is attached last. Until the first event, all three
        /// state flags are false.
        /// </summary>
        public LorvelioFeed(ISynchronizeInvoke sync, LorvelioFeedSetting setting, LiveBoardSettings liboSettings)
        {
            _app = Application.Current as App;
            this.Sync = sync;
            this.Settings = setting;
            GStudioSettings gsettings = BuildGStudioSettings(setting);
            this.GS2 = new GStudio(sync, gsettings, false);
            this.Scenes = new AthleticScenes(this.GS2, liboSettings.TvBehaviour);
            this.DtoFactory = new LiveBoardDtoFactory(liboSettings.TvBehaviour);

            this.GS2.BaseScenes = Scenes;
            this.GS2.DrawnOnAirChanged += GStudio_DrawnOnAirChanged;
        }

        /// <summary>
        /// The combined flag is set first, so handlers of OnAirOrPreviewedChanged fired by OnAir or
        /// Previewed already read the new OnAirOrPreviewed value.
        /// </summary>
        private void GStudio_DrawnOnAirChanged(bool drawn, bool onair)
        {
            this.OnAirOrPreviewed = onair || drawn;
            this.OnAir = onair;
            this.Previewed = drawn;
        }
        #region Connection / Disconnect

        /// <summary>
        /// An inactive setting yields an empty Hosts array. Each client is added only when its IP
        /// is not blank: the outputs connect as live and the preview connects as preview. For
        /// example, an Output1 with ChannelID 3 gets the description "[3] Out 1".
        /// </summary>
        private static GStudioSettings BuildGStudioSettings(LorvelioFeedSetting feedSetting)
        {
            GStudioSettings gsettings = new GStudioSettings();
            List<TitleManagerSettings> connections = new List<TitleManagerSettings>();

            if (feedSetting.IsActive)
            {
                TitleManagerSettings out1 = null;
                if (!string.IsNullOrWhiteSpace(feedSetting.Output1.IP))
                {
                    out1 = new TitleManagerSettings(feedSetting.Output1.IP,
                        TitleManagerSettings.ConnectionTypes.ConnectAsLive,
                        feedSetting.Output1.Project)
                    {
                        ChannelID = feedSetting.Output1.ChannelID,
                        Description = "[" + feedSetting.Output1.ChannelID + "] Out 1"
                    };
                    connections.Add(out1);
                }

                TitleManagerSettings out2 = null;
                if (!string.IsNullOrWhiteSpace(feedSetting.Output2.IP))
                {
                    out2 = new TitleManagerSettings(feedSetting.Output2.IP,
                        TitleManagerSettings.ConnectionTypes.ConnectAsLive,
                        feedSetting.Output2.Project)
                    {
                        ChannelID = feedSetting.Output2.ChannelID,
                        Description = "[" + feedSetting.Output2.ChannelID + "] Out 2"
                    };
                    connections.Add(out2);
                }

                TitleManagerSettings prev = null;
                if (!string.IsNullOrWhiteSpace(feedSetting.Preview.IP))
                {
                    prev = new TitleManagerSettings(feedSetting.Preview.IP,
                        TitleManagerSettings.ConnectionTypes.ConnectAsPreview,
                        feedSetting.Preview.Project)
                    {
                        ChannelID = feedSetting.Preview.ChannelID,
                        Description = "[" + feedSetting.Preview.ChannelID + "] Prev"
                    };
                    connections.Add(prev);
                }
            }
            // Hosts are ordered Out 1, Out 2, then Prev, skipping any output that was not added.
            gsettings.Hosts = connections.ToArray();

            return gsettings;
        }

        /// <summary>
        /// Rebuilds the host list from the current Settings, so edits made after construction take
        /// effect only here.
        /// </summary>
        public void Connect()
        {
            var settings = BuildGStudioSettings(Settings);
            GS2.Settings = settings;
            GS2.ReInitialize(true);
        }

        public void Disconnect()
        {
            GS2.DisconnectAll();
        }

        /// <summary>
        /// GS2.OnClear receives false.
        /// </summary>
        public void Clear()
        {
            GS2.OnClear(false);
        }

        public void Show()
        {
            GS2.OnShow();
        }

        #endregion

        #region Show methods for Liveboard GUI

        /// <summary>
        /// Prepared inserts that are not ILorvelioPreparedInsert are ignored without feedback.
        /// </summary>
        public void ShowPreparedInsert(PreparedInsert pi)
        {
            if(!(pi is ILorvelioPreparedInsert))
                return;

            this.Scenes.UnifiedPreparedInsert.Draw(pi);
        }

        /// <summary>
        /// No-op: playlists are not shown on this feed.
        /// </summary>
        public void ShowPreparedInsertPlaylist(PreparedInsertPlaylist preparedPlaylist)
        {
        }
        #endregion

        #region Show methods for LorvelioScenes used in PC

        public bool ShowStartlist(LiveBoardListDto dto)
        {
            return this.Scenes.StartList.Draw(dto);
        }

        /// <summary>
        /// Returns false without drawing; the same holds for UpdateReactionTimes and
        /// UpdateHeatResults.
        /// </summary>
        public bool UpdateStartlist(LiveBoardListDto dto)
        {
            return false;
        }

        /// <summary>
        /// Paging continues only when the start-list scene still holds the same heat group;
        /// otherwise it returns false and draws nothing.
        /// </summary>
        public bool ShowStartlistNext(HeatGroup hg)
        {
            if(Scenes.StartList.HG != hg)
                return false;
            return Scenes.StartList.DrawNext();
        }

        public bool ShowReactionTimes(LiveBoardListDto dto)
        {
            return this.Scenes.ReactionTimesList.Draw(dto);
        }

        public bool UpdateReactionTimes(LiveBoardListDto dto)
        {
            return false;
        }

        public bool ShowReactionTimesNext(HeatGroup hg)
        {
            if (Scenes.ReactionTimesList.HG != hg)
                return false;
            return Scenes.ReactionTimesList.DrawNext();
        }

        public bool ShowHeatResults(LiveBoardListDto dto)
        {
            return this.Scenes.ResultList.Draw(dto);
        }

        public bool UpdateHeatResults(LiveBoardListDto dto)
        {
            return false;
        }

        public bool ShowHeatResultsNext(HeatGroup hg)
        {
            if (Scenes.ResultList.HG != hg)
                return false;
            return Scenes.ResultList.DrawNext();
        }

        public bool ShowLiveHeatResults(LiveBoardListDto dto)
        {
            return this.Scenes.LiveTimingResults.Draw(dto);
        }

        /// <summary>
        /// Unlike the other Update methods, live heat results are passed on to the scene.
        /// </summary>
        public bool UpdateLiveHeatResults(LiveBoardListDto dto)
        {
            return this.Scenes.LiveTimingResults.Update(dto);
        }

        public bool ShowTopResults(LiveBoardListDto dto)
        {
            return this.Scenes.TopResults.Draw(dto);
        }

        public bool ShowRoundResults(LiveBoardListDto dto)
        {
            // Rows without a ResultSelection are dropped before the helpers reach the scene.
            List<LiveEntrySelectionHelper> helpers = dto.Rows.Select(r => r.ResultSelection).Where(r => r != null).ToList();
            return this.Scenes.RoundResultList.Draw(dto.Round, helpers, dto.ClassOnly, dto.UntilEvent, dto.ShowPoints);
        }

        public bool ShowRoundResultsNext(Round round, Class classOnly)
        {
            // Both the round and the class filter must match what the scene last drew; a null
            // classOnly matches a scene drawn with a null class.
            if(Scenes.RoundResultList.Round != round  || Scenes.RoundResultList.ClassOnly != classOnly)
                return false;
            return Scenes.RoundResultList.DrawNext();
        }

        public bool ShowVictory(LiveBoardListDto dto)
        {
            List<LiveEntrySelectionHelper> helpers = dto.Rows.Select(r => r.ResultSelection).Where(r => r != null).ToList();
            return this.Scenes.Victory.Draw(dto.Round, helpers, dto.ClassOnly);
        }

        public bool ShowRecordsList(HeatGroup hg, Round round)
        {
            return this.Scenes.RecordsList.Draw(hg, round);
        }

        public bool ShowSchedule(LiveBoardListDto dto)
        {
            return this.Scenes.Schedule.Draw(dto);
        }

        /// <summary>
        /// Two overloads page a schedule drawn either by date or by session; each checks the
        /// competition plus its own key.
        /// </summary>
        public bool ShowScheduleNext(Competition competition, DateTime date)
        {
            if ((Scenes.Schedule.Competition != competition) || (Scenes.Schedule.Date != date))
                return false;
            return Scenes.Schedule.DrawNext();
        }

        public bool ShowScheduleNext(Competition competition, Session session)
        {
            if ((Scenes.Schedule.Competition != competition) || (Scenes.Schedule.Session != session))
                return false;
            return Scenes.Schedule.DrawNext();
        }

        public bool ShowMedalStanding(LiveBoardListDto dto)
        {
            // Only rows whose Source is a MedalStanding reach the scene; other rows are ignored.
            return this.Scenes.MedalStanding.Draw(dto.Competition, dto.Rows.Select(r => r.Source).OfType<norririo.competition.Helper.MedalStanding>().ToList());
        }

        public bool ShowMedalStandingNext(Competition competition)
        {
            if (Scenes.MedalStanding.Competition != competition)
                return false;
            return Scenes.MedalStanding.DrawNext();
        }

        /// <summary>
        /// Null data or a null Result draws nothing. Vertical jumps use the vertical-jump scene;
        /// other events that measure wind use the horizontal-jump scene; everything else uses the
        /// one-line scene.
        /// </summary>
        public void ShowAfterTry(AthleteTechnicalData data)
        {
            if (data?.Result == null)
                return;
            
            if (data.Result.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                Scenes.AthleteVerticalJump.DrawAfterTry(data);
            }
            else if (data.Result.Entry.Round.Event.Wind)
            {
                Scenes.AthleteHorizontalJump.DrawAfterTry(data);
            }
            else
            {
                Scenes.AthleteOneLine.DrawAfterTry(data);
            }
        }

        /// <summary>
        /// Chooses the scene by the same rule as ShowAfterTry and passes isAfter through unchanged.
        /// </summary>
        public void ShowBeforeTry(AthleteTechnicalData data, bool isAfter)
        {
            if (data?.Result == null)
                return;
            
            if (data.Result.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                Scenes.AthleteVerticalJump.DrawBeforeTry(data, isAfter);
            }
            else if (data.Result.Entry.Round.Event.Wind)
            {
                Scenes.AthleteHorizontalJump.DrawBeforeTry(data, isAfter);
            }
            else
            {
                Scenes.AthleteOneLine.DrawBeforeTry(data, isAfter);
            }
        }

        public void ShowName(Entry entry)
        {
            this.Scenes.Name.Draw(entry);
        }

        public void ShowNameEntry(Entry entry, bool useRelay)
        {
            this.Scenes.NameEntry.Draw(entry, useRelay);
        }

        public void ShowResult(Entry entry)
        {
            this.Scenes.NameResult.Draw(entry);
        }

        public void ShowResult(Round round, LiveEntrySelectionHelper lesh, Class classOnly, Subevent untilEvent, bool showPoints)
        {
            this.Scenes.NameResult.Draw(round, lesh, classOnly, untilEvent, showPoints);
        }

        public void ShowNameVictory(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
            this.Scenes.NameVictory.Draw(round, lesh, classOnly);
        }

        public void ShowVictoryTitle(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
            this.Scenes.VictoryTitle.Draw(round, lesh, classOnly);
        }

        public void ShowEventTitle(Round round)
        {
            this.Scenes.EventTitle.Draw(round);
        }

        public void ShowEventTitle(HeatGroup hg)
        {
            this.Scenes.EventTitle.Draw(hg);
        }

        /// <summary>
        /// Cards are drawn with the same Name scene as ShowName, using its overload that takes a
        /// card.
        /// </summary>
        public void ShowCard(Entry entry, CardType card)
        {
            this.Scenes.Name.Draw(entry, card);
        }

        /// <summary>
        /// Returns the options reported by the timing scene after loading, which callers can keep
        /// for later SetTimingOptions calls.
        /// </summary>
        public TimingOptions ShowTiming(TimingValues values, TimingOptions options)
        {
            return this.Scenes.Timing.Load(values, options);
        }

        public void SetTiming(TimingValues values)
        {
            this.Scenes.Timing.Set(values);
        }

        public bool ShowTimingSponsor(bool show)
        {
            return this.Scenes.Timing.ShowSponsor(show);
        }

        public bool ToggleTimingSponsor()
        {
            return this.Scenes.Timing.ToggleSponsor();
        }

        public TimingOptions SetTimingOptions(TimingOptions options)
        {
            return this.Scenes.Timing.SetOptions(options);
        }

        public void ShowPhotoFinishImage(HeatGroup hg, string imagePath)
        {
            this.Scenes.PhotoFinishImage.Draw(hg, imagePath);
        }

        /// <summary>
        /// No-op, as is UpdateTecMultiView: the multi-view is not shown on this feed.
        /// </summary>
        public void ShowTecMultiView(List<TecMultiViewItem> items)
        {
        }

        public void UpdateTecMultiView(TecMultiViewItem item)
        {
        }
        #endregion

        #region Dispose

        /// <summary>
        /// GS2 is closed before it is disposed; the null-conditional calls allow Dispose to run
        /// even if construction failed before GS2 was set.
        /// </summary>
        public void Dispose()
        {
            GS2?.Close();
            GS2?.Dispose();
        }

        #endregion

    }


    /// <summary>
    /// Per-client connection settings; an empty IP makes BuildGStudioSettings skip that client.
    /// </summary>
    [Serializable]
    public class LorvelioFeedClientSetting
    {
        public string IP { get; set; }
        public string Project { get; set; }
        public int ChannelID { get; set; }

        public LorvelioFeedClientSetting()
        {
            this.IP = "";
            this.Project = "AthleticDradetra";
            this.ChannelID = 0;
        }
    }

    [Serializable]
    public class LorvelioFeedSetting
    {
        public bool IsActive { get; set; }
        public LorvelioFeedClientSetting Preview { get; set; }
        public LorvelioFeedClientSetting Output1 { get; set; }
        public LorvelioFeedClientSetting Output2 { get; set; }

        /// <summary>
        /// All three client settings are created so BuildGStudioSettings can read their IP without
        /// null checks. IsActive defaults to false, which yields no hosts.
        /// </summary>
        public LorvelioFeedSetting()
        {
            this.IsActive = false;
            this.Output1 = new LorvelioFeedClientSetting();
            this.Output2 = new LorvelioFeedClientSetting();
            this.Preview = new LorvelioFeedClientSetting();
        }
    }
}
