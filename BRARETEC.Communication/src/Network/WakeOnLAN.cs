/*
 * Builds and broadcasts Wake-on-LAN magic packets over UDP. The string overload turns a textual
 * MAC address into six bytes and hands them to the byte overload. Only the byte overload touches
 * the network. Both overloads report failures by returning false rather than throwing.
 */
using System;


using System.Net;
using System.Net.Sockets;

using System.Text.RegularExpressions;

using BRARETEC.Exceptions;
using NetworkInterface = System.Net.NetworkInformation.NetworkInterface;

namespace BRARETEC.Communication.Network {
    public static class WakeOnLAN
    {
        /// <summary>
        /// Uses only the first six bytes, so longer arrays are accepted. Returns false without
        /// sending when fewer than six bytes are given, or when a socket error is reported to
        /// ExceptionHandler.
        /// </summary>
        public static bool SendMagicPacket(byte[] macAddress)
        {
            if (macAddress.Length<6)
                return false;
            using (var udp = new UdpClient())
            {
                try
                {
                    udp.EnableBroadcast = true;
                    // Connect only fixes the default destination, which is the limited broadcast
                    // address on UDP port 9. Without EnableBroadcast, the send to the broadcast
                    // address would be refused.
                    udp.Connect(IPAddress.Broadcast, 9);

                    // The packet is 6 sync bytes followed by 16 copies of the 6-byte MAC, for 102
                    // bytes.
                    var packet = new byte[17 * 6];

                    for (int i = 0; i < 6; i++)
                        packet[i] = 0xFF;

                    // Copy i starts at offset i*6. For example, the 16th copy fills bytes 96 to
                    // 101.
                    for (int i = 1; i <= 16; i++)
                        for (int j = 0; j < 6; j++)
                            packet[i * 6 + j] = macAddress[j];

                    udp.Send(packet, packet.Length);
                    return true;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex, "Send WakeOnLAN MagicPacket", macAddress);
                }
            }
            return false;
        }
        public static bool SendMagicPacket(string macAddress)
        {
            if (string.IsNullOrWhiteSpace(macAddress))
                return false;
            // The character class also matches '|' as well as '-', ':' and '.'. For example,
            // "01-23-45-67-89-AB" becomes "0123456789AB".
            var hex = Regex.Replace(macAddress, @"[-|:|\.]", "");
            if (string.IsNullOrWhiteSpace(hex) || hex.Length<12)
                return false; //To short or empty at start.
            var mac = new byte[6];
            try
            {
                var index = 0;
                // Reads the first twelve hex characters two at a time and ignores any extra
                // characters. A non-hex pair makes byte.Parse throw, which ends in false.
                for (var i = 0; i < 6; i++)
                {
                    mac[i] = byte.Parse(hex.Substring(index, 2), System.Globalization.NumberStyles.HexNumber);
                    index += 2;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "WakeOnLAN Parse MAC Address", macAddress);
                return false;
            }
            return SendMagicPacket(mac);
        }
    }
}
