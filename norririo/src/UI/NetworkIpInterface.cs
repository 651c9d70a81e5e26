/*
 * Pairs a network interface with one of its own addresses and subnet mask, derives the directed
 * broadcast address from them, and supplies the text shown for the choice. When the interface or
 * address is unset, or the calculation throws, the broadcast falls back to the limited broadcast
 * address and the text to a localized all-interfaces entry.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    public class NetworkIpInterface
    {
        public NetworkInterface NetworkInterface { get; set; }
        public IPAddress OwnIpAddress { get; set; }
        public IPAddress OwnSubnetMask { get; set; }

        public IPAddress BroadcastIpAddress
        {
            get
            {
                if (NetworkInterface == null || OwnIpAddress == null)
                    return IPAddress.Broadcast;

                try
                {
                    // Any exception raised from here on is logged below and the limited broadcast
                    // address is returned instead.
                    var ipAdressBytes = OwnIpAddress.GetAddressBytes();
                    var subnetMaskBytes = OwnSubnetMask.GetAddressBytes();

                    // Mixing an IPv4 address with an IPv6-length mask, for example, ends here and
                    // then in the fallback.
                    if (ipAdressBytes.Length != subnetMaskBytes.Length)
                        throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

                    var broadcastAddress = new byte[ipAdressBytes.Length];
                    for (var i = 0; i < broadcastAddress.Length; i++)
                        broadcastAddress[i] = (byte)(ipAdressBytes[i] | ((subnetMaskBytes[i] ^ 255)));

                    return new IPAddress(broadcastAddress);
                }
                catch (Exception e)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                }
                return IPAddress.Broadcast;
            }
        }

        public override string ToString()
        {
            if (NetworkInterface == null || OwnIpAddress == null)
                return "norririo.resources:ui:all_interfaces".GetLocalizedValue<string>();
            return NetworkInterface.Name + " (" + OwnIpAddress + ")";
        }
    }
}
