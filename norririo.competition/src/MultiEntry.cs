using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using EventType = Dradetra.Athletics.Enums.EventType;

namespace norririo.competition
{
    /// <summary>
    /// The entry of a combined event (decathlon ...) or of a team event: it owns one child link
    /// (MultiPoint) per single event entry it scores from and sums their points.
    /// </summary>
    [Serializable]
    [Table("MultiEntries")]
    public class MultiEntry : Entry
    {
        private double _multiPoints;
        private string _qualification;
        private string _record;
        private Communication _interview;

        public MultiEntry() : this(null)
        {
        }

        public MultiEntry(Serie serie) : base(serie)
        {
            Serie?.MultiEntries.AddIfNotExists(this);
            Children = new ObservableList<MultiPoint>();
            JokerEvents = new ObservableList<EventItem>();
            Evaluations = new ObservableList<AlternativeEvaluationMultiEntry>();
            Type = EntryType.NO;
            State = EntryState.None;
            EntryValue = -1;
            Comment = "";
        }

        #region stored values
        /// <summary>Points summed by the last calculation (getMultiPoints).</summary>
        public double MultiPoints { get => _multiPoints; set => SetProperty(ref _multiPoints, value); }
        public string Qualification { get => _qualification; set => SetProperty(ref _qualification, value); }
        /// <summary>Record marks of the multi entry's result ("NR").</summary>
        public string Record { get => _record; set => SetProperty(ref _record, value); }
        public virtual Communication Interview { get => _interview; set => SetProperty(ref _interview, value); }

        /// <summary>Links to the entries of the child events.</summary>
        [InverseProperty(nameof(MultiPoint.MultiEntry))]
        public virtual ObservableList<MultiPoint> Children { get; set; }

        /// <summary>Joker events of a team (their points count multiplied).</summary>
        public virtual ObservableList<EventItem> JokerEvents { get; set; }

        [NotMapped, JsonIgnore]
        public ObservableList<AlternativeEvaluationMultiEntry> Evaluations { get; set; }
        #endregion

        [NotMapped]
        public override double BestValue => MultiPoints;

        [NotMapped, JsonIgnore]
        public new EventsClasses EventClass => Round?.Event?.EventsClasses.FirstOrDefault(ec => ec.Class == Class);

        private Event Event => Round?.Event;
        private bool IsTeam => Event != null && EventTypeHelper.isTeamEvent(Event.Type);

        /// <summary>Order of a child's event within this entry's event (its subevent order).</summary>
        private int ChildOrder(MultiPoint mp)
        {
            var childEvent = mp.ChildEntry?.Round?.Event;
            return Event?.Children.FirstOrDefault(s => s.Child == childEvent)?.Order ?? int.MaxValue;
        }

        #region children
        /// <summary>Children of events up to the given subevent order.</summary>
        public List<MultiPoint> GetFilteredChildren(int untilOrder) => Children.Where(c => c.ChildEntry != null && ChildOrder(c) <= untilOrder).ToList();

        /// <summary>Children in the order of the events within the combined event.</summary>
        public List<MultiPoint> GetOrderedChildren() => Children.Where(c => c.ChildEntry != null).OrderBy(ChildOrder).ThenBy(c => c.ChildEntry.Round?.Date).ToList();

        /// <summary>
        /// Creates (or finds) the competitor's entry in the first round of a child event and links
        /// it to this entry.
        /// </summary>
        public List<EntityBase> BuildSingleEventChild(Event child)
        {
            var changed = new List<EntityBase>();
            var round = child?.FirstRound;
            if (round == null || Competitor == null) return changed;
            if (Children.Any(c => c.ChildEntry?.Round?.Event == child)) return changed;
            var se = round.SingleEntries.FirstOrDefault(e => e.Competitor == Competitor);
            if (se == null)
            {
                se = new SingleEntry(Serie) { Competitor = Competitor, Round = round, Class = Class, Type = Type, Squad = Squad, Club = Club };
                se.UpdateNavigation();
                changed.Add(se);
            }
            var mp = new MultiPoint(Serie) { MultiEntry = this, SingleEntry = se };
            mp.UpdateNavigation();
            changed.Add(mp);
            return changed;
        }

