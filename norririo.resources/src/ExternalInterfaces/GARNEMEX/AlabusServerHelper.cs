namespace norririo.resources.ExternalInterfaces.GARNEMEX
{
    /// <summary>
    /// Base addresses of the federation server. The code holds no address: they are settings
    /// (LiveBaseUrl, TestBaseUrl) the program sets before use.
    /// </summary>
    public static class AlabusServerHelper
    {
        public static AlabusServer DefaultServer { get; set; } = AlabusServer.Live;
        public static string LiveBaseUrl { get; set; } = "";
        public static string TestBaseUrl { get; set; } = "";

        public static string ToBaseUrl(AlabusServer server)
        {
            return (server == AlabusServer.Test ? TestBaseUrl : LiveBaseUrl)?.TrimEnd('/');
        }
    }
}
