namespace norririo.competition.ExternalInterfaces.IPC
{
    /// <summary>
    /// What an IPC event code stands for: the event (InternationalShort), the gender letter and the
    /// classification.
    /// </summary>
    public class Mapping
    {
        public Mapping(string eventCode, string gender, string classification)
        {
            EventCode = eventCode;
            Gender = gender;
            Classification = classification;
        }

        public string EventCode { get; }

        public string Gender { get; }

        public string Classification { get; }
    }
}
