/*
 * Print choice of splits, summary or both; SplitAndSummary is default.
 */
namespace norririo.resources.Enums
{
    public enum ClassSplitPrintMethod
    {
        SplitAndSummary,
        SplitOnly,
        SummaryOnly
    }
}
