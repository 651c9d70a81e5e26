/*
 * Prints an alternative evaluation list for rounds of single events, chosen as one round or a
 * from–to range and optionally narrowed to a category class. Setting the class filter, sorting,
 * range or start round raises change notifications for the dependent lists, so bound pickers
 * re-read them. AlternativeEvaluationSource is rebuilt on every read from the current From and
 * PrintRange. Printpreview reads the same FromSource, narrows it to the chosen rounds with
 * getRoundlist and passes them with the options to printAltEvalList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Serialization;
using MoreLinq;
using Newtonsoft.Json;
using norririo.Printing.Printtypes;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Helper;
using norririo.Printing;
using norririo.resources.Printing;
using norririo.UI;

namespace norririo.Printing.Printtypes
{
    public class PrintTypeAltEval : PrintType, IHasFrom, IHasTo
    {
        private CategoryClass _classfilter;
        private object _from;
        private PrintRange _printRange;
        private RoundSorting _roundSorting;

        public PrintTypeAltEval()
        {
            // Points are printed unless the caller turns them off.
            PrintPoints = true;
        }

        public bool ResolveCategories { get; set; }

        [XmlIgnore]
        [NotMapped]
        [JsonIgnore]
        public AlternativeEvaluationItem AlternativeEvaluation { get; set; }

        public override IEnumerable AlternativeEvaluationSource
        {
            get
            {
                // The list always starts with two marker entries, one for nothing and one for all,
                // so both are offered even when no round is chosen yet.
                var aes = new List<AlternativeEvaluationItem>();
                aes.Add(new AlternativeEvaluationItem { IsAll = false, IsNothing = true });
                aes.Add(new AlternativeEvaluationItem { IsAll = true, IsNothing = false });
                if (From == null)
                    return aes;
                if (PrintRange == PrintRange.Single)
                {
                    // In Single mode From must be a RoundItem; any other object leaves only the
                    // two marker entries.
                    var r = (this.From as RoundItem)?.Round;
                    if (r == null)
                        return aes;
                    // Single mode adds every alternative evaluation of the round's event as it
                    // stands, with no key filter and no duplicate check, unlike the FromTo branch
                    // below.
                    r.Event.AlternativeEvaluations.ForEach(sq => { aes.Add(new AlternativeEvaluationItem { AlternativeEvaluation = sq, IsAll = false, IsNothing = false}); });
                }
                else if (PrintRange == PrintRange.FromTo)
                {
                    // FromTo gathers evaluations from every round in FromSource, not only those
                    // between From and To.
                    foreach (var o in FromSource)
                    {
                        var r = o as RoundItem;
                        if (r != null)
                            foreach (var ae in r.Round.Event.AlternativeEvaluations.Where(ae => ae.Key != 0))
                            {
                                // An evaluation shared by several rounds is added once. For
                                // example, three rounds from two events that both hold evaluation
                                // X give X a single entry.
                                if (aes.FirstOrDefault(a => a.AlternativeEvaluation == ae) == null)
                                    aes.Add(new AlternativeEvaluationItem { AlternativeEvaluation = ae, IsAll = false, IsNothing = false });
                            }
                    }
                }

                return aes;
            }
        }

        [XmlIgnore]
        [NotMapped]
        [JsonIgnore]
        public CategoryClass Classfilter
        {
            get { return _classfilter; }
            set
            {
                _classfilter = value;
                // InvalidateRoundItems runs before the notifications, so it has happened by the
                // time any listener re-reads the sources.
                InvalidateRoundItems();
                OnPropertyChanged(nameof(Classfilter));
                OnPropertyChanged(nameof(FromSource));
                OnPropertyChanged(nameof(ToSource));
                OnPropertyChanged(nameof(AlternativeEvaluationSource));
            }
        }
        public bool PageBreak { get; set; }
        public bool PrintPoints { get; set; }

        public RoundSorting RoundSorting
        {
            get { return _roundSorting; }
            set
            {
                _roundSorting = value;
                OnPropertyChanged(nameof(RoundSorting));
                OnPropertyChanged(nameof(FromSource));
                OnPropertyChanged(nameof(ToSource));
            }
        }

        /// <summary>
        /// Hands the chosen round sorting to the base class as its source sorting.
        /// </summary>
        protected override RoundSorting? SourceSorting => RoundSorting;

        public override IEnumerable ClassfilterSource
        {
            get
            {
                if (CurrentCompetition == null) return null;
                return CurrentCompetition.CatClasses;
            }
        }

        public PrintRange PrintRange
        {
            get { return _printRange; }
            set
            {
                _printRange = value;
                OnPropertyChanged(nameof(PrintRange));
                OnPropertyChanged(nameof(AlternativeEvaluationSource));
            }
        }

        public override IEnumerable FromSource
        {
            get
            {
                if (CurrentCompetition == null) return null;
                // Only rounds of single events, as judged by EventTypeHelper.isSingleEvent, are
                // offered.
                var rounds = CurrentCompetition.Events.Where(ev => EventTypeHelper.isSingleEvent(ev.Type)).SelectMany(ev => ev.Rounds).ToList();
                // A null filter or one marked isEverything keeps all rounds; otherwise a round
                // must list the filter's class.
                if ((Classfilter != null) && (!Classfilter.isEverything))
                {
                    rounds = rounds.Where(r => r.Classes.Contains(Classfilter.cls)).ToList();
                }

                // Rounds are ordered by date, then time, so ToSource's slice by index follows the
                // time order of the rounds.
                rounds = rounds.OrderBy(r => r.Date).ThenBy(r => r.Time).ToList();
                return RoundsToItems(rounds, "alteval");
            }
        }

        [XmlIgnore]
        [NotMapped]
        [JsonIgnore]
        public object From
        {
            get { return _from; }
            set
            {
                _from = value;
                OnPropertyChanged(nameof(From));
                OnPropertyChanged(nameof(ToSource));
                OnPropertyChanged(nameof(AlternativeEvaluationSource));
            }
        }

        [XmlIgnore]
        [NotMapped]
        [JsonIgnore]
        public object To { get; set; }

        public override IEnumerable ToSource
        {
            get
            {
                if (CurrentCompetition == null) return null;
                var items = FromSource?.Cast<RoundItem>().ToList();
                if (items == null) return null;
                // ToSource is From plus every later round. For example, with five rounds and From
                // third, rounds three to five are offered; if From is not in the list, null is
                // returned.
                var idx = items.IndexOf(From as RoundItem);
                if ((From == null) || (idx < 0)) return null;
                var tl = new List<RoundItem>();
                for (var i = idx; i < items.Count; i++)
                {
                    tl.Add(items[i]);
                }

                return tl;
            }
        }

        public override void Printpreview(Printings print, wdSplash splash = null,
            ucPrintpreview previewer = null)
        {
            // A null FromSource becomes an empty list, so getRoundlist always gets a list along
            // with the range, From, To and sorting.
            var l = FromSource?.Cast<RoundItem>().ToList() ?? new List<RoundItem>();
            var printroundlist = getRoundlist(PrintRange, l, From as RoundItem, To as RoundItem, RoundSorting);

            var options = new PrintOptions
            {
                PageBreak = PageBreak,
                Points = PrintPoints,
                RoundSorting = RoundSorting,
                ResolveCategories = ResolveCategories,
                Previewer = previewer,
                SplashWindow = splash
            };
            // The list is printed with the selected alternative evaluation item, which may be a
            // marker entry, and null as the second argument.
            print.printAltEvalList(printroundlist, null, AlternativeEvaluation, options);
        }
    }
}
