/*
 * Communication kinds; Unknown is value 0 and therefore the default.
 */
namespace norririo.resources.Enums
{
    public enum CommunicationType
    {
        Unknown,
        Interview,
        OfficialCommunication
    }
}
