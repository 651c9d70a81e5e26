/*
 * Enumerates communication kinds; zero is Unknown, so default values land there.
 */
namespace Dradetra.Athletics.Enums
{
	public enum CommunicationType
    {
       Unknown = 0,
       Interview = 1,
       OfficialCommunication =2
    }
}
