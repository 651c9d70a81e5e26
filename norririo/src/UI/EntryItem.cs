/*
 * Wraps one SingleEntry as a bindable list item and, on each read, derives a sort key and several
 * startlist warnings from the entry's competitor, round and parent multi-entries. Only the entry
 * itself is stored. The warning setters ignore their value and only raise change notifications, so
 * assigning anything to StartlistWarnings, TeamStartWarning or TeamStartWarningText makes bound
 * views re-read getters that recompute everything. Assigning Entry triggers the StartlistWarnings
 * refresh by itself. The team warnings walk the entry's team relations, while the startlist
 * warnings walk the competitor's other placed entries and the siblings in non-team parents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    class EntryItem : EntityBase
    {
        private SingleEntry _entry;
        private bool _startlistWarnings = false;
        /// <summary>
        /// SortOrder reads TargetRound.Round whenever the entry has a Best and no fail state, so
        /// this must be set before the key is read.
        /// </summary>
        public RoundItem TargetRound { get; set; }
        /// <summary>
        /// A fail state or a missing Best gives 0. An entry of the target round uses its
        /// EntryValue, and any other entry uses Best.Value. A key still zero or negative becomes
        /// 9999999 for run events and -1 otherwise. In an ascending sort these entries therefore go
        /// last in run lists and first in other lists. For example, a run entry with a fail state
        /// gives 9999999, while a non-run entry from another round with Best 12.5 gives 12.5.
        /// </summary>
        public double SortOrder
        {
            get
            {
                if (Entry == null) return 0;
                double sort = 0;
                if (Entry.HasFailState())
                {
                    sort = 0;
                }
                else if (Entry.Best == null)
                {
                    sort = 0;
                }
                else if (Entry.Round == TargetRound.Round)
                {
                    sort = Entry.EntryValue;
                }
                else
                {
                    sort = Entry.Best.Value;
                }

                if (sort > 0)
                {
                    return sort;
                }
                else if (EventTypeHelper.isRun(Entry.Round.Event.Type))
                {
                    return 9999999;
                }
                else
                {
                    return -1;
                }
            }
        }
        public SingleEntry Entry
        {
            get => _entry; set
            {
                SetProperty(ref _entry, value);
                // Assigning false only fires notifications for StartlistWarnings and its tooltip,
                // so views recompute both for the new entry; this runs on every assignment,
                // changed or not.
                StartlistWarnings = false;
            }
        }
        /// <summary>
        /// These three flags read the entry directly and are false while Entry is null.
        /// </summary>
        public bool WildcardWarning => (Entry != null && Entry.Wildcard == true) ? true : false;
        public bool WaitinglistWarning => (Entry != null && Entry.WaitinglistStatus == EntryWaitinglistStatus.Waitinglist) ? true : false;
        public bool WaitinglistError => (Entry != null && Entry.WaitinglistStatus == EntryWaitinglistStatus.Declined) ? true : false;

        /// <summary>
        /// Runs the same checks as TeamStartWarning and returns the message for the first parent
        /// that reaches a limit, or "" when none does or the event is flagged
        /// IsKiLaSingleTeamEvent.
        /// </summary>
        public string TeamStartWarningText
        {
            get
            {
                string tmp = "";
                if (Entry == null) return tmp;
                if (Entry.Round.Event.IsKiLaSingleTeamEvent) return tmp;
                List<MultiEntry> parents = Entry.getTeamRelations();
                if (parents.Any())
                {
                    foreach (MultiEntry parent in parents)
                    {
                        if (parent.Round.Event.MaxMembers > 0)
                        {
                            // Counts the members of this team entry that are in this entry's round
                            // and already placed in a heat group. With MaxMembers 4, four placed
                            // members produce the message listing their names.
                            var entries = parent.Children.Where((c) => c.SingleEntry.Round == Entry.Round && c.SingleEntry.HeatGroup != null);
                            if (entries.Count() >= parent.Round.Event.MaxMembers)
                            {
                                return "MaxMembers per Team:" + entries.Select(c => c.SingleEntry.Competitor.Name).ToDelimitedString(",");
                            }
                        }
                        if (parent.Round.Event.MaxStarts > 0)
                        {
                            // Gathers, across all parent multi-entries of this entry, the same
                            // competitor's placed children in their event's first round, so later
                            // rounds do not add starts. This set does not depend on the loop's
                            // parent; only the limit does. With MaxStarts 2 and two such starts,
                            // the message shows 2, 2 and both event names.
                            List<MultiPoint> entries = Entry.Parents.Where((p) => p.MultiEntry != null).SelectMany((p) => p.MultiEntry.Children).Where((s) => s.SingleEntry.HeatGroup != null && s.SingleEntry.Competitor == Entry.Competitor && s.SingleEntry.Round == s.SingleEntry.Round.Event.FirstRound).ToList();
                            if (entries.Count() >= parent.Round.Event.MaxStarts)
                            {
                                return string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:max_starts_warning"), parent.Round.Event.MaxStarts, entries.Count()) + Environment.NewLine + entries.Select(c => c.SingleEntry.Round.Event.Name).ToDelimitedString(Environment.NewLine);
                            }
                        }
                    }
                }
                return "";
            }
            // The value is ignored; assigning only tells views to re-read the computed text.
            set
            {
                Notify(nameof(TeamStartWarningText));
            }
        }

        /// <summary>
        /// True under exactly the conditions where TeamStartWarningText returns a message, so the
        /// two getters must be changed together.
        /// </summary>
        public bool TeamStartWarning
        {
            get
            {
                if (Entry == null) return false;
                if (Entry.Round.Event.IsKiLaSingleTeamEvent) return false;
                List<MultiEntry> parents = Entry.getTeamRelations();
                if (parents.Any())
                {
                    foreach (MultiEntry parent in parents)
                    {
                        if (parent.Round.Event.MaxMembers > 0)
                        {
                            var entries = parent.Children.Where((c) => c.SingleEntry.Round == Entry.Round && c.SingleEntry.HeatGroup != null);
                            if (entries.Count() >= parent.Round.Event.MaxMembers)
                            {
                                return true;
                            }
                        }
                        if (parent.Round.Event.MaxStarts > 0)
                        {
                            List<MultiPoint> entries = Entry.Parents.Where((p) => p.MultiEntry != null).SelectMany((p) => p.MultiEntry.Children).Where((s) => s.SingleEntry.HeatGroup != null && s.SingleEntry.Competitor == Entry.Competitor && s.SingleEntry.Round == s.SingleEntry.Round.Event.FirstRound).ToList();
                            if (entries.Count() >= parent.Round.Event.MaxStarts)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            set
            {
                Notify(nameof(TeamStartWarning));
            }
        }
        /// <summary>
        /// True when any of three causes applies: a placed Dns entry of the competitor, a placed
        /// sibling in state Can inside a non-team parent, or a red or yellow-red card.
        /// </summary>
        public bool StartlistWarnings
        {
            get
            {
                if (Entry != null)
                {
                    foreach (SingleEntry e in Entry.Competitor.SingleEntries.Where((h) => h.HeatGroup != null))
                    {
                        if (e.State == EntryState.Dns)
                        {
                            // Under Lanvitor regulation a Dns entry counts only when none of its
                            // parents is a non-team multi-event entry; under other regulations
                            // every placed Dns counts.
                            if (Entry.Competitor.Competition.Regulation == Regulations.Lanvitor)
                            {
                                if (!e.Parents.Any((p) => p.MultiEntry != null && !p.MultiEntry.isTeamEntry && p.MultiEntry.Round?.Event != null && EventTypeHelper.isMultiEvent(p.MultiEntry.Round.Event.Type)))
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                    if (Entry.Parents != null && Entry.Parents.Count > 0)
                    {
                        // Only non-team parents are searched, and only their children already
                        // placed in a heat group.
                        foreach (MultiEntry p in Entry.Parents.Where((p) => p.MultiEntry != null && !p.MultiEntry.isTeamEntry).Select((p) => p.MultiEntry))
                        {
                            foreach (SingleEntry e in p.Children.Select((c) => c.SingleEntry).Where((h) => h.HeatGroup != null))
                            {
                                if (e.State == EntryState.Can)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (Entry.Competitor.Warnings == CompetitorWarnings.RedCard || Entry.Competitor.Warnings == CompetitorWarnings.YellowRedCard)
                    {
                        return true;
                    }
                }
                return false;
            }
            // The value is ignored; the tooltip is notified too, because it lists the same causes.
            set
            {
                Notify(nameof(StartlistWarnings));
                Notify(nameof(StartlistWarningsTooltip));
            }
        }

        /// <summary>
        /// Builds one line per cause, in the flag's order: each placed Dns entry, then each placed
        /// Can sibling, then the competitor's card tooltip. A line reads state, round, then the
        /// lane label for run events or the position label otherwise, followed by the position. Dns
        /// lines are listed here without the regulation test the flag applies.
        /// </summary>
        public string StartlistWarningsTooltip
        {
            get
            {
                string ret = "";
                if (Entry != null)
                {
                    string loc_lane;
                    foreach (SingleEntry e in Entry.Competitor.SingleEntries.Where((h) => h.HeatGroup != null))
                    {
                        loc_lane = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:position") + " ";
                        if (EventTypeHelper.isRun(e.Round.Event.Type))
                        {
                            loc_lane = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lane") + " ";
                        }
                        if (e.State == EntryState.Dns)
                        {
                            ret += LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dns") + " - " + e.Round?.ToString() + " - " + loc_lane + e.Position + System.Environment.NewLine;
                        }
                    }
                    if (Entry.Parents != null && Entry.Parents.Count > 0)
                    {
                        foreach (MultiEntry p in Entry.Parents.Where((p) => p.MultiEntry != null && !p.MultiEntry.isTeamEntry).Select((p) => p.MultiEntry))
                        {
                            foreach (SingleEntry e in p.Children.Select((c) => c.SingleEntry).Where((h) => h.HeatGroup != null))
                            {
                                loc_lane = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:position") + " ";
                                if (EventTypeHelper.isRun(e.Round.Event.Type))
                                {
                                    loc_lane = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lane") + " ";
                                }
                                if (e.State == EntryState.Can)
                                {
                                    ret += LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Can") + " - " + e.Round?.ToString() + " - " + loc_lane + e.Position + System.Environment.NewLine;
                                }
                            }
                        }
                    }
                    if (Entry.Competitor.Warnings == CompetitorWarnings.RedCard || Entry.Competitor.Warnings == CompetitorWarnings.YellowRedCard)
                    {
                        ret += Entry.Competitor.WarningsTooltip;
                    }
                }
                // Trim drops the newline after the last line; with no causes the result is "".
                ret = ret.Trim();
                return ret;
            }
            set
            {
                Notify(nameof(StartlistWarningsTooltip));
            }
        }
        public override string ToString()
        {
            // Falls back from competitor name to the entry's own text, and uses a fixed label when
            // no entry is set.
            if (Entry == null)
            {
                return "Empty Entry Item";
            }
            if (Entry.Competitor != null)
            {
                return Entry.Competitor.Name;
            }
            return Entry.ToString();
        }
    }
}
