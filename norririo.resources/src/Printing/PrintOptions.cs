/*
 * Carries the switches and choices that control how a print run looks and what it includes, handed
 * around as one object.
 */
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.resources.Printing
{
    public class PrintOptions
    {
        /// <summary>
        /// Only the flags listed here get explicit defaults; every other bool starts false, Ranks
        /// starts at 0 and each enum property starts at its zero value.
        /// </summary>
        public PrintOptions()
        {
            // New options print in landscape with page breaks, EmptyLanes, EmptyTechPositions,
            // explicit wind, call-room times, intermediate times and resolved categories, while
            // Blanko, the class column, both execution infos and HideScratches stay off.
            PageBreak = true;
            Landscape = true;
            Blanko = false;
            EmptyLanes = true;
            EmptyTechPositions = true;
            ExplicitWind = true;
            CallroomTimes = true;
            ClassColumn = false;
            EntryExecutionInfo = false;
            EventExecutionInfo = false;
            IntermediateTimes = true;
            ResolveCategories = true;
            HideScratches = false;
            // IgnoreGdpr defaults to true, as do both time header flags after it.
            IgnoreGdpr = true;
            PrintRegistrationTimeHeader = true;
            PrintCallroomTimeHeader = true;
        }

        public bool PageBreak { get; set; }
        public bool Points { get; set; }
        public bool AppendCompetitionReport { get; set; }
        public HeatSplit HeatSplit { get; set; }
        public bool ReactionTimes { get; set; }
        public bool AppendLegend { get; set; }
        public bool WithoutDetails { get; set; }
        public bool AttachDropMergeInfo { get; set; }
        public bool SquadColumn { get; set; }
        public bool QrCode { get; set; }

        /// <summary>
        /// Annotated as nullable, so code reading Previewer must handle a missing preview control.
        /// </summary>
        [Annotations.CanBeNull]
        public ucPrintpreview Previewer { get; set; }

        public bool RecordHeader { get; set; }
        public ValueSelection ValueSelection { get; set; }
        public bool SpeakerComment { get; set; }
        public bool Landscape { get; set; }
        public bool Blanko { get; set; }
        public bool EmptyLanes { get; set; }
        public bool EmptyTechPositions { get; set; }
        public bool ExplicitWind { get; set; }
        public bool CallroomTimes { get; set; }
        public bool ClassColumn { get; set; }
        public bool HeightWeightInColumn { get; set; }
        public bool EntryExecutionInfo { get; set; }
        public bool EventExecutionInfo { get; set; }
        public bool IntermediateTimes { get; set; }
        /// <summary>
        /// Holds a splash window object; the constructor leaves it null until a caller assigns one.
        /// </summary>
        public wdSplash SplashWindow { get; set; }
        public bool ResolveCategories { get; set; }
        public ListSorting ListSorting { get; set; }
        public RoundSorting RoundSorting { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }
        public Enums.ClassSplitPrintMethod ClassSplitPrintMethod { get; set; }
        public bool SplitClasses { get; set; }
        public bool OnlyOneAthlete { get; set; }
        public bool StandLine { get; set; }
        public bool HipNumber { get; set; }
        public bool HeightProgression { get; set; }
        public bool PageBreakHeats { get; set; }
        public bool PrintRegion { get; set; }
        /// <summary>
        /// Left at the zero value of FeePaymentFilter by the constructor.
        /// </summary>
        public FeePaymentFilter FeePaymentState { get; set; }
        public bool AppendClassRank { get; set; }
        public bool PrintMultiEvals { get; set; }
        public bool DetailedFeelist { get; set; }
        public PrintEventType EventtypeFilter { get; set; }
        public bool HideScratches { get; set; }
        public bool IgnoreGdpr { get; set; }
        public bool IgnoreAutomaticStatus { get; set; }
        /// <summary>
        /// Plain int with no range check here; a new instance leaves it at 0.
        /// </summary>
        public int Ranks { get; set; }
        public bool PrintRegistrationTimeHeader { get; set; }
        public bool PrintCallroomTimeHeader { get; set; }
        public bool SeedTimingColumn { get; set; }
    }
}
