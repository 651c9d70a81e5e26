/*
 * Links a competitor to a serie and to either a single or a multi entry as one member of a relay,
 * with an order and a substitute flag. Each link is mirrored in the other side's RelayMembers
 * collection. The constructor registers the member with its serie, UpdateNavigation re-adds it to
 * all four collections, and DeleteNavigations removes it from them and clears the references. For
 * a multi entry in a KiLa team event, deletion first cascades to the competitor's entries in child
 * and related events.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition
{
    [Serializable()]
    [Table("RelayMembers")]
    public class RelayMember : EntityBase, ICloneable
    {
        public int Id { get; set; }
        Competitor _competitor;
        int _order;
        public virtual SingleEntry SingleEntry { get; set; }
        public virtual MultiEntry MultiEntry { get; set; }
        public virtual Serie Serie { get; set; }
        [NotMapped]
        [JsonIgnore]
        [Obsolete]
        public Entry Entry
        {
            get
            {
                // When both entries are set, the single entry wins.
                if (SingleEntry is not null)
                {
                    return SingleEntry;
                }
                if (MultiEntry is not null)
                {
                    return MultiEntry;
                }
                return null;
            }
            set
            {
                // Only the reference matching the runtime type is assigned, so null or another
                // Entry subtype changes nothing and the other reference is never cleared.
                if (value is SingleEntry) SingleEntry = value as SingleEntry;
                if (value is MultiEntry) MultiEntry = value as MultiEntry;
            }
        }

        public object Clone()
        {
            // Passing Serie registers the clone in Serie.Relaymembers. The competitor and entries
            // are shared references, Id is not carried over, and the other collections only see
            // the clone after UpdateNavigation.
            return new RelayMember(Serie) { Order = Order, Competitor = this.Competitor, SingleEntry = this.SingleEntry, MultiEntry = this.MultiEntry, IsSubstitute = this.IsSubstitute };
        }
        public override bool DeleteNavigations()
        {
            // The cascade needs the full chain from multi entry to event plus a competitor;
            // otherwise only this member's own links are removed.
            if (MultiEntry?.Round?.Event is not null && Competitor is not null && EventTypeHelper.isKilaTeamEvent(MultiEntry.Round.Event.Type))
            {

                foreach (var competitorSingleEntry in Competitor.SingleEntries)
                {
                    // Single entries whose round's event is a child of this team event are
                    // unlinked as well.
                    if (this.MultiEntry.Round.Event.Children.Any(c => c.Child == competitorSingleEntry.Round.Event))
                    {
                        competitorSingleEntry.DeleteNavigations();
                    }
                }

                List<Event> relatedEvents = MultiEntry.Round.Event.RelatedKiLaMultiEvents;
                foreach (var competitorMultiEntry in Competitor.MultiEntries)
                {
                    // Multi entries belonging to one of the team event's related events are
                    // unlinked in the same way.
                    if (relatedEvents.Any(rme => rme == competitorMultiEntry.Round.Event))
                    {
                        competitorMultiEntry.DeleteNavigations();
                    }
                }

            }

            // Each collection is cleaned before its reference is nulled, because afterwards the
            // null-conditional access could no longer reach it.
            Competitor?.RelayMembers.Remove(this);
            Competitor = null;
            Serie?.Relaymembers.Remove(this);
            Serie = null;
            SingleEntry?.RelayMembers.Remove(this);
            SingleEntry = null;
            MultiEntry?.RelayMembers.Remove(this);
            MultiEntry = null;
            return true;
        }

        public RelayMember() : this(null) { }
        public RelayMember(Serie serie)
        {
            Serie = serie;
            if (Serie is not null)
            {
                Serie.Relaymembers.AddIfNotExists(this);
            }
            // IsSubstitute lives in the generic store, so this write creates its entry there.
            IsSubstitute = false;
            Order = 0;
        }
        public override void UpdateNavigation()
        {
            Competitor?.RelayMembers.AddIfNotExists(this);
            Serie?.Relaymembers.AddIfNotExists(this);
            SingleEntry?.RelayMembers.AddIfNotExists(this);
            MultiEntry?.RelayMembers.AddIfNotExists(this);
        }

        public int Order
        {
            get { return _order; }
            set
            {
                SetProperty(ref _order, value, nameof(Order));
            }
        }
        public virtual Competitor Competitor
        {
            get { return _competitor; }
            set
            {
                SetProperty(ref _competitor, value, nameof(Competitor));
            }
        }
        [NotMapped]
        [JsonIgnore]
        public bool IsSubstitute {
            // Not mapped and not serialized directly, so the value survives only through the
            // EntityBase generic store helpers.
            get { return RetrieveGenericStoreItemBool(nameof(IsSubstitute)); }
            set { UpsertGenericStoreItem(value, nameof(IsSubstitute)); }
        }
    }
}
