/*
 * Models a numbered squad inside a Serie and Competition, holding the single entries, multi
 * entries and per-round RoundSquads assigned to it. The constructor registers the squad in its
 * Serie's Squads at once, while UpdateNavigation re-links it to both parents and DeleteNavigations
 * detaches entries and parents. The display name is derived from Number, where -1 means no squad,
 * and SetCountInfo writes a summary of entry counts into Count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition
{
    [Serializable]
    [Table("SquadStarts")]
    public class SquadStart : EntityBase, IComparable<SquadStart>, ICloneable
    {
        /// <summary>
        /// Text built by SetCountInfo, e.g. "4" or "4 (2)".
        /// </summary>
        private string _count;

        private bool _isEnabled;
        private string _name;
        /// <summary>
        /// Backing value for Number; -1 is treated as the "none" squad by Name and PrintName.
        /// </summary>
        private int _number;

        #region navigation properties

        public virtual Competition Competition { get; set; }

        public virtual Serie Serie { get; set; }

        #endregion

        #region construction

        /// <summary>
        /// Passes a null Serie, so the squad is created without being added to any Serie's Squads.
        /// </summary>
        public SquadStart() : this((Serie)null)
        {
        }

        public SquadStart(Serie serie = null) : base()
        {
            Serie = serie;
            // AddIfNotExists keeps the squad from being listed twice in the same Serie.
            if (Serie != null)
                Serie.Squads.AddIfNotExists(this);
            IsEnabled = true;

            SingleEntries = new ObservableList<SingleEntry>();
            MultiEntries = new ObservableList<MultiEntry>();
            RoundSquads = new ObservableList<RoundSquad>();
        }

        public RoundSquad RoundSquadForRound(Round r)
        {
            // Returns null when no RoundSquad references the given round.
            return RoundSquads.FirstOrDefault(rs => rs.Round == r);
        }

        #endregion

        #region public properties

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public int Id { get; set; }

        public ObservableList<RoundSquad> RoundSquads { get; set; }

        public string Name
        {
            get
            {
                // The getter ignores _name and builds the text from Number. Number 3 gives the
                // localized squad word + " 3", and -1 gives the localized "none" text.
                if (Number == -1)
                    return "norririo.resources:ui:none_squad".GetLocalizedValue<string>();
                return "norririo.resources:ui:squad".GetLocalizedValue<string>() + " " + Number;
            }
            set { SetProperty(ref _name, value); }
        }

        [NotMapped]
        [JsonIgnore]
        public string PrintName
        {
            get
            {
                if (Number == -1)
                    return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:none_squad");
                return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:squad") + " " + Number;
            }
            // The setter stores nothing; it only raises a change notification so bound views
            // re-read the getter.
            set { Notify("PrintName"); }
        }

        public ObservableList<SingleEntry> SingleEntries { get; set; }

        public ObservableList<MultiEntry> MultiEntries { get; set; }

        public string Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value); }
        }

        public void SetCountInfo()
        {
            // Multi entries whose event is a KiLa multi event are left out of both counts.
            // Example: 4 remaining multi entries and single competitors A, B, B, C, with A also in
            // a multi entry, give singleCount 2 and Count "4 (2)". With singleCount 0, Count stays
            // "4". Teams and null competitors are never counted.
            var mes = MultiEntries
                .Where(me => !me.Round.Event.IsKiLaMultiEvent)
                .ToList();
            Count = mes.Count.ToString(); // just the number of multi combinations
            if (SingleEntries != null)
            {
                var multiComps = mes.Select(me => me.Competitor)
                    .Distinct();
                var singleCount = SingleEntries.Where(se => se.Competitor != null
                                                            && se.Competitor.Type != CompetitorType.Team
                                                            && !multiComps.Contains(se.Competitor))
                    .Select(se => se.Competitor)
                    .Distinct()
                    .Count();
                if (singleCount > 0)
                    Count += " (" + singleCount + ")";
            }
        }

        public object Clone()
        {
            // Only Number and IsEnabled are copied, and entries are not. The constructor adds the
            // clone to the same Serie's Squads.
            return new SquadStart(Serie)
            {
                Number = Number,
                IsEnabled = IsEnabled
            };
        }

        public int CompareTo(SquadStart other)
        {
            // Sorts ascending by Number, so the -1 "none" squad comes before numbered squads.
            return Number.CompareTo(other.Number);
        }

        #endregion

        #region overrides

        public override void UpdateNavigation()
        {
            Competition?.SquadStarts.AddIfNotExists(this);
            Serie?.Squads.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            if (SingleEntries != null && SingleEntries.Count > 0)
            {
                // LINQ Reverse enumerates a buffered copy, so the loop stays valid even if
                // clearing Squad alters this list. Clear then empties it.
                foreach (var se in SingleEntries.Reverse())
                    se.Squad = null;
                SingleEntries.Clear();
            }

            if (MultiEntries != null && MultiEntries.Count > 0)
            {
                foreach (var me in MultiEntries.Reverse())
                    me.Squad = null;
                MultiEntries.Clear();
            }

            Competition?.SquadStarts.Remove(this);
            Competition = null;

            Serie?.Squads.Remove(this);
            Serie = null;

            // Reports success in every case.
            return true;
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region secured properties

        public int Number
        {
            get { return _number; }
            set
            {
                // SetProperty returns true only when the value changed. Name then gets notified
                // because it is derived from Number.
                if (SetProperty(ref _number, value))
                    Notify("Name");
            }
        }

        #endregion
    }
}
