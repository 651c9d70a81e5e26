/*
 * Converts a FeeItem to and from a JSON-friendly form with the competition held as its ObjId.
 * getEntity updates the Serie's FeeItem with the same ObjID and then calls UpdateNavigation.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonFeeItem : NetworkJsonEntity
    {
        public NetworkJsonFeeItem()
        {
        }

        public NetworkJsonFeeItem(FeeItem fi)
            : base(fi)
        {
            this.Value = fi.Value;
            this.Name = fi.Name;
            this.FeeItemType = fi.FeeItemType;

            if (fi.Competition != null)
            {
                this.Competition = fi.Competition.ObjId;
            }
        }

        public double Value { get; set; }
        public string Name { get; set; }
        public resources.Enums.FeeItemType FeeItemType { get; set; }
        public Guid? Competition { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            FeeItem fi = NetworkJsonCompetition.GetFeeItem(serie, this.ObjID);

            SetBaseData(fi);

            // Value, Name and FeeItemType are always overwritten, so a null Name clears the name,
            // while the competition is replaced only when an ID was sent.
            fi.Value = this.Value;
            fi.Name = this.Name;
            fi.FeeItemType = this.FeeItemType;
            if (this.Competition != null)
            {
                fi.Competition = NetworkJsonCompetition.GetCompetition(serie, this.Competition.Value);
            }

            fi.UpdateNavigation();

            return fi;
        }
    }
}
