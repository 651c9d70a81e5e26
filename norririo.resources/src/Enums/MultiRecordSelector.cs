/*
 * Three record selectors; SingleOnly is zero and so the default value.
 */
namespace norririo.resources.Enums
{
    public enum MultiRecordSelector
    {
        SingleOnly,
        MultiOnly,
        All
    }
}
