/*
 * Kinds of datagram sender; values follow declaration order from zero, so reordering members
 * changes their numbers.
 */
namespace norririo.asynccomm
{
    public enum NorririoDatagramSenderType
    {
        LiveServer,          
        NORRIRIO,                 
        TimingClient,        
        TechnicalClient,     
        Infosystem,          
        Other,               
        LiveBoard,          
        RegistrationManager 
    }
}
