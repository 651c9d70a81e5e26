/*
 * Round-list printing for start lists, execution lists and single results. The base class builds
 * the From/To choices from the single-event rounds of the current competition, optionally narrowed
 * to one class and ordered by date, time and event order, and turns them into round items through
 * RoundsToItems under a key per list. Setting Classfilter, RoundSorting or From raises change
 * notices, so bound boxes read their sources again. At print time SelectedItems cuts the range
 * chosen by PrintRange out of the current FromSource. Each subclass copies its own switches onto
 * the PrintOptions built by CreateOptions and then calls its Printings method.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Helper;
using norririo.resources.Printing;
using norririo.UI;

namespace norririo.Printing.Printtypes
{
    /// <summary>
    /// The common part of the round lists (start list, execution list, single results): single
    /// event rounds in schedule order, narrowed by class, printed for one round, a range or all.
    /// </summary>
    public abstract class PrintTypeRoundList : PrintType, IHasFrom, IHasTo
    {
        private CategoryClass _classfilter;
        private object _from;
        private PrintRange _printRange;
        private RoundSorting _roundSorting;

        [XmlIgnore, NotMapped, JsonIgnore]
        public CategoryClass Classfilter
        {
            get => _classfilter;
            set
            {
                // Dropping the cached items makes the next FromSource read build its round items
                // anew. The notices for FromSource and ToSource then make the From/To boxes fetch
                // them.
                _classfilter = value;
                InvalidateRoundItems();
                OnPropertyChanged(nameof(Classfilter));
                OnPropertyChanged(nameof(FromSource));
                OnPropertyChanged(nameof(ToSource));
            }
        }

        /// <summary>
        /// The class box lists the competition's classes; it is null while no competition is set.
        /// </summary>
        public override IEnumerable ClassfilterSource => CurrentCompetition?.CatClasses;

        public PrintRange PrintRange
        {
            get => _printRange;
            // Only its own notice is raised, because the range changes which items are printed but
            // not which are offered.
            set { _printRange = value; OnPropertyChanged(nameof(PrintRange)); }
        }

        public RoundSorting RoundSorting
        {
            get => _roundSorting;
            set
            {
                _roundSorting = value;
                OnPropertyChanged(nameof(RoundSorting));
                OnPropertyChanged(nameof(FromSource));
                OnPropertyChanged(nameof(ToSource));
            }
        }

        /// <summary>
        /// When SourceMode is RoundItem, the schedule items within each round are ordered by the
        /// sorting chosen for printing, so the boxes show them in that order.
        /// </summary>
        protected override RoundSorting? SourceSorting => RoundSorting;

        /// <summary>
        /// These switches are copied onto the PrintOptions by CreateOptions.
        /// </summary>
        public bool PageBreak { get; set; }
        public bool ResolveCategories { get; set; }
        public bool PrintRecordHeader { get; set; }
        public bool ClassColumn { get; set; }

        /// <summary>
        /// Key of the cached round items of this list.
        /// </summary>
        protected abstract string SourceKey { get; }

        public override IEnumerable FromSource
        {
            get
            {
                // Without a competition there is nothing to offer. ToSource and SelectedItems both
                // handle this null.
                if (CurrentCompetition == null) return null;
                // Only events that EventTypeHelper.isSingleEvent accepts count; the rounds of all
                // of them are flattened into one list.
                var rounds = CurrentCompetition.Events.Where(ev => EventTypeHelper.isSingleEvent(ev.Type)).SelectMany(ev => ev.Rounds).ToList();
                // A filter flagged isEverything is treated like no filter. Otherwise only rounds
                // whose Classes contain the filter's cls remain.
                if (Classfilter != null && !Classfilter.isEverything)
                {
                    rounds = rounds.Where(r => r.Classes.Contains(Classfilter.cls)).ToList();
                }
                // For example, two rounds on the same date and at the same time follow the Order
                // of their events.
                rounds = rounds.OrderBy(r => r.Date).ThenBy(r => r.Time).ThenBy(r => r.Event?.Order).ToList();
                // RoundsToItems keeps the built items under SourceKey, so repeated reads return
                // the same objects and a chosen From can still be found in ToSource.
                return RoundsToItems(rounds, SourceKey);
            }
        }

        [XmlIgnore, NotMapped, JsonIgnore]
        public object From
        {
            get => _from;
            set
            {
                _from = value;
                OnPropertyChanged(nameof(From));
                // The To choices start at From, so ToSource must be read again. To itself raises
                // no notice.
                OnPropertyChanged(nameof(ToSource));
            }
        }

        [XmlIgnore, NotMapped, JsonIgnore]
        public object To { get; set; }

        /// <summary>
        /// The items from the chosen From onward, so a range never ends before it starts.
        /// </summary>
        public override IEnumerable ToSource
        {
            get
            {
                // FromSource is read again here; it matches From only because RoundsToItems hands
                // back the cached objects.
                var items = FromSource?.Cast<RoundItem>().ToList();
                if (items == null) return null;
                var idx = items.IndexOf(From as RoundItem);
                // With no From, or a From not among the items, no To choices are offered.
                if (From == null || idx < 0) return null;
                // For example, items A, B, C, D with From = B give B, C, D.
                return items.GetRange(idx, items.Count - idx);
            }
        }

        protected List<RoundItem> SelectedItems()
        {
            // Without a competition the source is empty. All and FromTo then print nothing, while
            // Single still prints From if it is set.
            var l = FromSource?.Cast<RoundItem>().ToList() ?? new List<RoundItem>();
            // In a FromTo range a null To runs to the end of the source.
            return getRoundlist(PrintRange, l, From as RoundItem, To as RoundItem, RoundSorting);
        }

        protected PrintOptions CreateOptions(wdSplash splash, ucPrintpreview previewer)
        {
            // These are the options shared by all three lists; each Printpreview adds its own on
            // top of them.
            return new PrintOptions
            {
                PageBreak = PageBreak,
                RoundSorting = RoundSorting,
                ResolveCategories = ResolveCategories,
                RecordHeader = PrintRecordHeader,
                ClassColumn = ClassColumn,
                Previewer = previewer,
                SplashWindow = splash
            };
        }
    }

    /// <summary>
    /// The start list: it adds the choice of seeding values and sorting to the shared options and
    /// prints through printStartlist.
    /// </summary>
    public class PrintTypeStartlist : PrintTypeRoundList
    {
        protected override string SourceKey => "startlist";

        public ValueSelection ValueSelection { get; set; }
        public ListSorting ListSorting { get; set; }
        public bool PageBreakHeats { get; set; }
        public bool HeightProgression { get; set; }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            // The options are filled before SelectedItems is built, and both go to the same print
            // call.
            var options = CreateOptions(splash, previewer);
            options.ValueSelection = ValueSelection;
            options.ListSorting = ListSorting;
            options.PageBreakHeats = PageBreakHeats;
            options.HeightProgression = HeightProgression;
            print.printStartlist(SelectedItems(), options);
        }
    }

    /// <summary>
    /// The execution list: its layout and column switches go onto the options one by one, and it
    /// prints through printExecutionList.
    /// </summary>
    public class PrintTypeExecutionlist : PrintTypeRoundList
    {
        protected override string SourceKey => "executionlist";

        public bool Landscape { get; set; }
        public bool HeightWeightInColumn { get; set; }
        public bool EmptyLanes { get; set; }
        public bool EmptyTechPositions { get; set; }
        public bool Blanko { get; set; }
        public bool ExplicitWind { get; set; }
        public bool HipNumber { get; set; }
        public bool StandLine { get; set; }
        public bool CallroomTime { get; set; }
        public bool IntermediateTimes { get; set; }
        public bool EventExecutionInfo { get; set; }
        public bool EntryExecutionInfo { get; set; }
        public bool QrCode { get; set; }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            var options = CreateOptions(splash, previewer);
            options.Landscape = Landscape;
            options.HeightWeightInColumn = HeightWeightInColumn;
            options.EmptyLanes = EmptyLanes;
            options.EmptyTechPositions = EmptyTechPositions;
            options.Blanko = Blanko;
            options.ExplicitWind = ExplicitWind;
            options.HipNumber = HipNumber;
            options.StandLine = StandLine;
            // The stored option CallroomTime is handed over as the options' CallroomTimes.
            options.CallroomTimes = CallroomTime;
            options.IntermediateTimes = IntermediateTimes;
            options.EventExecutionInfo = EventExecutionInfo;
            options.EntryExecutionInfo = EntryExecutionInfo;
            options.QrCode = QrCode;
            print.printExecutionList(SelectedItems(), options);
        }
    }

    /// <summary>
    /// Single results print through printResultList, with points, legend, heat split and the extra
    /// information switches.
    /// </summary>
    public class PrintTypeSingleresults : PrintTypeRoundList
    {
        public PrintTypeSingleresults()
        {
            // Points and the legend are printed unless the user turns them off.
            PrintPoints = true;
            AppendLegend = true;
        }

        protected override string SourceKey => "singleresults";

        public bool PrintPoints { get; set; }
        public bool AppendLegend { get; set; }
        public HeatSplit HeatSplit { get; set; }
        public bool PageBreakHeats { get; set; }
        public bool ReactionTimes { get; set; }
        public bool AttachDropMergeInfo { get; set; }
        public bool SpeakerComment { get; set; }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            var options = CreateOptions(splash, previewer);
            options.Points = PrintPoints;
            options.AppendLegend = AppendLegend;
            options.HeatSplit = HeatSplit;
            options.PageBreakHeats = PageBreakHeats;
            options.ReactionTimes = ReactionTimes;
            options.AttachDropMergeInfo = AttachDropMergeInfo;
            options.SpeakerComment = SpeakerComment;
            print.printResultList(SelectedItems(), options);
        }
    }
}