        /// <summary>
        /// Removes the links to a child event; with deleteEntries the child entries go too unless
        /// they have results. Returns how many entries could not be deleted.
        /// </summary>
        public int DetachSingleEventChildren(Event child, bool deleteEntries)
        {
            int prevented = 0;
            foreach (var mp in Children.Where(c => c.ChildEntry?.Round?.Event == child).ToList())
            {
                var entry = mp.SingleEntry;
                mp.DeleteNavigations();
                if (deleteEntries && entry != null)
                {
                    if (entry.AnyResultSubmitted || entry.Parents.Any()) prevented++;
                    else entry.DeleteNavigations();
                }
            }
            return prevented;
        }

        /// <summary>
        /// Team events: links the team's relay members' entries in a child event (and the team's
        /// own relay entries there) as children.
        /// </summary>
        public List<EntityBase> LinkSingleEventTeamChildren(Event child)
        {
            var changed = new List<EntityBase>();
            if (child == null) return changed;
            var members = RelayMembers.Select(r => r.Competitor).Where(c => c != null).ToList();
            foreach (var se in child.Rounds.SelectMany(r => r.SingleEntries).Where(e => members.Contains(e.Competitor) || e.Competitor == Competitor))
            {
                if (Children.Any(c => c.SingleEntry == se)) continue;
                var mp = new MultiPoint(Serie) { MultiEntry = this, SingleEntry = se };
                mp.UpdateNavigation();
                changed.Add(mp);
            }
            return changed;
        }

        /// <summary>
        /// Makes the child links match the event's children: links for every child event are
        /// built (combined events) or collected (team events), links to removed events dropped.
        /// </summary>
        public IEnumerable<EntityBase> RebuildChildLinksAndEntries()
        {
            var changed = new List<EntityBase>();
            if (Event == null) return changed;
            var childEvents = Event.Children.Select(s => s.Child).Where(c => c != null).ToList();
            foreach (var mp in Children.Where(c => c.ChildEntry?.Round?.Event != null && !childEvents.Contains(c.ChildEntry.Round.Event)).ToList())
            {
                mp.DeleteNavigations();
                changed.Add(mp);
            }
            foreach (var ce in childEvents)
                changed.AddRange(IsTeam ? LinkSingleEventTeamChildren(ce) : BuildSingleEventChild(ce));
            return changed;
        }

        /// <summary>
        /// A new team: links the child events' entries and creates relay entries (numbered
        /// 1..relayCount) of the team competitor in the relay child events that have none yet.
        /// </summary>
        public IEnumerable<EntityBase> InitializeTeamEntry(int relayCount)
        {
            var changed = new List<EntityBase>(RebuildChildLinksAndEntries());
            if (Event == null || Competitor == null) return changed;
            foreach (var relayEvent in Event.Children.Select(s => s.Child).Where(c => c != null && c.IsRelayEvent))
            {
                var round = relayEvent.FirstRound;
                if (round == null) continue;
                int existing = round.SingleEntries.Count(e => e.Competitor == Competitor);
                for (int i = existing; i < relayCount; i++)
                {
                    var se = new SingleEntry(Serie) { Competitor = Competitor, Round = round, Class = Class, Type = Type, Club = Club };
                    se.UpdateNavigation();
                    var mp = new MultiPoint(Serie) { MultiEntry = this, SingleEntry = se };
                    mp.UpdateNavigation();
                    changed.Add(se);
                    changed.Add(mp);
                }
            }
            RebuildJokerEvents();
            return changed;
        }

        /// <summary>Joker events: one item per child event of the team event (kept when already there).</summary>
        public void RebuildJokerEvents()
        {
            if (Event == null || !IsTeam) return;
            var childEvents = Event.Children.Select(s => s.Child).Where(c => c != null).ToList();
            foreach (var je in JokerEvents.Where(j => j.Evt != null && !childEvents.Contains(j.Evt)).ToList())
                je.DeleteNavigations();
            foreach (var ce in childEvents.Where(ce => !JokerEvents.Any(j => j.Evt == ce)))
            {
                var item = new EventItem(Serie) { MultiEntry = this, Evt = ce, Competition = Event.Competition };
                item.UpdateNavigation();
            }
        }

        /// <summary>Relay members numbered 1..n in their current order, substitutes last.</summary>
        public void SetOrderRelaymembers()
        {
            int i = 1;
            foreach (var rm in GetRelayMembersOrdered())
                rm.Order = i++;
        }
        #endregion

