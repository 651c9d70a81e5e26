/*
 * Links one extra fee to a serie and to either a single or a multi entry, and records the amount
 * paid and whether it is paid. Changing the paid flag or the entry tells the owning competitor
 * that its PaymentItems changed. The constructor adds the fee to the serie's collection.
 * DeleteNavigations removes it from every linked collection and clears the links. UpdateNavigation
 * adds it back to each linked collection without creating duplicates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace norririo.competition
{
    [Serializable]
    [Table("EntryExtraFees")]
    public class EntryExtraFee : resources.EntityBase
    {
        private bool _isPayed = false;


        #region Properties

        public int Id { get; set; }


        public virtual Serie Serie { get; set; }


        /// <summary>
        /// Bei Einzelmeldung
        /// </summary>
        public SingleEntry SingleEntry { get; set; }


        /// <summary>
        /// Bei Staffelmeldung
        /// </summary>
        public MultiEntry MultiEntry { get; set; }

        public ExtraFee ExtraFee { get; set; }

        public decimal AmountPayed { get; set; }

        /// <summary>
        /// Der Betrag wurde bezahlt
        /// </summary>
        public bool IsPayed
        {
            get => _isPayed;
            set
            {
                // The competitor is notified only when SetProperty returns true, so setting the
                // same value again raises nothing.
                if (SetProperty(ref _isPayed, value))
                {
                    if (Entry?.Competitor != null)
                    {
                        Entry.Competitor.Notify(nameof(Competitor.PaymentItems));
                    }
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public Entry Entry
        {
            get
            {
                // If both links are set, SingleEntry wins and MultiEntry is not returned.
                if (SingleEntry != null) return SingleEntry;
                if (MultiEntry != null) return MultiEntry;
                return null;
            }

            set
            {
                // Setting a MultiEntry does not clear an existing SingleEntry, and the reverse is
                // also true. A null value or any other Entry type changes neither link and sends
                // no notification.
                if (value is MultiEntry me)
                {
                    this.MultiEntry = me;

                    if (me.Competitor != null)
                        me.Competitor.Notify(nameof(Competitor.PaymentItems));
                }
                else if (value is SingleEntry se)
                {
                    this.SingleEntry = se;

                    if (se.Competitor != null)
                        se.Competitor.Notify(nameof(Competitor.PaymentItems));
                }
            }
        }
        #endregion



        /// <summary>
        /// Passing null skips registration with any serie's collection.
        /// </summary>
        public EntryExtraFee():this(null){}


        public EntryExtraFee(Serie serie)
        {
            this.Serie = serie;

            if (this.Serie != null)
            {
                this.Serie.EntryExtraFees.AddIfNotExists(this);
            }
        }


        #region Methods

        /// <summary>
        /// Each collection is cleared before its link is nulled, because nulling first would leave
        /// nothing to remove from. The method always returns true.
        /// </summary>
        public override bool DeleteNavigations()
        {
            this.Serie?.EntryExtraFees.Remove(this);
            this.Serie = null;
            this.SingleEntry?.EntryExtraFees.Remove(this);
            this.SingleEntry = null;
            this.MultiEntry?.EntryExtraFees.Remove(this);
            this.MultiEntry = null;

            return true;
        }

        public override void UpdateNavigation()
        {
            this.SingleEntry?.EntryExtraFees.AddIfNotExists(this);
            this.MultiEntry?.EntryExtraFees.AddIfNotExists(this);
            this.Serie?.EntryExtraFees.AddIfNotExists(this);
        }

        #endregion
    }
}
