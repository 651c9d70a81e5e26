/*
 * Links one points value to entries on both sides: a single entry or a child multi entry below, a
 * parent multi entry above, and a series. The constructor registers the object in its series'
 * MultiPoints. UpdateNavigation adds it to each linked object's collection, and DeleteNavigations
 * removes it from them and clears its references. A change to Points makes the single entry
 * announce FirstParentPoints.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace norririo.competition
{
    [Serializable]
    [Table("MultiPoints")]
    public class MultiPoint : EntityBase
    {
        public MultiPoint() : this(null)
        {
        }

        /// <summary>
        /// A non-null series registers this object in its MultiPoints at once. The parameterless
        /// constructor passes null, which leaves the series link and registration to a later Serie
        /// assignment and UpdateNavigation.
        /// </summary>
        public MultiPoint(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                Serie.MultiPoints.AddIfNotExists(this);
            }
        }

        public virtual Serie Serie { get; set; }

        public int Id { get; set; }

        private SingleEntry _singleEntry;

        public SingleEntry SingleEntry
        {
            get { return _singleEntry; }
            set { SetProperty(ref _singleEntry, value); }
        }

        #region Navigation
        /// <summary>
        /// Computed and not stored. It returns the single entry when one is set, otherwise the
        /// multi entry child, and null when neither is set.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Entry ChildEntry => SingleEntry != null ? SingleEntry : (Entry) MultiEntryChild;
        #endregion

        private MultiEntry _multiEntryChild;

        public virtual MultiEntry MultiEntryChild
        {
            get { return _multiEntryChild; }
            set { SetProperty(ref _multiEntryChild, value); }
        }

        private MultiEntry _multiEntry;

        public virtual MultiEntry MultiEntry
        {
            get { return _multiEntry; }
            set { SetProperty(ref _multiEntry, value); }
        }

        private double _points;

        public double Points
        {
            get { return _points; }
            set
            {
                // The single entry raises FirstParentPoints only when SetProperty reports a
                // change, so assigning the current value again sends no notice.
                if (SetProperty(ref _points, value))
                {
                    SingleEntry?.Notify("FirstParentPoints");
                }
            }
        }
        /// <summary>
        /// Mirrors each set reference into the matching collection on the other side: Parents of
        /// the single entry and of the child multi entry, Children of the parent multi entry, and
        /// MultiPoints of the series. Null references are skipped.
        /// </summary>
        public override void UpdateNavigation()
        {
            SingleEntry?.Parents.AddIfNotExists(this);
            MultiEntry?.Children.AddIfNotExists(this);
            MultiEntryChild?.Parents.AddIfNotExists(this);
            Serie?.MultiPoints.AddIfNotExists(this);

        }

        /// <summary>
        /// Each collection is left before its reference is cleared, because clearing first would
        /// leave nothing to remove from. It returns true in every case.
        /// </summary>
        public override bool DeleteNavigations()
        {
            SingleEntry?.Parents.Remove(this);
            SingleEntry = null;
            MultiEntryChild?.Parents.Remove(this);
            MultiEntryChild = null;
            MultiEntry?.Children.Remove(this);
            MultiEntry = null;
            Serie?.MultiPoints.Remove(this);
            Serie = null;
            return true;
        }
    }
}
