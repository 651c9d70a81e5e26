/*
 * Defines the operations every live-board output feed offers: connecting, disconnecting, clearing
 * and showing, playing prepared inserts and playlists, and list graphics such as start lists,
 * reaction times, heat, round and top results, schedules and medal standings. List graphics take a
 * ready LiveBoardListDto. Several of them also have Update variants that take a DTO. Show*Next
 * variants take competition objects such as a heat group, round, competition, date or session
 * instead of a DTO. Single-entry inserts, cards, timing, photo-finish images and multi-view items
 * complete the set. The feed is disposable and reports its on-air and preview state through
 * properties and a change event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.competition.Helper;
using norririo.liveboard.LorvelioGS2.Scenes;
using norririo.liveboard.InsertData;
using norririo.liveboard.LiveBoardData;
using norririo.liveboard.PreparedInserts;
using norririo.resources.Helper;
using IOPath = System.IO.Path;
using norririo.resources.Language;


namespace norririo.liveboard
{
    public interface IFeed : IDisposable
    {
        bool OnAir { get; }
        bool Previewed { get; }
        bool OnAirOrPreviewed { get; }
        /// <summary>
        /// The event carries no arguments, so listeners read OnAir and Previewed themselves to
        /// learn the new state.
        /// </summary>
        event Action OnAirOrPreviewedChanged;
        void Connect();
        void Disconnect();
        void Clear();
        void Show();
        void ShowPreparedInsert(PreparedInsert pi);
        void ShowPreparedInsertPlaylist(PreparedInsertPlaylist preparedPlaylist);
        bool ShowStartlist(LiveBoardListDto dto);
        bool UpdateStartlist(LiveBoardListDto dto);
        bool ShowStartlistNext(HeatGroup hg);
        bool ShowReactionTimes(LiveBoardListDto dto);
        bool UpdateReactionTimes(LiveBoardListDto dto);
        bool ShowReactionTimesNext(HeatGroup hg);
        bool ShowHeatResults(LiveBoardListDto dto);
        bool UpdateHeatResults(LiveBoardListDto dto);
        bool ShowHeatResultsNext(HeatGroup hg);
        bool ShowLiveHeatResults(LiveBoardListDto dto);
        bool UpdateLiveHeatResults(LiveBoardListDto dto);
        bool ShowTopResults(LiveBoardListDto dto);
        bool ShowRoundResults(LiveBoardListDto dto);
        bool ShowRoundResultsNext(Round round, Class classOnly);
        bool ShowVictory(LiveBoardListDto dto);
        bool ShowRecordsList(HeatGroup hg, Round round);
        bool ShowSchedule(LiveBoardListDto dto);
        /// <summary>
        /// The two overloads select the schedule either by calendar date or by session.
        /// </summary>
        bool ShowScheduleNext(Competition competition, DateTime date);
        bool ShowScheduleNext(Competition competition, Session session);
        bool ShowMedalStanding(LiveBoardListDto dto);
        bool ShowMedalStandingNext(Competition competition);
        void ShowAfterTry(AthleteTechnicalData data);
        void ShowBeforeTry(AthleteTechnicalData data, bool isAfter);
        void ShowName(Entry entry);
        void ShowNameEntry(Entry entry, bool useRelay = false);
        void ShowResult(Entry entry);
        void ShowResult(Round round, LiveEntrySelectionHelper lesh, Class classOnly, Subevent untilEvent, bool showPoints = false);
        void ShowNameVictory(Round round, LiveEntrySelectionHelper lesh, Class classOnly = null);
        void ShowVictoryTitle(Round round, LiveEntrySelectionHelper lesh, Class classOnly = null);
        void ShowEventTitle(Round round);
        void ShowEventTitle(HeatGroup hg);
        /// <summary>
        /// The card kind comes from CardType, where None is the zero value.
        /// </summary>
        void ShowCard(Entry entry, CardType card);
        TimingOptions ShowTiming(TimingValues values, TimingOptions options);
        void SetTiming(TimingValues values);
        bool ShowTimingSponsor(bool show);
        bool ToggleTimingSponsor();
        TimingOptions SetTimingOptions(TimingOptions options);
        void ShowPhotoFinishImage(HeatGroup hg, string imagePath);
        /// <summary>
        /// ShowTecMultiView takes the whole list of items, while UpdateTecMultiView passes a single
        /// item.
        /// </summary>
        void ShowTecMultiView(List<TecMultiViewItem> items);
        void UpdateTecMultiView(TecMultiViewItem item);
    }
}
