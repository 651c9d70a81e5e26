/*
 * Eleven record kinds numbered 0 to 10; PAR is last, so adding after it keeps the other numbers.
 */
namespace norririo.resources.Enums
{
    public enum RecordType
    {
        WR,
        AR,
        NR,
        MR,
        SR,
        Regional,
        Club,
        District,
        Area,
        Other,    
        PAR
    }
}
