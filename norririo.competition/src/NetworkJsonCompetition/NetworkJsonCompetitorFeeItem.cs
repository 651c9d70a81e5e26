/*
 * Moves a CompetitorFeeItem between a live Serie and a JSON-friendly form in which the competitor
 * and fee item are kept as ObjId Guids. getEntity gets the entity with this ObjID and applies the
 * base data. It then resolves the present IDs, copies the payment fields and ends with
 * UpdateNavigation.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCompetitorFeeItem : NetworkJsonEntity
    {
        public NetworkJsonCompetitorFeeItem()
        {
        }

        public NetworkJsonCompetitorFeeItem(CompetitorFeeItem cfi)
            : base(cfi)
        {
            if (cfi.Competitor != null)
            {
                this.CompetitorID = cfi.Competitor.ObjId;
            }

            if (cfi.FeeItem != null)
            {
                this.FeeItemID = cfi.FeeItem.ObjId;
            }

            this.AmountPayed = cfi.AmountPayed;
            this.IsPayed = cfi.IsPayed;
        }

        public Guid? CompetitorID { get; set; }
        public Guid? FeeItemID { get; set; }
        public decimal AmountPayed { get; set; }
        public bool IsPayed { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            CompetitorFeeItem cfi = NetworkJsonCompetition.GetCompetitorFeeItem(serie, this.ObjID);

            SetBaseData(cfi);

            // Each reference is set only when its ID is present, and a null ID keeps the existing
            // link. Both lookups pass false as an extra argument.
            if (CompetitorID != null)
            {
                cfi.Competitor = NetworkJsonCompetition.GetCompetitor(serie, CompetitorID.Value, false);
            }
            if (FeeItemID != null)
            {
                cfi.FeeItem = NetworkJsonCompetition.GetFeeItem(serie, FeeItemID.Value, false);
            }

            cfi.AmountPayed = this.AmountPayed;
            cfi.IsPayed = this.IsPayed;
            cfi.UpdateNavigation();

            return cfi;
        }
    }
}
