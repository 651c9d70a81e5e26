/*
 * Kinds of datagram sender, numbered by implicit ordinals from zero, so inserting a member
 * mid-list shifts every later value.
 */
namespace norririo.asynccomm.BrokerModel
{
    public enum NorririoDatagramSenderType {
        LiveServer,
        NORRIRIO,
        TimingClient,
        TechnicalClient,
        Infosystem,
        Other,
        LiveBoard,
        RegistrationManager,
        CallroomClient,
        PrintClient,
        TechnicalDelegateClient,
        InterviewClient,
        TransponderTrackingClient,
        TransponderAssignmentClient,
        TransponderGate,
        NonStadiumTimingControl,
        CeremonyClient
    }
}
