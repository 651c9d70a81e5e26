/*
 * Transfers a FeeReduction's entry count, percentage, absolute amount and competition reference
 * through JSON, and getEntity restores them onto the Serie's entity with the same ObjID.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonFeeReduction : NetworkJsonEntity
    {
        public NetworkJsonFeeReduction()
        {
        }

        public NetworkJsonFeeReduction(FeeReduction fr)
            : base(fr)
        {
            if (fr.Competition != null)
            {
                this.CompetitionID = fr.Competition.ObjId;
            }
            this.EntryCount = fr.EntryCount;
            this.Percentage = fr.Percentage;
            this.Absolute = fr.Absolute;
        }

        public Guid? CompetitionID { get; set; }
        public int EntryCount { get; set; }
        public int Percentage { get; set; }
        public decimal Absolute { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            FeeReduction fr = NetworkJsonCompetition.GetFeeReduction(serie, this.ObjID);

            SetBaseData(fr);

            // The competition is resolved only when an ID came across, and otherwise the entity
            // keeps its current one. The three numeric fields are copied as is, with no range
            // checks on Percentage or EntryCount.
            if (CompetitionID != null)
            {
                fr.Competition = NetworkJsonCompetition.GetCompetition(serie, CompetitionID.Value, false);
            }
            fr.Absolute = this.Absolute;
            fr.Percentage = this.Percentage;
            fr.EntryCount = this.EntryCount;

            fr.UpdateNavigation();

            return fr;
        }        
    }
}
