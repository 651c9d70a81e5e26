/*
 * Turns heats, rounds, schedules and medal tables into display DTOs: lists of rows whose `Texts`
 * and `Flags` dictionaries are read by named layouts (start list, reaction times, heat results,
 * live results, top N, round results, award ceremony, schedule, medal standing). The constructor
 * copies display options from either a `DisplayBehaviour` or a `TvBehaviour` into readonly flags,
 * so a factory's output style is fixed for its lifetime. Most public builders follow the same
 * path: pick a header builder (`CreateHeatListBase`, `CreateRoundListBase` or
 * `CreateRoundTopResultBase`), set the `ShowValue`/`ShowRecords` flags, call `FillRecords`, then
 * add one row per entry with a zero-based `Index`. Rows come from `CreateCompetitorRow`, extended
 * by `CreateResultRow` for ranked lists, or from `CreateTeamResultRow` for team evaluations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Language;

namespace norririo.liveboard.LiveBoardData
{
    /// <summary>
    /// Each public call builds and returns a new DTO; the only state kept between calls is the
    /// option flags and the shared bests converter.
    /// </summary>
    public class LiveBoardDtoFactory
    {
        /// <summary>
        /// Option flags fixed at construction; the two constructors fill them from different
        /// sources and hard-code the options their behaviour type lacks.
        /// </summary>
        private readonly bool _showListHeatNameWithCount;
        private readonly bool _showListLastNameInUpper;
        private readonly bool _showLastNameInUpper;
        private readonly bool _showTeamNameInUpper;
        private readonly bool _useStateForResultListTitle;
        private readonly bool _showAlwaysAllOnResultList;
        private readonly bool _showRecordInResultListLines;
        private readonly bool _showRecordsInStartListHeader;
        private readonly bool _showRecordsInResultListHeader;
        private readonly bool _showRankWithPoint;

        /// <summary>
        /// Turns an entry's season or personal best into text for the start list; one instance
        /// serves every call.
        /// </summary>
        private readonly EntryBestsValueConverter _entryBestsValueConverter = new EntryBestsValueConverter();

        /// <summary>
        /// Board variant: the three upper-case flags are all taken from `ShowListLastNameInUpper`.
        /// Records always appear in result lines and in the start-list header but not in the
        /// result-list header, and ranks are shown without a point.
        /// </summary>
        public LiveBoardDtoFactory(DisplayBehaviour behaviour)
        {
            this._showListHeatNameWithCount = behaviour.ShowListHeatNameWithCount;
            this._showListLastNameInUpper = behaviour.ShowListLastNameInUpper;
            this._showLastNameInUpper = behaviour.ShowListLastNameInUpper;
            this._showTeamNameInUpper = behaviour.ShowListLastNameInUpper;
            this._useStateForResultListTitle = behaviour.UseStateForResultListTitle;
            this._showAlwaysAllOnResultList = behaviour.ShowAlwaysAllOnResultList;
            this._showRecordInResultListLines = true;
            this._showRecordsInStartListHeader = true;
            this._showRecordsInResultListHeader = false;
            this._showRankWithPoint = false;
        }

        /// <summary>
        /// TV variant: every option comes from the behaviour except `_showAlwaysAllOnResultList`,
        /// which is forced true, so `GetHeatResultEntries` never takes its `GetRanking(false,
        /// false)` branch for TV output.
        /// </summary>
        public LiveBoardDtoFactory(TvBehaviour behaviour)
        {
            this._showListHeatNameWithCount = behaviour.ShowListHeatNameWithCount;
            this._showListLastNameInUpper = behaviour.ShowLastNameInUpper;
            this._showLastNameInUpper = behaviour.ShowLastNameInUpper;
            this._showTeamNameInUpper = behaviour.ShowTeamNameInUpper;
            this._useStateForResultListTitle = behaviour.UseStateForResultListTitle;
            this._showAlwaysAllOnResultList = true;
            this._showRecordInResultListLines = behaviour.ShowRecordInResultListLines;
            this._showRecordsInStartListHeader = behaviour.ShowRecordsInStartListHeader;
            this._showRecordsInResultListHeader = behaviour.ShowRecordsInResultListHeader;
            this._showRankWithPoint = behaviour.ShowRankWithPoint;
        }

        /// <summary>
        /// Start lists carry no result value; the header shows records only when
        /// `_showRecordsInStartListHeader` is set. A null `hg` gives a list with just the title and
        /// no header texts or records.
        /// </summary>
        public LiveBoardListDto CreateStartList(HeatGroup hg, IList<SingleEntry> entries)
        {
            var dto = this.CreateHeatListBase("Startlist", hg, DisplayLanguage.Instance.ListTitleStartList);
            // `ShowValue` is false because start-list rows have no result to show.
            dto.Flags["ShowValue"] = false;
            dto.Flags["ShowRecords"] = this._showRecordsInStartListHeader;

            // With a null heat the round is null too, so `FillRecords` returns at once and
            // `HasRecords` is never set.
            this.FillRecords(dto, hg, hg?.Round, true);

            var index = 0;
            // A null entries list is treated as empty, giving a start list with header only.
            foreach (SingleEntry entry in entries ?? new List<SingleEntry>())
            {
                var row = this.CreateCompetitorRow(entry.Competitor);
                row.Index = index++;
                row.Entry = entry;
                row.Source = entry;
                row.Texts["Position"] = entry.PositionForDisplay;
                row.Texts["Class"] = entry.Class?.ParaOrShort;
                row.Texts["BIB"] = entry.Competitor?.Bib;

                // The IRM text (non-start or disqualification) is fetched first, because SB and PB
                // are filled only when it is blank; rows with an IRM carry no `SB`, `PB` or label
                // keys at all.
                string irm = DisplayHelper.GetNonStartOrDSQ(entry);
                row.Texts["IRM"] = irm;
                row.Flags["HasIRM"] = !string.IsNullOrWhiteSpace(irm);
                if (!row.GetFlag("HasIRM"))
                {
                    // The converter receives the best value, a string target type and the entry
                    // itself as parameter; its text is then passed through `FormartValue` before
                    // it is stored.
                    string sb = (string)this._entryBestsValueConverter.Convert(entry.Seasonbest, typeof(string), entry, null);
                    sb = DisplayHelper.FormartValue(sb, true);
                    row.Texts["SB"] = sb;
                    // The label is blanked when there is no best, so a layout never shows an "SB"
                    // with nothing after it.
                    row.Texts["SBLabel"] = string.IsNullOrWhiteSpace(sb) ? "" : DisplayLanguage.Instance.EntrySBLabel;

                    string pb = (string)this._entryBestsValueConverter.Convert(entry.Personalbest, typeof(string), entry, null);
                    pb = DisplayHelper.FormartValue(pb, true);
                    row.Texts["PB"] = pb;
                    row.Texts["PBLabel"] = string.IsNullOrWhiteSpace(pb) ? "" : DisplayLanguage.Instance.EntryPBLabel;
                }

                // A row is highlighted when its entry is in the global start-list highlight set.
                row.Flags["IsHighlighted"] = Highlighting.Instance.StartList.Contains(entry);
                // Long distance means a course over 800 and not a relay: 800 gives false, 1500
                // gives true, a 4x400 relay gives false. `entry.Round.Event` is read without a
                // null check.
                row.Flags["IsLongDistance"] = entry.Round.Event.CourseLength > 800 && !entry.Round.Event.IsRelayEvent;
                dto.Rows.Add(row);
            }

            return dto;
        }

        /// <summary>
        /// Builds the reaction-time list with the same header path as the start list but with
        /// values shown and result-list record settings.
        /// </summary>
        public LiveBoardListDto CreateReactionTimes(HeatGroup hg, IList<SingleEntry> entries)
        {
            var dto = this.CreateHeatListBase("ReactionTimesList", hg, DisplayLanguage.Instance.ListTitleReactionTimes);
            // `ShowValue` is true because each row carries its reaction time under `Value`.
            dto.Flags["ShowValue"] = true;
            dto.Flags["ShowRecords"] = this._showRecordsInResultListHeader;

            // `isStartList` is false here, as for every list except the start list.
            this.FillRecords(dto, hg, hg?.Round, false);

            var index = 0;
            foreach (SingleEntry entry in entries ?? new List<SingleEntry>())
            {
                var row = this.CreateCompetitorRow(entry.Competitor);
                row.Index = index++;
                row.Entry = entry;
                row.Source = entry;
                row.Texts["Position"] = entry.PositionForDisplay;
                row.Texts["Reaction"] = DisplayHelper.GetReaction(entry);
                // `Value` mirrors `Reaction` so layouts that bind the generic value column show
                // the reaction time.
                row.Texts["Value"] = row.Texts["Reaction"];
                row.Texts["Class"] = entry.Class?.ParaOrShort;

                string irm = DisplayHelper.GetNonStartOrDSQ(entry);
                row.Texts["IRM"] = irm;
                row.Flags["HasIRM"] = !string.IsNullOrWhiteSpace(irm);

                dto.Rows.Add(row);
            }

            return dto;
        }

        /// <summary>
        /// Builds a heat result list; when no entries are given they come from
        /// `GetHeatResultEntries`, which applies the always-all option.
        /// </summary>
        public LiveBoardListDto CreateHeatResults(HeatGroup hg, IList<SingleEntry> entries = null)
        {
            // Passing an empty but non-null list keeps it empty; only null triggers the default
            // ranking lookup.
            entries = entries ?? this.GetHeatResultEntries(hg);
            string title = DisplayLanguage.Instance.ListTitleResults;
            // For a non-run event, such as a field event, in a heat not yet `Finished`, the title
            // reads as a standing instead of results when `_useStateForResultListTitle` is on.
            // Runs always keep the results title.
            if (this._useStateForResultListTitle && hg is object && !EventTypeHelper.isRun(hg.Round.Event.Type) && hg.State < HeatgroupState.Finished)
            {
                title = DisplayLanguage.Instance.ListTitleStanding;
            }

            var dto = this.CreateHeatListBase("Resultlist", hg, title);
            dto.Flags["ShowValue"] = true;
            dto.Flags["ShowRecords"] = this._showRecordsInResultListHeader;

            this.FillRecords(dto, hg, hg?.Round, false);

            // Wind is shown only for a run whose event records wind and whose heat has a wind
            // value; `hg.Wind.Value` is safe to read because `HasValue` is tested first.
            if (hg is object && EventTypeHelper.isRun(hg.Round.Event.Type) && hg.Round.Event.Wind && hg.Wind.HasValue)
            {
                dto.Texts["WindLabel"] = DisplayLanguage.Instance.ListTitleWindLabel;
                dto.Texts["Wind"] = DisplayHelper.GetWindFormatted(hg.Wind.Value);
                dto.Flags["HasWind"] = true;
            }
            else
            {
                // The wind keys are always written, even as empty strings with `HasWind` false, so
                // layouts can bind them without checking for presence.
                dto.Texts["WindLabel"] = "";
                dto.Texts["Wind"] = "";
                dto.Flags["HasWind"] = false;
            }

            // Qualification marks are shown only when this heat's round is not the event's last
            // round; a null heat hides them.
            bool showQualification = hg is object && hg.Round.Event.LastRound != hg.Round;
            var index = 0;
            foreach (SingleEntry entry in entries ?? new List<SingleEntry>())
            {
                // With no selection, the row's rank comes from the entry's group rank.
                var row = this.CreateResultRow(entry, null, showQualification, false, null);
                row.Index = index++;
                dto.Rows.Add(row);
            }

            return dto;
        }

        /// <summary>
        /// Same output as `CreateHeatResults` but with the live entry selection, which filters
        /// technical events to athletes who have attempted.
        /// </summary>
        public LiveBoardListDto CreateLiveHeatResults(HeatGroup hg)
        {
            var entries = this.GetLiveHeatResultEntries(hg);
            // Passing entries in bypasses `GetHeatResultEntries` and so ignores
            // `_showAlwaysAllOnResultList`.
            var dto = this.CreateHeatResults(hg, entries);
            // The layout name is replaced only after the base builder has set it to "Resultlist".
            dto.LayoutName = "LiveHeatResults";
            return dto;
        }

        /// <summary>
        /// Shows the best `maxRank` places of a heat or a round, ranked by the rank type that
        /// `RankOfInterestHelper` picks for the heat's round, or for `round` when there is no heat.
        /// </summary>
        public LiveBoardListDto CreateTopResults(Round round, HeatGroup hg, int maxRank = 3)
        {
            // The rank type is chosen once and used both to select entries and to render each
            // row's rank, so the rank shown always matches the rank that was filtered on.
            var rankType = RankOfInterestHelper.GetRankOfInterest(hg?.Round ?? round);
            var entries = this.GetTopResultEntries(round, hg, maxRank, rankType);

            string title = "";
            // The title stays empty unless the state-based option is on and the competition is
            // still running. The heat state is checked first; the round state is consulted only
            // when there is no heat or the heat is not yet past `InProgress`.
            if (this._useStateForResultListTitle)
            {
                var stateCheck = true;
                // A heat past `InProgress` counts as over; a round has to be past `Finished`
                // before it does.
                if (hg is object && hg.State > HeatgroupState.InProgress)
                {
                    stateCheck = false;
                }
                else if (round is object && round.State > RoundState.Finished)
                {
                    stateCheck = false;
                }

                if (stateCheck)
                {
                    // N is the number of entries actually selected, not `maxRank`: a tie for third
                    // gives four entries and a "top 4" title.
                    title = string.Format(DisplayLanguage.Instance.ListTitleTopNStanding, entries.Count);
                }
            }

            // The heat header is used when a heat is given; otherwise the round header is used,
            // which puts the round name in `Header2`.
            var dto = hg is object
                ? this.CreateHeatListBase("TopResults", hg, title)
                : this.CreateRoundTopResultBase(round, title);

            // `Round` is set after the base builder so that an explicit `round` argument wins over
            // the heat's own round.
            dto.Round = round ?? hg?.Round;
            dto.HeatGroup = hg;
            dto.MaxRank = maxRank;
            dto.Flags["ShowValue"] = true;
            dto.Flags["ShowRecords"] = this._showRecordsInResultListHeader;

            // With a heat, records are taken as of the heat's start time; without one, the
            // round-wide record list is used.
            this.FillRecords(dto, hg, dto.Round, false);

            var index = 0;
            foreach (SingleEntry entry in entries)
            {
                // The qualification switch is worked out per entry from its own heat's round,
                // because a round-level top list can mix entries from several heats.
                var row = this.CreateResultRow(entry, null, entry.HeatGroup.Round.Event.LastRound != entry.HeatGroup.Round, false, null, rankType);
                row.Index = index++;
                dto.Rows.Add(row);
            }

            return dto;
        }

        /// <summary>
        /// Round or combined-event result list. The title comes from `GetRoundResultListTitle`, so
        /// it can read as a standing or as partial multi-event progress up to `untilEvent`.
        /// </summary>
        public LiveBoardListDto CreateRoundResults(Round round, List<LiveEntrySelectionHelper> items, Class classOnly, Subevent untilEvent, bool showPoints = false)
        {
            var dto = this.CreateRoundListBase("RoundResultlist", round, items, classOnly, untilEvent, showPoints, DisplayLanguage.Instance.ListTitleResults);
            // The generic title given to `CreateRoundListBase` is overwritten here, after the base
            // has been built.
            dto.Texts["ListTitle"] = this.GetRoundResultListTitle(round, untilEvent, showPoints);
            // `EventTitle` is built after `ListTitle` is final so that it embeds the state-aware
            // title.
            dto.Texts["EventTitle"] = DisplayHelper.GetSingleEventNameWithAdditional(null, round, null, false, true, true, false, dto.GetText("ListTitle"));
            dto.Texts["WindLabel"] = "";
            dto.Texts["Wind"] = "";
            dto.Flags["HasWind"] = false;
            // No heat is passed, so records come from `round.GetRecordsList(true, ...)` instead of
            // a heat start time.
            this.FillRecords(dto, null, round, false);
            // `includeMedals` is false, so medals go only to the top three in the last round of a
            // medal or nations-cup event.
            this.FillRoundRows(dto, items, untilEvent, showPoints, false);
            return dto;
        }

        /// <summary>
        /// Award ceremony list; it never calls `FillRecords`, so it has no records and no
        /// `HasRecords` flag.
        /// </summary>
        public LiveBoardListDto CreateVictory(Round round, List<LiveEntrySelectionHelper> items, Class classOnly = null)
        {
            // The layout name "VictoryCeremony" also switches `CreateRoundListBase` to the
            // ceremony headers.
            var dto = this.CreateRoundListBase("VictoryCeremony", round, items, classOnly, null, false, DisplayLanguage.Instance.TitleAwardCeremony);
            dto.Texts["ListTitle"] = DisplayLanguage.Instance.TitleAwardCeremony;
            dto.Texts["EventTitle"] = DisplayHelper.GetSingleEventNameWithAdditional(null, round, null, false, true, true, false, dto.GetText("ListTitle"));
            // `includeMedals` is true, so every row goes through `SetMedal`: ranks 1–3 get a medal
            // name, other ranks get an empty one with `HasMedal` false.
            this.FillRoundRows(dto, items, null, false, true);
            return dto;
        }

        /// <summary>
        /// Builds a session schedule, one row per scheduled round item, with several name variants
        /// so that layouts can pick the one that fits.
        /// </summary>
        public LiveBoardListDto CreateSchedule(List<SelectableSchedulerItem> schedulerItems, Competition competition, string sessionName)
        {
            var dto = new LiveBoardListDto
            {
                LayoutName = "Schedule",
                Competition = competition
            };
            dto.Texts["Header1"] = competition?.Name;
            // With no competition, `Header2` is just the session name; otherwise it is "Town,
            // session".
            dto.Texts["Header2"] = (competition is null ? "" : competition.Town + ", ") + sessionName;
            dto.Texts["ListTitle"] = DisplayLanguage.Instance.ListTitleSchedule;
            dto.Texts["ListTitleWithDate"] = dto.GetText("ListTitle") + " - " + sessionName;
            dto.Texts["SessionName"] = sessionName;

            var index = 0;
            foreach (SelectableSchedulerItem schedulerItem in schedulerItems ?? new List<SelectableSchedulerItem>())
            {
                var round = schedulerItem.RoundItem.Round;
                var row = new LiveBoardRowDto
                {
                    Index = index++,
                    Source = schedulerItem
                };

                // The start time is shown as hours and minutes only.
                row.Texts["Time"] = schedulerItem.RoundItem.StartTime.ToString(@"hh\:mm");
                row.Texts["EventNameWithoutInfo"] = round.Event.Name;
                row.Texts["EventNameInfo"] = round.Event.NameWithInfo;
                row.Texts["EventDisplayName"] = round.Event.ExtraNames?.DisplayBoard?.Name;
                row.Texts["EventDisplayNameLong"] = round.Event.ExtraNames?.DisplayBoard?.LongName;
                row.Texts["EventDisplayNameShort"] = round.Event.ExtraNames?.DisplayBoard?.ShortName;

                var roundName = schedulerItem.RoundItem.RoundOrSquadName;
                row.Texts["Round"] = roundName;
                var eventName = round.Event.NameWithInfo;
                // When the round name equals the event's info text, the plain event name is used
                // so that `EventRound` does not repeat that text twice.
                if (roundName == round.Event.EventInfo)
                {
                    eventName = round.Event.Name;
                }

                row.Texts["EventName"] = eventName;
                row.Texts["EventRound"] = eventName + " " + roundName;

                // The full class list is kept only when its trimmed length is at most 10
                // characters: a 12-character list switches to the `getClassesString(false, true,
                // false)` form.
                var classes = round.Event.ClassesString;
                if (classes.Trim().Length > 10)
                {
                    classes = round.Event.getClassesString(false, true, false);
                }

                row.Texts["Classes"] = classes;
                // `ClassesShort` always uses the shorter form, whatever the full list's length.
                row.Texts["ClassesShort"] = round.Event.getClassesString(false, true, false);

                row.Texts["CombinedName"] = row.GetText("EventRound") + " - " + row.GetText("ClassesShort");

                dto.Rows.Add(row);
            }

            return dto;
        }

        /// <summary>
        /// Date overload: formats the date through `DisplayHelper.GetDateFormatted` and uses the
        /// result as the session name.
        /// </summary>
        public LiveBoardListDto CreateSchedule(List<SelectableSchedulerItem> schedulerItems, Competition competition, DateTime date)
        {
            return this.CreateSchedule(schedulerItems, competition, DisplayHelper.GetDateFormatted(competition, date));
        }

        /// <summary>
        /// Medal table with one row per club; `Header2` shows the competition's town and its date
        /// or date range.
        /// </summary>
        public LiveBoardListDto CreateMedalStanding(Competition competition, List<MedalStanding> standing)
        {
            var dto = new LiveBoardListDto
            {
                LayoutName = "MedalStanding",
                Competition = competition
            };
            dto.Texts["Header1"] = competition?.Name;
            // For example, a competition from one date to the next gives "Town, dd.MM.yyyy -
            // dd.MM.yyyy"; a single-day competition shows only the start date; no competition
            // gives an empty string.
            string header2 = (competition is null ? "" : competition.Town + ", " + competition.Start.ToString("dd.MM.yyyy"));
            if (competition is object && competition.Start != competition.End)
            {
                header2 += " - " + competition.End.ToString("dd.MM.yyyy");
            }

            dto.Texts["Header2"] = header2;
            dto.Texts["ListTitle"] = DisplayLanguage.Instance.ListTitleMedalStanding;

            var index = 0;
            foreach (MedalStanding entry in standing ?? new List<MedalStanding>())
            {
                var row = new LiveBoardRowDto
                {
                    Index = index++,
                    Source = entry
                };

                // Clubs without a rank show "-".
                row.Texts["Rank"] = !entry.Rank.HasValue ? "-" : entry.Rank.ToString();
                row.Texts["Name"] = entry.Club?.Name;
                row.Texts["Nation"] = entry.Club is null ? null : NationText.ToSelectedNationText(entry.Club);
                row.Texts["Gold"] = entry.Gold.ToString();
                row.Texts["Silver"] = entry.Silver.ToString();
                row.Texts["Bronze"] = entry.Bronze.ToString();
                row.Texts["Total"] = entry.Total.ToString();

                dto.Rows.Add(row);
            }

            return dto;
        }

        /// <summary>
        /// Shared header builder for heat-based lists. `Header1` names the event and its classes,
        /// `Header2` names the squad and heat or the round, and the display-name keys are filled
        /// from each level's `ExtraNames`.
        /// </summary>
        private LiveBoardListDto CreateHeatListBase(string layoutName, HeatGroup hg, string listTitle)
        {
            var dto = new LiveBoardListDto
            {
                LayoutName = layoutName,
                HeatGroup = hg,
                Round = hg?.Round,
                Competition = hg?.Round?.Event?.Competition,
                IsRelay = hg?.Round?.Event?.IsRelayEvent ?? false
            };

            dto.Texts["ListTitle"] = listTitle;
            dto.Texts["Header1"] = "";
            dto.Texts["Header2"] = "";

            // Without a heat only the title and the empty headers are set; none of the event or
            // display-name keys exist.
            if (hg is null)
            {
                return dto;
            }

            // A squad adds its name as a "Squad - " prefix before the heat or round name.
            string squadAndHeat = "";
            if (hg.Squad is object)
            {
                squadAndHeat += hg.Squad.Name + " - ";
            }

            // Heats are counted within the same squad, so a round with two squads of one heat each
            // counts as 1 per squad and shows the round name.
            int countHeats = hg.Round.HeatGroups.Count(h => hg.Squad == h.Squad);
            if (countHeats > 1)
            {
                squadAndHeat += hg.Name;

                // With three heats in the squad, a non-final shows the heat name plus
                // `ListHeatCountExtension` formatted with 3 when the option is on; finals never
                // get the count.
                if (this._showListHeatNameWithCount && hg.Round.Type != RoundType.Final)
                {
                    squadAndHeat += string.Format(DisplayLanguage.Instance.ListHeatCountExtension, countHeats);
                }
            }
            else
            {
                squadAndHeat += hg.Round.Name;
            }

            // If `Header2` already contains the event info text, `Header1` drops it and uses the
            // plain event name, so the info does not appear in both lines.
            string header1 = hg.Round.Event.NameWithInfo + " " + hg.Round.Event.ClassesOrCategoryText;
            if (!string.IsNullOrWhiteSpace(hg.Round.Event.EventInfo) && squadAndHeat.Contains(hg.Round.Event.EventInfo))
            {
                header1 = hg.Round.Event.Name + " " + hg.Round.Event.ClassesOrCategoryText;
            }

            dto.Texts["Header1"] = header1;
            dto.Texts["Header2"] = squadAndHeat;

            // Display names come from the board entry of each level's `ExtraNames` and may be null
            // when none are configured.
            dto.Texts["EventNameWithClass"] = DisplayHelper.GetSingleEventName(hg, hg.Round, null, false, true, true, false);
            dto.Texts["EventTitle"] = DisplayHelper.GetSingleEventNameWithAdditional(hg, hg.Round, null, false, true, true, false, listTitle);
            dto.Texts["EventDisplayName"] = hg.Round.Event.ExtraNames?.DisplayBoard?.Name;
            dto.Texts["EventDisplayNameLong"] = hg.Round.Event.ExtraNames?.DisplayBoard?.LongName;
            dto.Texts["EventDisplayNameShort"] = hg.Round.Event.ExtraNames?.DisplayBoard?.ShortName;
            dto.Texts["RoundDisplayName"] = hg.Round.ExtraNames?.DisplayBoard?.Name;
            dto.Texts["RoundDisplayNameLong"] = hg.Round.ExtraNames?.DisplayBoard?.LongName;
            dto.Texts["RoundDisplayNameShort"] = hg.Round.ExtraNames?.DisplayBoard?.ShortName;
            dto.Texts["HeatGroupDisplayName"] = hg.ExtraNames?.DisplayBoard?.Name;
            dto.Texts["HeatGroupDisplayNameLong"] = hg.ExtraNames?.DisplayBoard?.LongName;
            dto.Texts["HeatGroupDisplayNameShort"] = hg.ExtraNames?.DisplayBoard?.ShortName;

            return dto;
        }

        /// <summary>
        /// Shared header builder for round-based lists. Whether the list is a team evaluation, an
        /// alternative evaluation, a ceremony or a single event is decided from the first selection
        /// item alone.
        /// </summary>
        private LiveBoardListDto CreateRoundListBase(string layoutName, Round round, List<LiveEntrySelectionHelper> items, Class classOnly, Subevent untilEvent, bool showPoints, string listTitle)
        {
            var dto = new LiveBoardListDto
            {
                LayoutName = layoutName,
                Round = round,
                Competition = round?.Event?.Competition,
                ClassOnly = classOnly,
                UntilEvent = untilEvent,
                ShowPoints = showPoints,
                IsSingleEvent = round is object && EventTypeHelper.isSingleEvent(round.Event.Type),
                IsRelay = round?.Event?.IsRelayEvent ?? false
            };

            string eventAndTeam = "";
            // A null or empty item list gives a null item, so the header falls back to the
            // ceremony or round-name cases.
            var item = items == null ? null : items.FirstOrDefault();
            string aeSuffix = "";
            ExtraNames extraNames = round?.Event?.ExtraNames;
            // An AE team marks the whole list as a team list and appends the evaluation name; in a
            // ceremony, `Header2` becomes the award title plus that suffix.
            if (item is object && item.AeTeam is object)
            {
                dto.IsTeam = true;
                aeSuffix = " " + item.AeTeam.AlternativeEvaluation.Name;
                eventAndTeam = layoutName == "VictoryCeremony" ? DisplayLanguage.Instance.TitleAwardCeremony + aeSuffix : item.AeTeam.AlternativeEvaluation.Name;
            }
            else if (item is object && item.AlternativeEvaluation is object)
            {
                aeSuffix = " " + item.AlternativeEvaluation.Name;
                eventAndTeam = layoutName == "VictoryCeremony" ? DisplayLanguage.Instance.TitleAwardCeremony + aeSuffix : item.AlternativeEvaluation.Name;
                // For an alternative evaluation, its own `ExtraNames` replace the event's, so the
                // display-name keys below come from the evaluation.
                extraNames = item.AlternativeEvaluation.ExtraNames;
            }
            else if (layoutName == "VictoryCeremony")
            {
                eventAndTeam = DisplayLanguage.Instance.TitleAwardCeremony;
            }
            else if (dto.IsSingleEvent && round is object)
            {
                eventAndTeam = round.Name;
            }

            // As in the heat header, the event info text is dropped from the event name when
            // `Header2` already contains it.
            var eventText = round?.Event?.NameWithInfo ?? "";
            if (round is object && !string.IsNullOrWhiteSpace(round.Event.EventInfo) && eventAndTeam.Contains(round.Event.EventInfo))
            {
                eventText = round.Event.Name;
            }

            // Precedence for `Header1`: a `classOnly` filter wins over the ceremony detail name,
            // which wins over "event + classes".
            string header1 = round is null ? "" : eventText + " " + round.Event.ClassesOrCategoryText;
            if (layoutName == "VictoryCeremony" && round is object)
            {
                header1 = round.Event.DetailNameWithInfo;
            }

            // With a class filter, `Header1` is the event name with info plus that class name,
            // even in a ceremony.
            if (round is object && classOnly is object)
            {
                header1 = round.Event.NameWithInfo + " " + classOnly.Name;
            }

            dto.Texts["Header1"] = header1;
            dto.Texts["Header2"] = eventAndTeam;
            dto.Texts["ListTitle"] = listTitle;
            dto.Texts["EventNameWithClass"] = round is null ? "" : DisplayHelper.GetSingleEventName(null, round, null, false, true, true, false);
            // String concatenation turns a null display name into "", so a missing name with
            // suffix " X" yields " X", and with no suffix yields "".
            dto.Texts["EventDisplayName"] = extraNames?.DisplayBoard?.Name + aeSuffix;
            dto.Texts["EventDisplayNameLong"] = extraNames?.DisplayBoard?.LongName + aeSuffix;
            dto.Texts["EventDisplayNameShort"] = extraNames?.DisplayBoard?.ShortName + aeSuffix;
            dto.Texts["RoundDisplayName"] = round?.ExtraNames?.DisplayBoard?.Name;
            dto.Texts["RoundDisplayNameLong"] = round?.ExtraNames?.DisplayBoard?.LongName;
            dto.Texts["RoundDisplayNameShort"] = round?.ExtraNames?.DisplayBoard?.ShortName;
            // When the event has more than one round, the `EventRound` names come from the round;
            // otherwise from the event, since the round alone would not identify it.
            if (round?.Event is object && round.Event.Rounds.Count > 1)
            {
                dto.Texts["EventRoundDisplayName"] = round.ExtraNames?.DisplayBoard?.Name;
                dto.Texts["EventRoundDisplayNameLong"] = round.ExtraNames?.DisplayBoard?.LongName;
                dto.Texts["EventRoundDisplayNameShort"] = round.ExtraNames?.DisplayBoard?.ShortName;
            }
            else
            {
                dto.Texts["EventRoundDisplayName"] = round?.Event?.ExtraNames?.DisplayBoard?.Name;
                dto.Texts["EventRoundDisplayNameLong"] = round?.Event?.ExtraNames?.DisplayBoard?.LongName;
                dto.Texts["EventRoundDisplayNameShort"] = round?.Event?.ExtraNames?.DisplayBoard?.ShortName;
            }

            return dto;
        }

        /// <summary>
        /// Adds one row per selection item. AE teams with zero or negative points are skipped and
        /// do not use up an `Index`, so indices stay contiguous.
        /// </summary>
        private void FillRoundRows(LiveBoardListDto dto, List<LiveEntrySelectionHelper> items, Subevent untilEvent, bool showPoints, bool includeMedals)
        {
            var index = 0;
            foreach (LiveEntrySelectionHelper item in items ?? new List<LiveEntrySelectionHelper>())
            {
                // A team with `Points` of 0 is left out entirely.
                if (item.AeTeam is object && item.AeTeam.Points <= 0)
                {
                    continue;
                }

                // Items without an entry are team evaluation rows; items with one become result
                // rows with qualification hidden.
                var row = item.Entry is null
                    ? this.CreateTeamResultRow(item)
                    : this.CreateResultRow(item.Entry, item, false, showPoints, untilEvent);

                row.Index = index++;
                row.ResultSelection = item;
                row.Source = item;

                // Outside ceremonies, a medal is set only for ranks up to 3 in the last round of a
                // medal or nations-cup event: `SelectedRank` 2 in such a final gives "Silver",
                // while the same rank in a heat gets no medal key.
                if (includeMedals || (item.Entry is object
                    && item.SelectedRank <= 3
                    && item.Entry.Round?.Event is object
                    && (item.Entry.Round.Event.IsMedalEvent || item.Entry.Round.Event.NationsCupMode)
                    && item.Entry.Round.Event.LastRound == item.Entry.Round))
                {
                    this.SetMedal(row, item.SelectedRank);
                }

                dto.Rows.Add(row);
            }
        }

        /// <summary>
        /// Builds the name, club and nation texts shared by every athlete or team row. A null
        /// competitor gives a row with both team flags false and no texts.
        /// </summary>
        private LiveBoardRowDto CreateCompetitorRow(Competitor competitor)
        {
            var row = new LiveBoardRowDto
            {
                Competitor = competitor,
                IsTeam = competitor is object && competitor.Type != CompetitorType.Single,
                IsRelay = competitor is object && competitor.Type == CompetitorType.Relay
            };

            // Returning early leaves every name key unset, so layouts reading them get whatever
            // `GetText` returns for a missing key.
            if (competitor is null)
            {
                return row;
            }

            row.Texts["Bib"] = competitor.Bib;
            // The bib is stored under both casings because layouts use either key.
            row.Texts["BIB"] = competitor.Bib;

            string athleteClub = "";
            // Only single athletes get a club; team and relay rows show `Club` as empty and use
            // their own name in every name key.
            if (competitor.Type == CompetitorType.Single)
            {
                row.Texts["Lastname"] = competitor.InfixLastname;
                row.Texts["Firstname"] = competitor.Firstname;
                row.Texts["Infix"] = competitor.Infix;
                row.Texts["Name"] = DisplayHelper.GetCompetitorName(competitor, this._showListLastNameInUpper);
                row.Texts["FirstnameLastnameUpper"] = DisplayHelper.GetName(competitor, true, true);
                row.Texts["DisplayName"] = competitor.ExtraNames?.DisplayBoard?.Name;
                row.Texts["DisplayNameShort"] = competitor.ExtraNames?.DisplayBoard?.ShortName;
                athleteClub = competitor.Club?.Name;
            }
            else
            {
                row.Texts["Lastname"] = competitor.Name;
                row.Texts["Firstname"] = "";
                row.Texts["Infix"] = "";
                row.Texts["Name"] = competitor.Name;
                row.Texts["FirstnameLastnameUpper"] = DisplayHelper.GetName(competitor, true, true);
                row.Texts["DisplayName"] = competitor.Name;
                row.Texts["DisplayNameShort"] = competitor.Name;
            }

            row.Texts["Gender"] = DisplayHelper.GetGenderCode(competitor);
            row.Texts["Club"] = athleteClub;
            row.Texts["Nation"] = NationText.ToSelectedNationText(competitor);
            row.Texts["Flag"] = NationText.ToSelectedNationFlagName(competitor);
            // Joins club and nation: "Club, NAT" when both are present, only the club when the
            // nation is blank, and only the nation when the club is blank.
            row.Texts["ClubAndNation"] = string.IsNullOrWhiteSpace(row.GetText("Nation")) ? athleteClub :
                string.IsNullOrWhiteSpace(athleteClub) ? row.GetText("Nation") : athleteClub + ", " + row.GetText("Nation");

            return row;
        }

        /// <summary>
        /// Header builder for a round-wide top list with no heat; `Header2` is the round name and
        /// every key tolerates a null round.
        /// </summary>
        private LiveBoardListDto CreateRoundTopResultBase(Round round, string listTitle)
        {
            var dto = new LiveBoardListDto
            {
                LayoutName = "TopResults",
                Round = round,
                Competition = round?.Event?.Competition,
                IsSingleEvent = round is object && EventTypeHelper.isSingleEvent(round.Event.Type),
                IsRelay = round?.Event?.IsRelayEvent ?? false
            };

            dto.Texts["ListTitle"] = listTitle;
            dto.Texts["Header1"] = round is null ? "" : round.Event.NameWithInfo + " " + round.Event.ClassesOrCategoryText;
            dto.Texts["Header2"] = round?.Name;
            dto.Texts["EventNameWithClass"] = round is null ? "" : DisplayHelper.GetSingleEventName(null, round, null, false, true, true, false);
            dto.Texts["EventTitle"] = round is null ? "" : DisplayHelper.GetSingleEventNameWithAdditional(null, round, null, false, true, true, false, listTitle);
            dto.Texts["EventDisplayName"] = round?.Event?.ExtraNames?.DisplayBoard?.Name;
            dto.Texts["EventDisplayNameLong"] = round?.Event?.ExtraNames?.DisplayBoard?.LongName;
            dto.Texts["EventDisplayNameShort"] = round?.Event?.ExtraNames?.DisplayBoard?.ShortName;
            dto.Texts["RoundDisplayName"] = round?.ExtraNames?.DisplayBoard?.Name;
            dto.Texts["RoundDisplayNameLong"] = round?.ExtraNames?.DisplayBoard?.LongName;
            dto.Texts["RoundDisplayNameShort"] = round?.ExtraNames?.DisplayBoard?.ShortName;

            return dto;
        }

        /// <summary>
        /// Fills the rank, result, qualification, IRM, record and points columns on top of the
        /// competitor row. `selection` is set for round lists and null for heat lists.
        /// </summary>
        private LiveBoardRowDto CreateResultRow(Entry entry, LiveEntrySelectionHelper selection, bool showQualification, bool showPoints, Subevent untilEvent, RankType? rankTypeOverride = null)
        {
            var row = this.CreateCompetitorRow(entry.Competitor);
            row.Entry = entry;
            row.Source = entry;

            var singleEntry = entry as SingleEntry;
            // Rank precedence: the selection's chosen rank; then the photofinish notice; then the
            // entry's rank of `rankTypeOverride`, or `GroupRank` when there is no override; then
            // the WE label for entries without a fail state; else "-".
            if (selection is object)
            {
                row.Texts["Rank"] = DisplayHelper.GetRankText(entry, selection.SelectedRank, this._showRankWithPoint);
            }
            else if (singleEntry is object && singleEntry.PhotofinishJudgement)
            {
                row.Texts["Rank"] = DisplayLanguage.Instance.PhotofinishJudgement;
            }
            else
            {
                // `GetRank` is called twice, once to test `HasValue` and once to read it; both
                // calls take the same arguments.
                if (singleEntry is object
                    && RankOfInterestHelper.GetRank(singleEntry, rankTypeOverride ?? RankType.GroupRank).HasValue)
                {
                    row.Texts["Rank"] = DisplayHelper.GetRankText(singleEntry, RankOfInterestHelper.GetRank(singleEntry, rankTypeOverride ?? RankType.GroupRank).Value, this._showRankWithPoint);
                }
                else if (entry.Type == EntryType.WE && !entry.HasFailState())
                {
                    row.Texts["Rank"] = DisplayLanguage.Instance.EntryTypeWE;
                }
                else
                {
                    row.Texts["Rank"] = "-";
                }
            }

            // A pending photofinish judgement hides the result as well as the rank.
            string result = (singleEntry is object && singleEntry.PhotofinishJudgement) ? "" : DisplayHelper.GetValue(entry);
            // In a combined-event context (a single event with a parent, points requested, from a
            // selection), the value shown is the points toward the parent. Positive points are
            // printed as is; 0 or no points give "".
            if (selection is object && EventTypeHelper.isSingleEvent(entry.Round.Event.Type) && !entry.Round.Event.HasNoParent && showPoints
                && singleEntry is object)
            {
                result = singleEntry.FirstParentPoints is double p && p > 0 ? p.ToString() : "";
            }

            row.Texts["Result"] = result;
            row.Texts["Value"] = result;

            // Round lists take the selection's qualification. Heat lists take the single entry's
            // direct qualification; a non-single entry without a selection gets null.
            string q = selection is object || singleEntry is null ? selection?.Qualification : singleEntry.DirectQualification;
            row.Texts["Qualification"] = showQualification || selection is object ? q : "";
            row.Flags["HasQualification"] = !string.IsNullOrWhiteSpace(row.GetText("Qualification"));

            // A fail state on the entry wins. For multi-event entries, the dynamic state is
            // checked up to `untilEvent.Order`, or up to order 100 when there is no limit.
            string irm = "";
            if (entry.HasFailState())
            {
                irm = DisplayLanguage.Instance.GetFailState(entry.State);
            }
            else if (entry.Round.Event.Type == EventType.Multi && entry is MultiEntry multiEntry)
            {
                // Using `untilEvent.Order` means a later failure after that sub-event does not
                // show on a partial standing.
                var entryState = untilEvent is null ? multiEntry.GetDynamicState(100) : multiEntry.GetDynamicState(untilEvent.Order);
                if (EntryStateHelper.IsFailState(entryState))
                {
                    irm = DisplayLanguage.Instance.GetFailState(entryState);
                }
            }

            row.Texts["IRM"] = irm;
            row.Flags["HasIRM"] = !string.IsNullOrWhiteSpace(irm);

            // Only the first record string is shown, and only when record lines are enabled;
            // otherwise both keys are written empty or false.
            var recordList = entry.GetRecordStringList(true);
            if (this._showRecordInResultListLines && recordList.Any())
            {
                row.Texts["Record"] = recordList.First().Item1;
                row.Flags["HasRecord"] = true;
            }
            else
            {
                row.Texts["Record"] = "";
                row.Flags["HasRecord"] = false;
            }

            // `SinglePoints` and `Class` are set for every result row, whatever the rank and IRM
            // branches chose.
            row.Texts["SinglePoints"] = DisplayHelper.GetSinglePoints(entry);

            row.Texts["Class"] = entry.Class?.ParaOrShort;

            return row;
        }

        /// <summary>
        /// Row for an alternative-evaluation team: name, club, nation and flag come from the team's
        /// club. The rank is taken from the team itself with no entry, and the qualification,
        /// record and IRM flags are always false.
        /// </summary>
        private LiveBoardRowDto CreateTeamResultRow(LiveEntrySelectionHelper item)
        {
            var row = new LiveBoardRowDto
            {
                IsTeam = true,
                Source = item.AeTeam
            };
            // The name joins the club's string form with the team's order number within that club.
            row.Texts["Name"] = item.AeTeam.Club + " " + item.AeTeam.ClubOrder.ToString();
            row.Texts["Lastname"] = row.GetText("Name");
            row.Texts["Firstname"] = "";
            row.Texts["FirstnameLastnameUpper"] = item.AeTeam.Club.Name.ToUpperInvariant();
            row.Texts["Club"] = item.AeTeam.Club?.Name;
            row.Texts["Nation"] = item.AeTeam.Club is null ? null : NationText.ToSelectedNationText(item.AeTeam.Club);
            row.Texts["Flag"] = item.AeTeam.Club is null ? null : NationText.ToSelectedNationFlagName(item.AeTeam.Club);
            row.Texts["Rank"] = DisplayHelper.GetRankText(null, item.AeTeam.Rank, this._showRankWithPoint);
            row.Texts["Result"] = DisplayHelper.GetValue(item.AeTeam);
            row.Texts["Value"] = row.GetText("Result");
            row.Flags["HasQualification"] = false;
            row.Flags["HasRecord"] = false;
            row.Flags["HasIRM"] = false;

            return row;
        }

        /// <summary>
        /// Chooses the round list title: a standing while a non-run single event is unfinished; a
        /// multi-event progress title when stopping before the last sub-event; otherwise results.
        /// </summary>
        private string GetRoundResultListTitle(Round round, Subevent untilEvent, bool showPoints)
        {
            if (round is null)
            {
                return "";
            }

            bool isSingleEvent = EventTypeHelper.isSingleEvent(round.Event.Type);
            // The unfinished case shows points wording only when the event has a parent and points
            // are shown; otherwise it shows the standing wording.
            if (isSingleEvent && this._useStateForResultListTitle && !EventTypeHelper.isRun(round.Event.Type) && round.State < RoundState.Finished)
            {
                return round.Event.HasNoParent || !showPoints ? DisplayLanguage.Instance.ListTitleStanding :
                    DisplayLanguage.Instance.ListTitleMultiPoints;
            }

            // The sub-events are sorted by `Order` so that the position of `untilEvent` matches
            // the competition sequence.
            if (!isSingleEvent && untilEvent is object)
            {
                var allEvents = round.Event.Children.OrderBy(se => se.Order).ToList();
                if (untilEvent != allEvents.LastOrDefault())
                {
                    // For example, stopping after the 4th of 10 sub-events formats the title with
                    // 4 and 10. If `untilEvent` is not among the children, `IndexOf` returns -1,
                    // which is shown as 0.
                    return string.Format(DisplayLanguage.Instance.ListTitleMultiStanding, allEvents.IndexOf(untilEvent) + 1, allEvents.Count);
                }
            }

            return DisplayLanguage.Instance.ListTitleResults;
        }

        /// <summary>
        /// Adds at most two record lines to the header and sets `HasRecords`; a null round leaves
        /// the DTO untouched.
        /// </summary>
        private void FillRecords(LiveBoardListDto dto, HeatGroup hg, Round round, bool isStartList)
        {
            if (round is null)
            {
                return;
            }

            // Duplicate record codes keep only their first occurrence before the cap of two: codes
            // A, A, B, C yield the first A and B.
            var records = (hg is null ? round.GetRecordsList(true, RecordTrackCaller.Gfx, false) :
                round.GetRecordsList(hg.StartDateTime, RecordTrackCaller.Gfx, false)).GroupBy(r => r.Code).Select(g => g.First()).Take(2).ToList();

            foreach (Record record in records)
            {
                dto.Records.Add(new LiveBoardRecordDto
                {
                    Label = record.ResolverTracker.PrintCode,
                    Value = DisplayHelper.FormartValue(record.OutputValue(round.Event.ValueFormat), true)
                });
            }

            // `HasRecords` is set whenever a round is present, even when no records were found.
            dto.Flags["HasRecords"] = dto.Records.Any();
        }

        /// <summary>
        /// Entry selection for live results. Unlike `GetHeatResultEntries`, it ignores the
        /// always-all option and limits technical events to entries with at least one attempt.
        /// </summary>
        private List<SingleEntry> GetLiveHeatResultEntries(HeatGroup hg)
        {
            if (hg is null)
            {
                return new List<SingleEntry>();
            }

            // A run still waiting for results uses `GetRanking(false, false)` instead of `(true,
            // false)`.
            if (EventTypeHelper.isRun(hg.Round.Event.Type) && !hg.AllResultsSubmitted)
            {
                return hg.GetRanking(false, false).ToList();
            }

            // Technical events list only athletes with at least one attempted result, so athletes
            // yet to compete are not shown.
            if (EventTypeHelper.isTechnicalEvent(hg.Round.Event.Type))
            {
                return hg.GetRanking(true, false).Where(e => e.AnyAttemptedResultSubmitted).ToList();
            }

            return hg.GetRanking(true, false).ToList();
        }

        /// <summary>
        /// Default entry selection for heat results; a null heat gives an empty list.
        /// </summary>
        private List<SingleEntry> GetHeatResultEntries(HeatGroup hg)
        {
            if (hg is null)
            {
                return new List<SingleEntry>();
            }

            // Only when the always-all option is off does an incomplete run switch to
            // `GetRanking(false, false)`.
            if (!this._showAlwaysAllOnResultList && EventTypeHelper.isRun(hg.Round.Event.Type) && !hg.AllResultsSubmitted)
            {
                return hg.GetRanking(false, false).ToList();
            }

            return hg.GetRanking(true, false).ToList();
        }

        /// <summary>
        /// Selects the entries for a top list by rank, not by count, so ties can return more than
        /// `maxRank` rows: two athletes tied for third with `maxRank` 3 give four rows.
        /// </summary>
        private List<SingleEntry> GetTopResultEntries(Round round, HeatGroup hg, int maxRank, RankType rankType)
        {
            round = round ?? hg?.Round;
            // The group rank with a heat ranks inside that heat; any other rank type, or no heat,
            // falls through to the round-wide ranking below.
            if (hg is object && rankType == RankType.GroupRank)
            {
                List<SingleEntry> hgRanking;
                if (EventTypeHelper.isRun(hg.Round.Event.Type) && !hg.AllResultsSubmitted)
                {
                    hgRanking = hg.GetRanking(rankType, false, false).ToList();
                }
                else if (EventTypeHelper.isTechnicalEvent(hg.Round.Event.Type))
                {
                    hgRanking = hg.GetRanking(rankType, true, false).Where(e => e.AnyAttemptedResultSubmitted).ToList();
                }
                else
                {
                    hgRanking = hg.GetRanking(rankType, true, false).ToList();
                }

                // Entries without a rank of this type are dropped before the `maxRank` comparison.
                return hgRanking.Where(e => RankOfInterestHelper.GetRank(e, rankType).HasValue
                    && RankOfInterestHelper.GetRank(e, rankType) <= maxRank).ToList();
            }

            if (round is null)
            {
                return new List<SingleEntry>();
            }

            List<SingleEntry> ranking;
            // A round-wide run ranking uses the not-all-submitted variant as soon as any heat of
            // the round is incomplete.
            if (EventTypeHelper.isRun(round.Event.Type) && round.HeatGroups.Any(hgc => !hgc.AllResultsSubmitted))
            {
                ranking = round.GetSingleRanking(rankType, false).ToList();
            }
            else if (EventTypeHelper.isTechnicalEvent(round.Event.Type))
            {
                ranking = round.GetSingleRanking(rankType, true).Where(e => e.AnyAttemptedResultSubmitted).ToList();
            }
            else
            {
                ranking = round.GetSingleRanking(rankType, true).ToList();
            }

            // The same rank filter as for a heat, applied to the round-wide list.
            return ranking.Where(e => RankOfInterestHelper.GetRank(e, rankType).HasValue
                 && RankOfInterestHelper.GetRank(e, rankType) <= maxRank).ToList();
        }

        /// <summary>
        /// Maps ranks 1, 2 and 3 to "Gold", "Silver" and "Bronze"; any other value, including 0 and
        /// 4, gives an empty medal.
        /// </summary>
        private void SetMedal(LiveBoardRowDto row, int medalValue)
        {
            if (medalValue == 1)
            {
                row.Texts["Medal"] = "Gold";
            }
            else if (medalValue == 2)
            {
                row.Texts["Medal"] = "Silver";
            }
            else if (medalValue == 3)
            {
                row.Texts["Medal"] = "Bronze";
            }
            else
            {
                row.Texts["Medal"] = "";
            }

            // `HasMedal` is derived from the text so that the flag and the text always agree.
            row.Flags["HasMedal"] = !string.IsNullOrWhiteSpace(row.GetText("Medal"));
        }
    }
}
