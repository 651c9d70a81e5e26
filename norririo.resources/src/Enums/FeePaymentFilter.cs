/*
 * Four payment filter choices; All is zero and so the default value.
 */
namespace norririo.resources.Enums
{
    public enum FeePaymentFilter
    {
        All,
        Payed,
        UnPayed,
        Split
    }
}
