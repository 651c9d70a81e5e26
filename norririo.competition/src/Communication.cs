using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition
{
    [Serializable]
    [Table("Communications")]
    public class Communication : EntityBase
    {
        /// <summary>
        /// 1-based place among this competition's communications of the same type, ordered by
        /// CreatedOn. It is 0 when Competition is null or this item is not in that list (IndexOf
        /// gives -1, plus 1).
        /// </summary>
        public int ItemNumber => Competition?.Communications.Where(c => c.CommunicationType == CommunicationType).OrderBy(r => r.CreatedOn).ToList().IndexOf(this) + 1 ?? 0;


        private string _titleMain;

        public CommunicationType CommunicationType { get; set; }

        public virtual Serie Serie { get; set; }

        public bool AffectsResults { get; set; }

        public bool AffectsSchedule { get; set; }

        public bool AffectsOther { get; set; }

        /// <summary>
        /// SingleEntry wins when both entries are set.
        /// </summary>
        public Entry Entry
        {
            get
            {
                if (SingleEntry != null)
                {
                    return SingleEntry;
                }

                if (MultiEntry != null)
                {
                    return MultiEntry;
                }

                return null;
            }
        }

        /// <summary>
        /// Kept in the generic store rather than a column, and left out of JSON. DisplayName is
        /// raised only when the upsert returns true.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string FreeTextName
        {
            get
            {
                return RetrieveGenericStoreItemString("FreeTextName");
            }
            set
            {
                if (UpsertGenericStoreItem(value, "FreeTextName"))
                {
                    Notify("DisplayName");
                }
            }
        }

        [NotMapped]
        public string DisplayName
        {
            // With no linked entry, the free-text name is shown instead of a competitor name.
            get
            {
                if (Entry == null)
                {
                    return FreeTextName;
                }
                return Entry?.Competitor.Name;
            }
        }

        public string TitleMain
        {
            get => _titleMain;
            set
            {
                // ItemNumber is computed and has no field, so its change is raised by hand here
                // and in the other setters.
                SetProperty(ref _titleMain, value);
                Notify("ItemNumber");
            }
        }

        private string _titleSecondary;
        public string TitleSecondary
        {
            get => _titleSecondary;
            set => SetProperty(ref _titleSecondary, value);
        }

        private Competition _competition;
        public Competition Competition
        {
            get
            {
                return _competition;
            }
            set
            {
                SetProperty(ref _competition, value);
                Notify("ItemNumber");
            }
        }

        private SingleEntry _singleEntry;
        public virtual SingleEntry SingleEntry
        {
            get
            {
                return _singleEntry;
            }
            set
            {
                // Entry and DisplayName both come from this value, so bindings must hear about it.
                SetProperty(ref _singleEntry, value);
                Notify("Entry");
                Notify("DisplayName");
            }
        }

        private Guid? _concernedStructureGuid;
        public Guid? ConcernedStructureGuid
        {
            get => _concernedStructureGuid;
            set => SetProperty(ref _concernedStructureGuid, value);
        }

        /// <summary>
        /// Looks in Events, then Rounds, then HeatGroups of the Serie, and the first match wins. It
        /// returns null when there is no guid, no Serie or no match.
        /// </summary>
        public EntityBase GetConcernedObject()
        {
            if (!ConcernedStructureGuid.HasValue)
            {
                return null;
            }

            if (Serie == null)
            {
                return null;
            }

            if (Serie.Events.Any(e => e.ObjId == ConcernedStructureGuid))
            {
                return Serie.Events.First(e => e.ObjId == ConcernedStructureGuid);
            }

            if (Serie.Rounds.Any(e => e.ObjId == ConcernedStructureGuid))
            {
                return Serie.Rounds.First(e => e.ObjId == ConcernedStructureGuid);
            }

            if (Serie.HeatGroups.Any(e => e.ObjId == ConcernedStructureGuid))
            {
                return Serie.HeatGroups.First(e => e.ObjId == ConcernedStructureGuid);
            }

            return null;
        }

        private string _issuer;
        public string Issuer
        {
            get { return _issuer; }
            set { SetProperty(ref _issuer, value); }
        }

        public string GetRankText(CultureInfo culture)
        {

            // Gives an empty string when there is no entry or it has no round rank.
            if (Entry != null)
            {
                if (Entry.Roundrank != null)
                {
                    return RankToTextHelper.RankToText(Entry.Roundrank.Value, culture);
                }
            }
            return "";
        }

        private MultiEntry _multiEntry;
        public virtual MultiEntry MultiEntry
        {
            get { return _multiEntry; }
            set { SetProperty(ref _multiEntry, value); Notify("Entry"); Notify("DisplayName"); }
        }

        private string _content;
        public string Content
        {
            get { return _content; }
            set
            {
                SetProperty(ref _content, value);
                Notify("ItemNumber");
            }
        }

        private DateTime? _createdOn;
        public DateTime? CreatedOn
        {
            get { return _createdOn; }
            set { SetProperty(ref _createdOn, value); }
        }
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Passes null, so a new item made this way is not registered in any serie's collection.
        /// </summary>
        public Communication() : this(null)
        {
        }

        public Communication(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                Serie.Communications.AddIfNotExists(this);
            }
        }


        public override bool DeleteNavigations()
        {
            Serie?.Communications.Remove(this);
            Serie = null;
            Competition?.Communications.Remove(this);
            Competition = null;

            // The entries' back-references are cleared before the references below are nulled,
            // because after that they can no longer be reached.
            if (SingleEntry != null)
            {
                SingleEntry.Interview = null;
            }
            if (MultiEntry != null)
            {
                MultiEntry.Interview = null;
            }
            SingleEntry = null;
            MultiEntry = null;

            return true;
        }

        /// <summary>
        /// Puts back the inverse sides that DeleteNavigations removed. Joining the competition's
        /// list can change ItemNumber.
        /// </summary>
        public override void UpdateNavigation()
        {
            Serie?.Communications.AddIfNotExists(this);
            Competition?.Communications.AddIfNotExists(this);

            if (SingleEntry != null)
            {
                SingleEntry.Interview = this;
            }
            if (MultiEntry != null)
            {
                MultiEntry.Interview = this;
            }
            Notify("ItemNumber");
        }
    }
}
