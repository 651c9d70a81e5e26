/*
 * Presents one payable position through one set of properties for payment lists: an entry's fee,
 * an extra fee booked on an entry, or a fee item of a competitor. Type is derived from which
 * reference is set. Nearly every property dispatches on Type to read or write the wrapped object,
 * so paid state and paid amounts live there rather than here; only Fee and MarkedForPayment are
 * stored on the item. The Create factories wrap one object and copy its current fee. Pay and
 * UndoPayment change the wrapped object's flags and return the entities they changed, so the
 * caller can save them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using norririo.resources;
using norririo.resources.Annotations;

namespace norririo.competition.Helper
{
    public class PaymentItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Reaches the competitor through whichever object Type points at. For EntryFee, Entry must
        /// be set, since Type also falls back to EntryFee when no fee reference is set.
        /// </summary>
        public Competitor Competitor
        {
            get
            {
                switch (Type)
                {
                    case PaymentItemType.EntryFee:
                        return Entry.Competitor;

                    case PaymentItemType.FeeItemCompetitor:
                        return CompetitorFeeItem.Competitor;

                    case PaymentItemType.FeeItemEntry:
                        return EntryExtraFee.Entry.Competitor;

                    default:
                        return null;
                }
            }
        }

        public Entry Entry { get; set; }
        /// <summary>
        /// Amount due, copied by the factories at creation and not refreshed here when the
        /// underlying fee changes.
        /// </summary>
        public decimal Fee { get; set; }
        public CompetitorFeeItem CompetitorFeeItem { get; set; }
        public EntryExtraFee EntryExtraFee { get; set; }

        /// <summary>
        /// Reads and writes the wrapped object's paid flag directly and raises no change
        /// notification of its own.
        /// </summary>
        public bool IsPayed
        {
            get
            {
                switch (Type)
                {
                    case PaymentItemType.EntryFee:
                        return Entry.FeePayed;

                    case PaymentItemType.FeeItemCompetitor:
                        return CompetitorFeeItem.IsPayed;

                    case PaymentItemType.FeeItemEntry:
                        return EntryExtraFee.IsPayed;

                    default:
                        return false;
                }
            }
            set
            {
                switch (Type)
                {
                    case PaymentItemType.EntryFee:
                        Entry.FeePayed = value;
                        break;

                    case PaymentItemType.FeeItemCompetitor:
                        CompetitorFeeItem.IsPayed = value;
                        break;

                    case PaymentItemType.FeeItemEntry:
                        EntryExtraFee.IsPayed = value;
                        break;

                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// A selection flag held only on this item; nothing in this class reads it.
        /// </summary>
        public bool MarkedForPayment { get; set; }

        /// <summary>
        /// The order of checks matters. An extra-fee item also has Entry set, so testing
        /// EntryExtraFee before the default is what makes it FeeItemEntry instead of EntryFee. Only
        /// these three values are returned.
        /// </summary>
        public PaymentItemType Type
        {
            get
            {
                if (CompetitorFeeItem != null)
                {
                    return PaymentItemType.FeeItemCompetitor;
                }

                if (EntryExtraFee != null)
                {
                    return PaymentItemType.FeeItemEntry;
                }

                return PaymentItemType.EntryFee;
            }
        }

        /// <summary>
        /// Marks the item paid and records the amount, but only if it is not paid yet. The returned
        /// list holds the changed entity, or is empty when the item was already paid or the needed
        /// reference is missing.
        /// </summary>
        public List<EntityBase> Pay()
        {
            var ret = new List<EntityBase>();
            switch (Type)
            {
                case PaymentItemType.EntryFee:
                    if (Entry == null)
                    {
                        return ret;
                    }

                    if (!Entry.FeePayed)
                    {
                        Entry.FeePayed = true;
                        // The amount is taken from the entry's getFee result at payment time, not
                        // from the Fee copied at creation.
                        Entry.AmountFeePayed = Entry.getFee();
                        ret.Add(Entry);
                    }

                    break;

                case PaymentItemType.FeeItemEntry:
                    if (EntryExtraFee == null)
                    {
                        return ret;
                    }

                    if (!EntryExtraFee.IsPayed)
                    {
                        EntryExtraFee.IsPayed = true;
                        // ExtraFee.Value is converted to decimal; the competitor branch below does
                        // the same with FeeItem.Value.
                        EntryExtraFee.AmountPayed = (decimal) EntryExtraFee.ExtraFee.Value;
                        ret.Add(EntryExtraFee);
                    }

                    break;

                case PaymentItemType.FeeItemCompetitor:
                    if (CompetitorFeeItem == null)
                    {
                        return ret;
                    }

                    if (!CompetitorFeeItem.IsPayed)
                    {
                        CompetitorFeeItem.IsPayed = true;
                        CompetitorFeeItem.AmountPayed = (decimal) CompetitorFeeItem.FeeItem.Value;
                        ret.Add(CompetitorFeeItem);
                    }

                    break;

                default:
                    return ret;
            }
            // Raised whenever the switch ends with break, including for items that were already
            // paid.
            Notify("AmountPayed");
            Notify("IsPayed");
            return ret;
        }

        /// <summary>
        /// Clears the paid flag if it is set and returns the changed entity. The recorded amount
        /// paid is left as it is, and no property change is raised.
        /// </summary>
        public List<EntityBase> UndoPayment()
        {
            var ret = new List<EntityBase>();
            switch (Type)
            {
                case PaymentItemType.EntryFee:
                    if (Entry == null)
                    {
                        return ret;
                    }

                    if (Entry.FeePayed)
                    {
                        Entry.FeePayed = false;
                        ret.Add(Entry);
                    }

                    break;

                case PaymentItemType.FeeItemCompetitor:
                    if (CompetitorFeeItem == null)
                    {
                        return ret;
                    }

                    if (CompetitorFeeItem.IsPayed)
                    {
                        CompetitorFeeItem.IsPayed = false;
                        ret.Add(CompetitorFeeItem);
                    }

                    break;

                case PaymentItemType.FeeItemEntry:
                    if (EntryExtraFee == null)
                    {
                        return ret;
                    }

                    if (EntryExtraFee.IsPayed)
                    {
                        EntryExtraFee.IsPayed = false;
                        ret.Add(EntryExtraFee);
                    }

                    break;

                default:
                    return ret;
            }
            return ret;
        }

        /// <summary>
        /// Dispatches like IsPayed; the setter raises AmountPayed after writing through to the
        /// wrapped object.
        /// </summary>
        public decimal AmountPayed
        {
            get
            {
                switch (Type)
                {
                    case PaymentItemType.EntryFee:
                        return Entry.AmountFeePayed;

                    case PaymentItemType.FeeItemCompetitor:
                        return CompetitorFeeItem.AmountPayed;

                    case PaymentItemType.FeeItemEntry:
                        return EntryExtraFee.AmountPayed;

                    default:
                        return decimal.Zero;
                }
            }
            set
            {
                switch (Type)
                {
                    case PaymentItemType.EntryFee:
                        Entry.AmountFeePayed = value;
                        break;

                    case PaymentItemType.FeeItemCompetitor:
                        CompetitorFeeItem.AmountPayed = value;
                        break;

                    case PaymentItemType.FeeItemEntry:
                        EntryExtraFee.AmountPayed = value;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
                Notify("AmountPayed");
            }
        }

        /// <summary>
        /// Formats with two decimals in the current culture; for example, a Fee of 12.5 gives
        /// 12.50.
        /// </summary>
        public string FeeText => Fee.ToString("F2");

        /// <summary>
        /// Full label: event name and class for entry fees, the fee item name for competitor items,
        /// and both joined for extra fees.
        /// </summary>
        public string ItemText
        {
            get
            {
                switch (Type)
                {
                    case PaymentItemType.EntryFee:
                        return Entry.Round.Event.Name + " " + Entry.Class;

                    case PaymentItemType.FeeItemCompetitor:
                        return CompetitorFeeItem.FeeItem.Name;

                    case PaymentItemType.FeeItemEntry:
                        return EntryExtraFee.Entry.Round.Event.Name + " " + EntryExtraFee.Entry.Class + " " + EntryExtraFee.ExtraFee.FeeItem.Name;

                    default:
                        return "";
                }
            }
        }

        public string ShortItemText
        {
            get
            {
                switch (Type)
                {
                    case PaymentItemType.EntryFee:
                        // Uses the Short forms of event and class; competitor fee items reuse the
                        // full fee item name.
                        return Entry.Round.Event.Short + " " + Entry.Class.Short;

                    case PaymentItemType.FeeItemCompetitor:
                        return CompetitorFeeItem.FeeItem.Name;

                    case PaymentItemType.FeeItemEntry:
                        return EntryExtraFee.Entry.Round.Event.Short + " " + EntryExtraFee.Entry.Class.Short + " " + EntryExtraFee.ExtraFee.FeeItem.Name;

                    default:
                        return "";
                }
            }
        }

        public static PaymentItem CreateEntryFee(Entry entry)
        {
            // Returns null for null input. Entry is assigned before IsPayed in the initializer,
            // which matters because the IsPayed setter dispatches on Type and writes the same flag
            // back to the wrapped object.
            return entry == null ? null : new PaymentItem {Entry = entry, IsPayed = entry.FeePayed, Fee = entry.getFee()};
        }

        public static PaymentItem CreateEntryExtraFee(EntryExtraFee eef)
        {
            // Entry is also set to the extra fee's entry; Type still resolves to FeeItemEntry
            // because EntryExtraFee is checked first.
            return eef == null ? null : new PaymentItem {EntryExtraFee = eef, Entry = eef.Entry, IsPayed = eef.IsPayed, Fee = (decimal) eef.ExtraFee.Value};
        }

        public static PaymentItem CreateCompetitorFeeItem(CompetitorFeeItem cfi)
        {
            return cfi == null ? null : new PaymentItem {CompetitorFeeItem = cfi, IsPayed = cfi.IsPayed, Fee = (decimal) cfi.FeeItem.Value};
        }

        public enum PaymentItemType
        {
            EntryFee,
            FeeItemCompetitor,
            FeeItemEntry
        }

        #region INotifyPropertyChangedImpl

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            // Raises PropertyChanged with the given name, which defaults to the calling member's
            // name when omitted.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChangedImpl
    }
}
