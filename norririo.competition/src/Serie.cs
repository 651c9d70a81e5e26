using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    /// <summary>
    /// Root of the data model: one series per database file. Every entity carries a Serie_Id and
    /// registers itself in the matching list of its series (UpdateNavigation), so the lists here
    /// hold every object of the file.
    /// </summary>
    [Serializable]
    [Table("Series")]
    public class Serie : EntityBase
    {
        private string _name;
        private Competition _currentCompetition;

        public Serie()
        {
            Name = "";
            Competitions = new ObservableList<Competition>();
            Events = new ObservableList<Event>();
            HeatGroups = new ObservableList<HeatGroup>();
            SingleEntries = new ObservableList<SingleEntry>();
            Rounds = new ObservableList<Round>();
            Communications = new ObservableList<Communication>();
            Competitors = new ObservableList<Competitor>();
            Results = new ObservableList<Result>();
            MultiEntries = new ObservableList<MultiEntry>();
            Classes = new ObservableList<Class>();
            EventsClasses = new ObservableList<EventsClasses>();
            EventItems = new ObservableList<Helper.EventItem>();
            Relaymembers = new ObservableList<RelayMember>();
            Squads = new ObservableList<SquadStart>();
            AlternativeEvaluationsValues = new ObservableList<AlternativeEvaluationValue>();
            Categories = new ObservableList<Category>();
            Fees = new ObservableList<Fee>();
            Heights = new ObservableList<Height>();
            IntermediateTimeValues = new ObservableList<IntermediateTimeValue>();
            IntermediateTimes = new ObservableList<IntermediateTime>();
            Subevents = new ObservableList<Subevent>();
            MultiPoints = new ObservableList<MultiPoint>();
            Records = new ObservableList<Record>();
            Sessions = new ObservableList<Session>();
            TrackingRecordItems = new ObservableList<TrackingRecordItem>();
            Weathers = new ObservableList<Weather>();
            CompetitionExternalIds = new ObservableList<CompetitionExternalId>();
            ExtraFees = new ObservableList<ExtraFee>();
            Timeslots = new ObservableList<Timeslot>();
            AlternativeEvaluations = new ObservableList<AlternativeEvaluation>();
            Clubs = new ObservableList<Club>();
            CompetitorFeeItems = new ObservableList<CompetitorFeeItem>();
            EntryExtraFees = new ObservableList<EntryExtraFee>();
            EvaluationGroups = new ObservableList<EvaluationGroup>();
            FeeItems = new ObservableList<FeeItem>();
            FeeReductions = new ObservableList<FeeReduction>();
            HardwareDevices = new ObservableList<ReportHardwareDevice>();
            ParaGuides = new ObservableList<ParaGuide>();
            RoundSquads = new ObservableList<RoundSquad>();
            Timelines = new ObservableList<Timeline>();
        }

        public int Id { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// The competition the program works on; set by DataBase.Load and by the UI, not stored.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Competition CurrentCompetition
        {
            get => _currentCompetition;
            set => SetProperty(ref _currentCompetition, value);
        }

        #region collections
        public virtual ObservableList<Competition> Competitions { get; set; }
        public virtual ObservableList<Event> Events { get; set; }
        public virtual ObservableList<HeatGroup> HeatGroups { get; set; }
        public virtual ObservableList<SingleEntry> SingleEntries { get; set; }
        public virtual ObservableList<Round> Rounds { get; set; }
        public virtual ObservableList<Communication> Communications { get; set; }
        public virtual ObservableList<Competitor> Competitors { get; set; }
        public virtual ObservableList<Result> Results { get; set; }
        public virtual ObservableList<MultiEntry> MultiEntries { get; set; }
        public virtual ObservableList<Class> Classes { get; set; }
        public virtual ObservableList<EventsClasses> EventsClasses { get; set; }
        public virtual ObservableList<Helper.EventItem> EventItems { get; set; }
        public virtual ObservableList<RelayMember> Relaymembers { get; set; }
        public virtual ObservableList<SquadStart> Squads { get; set; }
        public virtual ObservableList<AlternativeEvaluationValue> AlternativeEvaluationsValues { get; set; }
        public virtual ObservableList<Category> Categories { get; set; }
        public virtual ObservableList<Fee> Fees { get; set; }
        public virtual ObservableList<Height> Heights { get; set; }
        public virtual ObservableList<IntermediateTimeValue> IntermediateTimeValues { get; set; }
        public virtual ObservableList<IntermediateTime> IntermediateTimes { get; set; }
        public virtual ObservableList<Subevent> Subevents { get; set; }
        public virtual ObservableList<MultiPoint> MultiPoints { get; set; }
        public virtual ObservableList<Record> Records { get; set; }
        public virtual ObservableList<Session> Sessions { get; set; }
        public virtual ObservableList<TrackingRecordItem> TrackingRecordItems { get; set; }
        public virtual ObservableList<Weather> Weathers { get; set; }
        public virtual ObservableList<CompetitionExternalId> CompetitionExternalIds { get; set; }
        public virtual ObservableList<ExtraFee> ExtraFees { get; set; }
        public virtual ObservableList<Timeslot> Timeslots { get; set; }
        public virtual ObservableList<AlternativeEvaluation> AlternativeEvaluations { get; set; }
        public virtual ObservableList<Club> Clubs { get; set; }
        public virtual ObservableList<CompetitorFeeItem> CompetitorFeeItems { get; set; }
        public virtual ObservableList<EntryExtraFee> EntryExtraFees { get; set; }
        public virtual ObservableList<EvaluationGroup> EvaluationGroups { get; set; }
        public virtual ObservableList<FeeItem> FeeItems { get; set; }
        public virtual ObservableList<FeeReduction> FeeReductions { get; set; }
        public virtual ObservableList<ReportHardwareDevice> HardwareDevices { get; set; }
        public virtual ObservableList<ParaGuide> ParaGuides { get; set; }
        public virtual ObservableList<RoundSquad> RoundSquads { get; set; }
        public virtual ObservableList<Timeline> Timelines { get; set; }
        #endregion

        /// <summary>
        /// Every entity of the series, list by list (used by the bulk resets below).
        /// </summary>
        private IEnumerable<EntityBase> AllEntities()
        {
            IEnumerable<IEnumerable<EntityBase>> lists = new IEnumerable<EntityBase>[]
            {
                Competitions, Events, HeatGroups, SingleEntries, Rounds, Communications, Competitors, Results,
                MultiEntries, Classes, EventsClasses, EventItems, Relaymembers, Squads, AlternativeEvaluationsValues,
                Categories, Fees, Heights, IntermediateTimeValues, IntermediateTimes, Subevents, MultiPoints, Records,
                Sessions, TrackingRecordItems, Weathers, CompetitionExternalIds, ExtraFees, Timeslots,
                AlternativeEvaluations, Clubs, CompetitorFeeItems, EntryExtraFees, EvaluationGroups, FeeItems,
                FeeReductions, HardwareDevices, ParaGuides, RoundSquads, Timelines
            };
            return lists.Where(l => l != null).SelectMany(l => l.ToList());
        }

        #region short ids
        /// <summary>
        /// Short ids are numbered per client: client n uses the block n*100000+1 ... n*100000+99999,
        /// so two networked clients never hand out the same number. Only objects without a short
        /// id (0) get one: the next number above the highest already used in the client's block.
        /// </summary>
        private static void AssignShortIds<T>(IEnumerable<T> items, Func<T, int> get, Action<T, int> set, int clientShortNumber)
        {
            var list = items.ToList();
            int blockStart = clientShortNumber * 100000;
            int blockEnd = blockStart + 99999;
            int next = list.Select(get).Where(v => v > blockStart && v <= blockEnd).DefaultIfEmpty(blockStart).Max() + 1;
            foreach (var item in list.Where(i => get(i) <= 0))
            {
                set(item, next++);
            }
        }

        /// <summary>
        /// Gives competitors, events, single and multi entries without a short id one (see
        /// AssignShortIds).
        /// </summary>
        public void GenerateAllShortIDs(int clientShortNumber)
        {
            AssignShortIds(Competitors, c => c.ShortID, (c, v) => c.ShortID = v, clientShortNumber);
            AssignShortIds(Events, e => e.ShortID, (e, v) => e.ShortID = v, clientShortNumber);
            GenerateSingleEntryIDs(clientShortNumber);
            AssignShortIds(MultiEntries, e => e.ShortID, (e, v) => e.ShortID = v, clientShortNumber);
        }

        /// <summary>
        /// Gives single entries without a short id one (see AssignShortIds).
        /// </summary>
        public void GenerateSingleEntryIDs(int clientShortNumber)
        {
            AssignShortIds(SingleEntries, e => e.ShortID, (e, v) => e.ShortID = v, clientShortNumber);
        }
        #endregion

        #region template reset
        /// <summary>
        /// Removes every heat group with its results, heights, weathers and intermediate values;
        /// entries stay, without heat.
        /// </summary>
        public void DeleteHeatsAndResults()
        {
            foreach (var r in Results.ToList()) r.DeleteNavigations();
            foreach (var h in Heights.ToList()) h.DeleteNavigations();
            foreach (var v in IntermediateTimeValues.ToList()) v.DeleteNavigations();
            foreach (var w in Weathers.ToList()) w.DeleteNavigations();
            foreach (var se in SingleEntries.ToList())
            {
                se.HeatGroup = null;
                se.UpdateNavigation();
            }
            foreach (var hg in HeatGroups.ToList()) hg.DeleteNavigations();
        }

        /// <summary>
        /// Removes all single and multi entries with what hangs on them (relay members, points).
        /// </summary>
        public void DeleteAllEntries()
        {
            foreach (var mp in MultiPoints.ToList()) mp.DeleteNavigations();
            foreach (var rm in Relaymembers.ToList()) rm.DeleteNavigations();
            foreach (var fee in EntryExtraFees.ToList()) fee.DeleteNavigations();
            foreach (var me in MultiEntries.ToList()) me.DeleteNavigations();
            foreach (var se in SingleEntries.ToList()) se.DeleteNavigations();
        }

        /// <summary>
        /// Removes all competitors and clubs (entries must be gone first).
        /// </summary>
        public void DeleteAllCompetitorsAndClubs()
        {
            foreach (var c in Competitors.ToList()) c.DeleteNavigations();
            foreach (var c in Clubs.ToList()) c.DeleteNavigations();
        }

        /// <summary>
        /// Sets every entry back to the state it has before the start list (no start, no result).
        /// </summary>
        public void ResetAllEntryStates()
        {
            foreach (var se in SingleEntries.ToList()) se.State = EntryState.None;
            foreach (var me in MultiEntries.ToList()) me.State = EntryState.None;
        }

        /// <summary>
        /// Sets every round, round squad and heat group back to its first state.
        /// </summary>
        public void ResetAllRoundandSquadStates()
        {
            foreach (var r in Rounds.ToList()) r.State = RoundState.None;
            foreach (var rs in RoundSquads.ToList()) rs.State = RoundState.None;
            foreach (var hg in HeatGroups.ToList()) hg.State = default(HeatgroupState);
        }

        /// <summary>
        /// Every object gets a new ObjId, so a copy of a template is not taken for the template.
        /// </summary>
        public void RegenerateAllGuids()
        {
            ObjId = Guid.NewGuid();
            foreach (var e in AllEntities()) e.ObjId = Guid.NewGuid();
        }

        public void ClearAllImportIds()
        {
            ImportId = null;
            foreach (var e in AllEntities()) e.ImportId = null;
        }

        /// <summary>
        /// Drops the links to outside systems: the network ids of every object and the external
        /// ids of the competitions.
        /// </summary>
        public void ClearExternalImportLinks()
        {
            BradaTroIds?.Clear();
            foreach (var e in AllEntities()) e.BradaTroIds?.Clear();
            foreach (var ext in CompetitionExternalIds.ToList()) ext.DeleteNavigations();
        }

        /// <summary>
        /// Clears what the competitions carry about earlier uploads and live links.
        /// </summary>
        public void ClearAllMetaData()
        {
            foreach (var c in Competitions.ToList())
            {
                c.SelleLixLink = null;
                c.SelleLixId = null;
                c.UploaderEmail = null;
                c.LastBrivaToPassword = null;
            }
            foreach (var hg in HeatGroups.ToList())
            {
                hg.LastBrivaToTransfer = null;
                hg.BrivaToHeatInformation = new norririo.resources.Dto.LiveResultsLink.HeatInformation();
            }
        }
        #endregion

        /// <summary>
        /// Lists, one line each, what keeps the competitions from being uploaded: a missing name,
        /// town or country, an end before the start, or no events. Empty when nothing is wrong.
        /// </summary>
        public string GetCompetitionUploadErrors()
        {
            var sb = new StringBuilder();
            foreach (var c in Competitions)
            {
                string prefix = (string.IsNullOrWhiteSpace(c.Name) ? "?" : c.Name) + ": ";
                if (string.IsNullOrWhiteSpace(c.Name)) sb.AppendLine(prefix + "Name");
                if (string.IsNullOrWhiteSpace(c.Town)) sb.AppendLine(prefix + "Town");
                if (string.IsNullOrWhiteSpace(c.Country)) sb.AppendLine(prefix + "Country");
                if (c.End.Date < c.Start.Date) sb.AppendLine(prefix + "End < Start");
                if (c.Events == null || c.Events.Count == 0) sb.AppendLine(prefix + "Events");
            }
            return sb.ToString().TrimEnd();
        }

        public override string ToString() => Name;
    }
}
