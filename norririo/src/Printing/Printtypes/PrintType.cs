using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.UI;

namespace norririo.Printing.Printtypes
{
    /// <summary>
    /// One kind of list on the printing screen: its options are stored in PrintSettings.xml, its
    /// round sources feed the From/To boxes and Printpreview builds the list through Printings.
    /// </summary>
    public abstract class PrintType : INotifyPropertyChanged
    {
        private Competition _currentCompetition;
        private PrintSourceMode _sourceMode;

        /// <summary>
        /// Round items per source key and round, so the From/To boxes get the same objects on each
        /// read and a selection stays valid until the items are invalidated.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Round, List<RoundItem>>> _roundItems = new Dictionary<string, Dictionary<Round, List<RoundItem>>>();

        [XmlIgnore, NotMapped, JsonIgnore]
        public Competition CurrentCompetition
        {
            get => _currentCompetition;
            set
            {
                _currentCompetition = value;
                InvalidateRoundItems();
                OnPropertyChanged(nameof(CurrentCompetition));
                OnPropertyChanged(nameof(FromSource));
                OnPropertyChanged(nameof(ToSource));
                OnPropertyChanged(nameof(ClassfilterSource));
            }
        }

        /// <summary>
        /// Whole rounds, or the round items of the schedule (squads and timeslots).
        /// </summary>
        public PrintSourceMode SourceMode
        {
            get => _sourceMode;
            set
            {
                _sourceMode = value;
                InvalidateRoundItems();
                OnPropertyChanged(nameof(SourceMode));
                OnPropertyChanged(nameof(FromSource));
                OnPropertyChanged(nameof(ToSource));
            }
        }

        /// <summary>
        /// Correction text printed as watermark; empty prints none.
        /// </summary>
        public string Correction { get; set; }

        [XmlIgnore, NotMapped, JsonIgnore]
        public virtual IEnumerable FromSource => null;

        [XmlIgnore, NotMapped, JsonIgnore]
        public virtual IEnumerable ToSource => null;

        [XmlIgnore, NotMapped, JsonIgnore]
        public virtual IEnumerable ClassfilterSource => null;

        [XmlIgnore, NotMapped, JsonIgnore]
        public virtual IEnumerable AlternativeEvaluationSource => null;

        /// <summary>
        /// The sorting of the round items within a round when the source is the schedule; null
        /// keeps the schedule's order.
        /// </summary>
        protected virtual RoundSorting? SourceSorting => null;

        public abstract void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null);

        protected void InvalidateRoundItems()
        {
            _roundItems.Clear();
        }

        /// <summary>
        /// The items offered for the given rounds, in their order: one item per round, or with
        /// SourceMode RoundItem the round's schedule items (a round without any stands for itself).
        /// </summary>
        protected IEnumerable RoundsToItems(IEnumerable<Round> rounds, string key)
        {
            if (!_roundItems.TryGetValue(key, out var cache))
            {
                cache = new Dictionary<Round, List<RoundItem>>();
                _roundItems[key] = cache;
            }

            var result = new List<RoundItem>();
            foreach (var round in rounds)
            {
                if (!cache.TryGetValue(round, out var items))
                {
                    items = null;
                    if (SourceMode == PrintSourceMode.RoundItem && CurrentCompetition?.SingleRounds != null)
                    {
                        items = CurrentCompetition.SingleRounds.Where(ri => ri.Round == round).ToList();
                        items = SortItems(items, SourceSorting);
                    }
                    if (items == null || items.Count == 0)
                    {
                        // The schedule's own item for the whole round is reused, so a round item
                        // handed in from the schedule can be selected in the From/To boxes.
                        var whole = CurrentCompetition?.SingleRounds?.FirstOrDefault(ri => ri.Round == round && ri.Squad == null && ri.Timeslot == null);
                        items = new List<RoundItem> { whole ?? new RoundItem { Round = round } };
                    }
                    cache[round] = items;
                }
                result.AddRange(items);
            }
            return result;
        }

        /// <summary>
        /// The items to print for a range: all of the source, only From, or From to To (both
        /// included, in source order), sorted as chosen.
        /// </summary>
        protected List<RoundItem> getRoundlist(PrintRange range, List<RoundItem> source, RoundItem from, RoundItem to, RoundSorting sorting)
        {
            var list = new List<RoundItem>();
            switch (range)
            {
                case PrintRange.All:
                    list.AddRange(source);
                    break;
                case PrintRange.Single:
                    if (from != null)
                    {
                        list.Add(from);
                    }
                    break;
                case PrintRange.FromTo:
                    var start = source.IndexOf(from);
                    var end = to == null ? source.Count - 1 : source.IndexOf(to);
                    if (start >= 0 && end >= start)
                    {
                        list.AddRange(source.GetRange(start, end - start + 1));
                    }
                    break;
            }
            return SortItems(list, sorting);
        }

        private static List<RoundItem> SortItems(List<RoundItem> items, RoundSorting? sorting)
        {
            switch (sorting)
            {
                case RoundSorting.Time:
                    return items.OrderBy(i => i.Date).ThenBy(i => i.StartTime).ToList();
                case RoundSorting.Eventtype:
                    return items.OrderBy(i => i.Round?.Event?.Order).ThenBy(i => i.Round?.Order).ThenBy(i => i.Date).ThenBy(i => i.StartTime).ToList();
                case RoundSorting.Squad:
                    return items.OrderBy(i => i.Squad?.Number ?? int.MaxValue).ThenBy(i => i.Date).ThenBy(i => i.StartTime).ToList();
                default:
                    return items;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The list's name as the list type box shows it, e.g. "norririo.resources:printing:feelist".
        /// </summary>
        public override string ToString()
        {
            return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:" + GetType().Name.Replace("PrintType", "").ToLowerInvariant());
        }
    }
}
