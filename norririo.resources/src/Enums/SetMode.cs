/*
 * Four set modes with fixed numbers 0 to 3; Single is the default.
 */
namespace norririo.resources.Enums
{
    public enum SetMode
    {
        Single = 0,
        Double = 1,
        Groups = 2,
        Mass = 3
    }
}
