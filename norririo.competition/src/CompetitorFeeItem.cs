/*
 * Links one fee item to a competitor within a series and records whether and how much has been
 * paid. The Competitor, FeeItem and IsPayed setters store the value through SetProperty and, only
 * when it reports a change, tell the currently set competitor to refresh its PaymentItems. The
 * constructor and UpdateNavigation add this item to the owning collections on the Serie and
 * Competitor sides, and DeleteNavigations takes it back out, so both ends of each relation stay
 * consistent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using norririo.resources;

namespace norririo.competition
{
    [Table("CompetitorFeeItems"), Serializable]
    public class CompetitorFeeItem : EntityBase
    {

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        private Competitor _competitor;

        /// <summary>
        /// Only the newly assigned competitor is notified; the one being replaced gets no
        /// PaymentItems refresh from this setter.
        /// </summary>
        public Competitor Competitor
        {
            get { return _competitor; }
            set
            {
                if (SetProperty<Competitor>(ref _competitor, value))
                {
                    if (Competitor != null)
                    {
                        Competitor.Notify(nameof(Competitor.PaymentItems));
                    }
                }
            }
        }
        private FeeItem _feeItem;
        public FeeItem FeeItem
        {
            get { return _feeItem; }
            set
            {
                if (SetProperty<FeeItem>(ref _feeItem, value))
                {
                    if (Competitor != null)
                    {
                        Competitor.Notify(nameof(Competitor.PaymentItems));
                    }
                }
            }
        }

        /// <summary>
        /// A plain auto-property: changing the paid amount raises no notification, unlike IsPayed.
        /// </summary>
        public decimal AmountPayed { get; set; }

        private bool _isPayed;
        public bool IsPayed
        {
            get { return _isPayed; }
            set
            {
                if (SetProperty<bool>(ref _isPayed, value))
                {
                    if (Competitor != null)
                    {
                        Competitor.Notify(nameof(Competitor.PaymentItems));
                    }
                }
            }
        }

        public CompetitorFeeItem() : this(null) { }

        /// <summary>
        /// Passing null, as the parameterless constructor does, creates an item that is not
        /// registered with any series.
        /// </summary>
        public CompetitorFeeItem(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                Serie.CompetitorFeeItems.AddIfNotExists(this);
            }
        }

        /// <summary>
        /// Each item is removed from a collection before its reference is nulled, because after
        /// that the collection can no longer be reached. Setting Competitor to null goes through
        /// the setter, but no refresh is sent since Competitor is already null when it checks.
        /// </summary>
        public override bool DeleteNavigations()
        {
            Serie?.CompetitorFeeItems.Remove(this);
            Serie = null;
            Competitor?.CompetitorFeeItems.Remove(this);
            Competitor = null;

            return true;
        }

        public override void UpdateNavigation()
        {
            // AddIfNotExists lets this run repeatedly without creating duplicate entries.
            Competitor?.CompetitorFeeItems.AddIfNotExists(this);
            Serie?.CompetitorFeeItems.AddIfNotExists(this);
        }
    }
}
