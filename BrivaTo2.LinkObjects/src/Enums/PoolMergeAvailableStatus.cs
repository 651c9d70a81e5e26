/*
 * Status codes for pool merge availability; 0 is OK, 1 to 6 are other statuses.
 */
namespace BrivaTo2.LinkObjects.Enums
{
    public enum PoolMergeAvailableStatus : int
    {
        OK = 0,
        GeneralError = 1,
        Reserved = 2,
        NotEnoughHeatgroups = 3,
        AlreadyMerged = 4,
        ResultsMissing = 5,
        InvalidEventType = 6
    }
}
