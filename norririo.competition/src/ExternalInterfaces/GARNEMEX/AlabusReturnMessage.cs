namespace norririo.competition.ExternalInterfaces.GARNEMEX
{
    /// <summary>
    /// The platform's answer to an upload; a message for the user when the upload was refused.
    /// </summary>
    public class AlabusReturnMessage
    {
        public string userFriendlyMessage { get; set; }
    }
}
