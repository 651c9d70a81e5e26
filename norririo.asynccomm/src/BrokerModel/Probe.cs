/*
 * Finds servers on the LAN by listening for UDP beacons and raising BeaconReceived with each
 * sender's address and the decoded beacon. Start binds a shared port and begins an asynchronous
 * receive, and each OnReceive re-arms the next one. Stop closes the socket, which ends the chain.
 * The static SendBeacon is the sending side, called by BrokerServer on each heartbeat.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using norririo.resources;

namespace norririo.asynccomm.BrokerModel
{
    public delegate void OnBeaconReceived(IPAddress server, NorririoBeaconData beacon);

    /// <summary>
    /// Listens on the LAN for the beacons a local BrokerServer broadcasts (NorririoBeaconData as
    /// JSON over UDP) and reports each server found. Stopped while this program serves itself.
    /// </summary>
    public class Probe
    {
        public const int BEACON_PORT = 4461;

        private UdpClient _udp;

        public int Port { get; set; } = BEACON_PORT;

        public bool IsRunning => _udp != null;

        public event OnBeaconReceived BeaconReceived;

        public void Start()
        {
            // A second Start while listening does nothing; a bind failure is logged and leaves the
            // probe not running.
            if (_udp != null) return;
            try
            {
                var udp = new UdpClient();
                // Address reuse must be set before Bind, so that several listeners on one machine
                // can share the beacon port.
                udp.ExclusiveAddressUse = false;
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
                _udp = udp;
                udp.BeginReceive(OnReceive, udp);
            }
            catch (SocketException ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Probe unable to listen on " + Port + ": " + ex.Message, GlobalLogLevel.Network);
            }
        }

        public void Stop()
        {
            var udp = _udp;
            _udp = null;
            udp?.Close();
        }

        private void OnReceive(IAsyncResult ar)
        {
            var udp = (UdpClient)ar.AsyncState;
            IPEndPoint from = null;
            byte[] data;
            try
            {
                // After Stop closes the socket, EndReceive throws, and returning here ends the
                // receive chain.
                data = udp.EndReceive(ar, ref from);
            }
            catch (Exception)
            {
                return; // closed by Stop
            }
            try
            {
                // Any UDP payload that is not JSON for NorririoBeaconData is dropped, and
                // listening continues.
                var beacon = JsonConvert.DeserializeObject<NorririoBeaconData>(Encoding.UTF8.GetString(data));
                if (beacon != null) BeaconReceived?.Invoke(from.Address, beacon);
            }
            catch (Exception)
            {
                // not a beacon
            }
            // Re-armed only while this socket is still the current one, so after Stop, or after a
            // restart with a new socket, no old loop continues.
            if (udp == _udp)
            {
                try { udp.BeginReceive(OnReceive, udp); } catch (Exception) { }
            }
        }

        /// <summary>Sends one beacon to the given address (the broadcast address on the LAN).</summary>
        public static void SendBeacon(NorririoBeaconData beacon, IPAddress to, int port = BEACON_PORT)
        {
            // Each beacon uses a new UDP client that is disposed after sending; EnableBroadcast is
            // needed to send to the broadcast address.
            using (var udp = new UdpClient {EnableBroadcast = true})
            {
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(beacon));
                udp.Send(bytes, bytes.Length, new IPEndPoint(to, port));
            }
        }
    }
}
