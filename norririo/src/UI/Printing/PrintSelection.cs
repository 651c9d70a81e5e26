/*
 * Defines four print choices as an enumeration, with Startlist at zero.
 */
namespace norririo.UI.Printing
{
    public enum PrintSelection
    {
        Startlist,
        Executionlist,
        Results,
        Certificate
    }
}
