/*
 * Network handling actions; DownloadDatabase is value 0 and so the default.
 */
namespace norririo.resources.Controls
{
    public enum NetworkAction
    {
        DownloadDatabase,
        OpenDatabase,
        Disconnect,
        Cancel,
        Ignore
    }
}
