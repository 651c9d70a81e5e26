/*
 * Configures and starts a printout of endurance event results, offering the bound UI lists of
 * rounds, classes and alternative evaluations to choose from. Property setters raise change
 * notifications for the lists that depend on them, so the choices stay in step. FromSource
 * collects rounds of endurance events, optionally filtered by class, and ToSource offers the tail
 * of that list from the chosen From item. Printpreview copies the option flags into PrintOptions,
 * selects rounds through getRoundlist and passes them to the printer.
 */
using System.Xml.Serialization;
using System.Collections;
using norririo.competition;
using norririo.competition.Helper;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources.Printing;
using norririo.jsondata;
using MoreLinq;
using norririo.resources.Helper;
using norririo.UI;
using Newtonsoft.Json;
using System;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Printtypes
{
    public class PrintTypeEnduranceResults : PrintType, IHasFrom, IHasTo
    {
        private RoundSorting _roundSorting;
        public PrintTypeEnduranceResults()
        {
            // Starts with the ClassSplitPrintMethod member whose underlying value is zero.
            ClassSplitPrintMethod = 0;
        }

        public bool ClassColumn { get; set; }

        public RoundSorting RoundSorting
        {
            get { return _roundSorting; }
            set
            {
                _roundSorting = value;
                OnPropertyChanged("RoundSorting");
                // FromSource and ToSource are notified as well, so bound lists re-query after the
                // sorting changes.
                OnPropertyChanged("FromSource");
                OnPropertyChanged("ToSource");
            }
        }

        /// <summary>
        /// Hands this print type's sorting to the base class as its source sorting. It is never
        /// null here.
        /// </summary>
        protected override RoundSorting? SourceSorting { get { return RoundSorting; } }
        public ClassSplitPrintMethod ClassSplitPrintMethod { get; set; }


        public bool AppendClassRank { get; set; }
        public bool ResolveCategories { get; set; }
        public bool AppendCompetitionReport { get; set; }
        [XmlIgnore, NotMapped, JsonIgnore]
        public AlternativeEvaluationItem AlternativeEvaluation { get; set; }
        public override IEnumerable AlternativeEvaluationSource
        {
            get
            {
                // The "nothing" and "all" entries are always present. Event evaluations are
                // appended only when From is a RoundItem with a round and the range is Single.
                var aes = new List<AlternativeEvaluationItem>();
                aes.Add(new AlternativeEvaluationItem() { IsAll = false, IsNothing = true });
                aes.Add(new AlternativeEvaluationItem() { IsAll = true, IsNothing = false });
                if (From == null) return aes;
                if (PrintRange != PrintRange.Single)
                    return aes;

                Round round = (From as RoundItem)?.Round;
                if (round == null) return aes;
                // Keeps only endurance event competition evaluations that are not FreeEval. For
                // example, an event with three such evaluations, one of them FreeEval, yields four
                // entries in total.
                round.Event.AlternativeEvaluations.Where(ae=>ae.Type == EvaluationType.Endurance_Event_Competition && ae.Key != EvaluationKeyType.FreeEval).
                    ForEach(sq =>
                {
                    aes.Add(new AlternativeEvaluationItem() { AlternativeEvaluation = sq, IsAll = false, IsNothing = false });
                });
                return aes;
            }
        }

        private CategoryClass _classfilter;

        [XmlIgnore, NotMapped, JsonIgnore]
        public CategoryClass Classfilter
        {
            get { return _classfilter; }
            set
            {
                _classfilter = value;
                // Runs before the notifications, so handlers that re-read FromSource do so after
                // the invalidation.
                InvalidateRoundItems();
                OnPropertyChanged("Classfilter");
                OnPropertyChanged("FromSource");
                OnPropertyChanged("ToSource");
            }
        }
        public bool PageBreak { get; set; }

        public bool PrintRecordHeader { get; set; }
        public override IEnumerable ClassfilterSource
        {
            get
            {
                // Returns null rather than an empty list when there is no current competition.
                if (CurrentCompetition == null) return null;
                return CurrentCompetition.CatClasses;
            }
        }


        public bool MultiEvals { get; set; }

        private PrintRange _printRange;

        public PrintRange PrintRange
        {
            get { return _printRange; }
            set
            {
                _printRange = value;
                OnPropertyChanged("PrintRange");
                // The range decides whether per-event evaluations are offered, so that list must
                // refresh.
                OnPropertyChanged("AlternativeEvaluationSource");
            }
        }

        public override IEnumerable FromSource
        {
            get
            {
                if (CurrentCompetition == null) return null;
                List<Round> rounds =
                    CurrentCompetition.Events.Where(ev => ev.Type.isEndurance()).SelectMany(ev => ev.Rounds).ToList();

                // A filter marked isEverything applies no filtering. Otherwise only rounds whose
                // Classes contain the filter's cls are kept.
                if (Classfilter != null && !Classfilter.isEverything) rounds = rounds.Where(r => r.Classes.Contains(Classfilter.cls)).ToList();
                              
                // A round with no Event or no classes gets a null key, and the default comparer
                // sorts null before any value.
                rounds =
                rounds.OrderBy(r => r.Date)
                    .ThenBy(r => r.Time)
                    .ThenBy((e)=>e.Event?.Order)
                    .ThenBy((e) => e.Classes?.FirstOrDefault()?.Order).ToList();


                // Converts the ordered rounds to the items shown in the From and To lists, using
                // the "enduranceresults" key.
                return RoundsToItems(rounds,"enduranceresults");
            }
        }

        private object _from;

        [XmlIgnore, NotMapped, JsonIgnore]
        public object From
        {
            get { return _from; }
            set
            {
                _from = value;
                OnPropertyChanged("From");
                // ToSource and AlternativeEvaluationSource are both derived from From, so both
                // must refresh.
                OnPropertyChanged("ToSource");
                OnPropertyChanged("AlternativeEvaluationSource");
            }
        }

        [XmlIgnore, NotMapped, JsonIgnore]
        public object To { get; set; }

        public override IEnumerable ToSource
        {
            get
            {
                if (CurrentCompetition == null) return null;
                // Rebuilds FromSource on each read and locates From by IndexOf. If From is not
                // found, null is returned instead of a list.
                var temp = FromSource;
                var l = temp?.Cast<RoundItem>().ToList();
                if (l == null) return null;
                var from = l.IndexOf(From as RoundItem);
                if (From == null || from < 0) return null;

                var res = new List<RoundItem>();
                // Takes From and everything after it. For example, From at index 2 of 5 items
                // yields the items at indexes 2, 3 and 4.
                for (int i = from; i < l.Count; i++)
                {
                    res.Add(l[i]);
                }
                return res;
            }
        }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            var temp = FromSource;
            // A missing source becomes an empty list, so getRoundlist always receives a list.
            var l = temp?.Cast<RoundItem>().ToList() ?? new List<RoundItem>();
            var classes = CurrentCompetition.Classes;
            var options = new PrintOptions()
            {
                PageBreak = PageBreak,
                RoundSorting = RoundSorting,
                ResolveCategories = ResolveCategories,
                AppendCompetitionReport = AppendCompetitionReport,
                RecordHeader = PrintRecordHeader,
                AppendClassRank = AppendClassRank,
                ClassColumn = ClassColumn,
                PrintMultiEvals = MultiEvals,
                ClassSplitPrintMethod = ClassSplitPrintMethod,
                Previewer = previewer,
                SplashWindow = splash
            };
            // The range, together with the From and To items, decides which of the listed rounds
            // are printed.
            var rounds = getRoundlist(PrintRange, l, From as RoundItem, To as RoundItem, RoundSorting);
            print.printEnduranceResultList(rounds, options, classes, AlternativeEvaluation, splash, previewer);
        }
    }
}
