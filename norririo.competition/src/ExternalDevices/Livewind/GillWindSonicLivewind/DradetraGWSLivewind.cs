/*
 * A Gill WindSonic variant that keeps the parent's parsing and 5-second averaging but changes
 * identity and transport. It requires a different module, sets 4800 baud, and switches the
 * communicator to a TCP client aimed at a fixed endpoint. The base constructor runs first, so
 * these assignments override its serial defaults.
 */
using System;
using norririo.torrazo;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.Livewind.GillWindSonicLivewind
{
    [Serializable()]
    [ExternalHardwareAttribute(DisplayName = "Dradetra GWS Wind Gauge", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.T36)]
    public class DradetraGWSLivewind : GillWindSonicLivewind
    {
        public DradetraGWSLivewind()
        {
            Name = "Dradetra GWS Wind Gauge";
            GivenName = "Dradetra GWS";
            NeededModule = NorririoModule.T36;
            Baud = 4800;
            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.TcpClient;
            CommunicatorSettings.Serial.BaudRate = 4800;
            CommunicatorSettings.TcpClient.ServerAddress = new BRARETEC.Communication.NetEndPoint("203.0.113.11", 2020);
        }
    }
}