        #region points and states
        public double getMultiPoints() => getMultiPoints(100);

        public double getMultiPoints(int lastindex)
        {
            List<Entry> counted = null, scratched = null;
            return getMultiPoints(ref counted, ref scratched, lastindex);
        }

        public double getMultiPoints(ref List<Entry> counted, ref List<Entry> scratched) => getMultiPoints(ref counted, ref scratched, 100);

        /// <summary>
        /// Points of the entry over its children up to the given subevent order: each child
        /// entry's points for this entry (its points table / cup points). Combined events sum
        /// all children; team events count per child event only the best EvaluatedMembers entries
        /// (EvaluatedRelays for relays), joker events multiplied; the others are scratched. The
        /// correction value is added, an override value replaces the sum.
        /// </summary>
        public double getMultiPoints(ref List<Entry> counted, ref List<Entry> scratched, int lastindex)
        {
            counted = counted ?? new List<Entry>();
            scratched = scratched ?? new List<Entry>();
            counted.Clear();
            scratched.Clear();
            double points = 0;
            var children = GetFilteredChildren(lastindex);
            if (!IsTeam)
            {
                foreach (var mp in children)
                {
                    double p = mp.ChildEntry.getMultiPoints(this, lastindex);
                    points += p;
                    counted.Add(mp.ChildEntry);
                }
            }
            else
            {
                foreach (var group in children.GroupBy(c => c.ChildEntry.Round?.Event))
                {
                    var ev = group.Key;
                    var scored = group.Select(mp => new { mp.ChildEntry, Points = mp.ChildEntry.getMultiPoints(this, lastindex) })
                        .OrderByDescending(x => x.Points).ToList();
                    int take = ev != null && ev.IsRelayEvent ? Event.EvaluatedRelays : Event.EvaluatedMembers;
                    if (take <= 0) take = scored.Count;
                    double factor = JokerEvents.FirstOrDefault(j => j.Evt == ev && j.IsChecked)?.Multiplicator ?? 1;
                    foreach (var x in scored.Take(take))
                    {
                        points += x.Points * factor;
                        counted.Add(x.ChildEntry);
                    }
                    scratched.AddRange(scored.Skip(take).Select(x => x.ChildEntry));
                }
            }
            if (PointsCorrectionValue.HasValue) points += PointsCorrectionValue.Value;
            if (PointsOverrideValue.HasValue) points = PointsOverrideValue.Value;
            return points;
        }

        /// <summary>
        /// Points the entry gets as child of another multi entry (e.g. a combined event inside a
        /// team event): its own points.
        /// </summary>
        public override double getMultiPoints(MultiEntry parent, int lastindex = 100)
        {
            double p = getMultiPoints(lastindex);
            var link = Parents.FirstOrDefault(x => x.MultiEntry == parent);
            if (link != null) link.Points = p;
            return p;
        }

        /// <summary>
        /// The entry takes part in the evaluation up to the given event: it has children there,
        /// no fail state of its own, and (combined events) no child with a fail state.
        /// </summary>
        public bool getsMultiPoints(int lastindex = 100)
        {
            if (HasFailState()) return false;
            var children = GetFilteredChildren(lastindex);
            if (!children.Any()) return false;
            return IsTeam || !children.Any(c => c.ChildEntry.HasFailState() && c.ChildEntry.State != EntryState.Dns);
        }

        /// <summary>Counted team entries up to the given event, by points (best first), then the scratched ones.</summary>
        public List<Entry> GetOrderedTeamEntries(int lastindex = 100)
        {
            List<Entry> counted = null, scratched = null;
            getMultiPoints(ref counted, ref scratched, lastindex);
            return counted.OrderByDescending(e => e.MultiPointsValue(this)).Concat(scratched.OrderByDescending(e => e.MultiPointsValue(this))).ToList();
        }

