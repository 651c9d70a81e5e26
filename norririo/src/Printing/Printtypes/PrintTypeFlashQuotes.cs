/*
 * Prints flash quotes for the current competition without asking the user anything. A fixed set of
 * print options is built on every call and passed straight to Printings, along with the splash
 * window and previewer supplied by the caller.
 */
using norririo.resources.Printing;
using norririo.resources;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Printtypes
{
    public class PrintTypeFlashQuotes : PrintType
    {

        public override void Printpreview(Printings print, wdSplash splash=null, ucPrintpreview previewer=null)
        {
            PrintOptions printOptions = new PrintOptions();
            printOptions.PageBreak = false;
            printOptions.Points = true;
            // Rounds are ordered by time, and categories are resolved.
            printOptions.RoundSorting = RoundSorting.Time;
            printOptions.ResolveCategories = true;
            printOptions.HeatSplit = HeatSplit.NoSplit;
            printOptions.AppendCompetitionReport = true;
            printOptions.RecordHeader = true;
            printOptions.ReactionTimes = true;
            printOptions.ClassColumn = false;
            printOptions.AppendLegend = true;
            printOptions.WithoutDetails = false;
            printOptions.AttachDropMergeInfo = true;
            printOptions.PageBreakHeats = false;
            printOptions.SplitClasses = true;
            printOptions.SpeakerComment = false;
            // Both the previewer and the splash window may be null, because the parameters default
            // to null.
            printOptions.Previewer = previewer;
            printOptions.SplashWindow = splash;
            // This method is used together with SplitClasses set to true above.
            printOptions.ClassSplitPrintMethod = ClassSplitPrintMethod.SummaryOnly;
            printOptions.AppendClassRank = true;

            print.printFlashQuotes(this.CurrentCompetition, printOptions);

        }
    }
}
