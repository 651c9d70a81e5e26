/*
 * Builds the ordered list of print containers for a set of round items and defines the container
 * type that carries each printed section. getPrintContainers sorts the items, gathers each round's
 * entries (multi-event entries or competing single entries), orders them with sortEntries and
 * wraps them in a PrintContainer together with the item's squad and timeslot. When classes are
 * given and a round spans more than one class, it also adds one child container per class.
 * Containers from getAlternativePCs are merged in so that a matching alternative container
 * replaces an earlier one instead of being added twice. Each PrintContainer constructor fills one
 * kind of entry collection and may switch point printing off based on the event's points table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using norririo.UI;

namespace norririo.Printing
{
    public partial class Printings : Printmanager
    {
        /// <summary>
        /// Returns containers in print order, or an empty list when no item yields entries. ls is
        /// handed to sortEntries for the entries, rs picks the order of rounds, onlyWithHeatgroup
        /// drops single entries without a heat group, and aeItem is only passed on to
        /// getAlternativePCs.
        /// </summary>
        private List<PrintContainer> getPrintContainers(IEnumerable<RoundItem> items, IEnumerable<Class> classes, bool printPoints, ListSorting ls = ListSorting.EntryValue,
                    RoundSorting rs = RoundSorting.Eventtype, bool onlyWithHeatgroup = true, bool preSortSquads = false, AlternativeEvaluationItem aeItem = null)
        {
            List<PrintContainer> pcs = new List<PrintContainer>();
            IOrderedEnumerable<RoundItem> sortedRounds;
            // Time sorts by date, then start time. Squad puts items with a null squad last through
            // int.MaxValue: squads 2, null, 1 come out as 1, 2, null. It then orders by the lowest
            // class Order of the event, with 1 when the event has no classes, then by event order,
            // then by round order. Any other value uses the same keys without the squad.
            if (rs == RoundSorting.Time)
                sortedRounds = items.OrderBy(i => i.Date).ThenBy(i => i.StartTime);
            else if (rs == RoundSorting.Squad)
                sortedRounds = items.OrderBy(i => i.Squad?.Number ?? int.MaxValue).ThenBy(i => i.Round.Event.Classes.OrderBy(c => c.Order).FirstOrDefault()?.Order ?? 1).ThenBy(i => i.Round.Event.Order).ThenBy(i => i.Round.Order);
            else
                sortedRounds = items.OrderBy(i => i.Round.Event.Classes.OrderBy(c => c.Order).FirstOrDefault()?.Order ?? 1).ThenBy(i => i.Round.Event.Order).ThenBy(i => i.Round.Order);

            foreach (RoundItem item in sortedRounds)
            {
                Round round = item.Round;
                // Multi events read their entries from the round itself. Every other event type
                // reads them from the item's competing single entries.
                if (round.Event.Type == EventType.Multi)
                {
                    // A multi round whose MultiEntries is null produces no containers at all, not
                    // even alternative ones.
                    if (round.MultiEntries != null)
                    {
                        // A null item squad means the whole round. Otherwise only entries of that
                        // squad are kept, so each squad item gets its own container.
                        List<MultiEntry> ets = round.MultiEntries.Where(e => e.Round == round && (item.Squad == null || e.Squad == item.Squad)).ToList();
                        if (ets.Count != 0)
                        {
                            ets = sortEntries(ls, ets, preSortSquads).ToList();
                            // The list is checked again after sorting, so a container is only
                            // added when sortEntries returns at least one entry.
                            if (ets.Count != 0)
                            {
                                // The squad overload is used only when the item has a squad, so
                                // Squad stays null on the container for whole-round prints.
                                PrintContainer lpc = (item.Squad != null) ? new PrintContainer(round, null, ets, item.Squad, printPoints) : new PrintContainer(round, null, ets, printPoints);
                                lpc.Timeslot = item.Timeslot;
                                pcs.Add(lpc);
                                // Alternative containers follow directly after the round's main
                                // container, before any per-class containers.
                                pcs.AddRange(getAlternativePCs(round, aeItem, printPoints));
                                // Splitting needs both a class list and a round with at least two
                                // classes. A single-class round prints only the combined
                                // container.
                                if (classes != null && round.Classes.Count > 1)
                                {
                                    // Classes flagged ExcludeFromSplitPrint get no separate
                                    // section. The rest are emitted in ascending Order.
                                    foreach (Class cls in classes.Where(c => !c.ExcludeFromSplitPrint).OrderBy(c => c.Order))
                                    {
                                        // The entries are queried again from the round, with the
                                        // class added to the round and squad filter, so each class
                                        // list is a subset of the combined list.
                                        ets = round.MultiEntries.Where(e => (e.Round == round) && (item.Squad == null || e.Squad == item.Squad) && (e.Class == cls)).ToList();
                                        ets = sortEntries(ls, ets, preSortSquads).ToList();
                                        if (ets.Count != 0)
                                        {
                                            // The last argument marks the container as a child of
                                            // the combined container added above.
                                            lpc = (item.Squad != null) ? new PrintContainer(round, cls, ets, item.Squad, printPoints, true) : new PrintContainer(round, cls, ets, printPoints, true);
                                            lpc.Timeslot = item.Timeslot;
                                            pcs.Add(lpc);

                                            // getAlternativePCs is called again for every class.
                                            // Its containers are matched against the list built so
                                            // far, so one evaluation is not printed once per
                                            // class.
                                            foreach (PrintContainer aeLpc in getAlternativePCs(round, aeItem, printPoints))
                                            {
                                                // Containers count as the same one when alternative
                                                // evaluation, class and round all match.
                                                List<PrintContainer> lpcs = pcs.Where(l => l.AlternativeEvaluation == aeLpc.AlternativeEvaluation && l.Class == aeLpc.Class && l.Round == aeLpc.Round).ToList();
                                                // With exactly one match the new container takes its
                                                // place. With none it is appended. With two or more
                                                // matches the new container is dropped.
                                                if (lpcs.Count == 1)
                                                {
                                                    // When the match belongs to the current class, it is
                                                    // removed and the new one appended, so it lands
                                                    // after that class's freshly added container.
                                                    if (aeLpc.Class == cls)
                                                    {
                                                        //replace
                                                        pcs.Remove(lpcs[0]);
                                                        pcs.Add(aeLpc);
                                                    }
                                                    else
                                                    {
                                                        //already processed - replace in place
                                                        int i = pcs.IndexOf(lpcs[0]);
                                                        // Otherwise the new container takes the old one's
                                                        // index, so earlier output keeps its order.
                                                        pcs[i] = aeLpc;
                                                    }
                                                }
                                                else if (lpcs.Count == 0)
                                                    pcs.Add(aeLpc);
                                            }



                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Single entries are limited to this round, since the item's competing entries
                    // are filtered by round here.
                    List<SingleEntry> ets = item.RealCompetingSingleEntries.Where(e => e.Round == round).ToList();
                    if (onlyWithHeatgroup)
                    {
                        // With onlyWithHeatgroup set, entries not yet assigned to a heat group are
                        // left out. A round with no assigned entries then yields nothing.
                        ets = ets.Where(e => e.HeatGroup != null).ToList();
                    }
                    if (ets.Count != 0)
                    {
                        ets = sortEntries(ls, ets, preSortSquads).ToList();
                        if (ets.Count > 0)
                        {
                            PrintContainer lpc = (item.Squad != null) ? new PrintContainer(round, null, ets, item.Squad, printPoints) : new PrintContainer(round, null, ets, printPoints);
                            lpc.Timeslot = item.Timeslot;
                            pcs.Add(lpc);
                            pcs.AddRange(getAlternativePCs(round, aeItem, printPoints));
                            if (classes != null && round.Classes.Count > 1)
                            {
                                foreach (Class cls in classes.Where(c => !c.ExcludeFromSplitPrint).OrderBy(c => c.Order))
                                {
                                    // Per-class lists are built from the item's competing entries
                                    // by class alone, with the same heat group filter applied
                                    // next.
                                    ets = item.RealCompetingSingleEntries.Where(e => e.Class == cls).ToList();
                                    if (onlyWithHeatgroup)
                                    {
                                        ets = ets.Where(e => e.HeatGroup != null).ToList();
                                    }
                                    ets = sortEntries(ls, ets, preSortSquads).ToList();
                                    if (ets.Count != 0)
                                    {
                                        lpc = (item.Squad != null) ? new PrintContainer(round, cls, ets, item.Squad, printPoints, true) : new PrintContainer(round, cls, ets, printPoints, true);
                                        lpc.Timeslot = item.Timeslot;
                                        pcs.Add(lpc);

                                        // Same merge of alternative containers as in the multi
                                        // branch: replace a single match, append when none exists,
                                        // skip when several match.
                                        foreach (PrintContainer aeLpc in getAlternativePCs(round, aeItem, printPoints))
                                        {
                                            List<PrintContainer> lpcs = pcs.Where(l => l.AlternativeEvaluation == aeLpc.AlternativeEvaluation && l.Class == aeLpc.Class && l.Round == aeLpc.Round).ToList();
                                            if (lpcs.Count == 1)
                                            {
                                                if (aeLpc.Class == cls)
                                                {
                                                    //replace
                                                    pcs.Remove(lpcs[0]);
                                                    pcs.Add(aeLpc);
                                                }
                                                else
                                                {
                                                    //already processed - replace in place
                                                    int i = pcs.IndexOf(lpcs[0]);
                                                    pcs[i] = aeLpc;
                                                }
                                            }
                                            else if (lpcs.Count == 0)
                                                pcs.Add(aeLpc);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // Containers appear in the order of the sorted items, each round's combined container
            // first.
            return pcs;
        }

        #region stupid stuff

        /// <summary>
        /// Static fonts are created once and shared by every instance of Printings.
        /// </summary>
        private static System.Drawing.Font defaultfont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f);
        private static System.Drawing.Font bigFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14f);
        private static System.Drawing.Font bigBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14f, System.Drawing.FontStyle.Bold);
        private static System.Drawing.Font boldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f, System.Drawing.FontStyle.Bold);

        #endregion


        #region PrintContainer
        /// <summary>
        /// Holds what one printed section needs. Each constructor fills exactly one of the entry
        /// collections (single, multi, alternative single, alternative multi or team) and leaves
        /// the others null.
        /// </summary>
        public class PrintContainer
        {
            /// <summary>
            /// Leaves every member at its default, so all collections are null and the flags are
            /// false until the caller sets them.
            /// </summary>
            public PrintContainer() { }

            /// <summary>
            /// Used for printing scores. Point printing starts enabled and Squad and Class stay
            /// null. ranks becomes PrintRanks, which no other constructor sets.
            /// </summary>
            public PrintContainer(Round round, IEnumerable<SingleEntry> ets, int ranks) //print of scores
            {
                Round = round;
                Class = null;
                Entries = ets;
                Squad = null;
                printPoints = true;
                // Points are switched off only for an event without a parent whose points table id
                // is empty, or whose points table intType is 8. For any other event the value
                // passed in is kept.
                if (round.Event.HasNoParent && (string.IsNullOrEmpty(round.Event.PointtableId) || ((round?.Event?.PointsTable?.intType ?? 0) == 8)))
                    printPoints = false;
                IsChild = false;
                PrintRanks = ranks;
            }

            /// <summary>
            /// Single entries without a squad. isChild marks a per-class section split from a
            /// combined round.
            /// </summary>
            public PrintContainer(Round round, Class cls, IEnumerable<SingleEntry> ets, bool printPoints, bool isChild = false)
            {
                Round = round;
                Class = cls;
                Entries = ets;
                Squad = null;
                this.printPoints = printPoints;
                if (round.Event.HasNoParent && (string.IsNullOrEmpty(round.Event.PointtableId) || ((round?.Event?.PointsTable?.intType ?? 0) == 8)))
                    this.printPoints = false;
                IsChild = isChild;
            }

            /// <summary>
            /// Multi-event entries without a squad. The points rule is the same as for single
            /// entries.
            /// </summary>
            public PrintContainer(Round round, Class cls, IEnumerable<MultiEntry> ets, bool printPoints, bool isChild = false)
            {
                Round = round;
                Class = cls;
                MultiEntries = ets;
                Squad = null;
                this.printPoints = printPoints;
                if (round.Event.HasNoParent && (string.IsNullOrEmpty(round.Event.PointtableId) || ((round?.Event?.PointsTable?.intType ?? 0) == 8)))
                    this.printPoints = false;
                IsChild = isChild;
            }

            /// <summary>
            /// Like the single-entry overload, but it also records the squad the entries were
            /// filtered by.
            /// </summary>
            public PrintContainer(Round round, Class cls, IEnumerable<SingleEntry> ets, SquadStart squad, bool printPoints, bool isChild = false)
            {
                Round = round;
                Class = cls;
                Entries = ets;
                Squad = squad;
                this.printPoints = printPoints;
                if (round.Event.HasNoParent && (string.IsNullOrEmpty(round.Event.PointtableId) || ((round?.Event?.PointsTable?.intType ?? 0) == 8)))
                    this.printPoints = false;
                IsChild = isChild;
            }

            /// <summary>
            /// Multi-event entries for one squad.
            /// </summary>
            public PrintContainer(Round round, Class cls, IEnumerable<MultiEntry> ets, SquadStart squad, bool printPoints, bool isChild = false)
            {
                Round = round;
                Class = cls;
                MultiEntries = ets;
                Squad = squad;
                this.printPoints = printPoints;
                if (round.Event.HasNoParent && (string.IsNullOrEmpty(round.Event.PointtableId) || ((round?.Event?.PointsTable?.intType ?? 0) == 8)))
                    this.printPoints = false;
                IsChild = isChild;
            }

            /// <summary>
            /// The alternative evaluation overloads never assign Squad, so it stays null. The
            /// AlternativeEvaluation property is not set here either.
            /// </summary>
            public PrintContainer(Round round, Class cls, List<AlternativeEvaluationSingleEntry> aeets, bool printPoints, bool isChild = false)
            {
                Round = round;
                Class = cls;
                AlternativeEvaluationSingleEntries = aeets;
                this.printPoints = printPoints;
                if (round.Event.HasNoParent && (string.IsNullOrEmpty(round.Event.PointtableId) || ((round?.Event?.PointsTable?.intType ?? 0) == 8)))
                    this.printPoints = false;
                IsChild = isChild;
            }

            public PrintContainer(Round round, Class cls, List<AlternativeEvaluationMultiEntry> aeets, bool printPoints, bool isChild = false)
            {
                Round = round;
                Class = cls;
                AlternativeEvaluationMultiEntries = aeets;
                this.printPoints = printPoints;
                if (round.Event.HasNoParent && (string.IsNullOrEmpty(round.Event.PointtableId) || ((round?.Event?.PointsTable?.intType ?? 0) == 8)))
                    this.printPoints = false;
                IsChild = isChild;
            }

            /// <summary>
            /// A team container has no Round or Class, so the points rule is not applied and
            /// printPoints is kept exactly as passed.
            /// </summary>
            public PrintContainer(AlternativeEvaluation aeSource, List<AlternativeEvaluationAeTeam> aeets, bool printPoints)
            {
                AeSource = aeSource;
                AlternativeEvaluationAeTeams = aeets;
                this.printPoints = printPoints;
            }

            //contents
            public bool IsChild { get; set; }
            /// <summary>
            /// getPrintContainers also reads Round, Class and AlternativeEvaluation as the matching
            /// key when merging alternative containers.
            /// </summary>
            public Round Round { get; set; }
            public Class Class { get; set; }
            public SquadStart Squad { get; set; }
            /// <summary>
            /// Set after construction from the round item. No constructor assigns it.
            /// </summary>
            public Timeslot Timeslot { get; set; }
            public IEnumerable<SingleEntry> Entries { get; set; }
            public IEnumerable<MultiEntry> MultiEntries { get; set; }
            public bool printPoints { get; set; }
            public AlternativeEvaluation AlternativeEvaluation { get; set; }
            public bool PrintReactionTimes { get; set; }
            public bool PrintClassColumn { get; set; }
            public bool AppendDropMergeOrder { get; set; }
            public bool WithoutDetails { get; set; }

            public AlternativeEvaluation AeSource { get; set; }
            /// <summary>
            /// These three collections are public fields rather than properties. Each is null
            /// unless its own constructor filled it.
            /// </summary>
            public IEnumerable<AlternativeEvaluationAeTeam> AlternativeEvaluationAeTeams;
            public IEnumerable<AlternativeEvaluationMultiEntry> AlternativeEvaluationMultiEntries;
            public IEnumerable<AlternativeEvaluationSingleEntry> AlternativeEvaluationSingleEntries;

            /// <summary>
            /// Zero unless the scores constructor or the caller sets it.
            /// </summary>
            public int PrintRanks { get; set; }
            public bool AppendClassRank { get; set; }
            public Club Club { get; set; }
        }
        #endregion

    }
}