        /// <summary>
        /// State of the combined entry from its children up to the given event: its own fail
        /// state first; then Dsq if a child is disqualified, Dnf when a child failed (did not
        /// finish/start) after others started, Dns when no child started, else Finished (its results
        /// are valid so far: the state RankingAndOrdering counts as successful).
        /// </summary>
        public EntryState GetMultiState(int lastindex = 100)
        {
            if (HasFailState()) return State;
            var states = GetFilteredChildren(lastindex).Select(c => c.ChildEntry.State).ToList();
            if (!states.Any()) return State;
            if (states.Any(s => s == EntryState.Dsq)) return EntryState.Dsq;
            if (states.All(s => s == EntryState.Dns || s == EntryState.Can)) return EntryState.Dns;
            if (states.Any(s => s == EntryState.Dnf || s == EntryState.Dns || s == EntryState.Can)) return EntryState.Dnf;
            return EntryState.Finished;
        }

        /// <summary>As GetMultiState, but a team entry keeps its own fail state, else Finished (teams go on when members fail).</summary>
        public EntryState GetDynamicState(int lastindex = 100) => IsTeam ? (HasFailState() ? State : EntryState.Finished) : GetMultiState(lastindex);

        public override bool HasFailState() => base.HasFailState();
        #endregion

        #region records, network
        public override List<Tuple<string, Result>> GetRecordStringList(bool withBests = true)
        {
            var list = new List<Tuple<string, Result>>();
            if (!string.IsNullOrWhiteSpace(Record))
                list.AddRange(Record.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(c => Tuple.Create(c, (Result)null)));
            return list;
        }

        /// <summary>Record marks of the combined entry: records its points beat (stored in Record).</summary>
        public new void ReCalcRecords()
        {
            base.ReCalcRecords();
            Record = string.Join(", ", Records.Where(r => r.Entry == this).Select(r => r.ResolverTracker?.PrintCode ?? r.Code).Distinct());
        }

        /// <summary>The entry with competitor, relay members, children and their entries.</summary>
        public override List<EntityBase> GetDataForNetwork(bool withResults)
        {
            var list = new List<EntityBase>();
            if (Competitor != null) list.Add(Competitor);
            list.Add(this);
            list.AddRange(RelayMembers.Where(r => r.Competitor != null).Select(r => r.Competitor));
            list.AddRange(RelayMembers);
            list.AddRange(JokerEvents);
            foreach (var mp in Children)
            {
                list.Add(mp);
                if (mp.SingleEntry != null) list.AddRange(mp.SingleEntry.GetDataForNetwork(withResults));
            }
            list.AddRange(Records);
            return list.Distinct().ToList();
        }

        public List<EntityBase> GetDataForNetwork() => GetDataForNetwork(true);

        public override IEnumerable<EntityBase> SetSquad(SquadStart squad)
        {
            var changed = base.SetSquad(squad).ToList();
            foreach (var mp in Children.Where(c => c.SingleEntry != null))
                changed.AddRange(mp.SingleEntry.SetSquad(squad));
            return changed;
        }

        /// <summary>A confirmed (or withdrawn) start holds for the single entries of the combination too.</summary>
        public override List<EntityBase> SetStartFlag(bool start, EntryEditor editor)
        {
            var changed = base.SetStartFlag(start, editor);
            foreach (var mp in Children.Where(c => c.SingleEntry != null))
                changed.AddRange(mp.SingleEntry.SetStartFlag(start, editor));
            return changed;
        }
        #endregion

        #region navigation
        public override void UpdateNavigation()
        {
            Serie?.MultiEntries.AddIfNotExists(this);
            Round?.MultiEntries.AddIfNotExists(this);
            Competitor?.MultiEntries.AddIfNotExists(this);
            Squad?.MultiEntries.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            foreach (var mp in Children.ToList()) mp.DeleteNavigations();
            foreach (var mp in Parents.ToList()) mp.DeleteNavigations();
            foreach (var rm in RelayMembers.ToList()) rm.DeleteNavigations();
            foreach (var je in JokerEvents.ToList()) je.DeleteNavigations();
            foreach (var f in EntryExtraFees.ToList()) f.DeleteNavigations();
            foreach (var l in Evaluations.ToList()) l.DeleteNavigations();
            Round?.MultiEntries.Remove(this);
            Round = null;
            Competitor?.MultiEntries.Remove(this);
            Competitor = null;
            Squad?.MultiEntries.Remove(this);
            Squad = null;
            Serie?.MultiEntries.Remove(this);
            Serie = null;
            return true;
        }
        #endregion

        public override string ToString() => (Competitor?.Name ?? "") + " " + (Round?.Event?.Name ?? "");
    }
}
