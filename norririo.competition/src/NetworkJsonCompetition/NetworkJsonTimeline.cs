/*
 * Converts a Timeline entry to a JSON-friendly form with its single entry and intermediate time
 * kept as ObjId Guids, alongside its times, order, type, rank and gap values. getEntity obtains
 * the Serie's Timeline for this ObjID, applies the base data and relinks the intermediate time. It
 * then copies all scalar fields, relinks the single entry and ends with UpdateNavigation.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonTimeline : NetworkJsonEntity
    {
        public NetworkJsonTimeline()
        {
        }

        public NetworkJsonTimeline(Timeline tl)
            : base(tl)
        {
            this.AbsoluteDateTime = tl.AbsoluteDateTime;
            this.TimeValue = tl.TimeValue;
            this.Order = tl.Order;
            this.TimelineType = tl.TimelineType;
            this.PrecisionDateTime = tl.PrecisionDateTime;
            this.Gap = tl.Gap;
            this.Rank = tl.Rank;
            this.RankMoveToPreviousIntermediate = tl.RankMoveToPreviousIntermediate;
            this.DiffToPreviousIntermediate = tl.DiffToPreviousIntermediate;

            if (tl.SingleEntry != null)
            {
                this.SingleEntry = tl.SingleEntry.ObjId;
            }

            if (tl.IntermediateTime != null)
            {
                this.IntermediateTime = tl.IntermediateTime.ObjId;
            }
        }

        /// <summary>
        /// AbsoluteDateTime is non-nullable, while PrecisionDateTime and the numeric values are
        /// nullable and may travel as null.
        /// </summary>
        public DateTime AbsoluteDateTime { get; set; }
        public int? TimeValue { get; set; }
        public int Order { get; set; }
        public TimelineType TimelineType { get; set; }
        public DateTime? PrecisionDateTime { get; set; }
        public Guid? SingleEntry { get; set; }
        public Guid? IntermediateTime { get; set; }
        public int? Gap { get; set; }
        public int? Rank { get; set; }
        public int? RankMoveToPreviousIntermediate { get; set; }
        public int? DiffToPreviousIntermediate { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            Timeline tl = NetworkJsonCompetition.GetTimeline(serie, this.ObjID);

            SetBaseData(tl);

            if (this.IntermediateTime != null)
            {
                tl.IntermediateTime = NetworkJsonCompetition.GetIntermediateTime(serie, this.IntermediateTime.Value);
            }

            // Each scalar is overwritten without a null check, so a null Rank, Gap or TimeValue on
            // the sender clears the value here.
            tl.AbsoluteDateTime = this.AbsoluteDateTime;
            tl.PrecisionDateTime = this.PrecisionDateTime;
            tl.TimeValue = this.TimeValue;
            tl.Order = this.Order;
            tl.TimelineType = this.TimelineType;
            tl.Rank = this.Rank;
            tl.Gap = this.Gap;
            tl.RankMoveToPreviousIntermediate = this.RankMoveToPreviousIntermediate;
            tl.DiffToPreviousIntermediate = this.DiffToPreviousIntermediate;

            // The single entry is linked after the scalar fields, unlike the intermediate time. In
            // either case, a null ID keeps the existing reference.
            if (this.SingleEntry != null)
            {
                tl.SingleEntry = NetworkJsonCompetition.GetSingleEntry(serie, this.SingleEntry.Value);
            }

            tl.UpdateNavigation();

            return tl;
        }
    }
}
