/*
 * Collects the local host's addresses either by resolving its own name through DNS or by reading
 * unicast addresses from network interfaces that are up, and derives IPv4 broadcast and network
 * addresses by byte-wise mask arithmetic. Subnet broadcast lists can be built from classful masks
 * or from the masks the interfaces report. GetIPv4SubnetBroadcastAddressesCached keeps its result
 * in public static fields, keyed on the DNS IPv4 list, and recomputes from the interfaces only
 * when that list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using BRARETEC.Collections;
using BRARETEC.Exceptions;

namespace BRARETEC.Communication
{
    public static class NetworkHelper
    {
        /// <summary>
        /// Set true only at the end of a recompute, after both lists below are filled; a cache hit
        /// needs this flag and both lists to be non-null.
        /// </summary>
        public static bool IPv4SubnetBroadcastAddressesCacheInitialized = false;
        /// <summary>
        /// DNS IPv4 list seen at the last recompute; it is compared in order with SequenceEqual, so
        /// the same addresses in a different order count as a change.
        /// </summary>
        public static ObservableList<IPAddress> LastIpV4Addresses = null;
        /// <summary>
        /// Broadcast addresses from the last recompute; hits return a copy made with ToList, so
        /// callers editing the result leave this list unchanged.
        /// </summary>
        public static ObservableList<IPAddress> LastIpV4BoardcastAddresses = null;

        /// <summary>
        /// Gets the IP addresses.
        /// </summary>
        /// <returns></returns>
        public static List<IPAddress> GetIPAddresses()
        {
            // Resolves the host's own name, so the list may hold both IPv4 and IPv6 addresses in
            // the order the resolver returns them.
            return Dns.GetHostAddresses(Dns.GetHostName()).ToList();
        }

        /// <summary>
        /// Gets the ipv4 addresses.
        /// </summary>
        /// <returns></returns>
        public static List<IPAddress> GetIPv4Addresses()
        {
            var ipv4 = new List<IPAddress>();

            foreach (var a in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                // Keeps only IPv4 addresses; the result is empty when the host resolves to no IPv4
                // address.
                if (a.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipv4.Add(a);
                }
            }
            return ipv4;
        }

        /// <summary>
        /// Gets the ipv6 addresses.
        /// </summary>
        /// <returns></returns>
        public static List<IPAddress> GetIPv6Addresses()
        {
            return Dns.GetHostAddresses(Dns.GetHostName()).Where(ip => ip.AddressFamily == AddressFamily.InterNetworkV6).ToList();
        }

        /// <summary>
        /// Gets the active network interfaces.
        /// </summary>
        /// <returns></returns>
        public static List<UnicastIPAddressInformation> GetActiveUnicastIPAddressInformations()
        {
            // Interfaces whose operational status is anything other than Up are skipped.
            var NICs = NetworkInterface.GetAllNetworkInterfaces().Where(netif => netif.OperationalStatus == OperationalStatus.Up);
            // IPv4 addresses must be DNS eligible; IPv6 addresses pass only if link-local or
            // site-local, so global IPv6 addresses are dropped.
            return NICs.SelectMany(netif => netif.GetIPProperties().UnicastAddresses)
                       .Where(ua => (ua.Address.AddressFamily == AddressFamily.InterNetwork && ua.IsDnsEligible) || (ua.Address.AddressFamily == AddressFamily.InterNetworkV6 && (ua.Address.IsIPv6LinkLocal || ua.Address.IsIPv6SiteLocal))).ToList();
        }

        /// <summary>
        /// Gets the active network interfaces.
        /// </summary>
        /// <returns></returns>
        public static List<UnicastIPAddressInformation> GetActiveUnicastIPAddressInformationsV4()
        {
            var NICs = NetworkInterface.GetAllNetworkInterfaces().Where(netif => netif.OperationalStatus == OperationalStatus.Up);
            // Same filter as above restricted to IPv4; this feeds the interface-based broadcast
            // lists.
            return NICs.SelectMany(netif => netif.GetIPProperties().UnicastAddresses)
                       .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork && ua.IsDnsEligible).ToList();
        }

        /// <summary>
        /// Gets the active network interfaces.
        /// </summary>
        /// <returns></returns>
        public static List<UnicastIPAddressInformation> GetActiveUnicastIPAddressInformationsV6()
        {
            var NICs = NetworkInterface.GetAllNetworkInterfaces().Where(netif => netif.OperationalStatus == OperationalStatus.Up);
            return NICs.SelectMany(netif => netif.GetIPProperties().UnicastAddresses)
                       .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetworkV6 && (ua.Address.IsIPv6LinkLocal || ua.Address.IsIPv6SiteLocal)).ToList();
        }

        /// <summary>
        /// Gets the ip4 broadcast address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="subnetMask">The subnet mask.</param>
        /// <returns></returns>
        public static IPAddress GetIPv4BroadcastAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            // Lengths differ when an IPv4 address meets an IPv6 mask or the reverse.
            if (ipAdressBytes.Length != subnetMaskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Gets the ip4 network address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="subnetMask">The subnet mask.</param>
        /// <returns></returns>
        public static IPAddress GetIPv4NetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }

        public static IPAddress GetIPv4SubnetMaskByClass(IPAddress address)
        {
            if (address != null)
            {
                uint first = (uint)address.GetAddressBytes()[0];
                if (first >= 0 && first <= 127) { return IPAddress.Parse("255.0.0.0"); }
                if (first >= 128 && first <= 191) { return IPAddress.Parse("255.255.0.0"); }
                if (first >= 192 && first <= 223) { return IPAddress.Parse("255.255.255.0"); }
            }
            // Reached for null or a first byte of 224 or more; with this all-zero mask every byte
            // ORs with 255, so the broadcast becomes 255.255.255.255.
            return IPAddress.Parse("0.0.0.0");
        }

        public static List<IPAddress> GetIPv4SubnetBroadcastAddressesByClass()
        {
            var ipv4 = GetIPv4Addresses();
            var bcastv4 = new List<IPAddress>();
            foreach (var ip in ipv4)
            {
                var mask = GetIPv4SubnetMaskByClass(ip);
                var bcast = GetIPv4BroadcastAddress(ip, mask);
                // The Contains check keeps one entry per broadcast address when several local
                // addresses share a subnet.
                if (!bcastv4.Contains(bcast)) bcastv4.Add(bcast);
            }
            return bcastv4;
        }

        public static List<IPAddress> GetIPv4SubnetBroadcastAddressesByNics()
        {
            var ipv4 = GetActiveUnicastIPAddressInformationsV4();
            var bcastv4 = new List<IPAddress>();
            foreach (var ip in ipv4)
            {
                // Uses the mask reported by the interface, so the broadcast matches the configured
                // prefix length.
                var mask = ip.IPv4Mask;
                var bcast = GetIPv4BroadcastAddress(ip.Address, mask);
                if (!bcastv4.Contains(bcast)) bcastv4.Add(bcast);
            }
            return bcastv4;
        }

        public static List<IPAddress> GetIPv4SubnetBroadcastAddressesCached()
        {
            var ipv4 = GetIPv4Addresses();
            // A hit needs the flag, both lists present and the current DNS IPv4 list equal to the
            // stored one.
            if (IPv4SubnetBroadcastAddressesCacheInitialized && (LastIpV4BoardcastAddresses != null) && (LastIpV4Addresses != null) && ipv4.SequenceEqual(LastIpV4Addresses))
            {
                return LastIpV4BoardcastAddresses.ToList();
            }

            // On a miss the broadcasts come from the interfaces, while the cache key stays the DNS
            // list read above.
            var ipv4infos = GetActiveUnicastIPAddressInformationsV4();
            var bcastv4 = new List<IPAddress>();

            foreach (var ip in ipv4infos)
            {
                var mask = ip.IPv4Mask;
                var bcast = GetIPv4BroadcastAddress(ip.Address, mask);
                if (!bcastv4.Contains(bcast)) bcastv4.Add(bcast);
            }

            // The first recompute creates the list; later ones refill the existing instance with
            // LoadFrom, so the same ObservableList object stays in the field.
            if (LastIpV4Addresses == null)
            {
                LastIpV4Addresses = new ObservableList<IPAddress>(ipv4);
            }
            else
            {
                LastIpV4Addresses.LoadFrom(ipv4);
            }

            if (LastIpV4BoardcastAddresses == null)
            {
                LastIpV4BoardcastAddresses = new ObservableList<IPAddress>(bcastv4);
            }
            else
            {
                LastIpV4BoardcastAddresses.LoadFrom(bcastv4);
            }

            // Set last so the flag only turns true once both lists exist.
            IPv4SubnetBroadcastAddressesCacheInitialized = true;

            return bcastv4;
        }

        /// <summary>
        /// Determines whether the specified adress in in the same subnet.
        /// </summary>
        /// <param name="address2">The adress2.</param>
        /// <param name="address">The address.</param>
        /// <param name="subnetMask">The subnet mask.</param>
        /// <returns></returns>
        public static bool IsInSameSubnet(this IPAddress address2, IPAddress address, IPAddress subnetMask)
        {
            IPAddress network1 = GetIPv4NetworkAddress(address, subnetMask);
            IPAddress network2 = GetIPv4NetworkAddress(address2, subnetMask);

            return network1.Equals(network2);
        }
    }
}
