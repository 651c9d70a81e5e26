/*
 * Represents a ParaGuide for network JSON with its single entry replaced by the entry's ObjId.
 * getEntity fetches the Serie's ParaGuide for this ObjID, applies the base data and relinks the
 * single entry when an ID is present. It then copies the personal fields and calls
 * UpdateNavigation.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonParaGuide : NetworkJsonEntity
    {
        public NetworkJsonParaGuide()
        {
        }

        public NetworkJsonParaGuide(ParaGuide r)
            : base(r)
        {
            if (r.SingleEntry != null)
            {
                this.SingleEntryId = r.SingleEntry.ObjId;
            }

            this.Firstname = r.Firstname;
            this.Lastname = r.Lastname;
            this.Bib = r.Bib;
            this.Nation = r.Nation;
            this.Yob = r.Yob;
            this.Order = r.Order;
        }

        public Guid? SingleEntryId { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Bib { get; set; }
        public string Nation { get; set; }
        /// <summary>
        /// This is nullable, so a guide without a year of birth round-trips as null rather than
        /// zero.
        /// </summary>
        public int? Yob { get; set; }
        public int Order { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            ParaGuide e = NetworkJsonCompetition.GetParaGuide(serie, this.ObjID);

            SetBaseData(e);

            if (SingleEntryId != null)
            {
                e.SingleEntry = NetworkJsonCompetition.GetSingleEntry(serie, SingleEntryId.Value);
            }

            // These are copied without null checks, so null names or a null bib overwrite existing
            // values.
            e.Firstname = this.Firstname;
            e.Lastname = this.Lastname;
            e.Bib = this.Bib;
            e.Nation = this.Nation;
            e.Yob = this.Yob;
            e.Order = this.Order;
            e.UpdateNavigation();

            return e;
        }
    }
}
