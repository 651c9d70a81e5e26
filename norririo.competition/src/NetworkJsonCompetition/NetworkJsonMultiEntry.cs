using System.Collections.Generic;
using System.Linq;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Flat transfer form of a MultiEntry. Single links become ID properties and collections become
    /// GUID lists, which are never null after this constructor.
    /// </summary>
    public class NetworkJsonMultiEntry : NetworkJsonEntity
    {
        public NetworkJsonMultiEntry()
        {

        }

        /// <summary>
        /// Konstruktor
        /// Tar en multientry och sätter värden i NetworkJson
        /// </summary>
        /// <param name="e"></param>
        public NetworkJsonMultiEntry(MultiEntry e) : base(e)
        {
            if (e.Competitor != null)
                this.CompetitorID = e.Competitor.ObjId;
            if (e.Class != null)
                this.ClassID = e.Class.ObjId;
            if (e.Round != null)
                this.RoundID = e.Round.ObjId;
            if (e.Squad != null)
                this.SquadID = e.Squad.ObjId;
            // The ID lists are always created, even when empty. Sending an empty list therefore
            // tells getEntity to drop every child of that kind, while a null list leaves the
            // children alone.
            this.MultiPointIDs = new List<System.Guid>();
            if (e.Children != null && e.Children.Count > 0)
            {
                foreach (MultiPoint w in e.Children)
                {
                    this.MultiPointIDs.Add(w.ObjId);
                }
            }
            this.Records = new List<System.Guid>();
            if (e.Records != null && e.Records.Count > 0)
            {
                foreach (Record r in e.Records)
                {
                    this.Records.Add(r.ObjId);
                }
            }
            if (e.Interview != null)
                this.InterviewID = e.Interview.ObjId;
            this.Roundrank = e.Roundrank;
            this.Classrank = e.Classrank;
            this.Alternativerank = e.Alternativerank;
            this.Squadrank = e.Squadrank;
            this.MultiPoints = e.MultiPoints;
            this.RelayMembers = new List<System.Guid>();
            if (e.RelayMembers != null && e.RelayMembers.Count > 0)
            {
                foreach (RelayMember r in e.RelayMembers)
                {
                    this.RelayMembers.Add(r.ObjId);
                }
            }
            this.EntryExtraFees = new List<System.Guid>();
            if (e.EntryExtraFees != null && e.EntryExtraFees.Count > 0)
            {
                foreach (EntryExtraFee r in e.EntryExtraFees)
                {
                    this.EntryExtraFees.Add(r.ObjId);
                }
            }
            this.Type = e.Type;
            this.IsTeamEntry = e.isTeamEntry;
            this.EntryValue = e.EntryValue;
            this.EntryValueIsManual = e.EntryValueIsManual;
            this.Fee = e.Fee;
            this.Qualification = e.Qualification;
            this.State = e.State;
            this.Info = e.Info;
            this.Comment = e.Comment;
            this.Start = e.Start;
            this.StartChangedDateTime = e.StartChangedDateTime;
            this.StartChangedEditor = e.StartChangedEditor;
            this.Personalbest = e.Personalbest;
            this.Seasonbest = e.Seasonbest;
            this.Warning = e.Warning;
            this.RedCard = e.RedCard;
            this.EntryValueLocation = e.EntryValueLocation;
            this.EntryValueEnvironment = e.EntryValueEnvironment;
            this.EntryValueMoment = e.EntryValueMoment;
            this.ShortID = e.ShortID;
            this.FeePayed = e.FeePayed;
            this.FreeEvaluationsSerialized = e.FreeEvaluationsSerialized;
            this.Record = e.Record;
            this.PointsOverrideValue = e.PointsOverrideValue;
            this.PointsCorrectionValue = e.PointsCorrectionValue;
        }

        /// <summary>
        /// ForeignKeyn till tävlande
        /// </summary>
        /// <remarks>
        /// Allt som är en morot till en FK i en mljsonklass ska sluta på ID 
        /// och de som är array med FKn ska sluta med IDs. 
        /// </remarks>
        public System.Guid? CompetitorID { get; set; }

        /// <summary>
        /// ForeignKeyn till aktuell Klass
        /// </summary>
        public System.Guid? ClassID { get; set; }

        /// <summary>
        /// ForeignKeyn till aktuell HeatGroup
        /// </summary>
        public System.Guid? HeatgroupID { get; set; }

        /// <summary>
        /// ForeignKeyn till aktuell Round
        /// </summary>
        public System.Guid? RoundID { get; set; }

        /// <summary>
        /// ForeignKeyn till aktuellt Squad
        /// </summary>
        public System.Guid? SquadID { get; set; }

        /// <summary>
        /// ForeignKeyn till aktuell Intervius
        /// </summary>
        public System.Guid? InterviewID { get; set; }

        /// <summary>
        /// Lista för ForeignKeyn till aktuell RelayMember
        /// </summary>
        public List<System.Guid> RelayMembers { get; set; }

        /// <summary>
        /// Passed through as an opaque string. It is copied both ways without being parsed.
        /// </summary>
        public string FreeEvaluationsSerialized { get; set; }

        /// <summary>
        /// Value of modifications made to calculated poins. So if you lost a point, the value should be -1. If you are given an equivalent of a point, the value should be +1 etc.
        /// </summary>
        public double? PointsCorrectionValue { get; set; }

        /// <summary>
        /// Sets Points and MultiPoints directly. Overrides calculations. Set functionality to NaN if you want to go back to normal funcitonality. Use with care and aware of the rounded value.
        /// </summary>
        public double? PointsOverrideValue { get; set; }

        /// <summary>
        /// ShortID brukas för att snabbt kunna ange deltavlinganmälan på skivtävling eller start i zonen på tävlingar m.m.
        /// </summary>
        public int? ShortID { get; set; }

        /// <summary>
        /// Starting position in first heat or suitable given heat.
        /// </summary>
        public int? HeatPosition { get; set; }

        /// <summary>
        /// Used in case of decathlon shotput.
        /// </summary>
        public int? HeatSubPosition { get; set; }
        /// <summary>
        /// Most scalars are nullable so that null can mean "no change" in getEntity. The exceptions
        /// are noted where they are written back.
        /// </summary>
        public EntryType? Type { get; set; }
        public double? EntryValue { get; set; }
        public bool? EntryValueIsManual { get; set; }
        /// <summary>
        /// Grouprank, the override flags, HeatgroupID, HeatPosition, HeatSubPosition and
        /// ReactionTime are neither filled by the constructor nor applied in getEntity.
        /// </summary>
        public int? Grouprank { get; set; }
        public int? Roundrank { get; set; }
        public int? Classrank { get; set; }
        public bool? IsGrouprankOverridden { get; set; }
        public bool? IsGrouprankUnique { get; set; }
        public string Qualification { get; set; }
        public bool? IsQualificationOverridden { get; set; }
        public string Info { get; set; }
        public string Comment { get; set; }
        public resources.Enums.EntryState? State { get; set; }
        public bool? Start { get; set; }
        public System.DateTime? StartChangedDateTime { get; set; }
        public resources.Enums.EntryEditor? StartChangedEditor { get; set; }
        public bool? IsTeamEntry { get; set; }
        public double? Seasonbest { get; set; }
        public double? Personalbest { get; set; }
        public List<System.Guid> MultiPointIDs { get; set; }
        public decimal? ReactionTime { get; set; }
        public List<System.Guid> Records { get; set; }
        public bool? Warning { get; set; }
        public bool? RedCard { get; set; }
        public bool? FeePayed { get; set; }
        public int? Alternativerank { get; set; }
        public int? Squadrank { get; set; }
        public double? MultiPoints { get; set; }
        public List<System.Guid> EntryExtraFees { get; set; }
        // Here we don't implement the serialized version of AlternativeEvaluationValues.
        public string EntryValueLocation { get; set; }
        /// <summary>
        /// This value is not nullable, so a sender that leaves it out writes the enum default onto
        /// the record.
        /// </summary>
        public resources.Enums.CompetitionEnvironment EntryValueEnvironment { get; set; }
        public System.DateTime? EntryValueMoment { get; set; }
        /// <summary>
        /// Fee for entry
        /// </summary>
        public FeeType? Fee { get; set; }

        public string Record { get; set; }
        /// <summary>
        /// Allows you to over-write every property of the cached EntityBase-object by sending the same entity as a networkXX-object. 
        /// </summary>
        /// <param name="serie">The datasource entity connection</param>
        /// <returns></returns>
        public override EntityBase getEntity(Serie serie)
        {
            // Property handling in this method is mixed. Fields guarded by HasValue keep the
            // cached value when they are null. Ranks, Info, Comment, the points values, Record,
            // Qualification, Squad and Interview are assigned directly, so null clears them.
            MultiEntry E = GetMultiEntry(serie, ObjID);
            SetBaseData(E);
            if(this.CompetitorID.HasValue)
                E.Competitor = GetCompetitor(serie, this.CompetitorID.Value);
            if (this.ClassID.HasValue)
                E.Class = GetClass(serie, this.ClassID.Value);
            if (this.RoundID.HasValue)
            {
                Round temp = GetRound(serie, this.RoundID.Value);
                // The entry is removed from the old round's list before the reassignment so that
                // it does not stay listed under two rounds. When the round is unchanged, nothing
                // is removed.
                if (E.Round != null && E.Round != temp)
                    E.Round.MultiEntries?.Remove(E);                
                E.Round = temp;
            }
            E.Squad = SquadID.HasValue ? GetSquad(serie, this.SquadID.Value) : null;
            if (MultiPointIDs != null)
            {
                // Iterates over a reversed copy because DeleteNavigations can remove the item from
                // E.Children during the loop. Only deletions happen here: IDs in the list that are
                // not already children are not added.
                foreach (MultiPoint m in E.Children.Reverse())
                {
                    if (!MultiPointIDs.Contains(m.ObjId))
                        m.DeleteNavigations();
                }
            }
            if (this.Type.HasValue)
                E.Type = this.Type.Value;
            if (this.IsTeamEntry.HasValue)
                E.isTeamEntry = this.IsTeamEntry.Value;
            if (this.EntryValueIsManual.HasValue)
                E.EntryValueIsManual = this.EntryValueIsManual.Value;
            if (this.EntryValue.HasValue)
                E.EntryValue = this.EntryValue.Value;
            if (this.Fee.HasValue)
                E.Fee = this.Fee.Value;
            if (this.State.HasValue)
                E.State = this.State.Value;
            // Start and its editor are taken only when the incoming change time is newer than the
            // stored one, or when nothing is stored yet. If the incoming time is null, the
            // comparison is false and a stored time blocks the update.
            if (!E.StartChangedDateTime.HasValue || this.StartChangedDateTime > E.StartChangedDateTime) // only update if we have newer data
            {
                if (this.StartChangedEditor.HasValue)
                    E.StartChangedEditor = this.StartChangedEditor.Value;
                if (this.Start.HasValue)
                    E.Start = this.Start.Value;
            }
            // The timestamp is written after that check and outside it. Writing it first would
            // make the incoming data compare as not newer and skip the Start update.
            if (this.StartChangedDateTime.HasValue && (!E.StartChangedDateTime.HasValue || this.StartChangedDateTime > E.StartChangedDateTime))
                E.StartChangedDateTime = this.StartChangedDateTime.Value;
            if (this.Seasonbest.HasValue)
                E.Seasonbest = this.Seasonbest.Value;
            if (this.Personalbest.HasValue)
                E.Personalbest = this.Personalbest.Value;
            if (this.MultiPoints.HasValue)
                E.MultiPoints = this.MultiPoints.Value;
            E.Alternativerank = this.Alternativerank;
            E.Roundrank = this.Roundrank;
            E.Classrank = this.Classrank;
            E.Squadrank = this.Squadrank;
            E.Info = this.Info;
            E.Comment = this.Comment;
            E.EntryValueLocation = this.EntryValueLocation;
            E.EntryValueEnvironment = this.EntryValueEnvironment;
            // Written even when null, which clears any correction or override. The property docs
            // say NaN, not null, restores normal calculation for the override.
            E.PointsCorrectionValue = PointsCorrectionValue;
            E.PointsOverrideValue = PointsOverrideValue;
            if (ShortID.HasValue)
                E.ShortID = ShortID.Value;
            if (EntryValueMoment.HasValue)
                E.EntryValueMoment = EntryValueMoment;
            if (this.Warning.HasValue)
                E.Warning = this.Warning.Value;
            if (this.RedCard.HasValue)
                E.RedCard = this.RedCard.Value;
            if (this.FeePayed.HasValue)
                E.FeePayed = this.FeePayed.Value;
            // A missing InterviewID unlinks the interview instead of keeping it.
            E.Interview = InterviewID.HasValue ? GetCommunication(serie, this.InterviewID.Value) : null;
            if (RelayMembers != null)
            {
                // Same delete-only reconciliation as for the children: relay members, records and
                // extra fees whose IDs are absent from a non-null list are detached.
                foreach (RelayMember r in E.RelayMembers.Reverse())
                {
                    if (!RelayMembers.Contains(r.ObjId))
                        r.DeleteNavigations();
                }
            }
            if (Records != null)
            {
                foreach (Record r in E.Records.Reverse())
                {
                    if (!Records.Contains(r.ObjId))
                        r.DeleteNavigations();
                }
            }
            if (EntryExtraFees != null)
            {
                foreach (EntryExtraFee r in E.EntryExtraFees.Reverse())
                {
                    if (!EntryExtraFees.Contains(r.ObjId))
                        r.DeleteNavigations();
                }
            }
            E.Record = this.Record;
            E.FreeEvaluationsSerialized = this.FreeEvaluationsSerialized;
            E.Qualification = this.Qualification;
            // Called last so that reverse navigations reflect every link change made above.
            E.UpdateNavigation();
            return E;
        }
    }

}
