/*
 * Defines the two choices MergeMulti and KeepSplit as an enumeration.
 */
namespace norririo.UI.BradaTroConnection
{
    public enum BradaTroImportMultiSplit
    {
        MergeMulti,
        KeepSplit,
    }
}
