/*
 * Links squads to events and removes those links, pushing each change through
 * GlobalListener.NotifyNetwork. A drop pairs a squad with an event, taking one from the dragged
 * data and the other from the drop target, and connectSquadAndEvent adds the squad to the event.
 * For KiLa team events that allow multi events, it also adds the squad to each related multi
 * event. Removing a round from a squad first checks for entries, then asks for confirmation,
 * clears related multi-event assignments and removes the squad from every child round. Deleting a
 * squad requires no round links and no entries. TimeSlipLine, also here, is a change-notifying
 * time-slip row that finds its SingleEntry in its heat group by bib or transponder.
 */
using C1.WPF;
using C1.WPF.DataGrid;
using GongSolutions.Wpf.DragDrop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using norririo.competition;
using norririo.torrazo;
using norririo.resources.Controls;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Entries.Squads
{
    /// <summary>
    /// Interaction logic for ucSquads.xaml
    /// </summary>
    public partial class ucSquads : ucNorririoBase, IDropTarget
    {
        public ucSquads()
        {
            InitializeComponent();
        }

        public void DragOver(IDropInfo dropInfo)
        {
            FrameworkElement target = dropInfo.VisualTarget as FrameworkElement;
            if (target != null)
            {

                // don't allow dragging of event to events / change hirarchy.
                if (dropInfo.Data is SquadStart && target.DataContext is SquadStart)
                {
                    dropInfo.DropTargetAdorner = null;
                    dropInfo.Effects = DragDropEffects.None;
                }
                else if (dropInfo.Data is Event && target.DataContext is Event)
                {
                    dropInfo.DropTargetAdorner = null;
                    dropInfo.Effects = DragDropEffects.None;
                }
                else
                {
                    // Every other pairing gets a highlight and Move, for example a squad onto an
                    // event, or data of neither type; Drop decides what actually happens.
                    dropInfo.DropTargetAdorner = typeof(NorririoHightlightAdorner);
                    dropInfo.Effects = DragDropEffects.Move;
                }
            }
            else
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
            }
        }

        public void Drop(IDropInfo dropInfo)
        {
            // into and ev can come from the dragged data or from the target's DataContext, and the
            // target overrides a dragged item of the same type. For example, a squad dropped on an
            // event takes into from the data and ev from the target.
            SquadStart into = null;
            Event ev = null;
            //get squad/event to drag into
            if (dropInfo.Data is SquadStart)
            {
                into = (SquadStart)dropInfo.Data;
            }
            if (dropInfo.Data is Event)
            {
                ev = (Event)dropInfo.Data;
            }
            FrameworkElement target = dropInfo.VisualTarget as FrameworkElement;
            if (target == null)
            {
                return;
            }
            if (target.DataContext is SquadStart)
            {
                into = (SquadStart)target.DataContext;
                if (into == null)
                {
                    return;
                }
            }
            else if (target.DataContext is Event)
            {
                ev = (Event)target.DataContext;
                if (ev == null)
                {
                    return;
                }
            }

            // Without an event nothing happens. With an event but no squad, only the entries check
            // below runs.
            if (ev == null)
            {
                return;
            }

            // if entries available: deny!
            foreach (var s in ev.Children)
            {
                foreach (var r in s.Child.Rounds)
                {
                    // Refuses the drop with a message naming the round if any squad-applicable
                    // round of a child event has competing single entries that are in a heat group
                    // but have no squad.
                    if (r.Event.IsSquadsApplicable)
                    {
                        if (r.RealCompetingSingleEntries.Any(se => se.HeatGroup != null && se.Squad == null))
                        {
                            MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:squads_add_startlist_with_entries"), r.ToString()));
                            return;
                        }
                    }
                }
            }

            if (ev != null && into != null)
            {
                connectSquadAndEvent(into, ev);
            }
        }

        /// <summary>
        /// Collects the entities returned by AddSquad for the event and any related KiLa multi
        /// events. It notifies the network only when that list is not empty and returns true in
        /// every case.
        /// </summary>
        private bool connectSquadAndEvent(SquadStart sq, Event multiev)
        {
            var ret = multiev.AddSquad(sq).ToList();

            if (resources.Helper.EventTypeHelper.isKilaTeamEvent(multiev.Type) && multiev.KiLaMultiEventsAllowed)
            {
                foreach (var relEv in multiev.RelatedKiLaMultiEvents)
                {
                    ret.AddRange(relEv.AddSquad(sq));
                }
            }
            if (ret.Any())
            {
                GlobalListener.Instance.NotifyNetwork("this", ret);
            }
            return true;
        }

        private void btn_RemoveRoundFromSquad(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the link between one round and one squad.
            RoundSquad rs = ((Button)sender).DataContext as RoundSquad;
            if (rs == null)
            {
                return;
            }

            // Refuses removal while the link has entries, then while any child single entry of the
            // round's multi entries is still in this squad.
            if (rs.Entries != null && rs.Entries.Count() > 0)
            {
                // don't allow removing from startlist with entries.
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entries_for_squad_exisiting"));
                return;
            }

            if (rs.Round.MultiEntries.SelectMany(c => c.Children).Select(ce => ce.SingleEntry).Where(se => se.Squad == rs.SquadStart).Count() > 0)
            {
                // don't allow removing from startlist with entries.
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entries_children_for_squad_exisiting"));
                return;
            }

            // Asks for confirmation only after both entry checks pass; choosing No aborts.
            if (MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:generic_remove_a_from_b"), rs.SquadStart, rs.Round), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:remove_squad"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            // perform removal
            List<EntityBase> ret = new List<EntityBase>();

            //check kila
            if (resources.Helper.EventTypeHelper.isKilaTeamEvent(rs.Round.Event.Type) && rs.Round.Event.KiLaMultiEventsAllowed)
            {
                // For KiLa team events, handles each related multi event whose first round is
                // linked to this squad: its multi entries in that squad lose the squad and leave
                // the squad's list. Then that link's navigations are deleted.
                foreach (var multiev in rs.Round.Event.RelatedKiLaMultiEvents)
                {
                    var multiRS = rs.SquadStart.RoundSquadForRound(multiev.FirstRound);
                    if (multiRS != null)
                    {
                        ret.Add(multiev);
                        // Reverse buffers the filtered entries before the loop, so changing Squad
                        // and removing from the squad's list work on a fixed snapshot.
                        foreach (var me in multiev.MultiEntries.Where(me => me.Squad == multiRS.SquadStart).Reverse())
                        {
                            me.Squad = null;
                            multiRS.SquadStart.MultiEntries.Remove(me);
                            ret.Add(me);
                        }
                        multiRS.DeleteNavigations();
                    }
                }
            }

            // we return multiple a multievent (all remaining rounds updated) OR a single round upon removal.
            foreach (var s in rs.Round.Event.Children)
            {
                foreach (var r in s.Child.Rounds)
                {
                    // RemoveSquad can append to ret through the ref argument; rounds for which it
                    // returns true are added as well.
                    if (s.Child.RemoveSquad(rs.SquadStart, r, ref ret))
                    {
                        ret.Add(r);
                    }
                }
            }
            // The round of the removed link is always sent, even when no child round changed.
            ret.Add(rs.Round);

            //unlink?
            rs.DeleteNavigations();

            // Sent after DeleteNavigations, so the receivers see the link already detached.
            GlobalListener.Instance.NotifyNetwork("this", ret);
        }

        private void btn_RemoveSquad_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation comes before the checks, so a confirmed delete can still be refused
            // below.
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_squad_prompt"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_squad_title"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null)
            {
                SquadStart ss = fe.DataContext as SquadStart;
                if (ss != null)
                {
                    // A squad still linked to any round cannot be deleted; the links must be
                    // removed first through btn_RemoveRoundFromSquad.
                    if (ss.RoundSquads.Any())
                    {
                        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_squaddelete_has_events"));
                        return;
                    }
                    if (ss.MultiEntries.Any() || ss.SingleEntries.Any())
                    {
                        // don't allow removing from startlist with entries.
                        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_squaddelete_has_entries"));
                        return;
                    }
                    ss.DeleteNavigations();
                    // Uses the "delete" verb, where every other notification in these controls
                    // uses "this".
                    GlobalListener.Instance.NotifyNetwork("delete", ss);
                }
            }
        }
    }
}

