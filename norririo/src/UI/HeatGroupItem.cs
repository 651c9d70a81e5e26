/*
 * Represents one lane or position slot of a heat group for display. It holds the placed
 * SingleEntry, its positions and warning flags that other code computes and assigns. Name and Info
 * derive display text from the entry, the para guides and the round's set mode. Setting Entry
 * moves a change subscription from the old entry's relay member collection to the new one and
 * rechecks the member count. Unsubscribe should be called before an item is dropped, so the
 * current entry's collection stops holding a handler on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;

namespace norririo.UI
{
    public class HeatGroupItem : EntityBase
    {
        private List<ParaGuide> _paraGuides;
        public List<ParaGuide> ParaGuides
        {
            get => _paraGuides; set
            {
                // Name is notified too, because it falls back to the guides when no entry is
                // placed.
                SetProperty(ref _paraGuides, value);
                Notify(nameof(Name));
            }
        }
        public int HeatPosition { get; set; }
        public int HeatSubPosition { get; set; }
        private bool _sameclubinheat;
        public bool SameClubInHeat
        {
            get { return _sameclubinheat; }
            set
            {
                SetProperty(ref _sameclubinheat, value);
            }
        }
        /// <summary>
        /// Single and Mass set modes show only HeatPosition; other modes show both positions, so 3
        /// and 2 give "3/2". HeatGroup must be set, and a missing round or event gives "".
        /// </summary>
        public string Info
        {
            get
            {
                if (HeatGroup.Round == null || HeatGroup.Round.Event == null) return "";
                if (HeatGroup.Round.EffectiveSetMode == SetMode.Single ||
                    HeatGroup.Round.EffectiveSetMode == SetMode.Mass)
                {
                    return HeatPosition.ToString();
                }
                return HeatPosition.ToString() + "/" + HeatSubPosition.ToString();
            }
        }
        private HeatGroup _heatgroup;
        public HeatGroup HeatGroup
        {
            get
            {
                return _heatgroup;
            }
            set
            {
                SetProperty(ref _heatgroup, value);
            }
        }

        /// <summary>
        /// With an entry, returns the competitor's separated name. Otherwise lists, by Order, the
        /// guides with a non-blank last name, each as label, optional bib, full name and optional
        /// nation in parentheses, joined by " / ". With two or more such guides each gets the short
        /// label plus its order number, otherwise the full label. Null only when there is neither
        /// an entry nor any guide; guides all lacking a last name give "".
        /// </summary>
        public string Name
        {
            get
            {
                if (Entry != null) return Entry.Competitor.NameSeperated;
                else if (ParaGuides != null && ParaGuides.Any())
                {
                    string ret = "";
                    foreach (ParaGuide guide in ParaGuides.Where((g) => string.IsNullOrWhiteSpace(g.Lastname) == false).OrderBy((g) => g.Order))
                    {
                        if (ParaGuides.Where((g) => string.IsNullOrWhiteSpace(g.Lastname) == false).Count() > 1)
                        {
                            ret += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:guide_short");
                            ret += guide.Order + ": ";
                        }
                        else
                        {
                            ret += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:guide");
                            ret += ": ";
                        }
                        if (string.IsNullOrWhiteSpace(guide.Bib) == false)
                        {
                            ret += guide.Bib + " ";
                        }
                        ret += guide.Fullname;
                        if (string.IsNullOrWhiteSpace(guide.Nation) == false)
                        {
                            ret += " (" + guide.Nation + ")";
                        }
                        ret += " / ";
                    }
                    // Trimming space, slash, then space removes the trailing " / " left after the
                    // last guide.
                    ret = ret.TrimEnd(' ').TrimEnd('/').TrimEnd(' ');
                    return ret;
                }
                return null;
            }
        }
        private SingleEntry _entry;
        public SingleEntry Entry
        {
            get { return _entry; }
            set
            {
                // The old entry is kept so its handler can be detached. Resubscribing and
                // rechecking happen only when SetProperty reports a change, so assigning the same
                // entry again does not attach a second handler.
                SingleEntry oldRelay = _entry;
                if (SetProperty(ref _entry, value))
                {
                    if (oldRelay != null)
                    {
                        ((System.ComponentModel.INotifyPropertyChanged)oldRelay.RelayMembers).PropertyChanged -= RelayMembers_PropertyChanged;
                    }
                    if (value != null)
                    {
                        ((System.ComponentModel.INotifyPropertyChanged)value.RelayMembers).PropertyChanged += RelayMembers_PropertyChanged;
                    }
                    CheckMembersCount();
                    Notify(nameof(Name));
                }
            }
        }

        private void RelayMembers_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // nameof yields "Count", so only changes in the member count trigger the recheck.
            if (e.PropertyName == nameof(Entry.RelayMembers.Count))
            {
                CheckMembersCount();
            }
        }

        /// <summary>
        /// Detaches only from the current entry; earlier entries were already detached by the Entry
        /// setter.
        /// </summary>
        public void Unsubscribe()
        {
            if (Entry != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)Entry.RelayMembers).PropertyChanged -= RelayMembers_PropertyChanged;
            }
        }
        private bool _wrongmembercount;
        public bool WrongMembercount
        {
            get => _wrongmembercount; set
            {
                SetProperty(ref _wrongmembercount, value);
            }
        }

        private bool _sameclubasneighbor;
        public bool SameClubAsNeighbor
        {
            get
            {
                return _sameclubasneighbor;
            }
            set
            {
                SetProperty(ref _sameclubasneighbor, value);
            }
        }

        private bool _blockedLaneWithEntry;
        public bool BlockedLaneWithEntry
        {
            get { return _blockedLaneWithEntry; }
            set
            {
                SetProperty(ref _blockedLaneWithEntry, value);
            }
        }

        private bool _blockedLane;
        public bool BlockedLane
        {
            get { return _blockedLane; }
            set
            {
                SetProperty(ref _blockedLane, value);
            }
        }
        private bool _teamStartWarning;
        public bool TeamStartWarning
        {
            get
            {
                return _teamStartWarning;
            }
            set
            {
                SetProperty(ref _teamStartWarning, value);
            }
        }
        private string _teamStartWarningText;
        public string TeamStartWarningText
        {
            get
            {
                return _teamStartWarningText;
            }
            set
            {
                SetProperty(ref _teamStartWarningText, value);
            }
        }

        private bool _guideMissingWarning;
        public bool GuideMissingWarning
        {
            get => _guideMissingWarning; set
            {
                SetProperty(ref _guideMissingWarning, value);
            }
        }

        /// <summary>
        /// Debug-style text: group name and both positions, plus the competitor name when an entry
        /// is placed.
        /// </summary>
        public override string ToString()
        {
            if (HeatGroup == null)
            {
                return "Unset HG Item";
            }

            string ret = HeatGroup.Name + " - " + HeatPosition.ToString() + "/" + HeatSubPosition.ToString();
            if (Entry != null)
            {
                ret += ": " + Entry.Competitor.Name;
            }
            return ret;
        }

        /// <summary>
        /// WrongMembercount is true only for a relay event not flagged IsKiLaSingleTeamEvent whose
        /// non-substitute member count differs from MinRelayMembers, whether lower or higher. For
        /// example, MinRelayMembers 4 with three regular members and one substitute counts 3, so
        /// the flag is set.
        /// </summary>
        public void CheckMembersCount()
        {
            if (Entry?.Round?.Event == null)
            {
                WrongMembercount = false;
            }
            else if (!Entry.Round.Event.IsRelayEvent)
            {
                WrongMembercount = false;
            }
            else if (Entry.Round.Event.IsKiLaSingleTeamEvent)
            {
                WrongMembercount = false;
            }
            else if (Entry.RelayMembers.Where(r => !r.IsSubstitute).Count() == Entry.Round.Event.MinRelayMembers)
            {
                WrongMembercount = false;
            }
            else
            {
                WrongMembercount = true;
            }
        }

    }
}
