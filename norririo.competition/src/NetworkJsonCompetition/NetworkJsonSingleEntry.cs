/*
 * Converts a SingleEntry to and from a flat form in which every related object is a Guid id or a
 * list of ids. The constructor reads these ids and the scalar fields from a live entry. getEntity
 * writes them back onto the entry with the same ObjID in a serie. It first resolves the single
 * references, then detaches local child objects whose ids are missing from the incoming lists,
 * then copies the scalars, each under its own null rule. It then pushes the rank and qualification
 * into their helper objects and calls UpdateNavigation last. getEntity itself only detaches
 * children; it never attaches new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
#nullable enable

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSingleEntry : NetworkJsonEntity
    {
        public NetworkJsonSingleEntry() { }

        public NetworkJsonSingleEntry(SingleEntry e) : base(e)
        {
            if (e.Competitor != null)
                CompetitorID = e.Competitor.ObjId;

            if (e.Class != null)
                ClassID = e.Class.ObjId;

            if (e.Round != null)
                RoundID = e.Round.ObjId;

            if (e.Squad != null)
                SquadID = e.Squad.ObjId;

            if (e.Timeslot != null)
                TimeslotID = e.Timeslot.ObjId;

            if (e.Interview != null)
                InterviewID = e.Interview.ObjId;

            if (e.HeatGroup != null)
                HeatgroupID = e.HeatGroup.ObjId;

            // MultiPointIDs, RelayMembers, Results, Records and EntryExtraFees are always created,
            // even when empty. An entry without results therefore sends an empty list, and
            // getEntity detaches every local result.
            MultiPointIDs = new List<Guid>();
            if (e.Parents != null && e.Parents.Count > 0)
            {
                foreach (MultiPoint mp in e.Parents)
                {
                    MultiPointIDs.Add(mp.ObjId);
                }
            }

            RelayMembers = new List<Guid>();
            if (e.RelayMembers != null && e.RelayMembers.Count > 0)
            {
                foreach (RelayMember rm in e.RelayMembers)
                {
                    RelayMembers.Add(rm.ObjId);
                }
            }

            Results = new List<Guid>();
            if (e.Results != null && e.Results.Count > 0)
            {
                foreach (Result result in e.Results)
                {
                    Results.Add(result.ObjId);
                }
            }

            Records = new List<Guid>();
            if (e.Records != null && e.Records.Count > 0)
            {
                foreach (Record record in e.Records)
                {
                    Records.Add(record.ObjId);
                }
            }


            // Timelines and ParaGuides stay null when the source has none. getEntity then skips
            // their pruning entirely, so the receiving entry keeps whatever timelines and guides
            // it already has.
            if (e.Timelines != null && e.Timelines.Count > 0)
            {
                Timelines = new List<Guid>();
                foreach (Timeline timeline in e.Timelines)
                {
                    Timelines.Add(timeline.ObjId);
                }
            }

            if (e.ParaGuides != null && e.ParaGuides.Count > 0)
            {
                ParaGuides = new List<Guid>();
                foreach (ParaGuide paraGuide in e.ParaGuides)
                {
                    ParaGuides.Add(paraGuide.ObjId);
                }
            }

            EntryExtraFees = new List<Guid>();
            if (e.EntryExtraFees != null && e.EntryExtraFees.Count > 0)
            {
                foreach (EntryExtraFee entryExtraFee in e.EntryExtraFees)
                {
                    EntryExtraFees.Add(entryExtraFee.ObjId);
                }
            }

            HeatPosition = e.HeatPosition;
            HeatSubPosition = e.HeatSubPosition;
            Type = e.Type;
            EntryValue = e.EntryValue;
            EntryValueIsManual = e.EntryValueIsManual;
            Fee = e.Fee;
            Grouprank = e.Grouprank;
            IsGrouprankOverridden = e.IsGroupRankOverridden;
            // When the entry has no GrouprankObj, IsGrouprankUnique stays null, and getEntity
            // leaves the receiver's IsUnique alone.
            if (e.GrouprankObj != null)
                IsGrouprankUnique = e.GrouprankObj.IsUnique;
            Qualification = e.Qualification;
            IsQualificationOverridden = e.IsQualificationOverridden;
            State = e.State;
            Info = e.Info;
            Comment = e.Comment;
            Start = e.Start;
            StartChangedDateTime = e.StartChangedDateTime;
            StartChangedEditor = e.StartChangedEditor;
            Personalbest = e.Personalbest;
            Seasonbest = e.Seasonbest;
            ReactionTime = e.ReactionTime;
            Roundrank = e.Roundrank;
            Squadrank = e.Squadrank;
            Classrank = e.Classrank;
            Warning = e.Warning;
            RedCard = e.RedCard;
            GuidePositionRight = e.GuidePositionRight;
            EntryValueLocation = e.EntryValueLocation;
            EntryValueEnvironment = e.EntryValueEnvironment;
            EntryValueMoment = e.EntryValueMoment;
            ShortID = e.ShortID;
            FreeEvaluationsSerialized = e.FreeEvaluationsSerialized;
            ExecutionInfo = e.ExecutionInfo;
            StartlistCheck = e.StartlistCheck;

            if (e.OriginalHeatgroup != null)
                OriginalHeatgroupID = e.OriginalHeatgroup.ObjId;
            OriginalHeatgroupPosition = e.OriginalHeatgroupPosition;
            FeePayed = e.FeePayed;
            // DropStartlist is never null here. A non-empty source dictionary is assigned by
            // reference, so this object and the entry share one instance rather than a copy.
            DropStartlist = new Dictionary<int, int>();
            if (e.DropStartlist != null && e.DropStartlist.Count > 0)
            {
                DropStartlist = e.DropStartlist;
            }
            Record = e.Record;
            PointsCorrectionValue = e.PointsCorrectionValue;
            PointsOverrideValue = e.PointsOverrideValue;
        }

        public int? OriginalHeatgroupPosition { get; set; }

        public bool GuidePositionRight { get; set; }

        public string? Record { get; set; }

        public bool? StartlistCheck { get; set; }

        public Guid? OriginalHeatgroupID { get; set; }

        public Guid? CompetitorID { get; set; }

        public Guid? ClassID { get; set; }

        public Guid? HeatgroupID { get; set; }

        public Guid? RoundID { get; set; }

        public Guid? SquadID { get; set; }

        public Guid? TimeslotID { get; set; }

        public Guid? InterviewID { get; set; }

        public List<Guid>? RelayMembers { get; set; }

        public string? FreeEvaluationsSerialized { get; set; }

        public double? PointsCorrectionValue { get; set; }

        public double? PointsOverrideValue { get; set; }

        public int? HeatPosition { get; set; }

        public int? HeatSubPosition { get; set; }

        public EntryType? Type { get; set; }

        public double? EntryValue { get; set; }

        public bool? EntryValueIsManual { get; set; }

        public int? Grouprank { get; set; }

        public bool? IsGrouprankOverridden { get; set; }

        public bool? IsGrouprankUnique { get; set; }

        public string? Qualification { get; set; }

        public bool? IsQualificationOverridden { get; set; }

        public string? Info { get; set; }

        public string? Comment { get; set; }

        public EntryState? State { get; set; }

        public bool? Start { get; set; }

        public bool? IsTeamEntry { get; set; }

        public double? Seasonbest { get; set; }

        public double? Personalbest { get; set; }

        public DateTime? StartChangedDateTime { get; set; }

        public EntryEditor? StartChangedEditor { get; set; }

        public int? ShortID { get; set; }

        public string? EntryValueLocation { get; set; }

        /// <summary>
        /// Unlike most fields this is not nullable, so getEntity always overwrites the local value
        /// with it.
        /// </summary>
        public CompetitionEnvironment EntryValueEnvironment { get; set; }

        public DateTime? EntryValueMoment { get; set; }

        public List<Guid>? MultiPointIDs { get; set; }

        public decimal? ReactionTime { get; set; }

        public bool? Warning { get; set; }

        public bool? RedCard { get; set; }

        public bool? FeePayed { get; set; }

        public int? Roundrank { get; set; }

        public int? Squadrank { get; set; }

        public int? Classrank { get; set; }

        public int? ExecutionInfo { get; set; }

        [CanBeNull]
        public Dictionary<int, int>? DropStartlist { get; set; }

        public List<Guid>? Results { get; set; }

        public List<Guid>? Records { get; set; }

        public List<Guid>? Timelines { get; set; }

        public List<Guid>? EntryExtraFees { get; set; }

        public List<Guid>? ParaGuides { get; set; }
        public FeeType? Fee { get; set; }

        /// <summary>
        /// Applies this data onto the serie's existing entry with ObjID. The order matters:
        /// references are resolved first, children are pruned next, scalars are copied after that,
        /// and the rank and qualification objects are synced from the already updated fields.
        /// UpdateNavigation runs at the end.
        /// </summary>
        public override EntityBase getEntity(Serie serie)
        {
            SingleEntry se = null;
            // SetBaseData runs straight after the lookup, before any reference or field is
            // changed.
            se = GetSingleEntry(serie, ObjID, true);
            SetBaseData(se);

            // Competitor and Class are only replaced when an id is sent. A null id keeps the
            // current link.
            if (CompetitorID != null)
                se.Competitor = GetCompetitor(serie, (Guid) CompetitorID, true);

            if (ClassID != null)
                se.Class = GetClass(serie, (Guid) ClassID, true);

            // When the entry moves to a different round, it is removed from the old round's
            // SingleEntries first, so it is not listed under both. A null RoundID leaves the round
            // unchanged.
            if (RoundID != null)
            {
                Round ro = GetRound(serie, (Guid) RoundID, true);
                if (se.Round != null && se.Round != ro)
                {
                    se.Round.SingleEntries?.Remove(se);
                }
                se.Round = ro;
            }

            // Unlike Competitor, Class and Round, these links are cleared first. A null id in the
            // incoming data therefore removes the heat group, original heat group, squad, timeslot
            // or interview from the entry.
            se.HeatGroup = null;
            if (HeatgroupID != null)
                se.HeatGroup = GetHeatGroup(serie, (Guid) HeatgroupID, true);

            se.OriginalHeatgroup = null;
            if (OriginalHeatgroupID != null)
                se.OriginalHeatgroup = GetHeatGroup(serie, (Guid)OriginalHeatgroupID, true);

            se.Squad = null;
            if (SquadID != null)
                se.Squad = GetSquad(serie, (Guid) SquadID, true);

            se.Timeslot = null;
            if (TimeslotID != null)
                se.Timeslot = GetTimeslot(serie, (Guid) TimeslotID, true);

            se.Interview = null;
            if (InterviewID != null)
                se.Interview = GetCommunication(serie, (Guid) InterviewID, true);
            

            // Local parents whose ids are missing from MultiPointIDs are detached. For example,
            // ids {A} against local parents {A, B} detaches B, while a null list detaches nothing.
            // The explicit Reverse<MultiPoint>() picks Enumerable.Reverse, which buffers the
            // sequence. The loop therefore stays valid if DeleteNavigations removes items from
            // se.Parents.
            if (MultiPointIDs != null)
            {
                foreach (MultiPoint mp in se.Parents.Reverse<MultiPoint>())
                {
                    if (!(MultiPointIDs.Contains(mp.ObjId)))
                        mp.DeleteNavigations();
                }
            }

            // From here, most nullable scalars only overwrite when set, so a missing value keeps
            // the local one.
            if (HeatPosition != null)
                se.HeatPosition = (int) HeatPosition;

            if (HeatSubPosition != null)
                se.HeatSubPosition = (int) HeatSubPosition;

            if (Type != null)
                se.Type = (EntryType) Type;

            if (EntryValueIsManual != null)
                se.EntryValueIsManual = (bool) EntryValueIsManual;

            if (EntryValue != null)
                se.EntryValue = (double) EntryValue;

            if (Fee != null)
                se.Fee = (FeeType)Fee;

            if (State != null)
                se.State = (EntryState) State;


            // The start status is only taken when the entry has no timestamp yet, or when the
            // incoming one is strictly later. Local 10:05 against incoming 10:00 skips Start,
            // editor and timestamp together; incoming 10:10 applies all three. If the incoming
            // timestamp is null while a local one exists, the comparison is false and the block is
            // skipped. If the local timestamp is null, the incoming values are applied even
            // without a timestamp.
            if ((se.StartChangedDateTime == null || (StartChangedDateTime != null && StartChangedDateTime > se.StartChangedDateTime)))
            {
                if (StartChangedEditor != null)
                    se.StartChangedEditor = (EntryEditor) StartChangedEditor;

                if (Start != null)
                    se.Start = (bool) Start;
                // The timestamp is copied together with Start, so the local time never goes back.
                if (StartChangedDateTime != null)
                    se.StartChangedDateTime = (DateTime) StartChangedDateTime;
            }

            if (StartlistCheck != null)
                se.StartlistCheck = (bool)StartlistCheck;

            if (Seasonbest != null)
                se.Seasonbest = (double) Seasonbest;

            if (Personalbest != null)
                se.Personalbest = (double) Personalbest;

            // ReactionTime, Info, the comment, EntryValueLocation, EntryValueEnvironment and both
            // points values are copied unconditionally, so a null here clears the local value.
            se.ReactionTime = ReactionTime;

            if (ShortID != null)
                se.ShortID = (int) ShortID;

            se.Info = Info;
            // The comment object is rebuilt from the text on every call and is given the entry it
            // belongs to.
            se.CommentObj = new Helper.Comment(Comment, se);
            se.EntryValueLocation = EntryValueLocation;
            se.EntryValueEnvironment = EntryValueEnvironment;
            se.PointsCorrectionValue = PointsCorrectionValue;
            se.PointsOverrideValue = PointsOverrideValue;

            // Unlike the location, the moment keeps its local value when none is sent.
            if (EntryValueMoment != null)
                se.EntryValueMoment = EntryValueMoment;

            if (Warning != null)
                se.Warning = (bool) Warning;

            if (RedCard != null)
                se.RedCard = (bool) RedCard;

            if (FeePayed != null)
                se.FeePayed = (bool) FeePayed;

            // Relay members, results, records, timelines, para guides and extra fees are pruned
            // the same way as the parents. Local items whose ids are absent are detached over a
            // buffered reverse copy, and a null list skips that kind altogether.
            if (RelayMembers != null)
            {
                foreach (RelayMember rm in se.RelayMembers.Reverse<RelayMember>())
                {
                    if (!(RelayMembers.Contains(rm.ObjId)))
                        rm.DeleteNavigations();
                }
            }

            if (Results != null)
            {
                foreach (Result result in se.Results.Reverse<Result>())
                {
                    if (!(Results.Contains(result.ObjId)))
                        result.DeleteNavigations();
                }
            }

            if (Records != null)
            {
                foreach (Record record in se.Records.Reverse<Record>())
                {
                    if (!(Records.Contains(record.ObjId)))
                        record.DeleteNavigations();
                }
            }

            if (Timelines != null)
            {
                foreach (Timeline timeline in se.Timelines.Reverse<Timeline>())
                {
                    if (!(Timelines.Contains(timeline.ObjId)))
                        timeline.DeleteNavigations();
                }
            }

            if (ParaGuides != null)
            {
                foreach (ParaGuide parGuide in se.ParaGuides.Reverse<ParaGuide>())
                {
                    if (!(ParaGuides.Contains(parGuide.ObjId)))
                        parGuide.DeleteNavigations();
                }
            }

            if (EntryExtraFees != null)
            {
                foreach (EntryExtraFee entryExtraFee in se.EntryExtraFees.Reverse<EntryExtraFee>())
                {
                    if (!(EntryExtraFees.Contains(entryExtraFee.ObjId)))
                        entryExtraFee.DeleteNavigations();
                }
            }

            // A non-null dictionary replaces the local one wholesale, and the instance is shared
            // rather than merged.
            if (DropStartlist != null)
            {
                se.DropStartlist = DropStartlist;
            }

            // Grouprank is copied even when null. The override flag is updated before the helper
            // object is synced, so setRankHard and setOverrideHard receive the new values rather
            // than the old ones.
            se.Grouprank = Grouprank;
            if (IsGrouprankOverridden != null)
                se.IsGroupRankOverridden = (bool) IsGrouprankOverridden;
            if (se.GrouprankObj != null)
            {
                se.GrouprankObj.setRankHard(se.Grouprank);
                se.GrouprankObj.setOverrideHard(se.IsGroupRankOverridden);

                // IsUnique is only written when it was sent, which it was not when the sender had
                // no GrouprankObj.
                if (IsGrouprankUnique!=null)
                {
                    se.GrouprankObj.IsUnique = (bool)IsGrouprankUnique;
                }
            }

            if (ExecutionInfo != null)
                se.ExecutionInfo = (int)ExecutionInfo;

            // The round, squad and class ranks are copied unconditionally, so a null clears a
            // local rank.
            se.Roundrank = Roundrank;
            se.Squadrank = Squadrank;
            se.Classrank = Classrank;

            // The same sequence as the group rank applies here. The field and the override flag
            // are set first, and then they are pushed into QualificationObj when it exists.
            se.Qualification = Qualification;
            if (IsQualificationOverridden != null)
                se.IsQualificationOverridden = (bool) IsQualificationOverridden;
            if (se.QualificationObj != null)
            {
                se.QualificationObj.setQualificationHard(se.Qualification);
                se.QualificationObj.setOverrideHard(se.IsQualificationOverridden);
            }

            if (OriginalHeatgroupPosition != null)
                se.OriginalHeatgroupPosition = (int) OriginalHeatgroupPosition;


            // FreeEvaluationsSerialized, GuidePositionRight and Record always overwrite the local
            // values.
            se.FreeEvaluationsSerialized = FreeEvaluationsSerialized;

            se.GuidePositionRight = GuidePositionRight;

            se.Record = Record;

            // This runs only after every reference, child list and field above has been applied.
            se.UpdateNavigation();
            return se;
        }
    }
}
