/*
 * Round-trips an ExtraFee through a JSON-friendly form where its fee item, class, event,
 * alternative evaluation and competition are reduced to ObjId Guids. getEntity takes the Serie's
 * entity for this ObjID, applies the base data and copies Value. It then resolves each present ID
 * back to its object and finishes with UpdateNavigation.
 */
using System;
using System.Resources;
using System.Reflection;
using norririo.localization;
using norririo.resources;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonExtraFee : NetworkJsonEntity
    {
        public NetworkJsonExtraFee()
        {
        }

        public NetworkJsonExtraFee(ExtraFee ef)
            : base(ef)
        {
            this.Value = ef.Value;

            if (ef.FeeItem != null)
            {
                this.FeeItem = ef.FeeItem.ObjId;
            }

            if (ef.Class != null)
            {
                this.Class = ef.Class.ObjId;
            }

            if (ef.Event != null)
            {
                this.Event = ef.Event.ObjId;
            }

            if (ef.AlternativeEvaluation != null)
            {
                this.AlternativeEvaluation = ef.AlternativeEvaluation.ObjId;
            }

            if (ef.Competition != null)
            {
                this.Competition = ef.Competition.ObjId;
            }
        }

        public double Value { get; set; }
        /// <summary>
        /// These properties share names with the entity's navigation properties but hold only the
        /// referenced ObjId, or null when there is no reference.
        /// </summary>
        public Guid? FeeItem { get; set; }
        public Guid? Class { get; set; }
        public Guid? Event { get; set; }
        public Guid? AlternativeEvaluation { get; set; }
        public Guid? Competition { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            ExtraFee e = NetworkJsonCompetition.GetExtraFee(serie, this.ObjID);

            SetBaseData(e);

            // Value is always overwritten, while each reference below is replaced only when its ID
            // is non-null. A link missing on the sender therefore never clears one here.
            e.Value = this.Value;

            if (this.FeeItem != null)
            {
                e.FeeItem = NetworkJsonCompetition.GetFeeItem(serie, this.FeeItem.Value);
            }

            if (this.Class != null)
            {
                e.Class = NetworkJsonCompetition.GetClass(serie, this.Class.Value);
            }

            if (this.Event != null)
            {
                e.Event = NetworkJsonCompetition.GetEvent(serie, this.Event.Value);
            }

            if (this.AlternativeEvaluation != null)
            {
                e.AlternativeEvaluation = NetworkJsonCompetition.GetAlternativeEvaluation(serie, this.AlternativeEvaluation.Value);
            }

            if (this.Competition != null)
            {
                e.Competition = NetworkJsonCompetition.GetCompetition(serie, this.Competition.Value);
            }

            e.UpdateNavigation();

            return e;
        }
    }
}
