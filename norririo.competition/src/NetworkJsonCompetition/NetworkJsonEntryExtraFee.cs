/*
 * Serializes an EntryExtraFee into ObjId references to its single entry, multi entry and extra
 * fee, plus its payment state. getEntity writes that state back onto the Serie's matching entity.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonEntryExtraFee : NetworkJsonEntity
    {
        public NetworkJsonEntryExtraFee()
        {
        }

        public NetworkJsonEntryExtraFee(EntryExtraFee cfi)
            : base(cfi)
        {
            // The two entry references are read independently, so one, both or neither may be
            // sent, and nothing here requires exactly one.
            if (cfi.SingleEntry != null)
            {
                this.SingleEntryID = cfi.SingleEntry.ObjId;
            }

            if (cfi.MultiEntry != null)
            {
                this.MultiEntryID = cfi.MultiEntry.ObjId;
            }

            if (cfi.ExtraFee != null)
            {
                this.ExtraFeeID = cfi.ExtraFee.ObjId;
            }

            this.AmountPayed = cfi.AmountPayed;
            this.IsPayed = cfi.IsPayed;
        }

        public Guid? SingleEntryID { get; set; }
        public Guid? MultiEntryID { get; set; }
        public Guid? ExtraFeeID { get; set; }
        public decimal AmountPayed { get; set; }
        public bool IsPayed { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            EntryExtraFee cfi = NetworkJsonCompetition.GetEntryExtraFee(serie, this.ObjID);

            SetBaseData(cfi);

            // Each ID that is present is resolved and assigned, and a null ID leaves the current
            // reference on the entity unchanged.
            if (SingleEntryID != null)
            {
                cfi.SingleEntry = NetworkJsonCompetition.GetSingleEntry(serie, SingleEntryID.Value, false);
            }
            if (MultiEntryID != null)
            {
                cfi.MultiEntry = NetworkJsonCompetition.GetMultiEntry(serie, MultiEntryID.Value, false);
            }
            if (ExtraFeeID != null)
            {
                cfi.ExtraFee = NetworkJsonCompetition.GetExtraFee(serie, ExtraFeeID.Value, false);
            }

            // AmountPayed and IsPayed are copied as given, without checking one against the other.
            cfi.AmountPayed = this.AmountPayed;
            cfi.IsPayed = this.IsPayed;
            cfi.UpdateNavigation();

            return cfi;
        }
    }
}
