/*
 * Delegate signatures for network-node notifications about connections, series, received files,
 * competition updates and lost connections.
 */
using System.Net;
using norririo.competition;

namespace norririo.asynccomm.NetworkNodes
{
    /// <summary>
    /// Callers may omit both arguments, which default to null and false.
    /// </summary>
    public delegate void OnConnectionEventHandler(IPEndPoint Endpoint = null, bool isReconnect = false);
    public delegate void OnDatabaseUpdate(Serie serie);
    public delegate void OnFileReceived(NorririoFileWrapper file);
    public delegate void OnCompetitionUpdate();
    public delegate void OnConnectionLost();
}