namespace norririo.UI.EnduranceExecution
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using norririo.resources.Annotations;
    using norririo.competition;
    using norririo.resources;

    /// <summary>
    /// Each setter raises PropertyChanged only when the value really changes. Bib, Transponder and
    /// HeatGroup also raise it for SingleEntry, because SingleEntry is computed from them.
    /// </summary>
    public class TimeSlipLine : INotifyPropertyChanged
    {
        private string _bib;
        private int? _timeValue;
        private TimeSpan? _absoluteTime;
        private int _order;
        private HeatGroup _heatGroup;
        private bool _blockmode;
        private bool _duplicateBibWarning;
        private int? _nettoTimeValue;
        private string _transponder;

        public string Transponder
        {
            get { return _transponder; }
            set
            {
                if (_transponder == value) return;
                _transponder = value;
                OnPropertyChanged(nameof(Transponder));
                OnPropertyChanged(nameof(SingleEntry));
            }
        }

        public int Resolution { get; set; }

        public TimeSlipLine()
        {
            Resolution = 0;
        }

        public bool Blockmode
        {
            get { return _blockmode; }
            set
            {
                if (_blockmode == value) return;
                _blockmode = value;
                OnPropertyChanged(nameof(Blockmode));
            }
        }

        public bool DuplicateBibWarning
        {
            get { return _duplicateBibWarning; }
            set
            {
                if (_duplicateBibWarning == value) return;
                _duplicateBibWarning = value;
                OnPropertyChanged(nameof(DuplicateBibWarning));
            }
        }

        public string Bib
        {
            get { return _bib; }
            set
            {
                if (Equals(value, _bib)) return;
                _bib = value;
                OnPropertyChanged(nameof(Bib));
                OnPropertyChanged(nameof(SingleEntry));
            }
        }

        public int? TimeValue
        {
            get { return _timeValue; }
            set
            {
                if (Equals(value, _timeValue)) return;
                _timeValue = value;
                OnPropertyChanged(nameof(TimeValue));
            }
        }

        /// <summary>
        /// Formats TimeValue with TextHelper.GetTimeSecondsString, parses the text as a double
        /// using the current culture and multiplies it by 1000. Text that cannot be parsed yields
        /// 0, not null.
        /// </summary>
        public double? RoundedTimeValue
        {
            get
            {
                if (!TimeValue.HasValue)
                    return null;
                string value = TextHelper.GetTimeSecondsString(TimeValue.Value, 2, 4, null);
                double rTime = 0.0;
                rTime = double.TryParse(value, out rTime) ? rTime : 0.0;
                return rTime * 1000.0;
            }
        }

        public int? NettoTimeValue
        {
            get { return _nettoTimeValue; }
            set
            {
                if (Equals(value, _nettoTimeValue)) return;
                _nettoTimeValue = value;
                OnPropertyChanged(nameof(NettoTimeValue));
            }
        }

        public TimeSpan? AbsoluteTime
        {
            get { return _absoluteTime; }
            set
            {
                if (Equals(value, _absoluteTime)) return;
                _absoluteTime = value;
                OnPropertyChanged(nameof(AbsoluteTime));
            }
        }

        public int Order
        {
            get { return _order; }
            set
            {
                if (Equals(value, _order)) return;
                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public HeatGroup HeatGroup
        {
            get { return _heatGroup; }
            set
            {
                if (Equals(value, _heatGroup)) return;
                _heatGroup = value;
                OnPropertyChanged(nameof(HeatGroup));
                OnPropertyChanged(nameof(SingleEntry));
            }
        }

        /// <summary>
        /// Returns null without a heat group. A non-null Bib takes precedence: the transponder is
        /// never consulted while Bib is set, even when no entry matches that bib.
        /// </summary>
        public SingleEntry SingleEntry
        {
            get
            {
                if (HeatGroup != null)
                {
                    if (Bib != null)
                        return HeatGroup.Entries.FirstOrDefault(e => e.Competitor.Bib == Bib);
                    if (Transponder != null)
                        return HeatGroup.Entries.FirstOrDefault(e => e.Competitor.Transpondercode == Transponder);
                }
                return null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name when no name is passed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
