/*
 * Links an Event to a Serie and, optionally, to a MultiEntry, where it appears among the joker
 * events, and to a Competition. It also carries a check flag and a multiplicator, and is persisted
 * in the EventItems table. The constructor and UpdateNavigation add the item to the back-reference
 * collections without duplicates. DeleteNavigations takes it out of them and clears the
 * references.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.Helper
{
    [System.Serializable]
    [Table("EventItems")]
    public class EventItem : EntityBase
    {
        private SingleEntry _entry;
        /// <summary>
        /// Die Einzelmeldung
        /// </summary>
        public SingleEntry Entry
        {
            get => _entry;
            set => SetProperty(ref _entry, value);
        }
        
        public MultiEntry MultiEntry { get; set; }
        public Competition Competition { get; set; }

        public EventItem(): this(null)
        {
        }

        /// <summary>
        /// A null serie, which is what the parameterless constructor passes, skips registration.
        /// AddIfNotExists keeps the item from being listed twice in Serie.EventItems.
        /// </summary>
        public EventItem(Serie serie): base()
        {
            Serie = serie;
            if(Serie != null) Serie.EventItems.AddIfNotExists(this);

            IsChecked = false;
        }

        public virtual Serie Serie { get; set; }

        public int Id { get; set; }
        private Event _evt;
        public Event Evt
        {
            get => _evt;
            set
            {
                SetProperty(ref _evt, value);
            }
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                SetProperty(ref _isChecked, value);
            }
        }

        private double _multiplicator;
        public double Multiplicator
        {
            get => _multiplicator;
            set
            {
                SetProperty(ref _multiplicator, value);
            }
        }

        /// <summary>
        /// This restores membership in the Serie and MultiEntry collections, for example after the
        /// references were set directly. Null references are skipped.
        /// </summary>
        public override void UpdateNavigation()
        {
            Serie?.EventItems.AddIfNotExists(this);
            MultiEntry?.JokerEvents.AddIfNotExists(this);
        }

        /// <summary>
        /// The item is removed from each collection before the reference is cleared, because the
        /// removal goes through that reference. The method always reports true.
        /// </summary>
        public override bool DeleteNavigations()
        {
            MultiEntry?.JokerEvents.Remove(this);
            MultiEntry = null;
            Evt = null;
            Competition = null;
            Serie?.EventItems.Remove(this);
            Serie = null;

            return true;
        }

        public override string ToString()
        {
            // A null Evt yields a null string.
            return Evt?.ToString();
        }
    }
}
