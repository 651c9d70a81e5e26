/*
 * Settings shared by DvdCommunicator and DvdXmlLoader: the token sent as X-Auth-Token, base URLs
 * for results and events, the system name that marks own files, and the error mail addresses.
 */
namespace Dradetra.ExternalCommunication.LanvitorDvd
{
    public class LanvitorDvdOptions
    {
        public string AuthToken { get; set; } = string.Empty;
        public string ResultsBaseUrl { get; set; } = "https://dateien.leichtathletik.de/results";
        public string EventsBaseUrl { get; set; } = "https://dateien.leichtathletik.de/events";
        public string DradetraSystem { get; set; } = "DRADETRA";
        public string ErrorNotificationFrom { get; set; } = "noreply@mailer.example";
        public string ErrorNotificationTo { get; set; } = "support@vendor.example";
        public string DedLinkBaseUrl { get; set; } = "https://dateien.leichtathletik.de/dedlink";
    }
}
