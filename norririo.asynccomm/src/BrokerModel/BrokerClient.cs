/*
 * Declares the callback signatures for broker events, all returning void; the connection handler's
 * endpoint and reconnect flag have defaults, so it can be invoked with no arguments.
 */
using System.Net;
using Newtonsoft.Json;
using norririo.competition;

namespace norririo.asynccomm.BrokerModel
{
    public delegate void OnCompetitionUpdate();
    public delegate void OnMessageReceived(NorririoDatagram td);
    public delegate void OnConnectionLost();
    public delegate void OnSerieInbound();
    public delegate void OnSerieNotReceived();
    public delegate void OnDatabaseUpdate(Serie serie);
    public delegate void OnLicenseReceived();
    public delegate void OnConnectionEventHandler(IPEndPoint Endpoint = null, bool isReconnect = false);
}
