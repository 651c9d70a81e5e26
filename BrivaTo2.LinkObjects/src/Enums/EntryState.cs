/*
 * Entry states, stored as fixed int values 0 through 6.
 */
namespace BrivaTo2.LinkObjects.Enums
{
    public enum EntryState : int
    {
        None = 0,
        Set = 1,
        Finished = 2,
        Dnf = 3,
        Can = 4,
        Dns = 5,
        Dsq = 6
    }
}
