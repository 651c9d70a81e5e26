using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace norririo.resources.Helper
{
    /// <summary>
    /// Helpers for local addresses and IPv4 subnet arithmetic. The address lists come either from
    /// resolving the host name or from interfaces that are up, so the results follow the machine's
    /// current network state.
    /// </summary>
    public static class IPAddressExtensions
    {
        public static List<IPAddress> GetIPAddresses()
        {
            return Dns.GetHostAddresses(Dns.GetHostName()).ToList();
        }

        public static List<IPAddress> GetIPv4Addresses()
        {
            var ret = new List<IPAddress>();
            // Keeps only IPv4 (InterNetwork) entries, in the order the resolver returned them.
            foreach (var ipaddress in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ipaddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    ret.Add(ipaddress);
                }
            }
            return ret;
        }

        public static List<IPAddress> GetIPv6Addresses()
        {
            return Dns.GetHostAddresses(Dns.GetHostName()).Where(ip => ip.AddressFamily == AddressFamily.InterNetworkV6).ToList();
        }


        /// <summary>
        /// return all unicast ip addresses
        /// </summary>
        /// <returns></returns>
        public static List<UnicastIPAddressInformation> GetActiveUnicastIPAddressInformations()
        {
            //get all operational network interfaces and select their appropriately filtered unicast addresses
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(netif => netif.OperationalStatus == OperationalStatus.Up)
                .SelectMany(netif => netif.GetIPProperties().UnicastAddresses)
                .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork && ua.IsDnsEligible || (ua.Address.AddressFamily == AddressFamily.InterNetworkV6 && (ua.Address.IsIPv6LinkLocal || ua.Address.IsIPv6SiteLocal)))
                .ToList();
        }

        /// <summary>
        /// Only DNS-eligible IPv4 addresses from interfaces that are up.
        /// </summary>
        public static List<UnicastIPAddressInformation> GetActiveUnicastIPAddressInformationsV4()
        {
            //get all operational network interfaces and select their appropriately filtered unicast addresses
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(netif => netif.OperationalStatus == OperationalStatus.Up)
                .SelectMany(netif => netif.GetIPProperties().UnicastAddresses)
                .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork && ua.IsDnsEligible)
                .ToList();
        }

        /// <summary>
        /// Only link-local or site-local IPv6 addresses are kept; global IPv6 addresses are left
        /// out.
        /// </summary>
        public static List<UnicastIPAddressInformation> GetActiveUnicastIPAddressInformationsV6()
        {
            //get all operational network interfaces and select their appropriately filtered unicast addresses
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(netif => netif.OperationalStatus == OperationalStatus.Up)
                .SelectMany(netif => netif.GetIPProperties().UnicastAddresses)
                .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetworkV6 && (ua.Address.IsIPv6LinkLocal || ua.Address.IsIPv6SiteLocal))
                .ToList();
        }

        /// <summary>
        /// Calculate returns the broadcast address for the specified IP address and subnet mask
        /// </summary>
        /// <param name="address">The IP address for which the broadcast address should be calculated</param>
        /// <param name="subnetMask">The subnet mask of the IP address</param>
        /// <returns>Returns the broadcast address as an <see cref="IPAddress"/> instance.</returns>
        public static IPAddress GetIPv4BroadcastAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            // IPv4 addresses have 4 bytes and IPv6 addresses have 16, so mixing the two families
            // throws here instead of giving a truncated result.
            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new System.ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Calculates the network address for the specified IP address and subnet mask
        /// </summary>
        /// <param name="address">The IP address for which the network address should be calculated</param>
        /// <param name="subnetMask">The subnet mask of the IP address</param>
        /// <returns>Returns the network address as an <see cref="IPAddress"/> instance.</returns>
        public static IPAddress GetIPv4NetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new System.ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Picks the classful default mask from the first octet alone. A null input, or a first
        /// octet of 224 or above (classes D and E), yields 0.0.0.0.
        /// </summary>
        public static IPAddress GetIPv4SubnetMaskByClass(IPAddress address)
        {
            if (null!=address)
            {
                var addressBytes = address.GetAddressBytes();
                var intVal = addressBytes[0]; //the first octet defines the ip-class
                                              // Class A        : 0   - 127 
                                              // Class B        : 128 - 191
                                              // Class C        : 192 - 223
                                              // Class D        : 224 - 239 (multicasts)
                                              // Class E        : 240 - 255 (reserved)

                if (0 <= intVal && intVal <= 127)
                {
                    return IPAddress.Parse("255.0.0.0"); //ClassA
                }
                else if (128 <= intVal && intVal <= 191)
                {
                    return IPAddress.Parse("255.255.0.0"); //ClassB
                }
                else if (192 <= intVal && intVal <= 223)
                {
                    return IPAddress.Parse("255.255.255.0"); //ClassC
                }

            }
            return IPAddress.Parse("0.0.0.0");

        }

        public static List<IPAddress> GetIPv4SubnetBroadcastAddressesByClass()
        {
            var ipadresses = GetIPv4Addresses();
            var returnValue = new List<IPAddress>();
            foreach (var ip in ipadresses)
            {
                var subnetMask = GetIPv4SubnetMaskByClass(ip);
                var broadcastIp = GetIPv4BroadcastAddress(ip, subnetMask);
                // IPAddress compares by value, so several local addresses in one subnet add a
                // single entry.
                if (returnValue.Contains(broadcastIp) == false)
                {
                    returnValue.Add(broadcastIp);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Uses each interface's own mask instead of the classful guess. Loopback interfaces and
        /// interfaces that are not up are skipped.
        /// </summary>
        public static List<IPAddress> GetIPv4SubnetBroadcastAddressesByNics()
        {
            var unicasts = NetworkInterface.GetAllNetworkInterfaces()
                .Where(netif => netif.OperationalStatus == OperationalStatus.Up && 
                                netif.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToList()
                .SelectMany(netif => netif.GetIPProperties().UnicastAddresses)
                .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork)
                .ToList();
            var returnValue = new List<IPAddress>();
            foreach (var unicast in unicasts)
            {
                var subnetMask = unicast.IPv4Mask;
                var broadcastIp = GetIPv4BroadcastAddress(unicast.Address, subnetMask);
                if (returnValue.Contains(broadcastIp) == false)
                {
                    returnValue.Add(broadcastIp);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Calculates the broadcast address for the specified IP address and subnet mask
        /// </summary>
        /// <param name="address">The IP address for which the broadcast address should be calculated</param>
        /// <param name="subnetMask">The subnet mask of the IP address</param>
        /// <returns>Returns the broadcast address as an <see cref="IPAddress"/> instance.</returns>
        public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnetMask)
        {
            // Same computation as GetIPv4BroadcastAddress. The length check only requires the mask
            // to match the address family, so a 16-byte mask works with an IPv6 address.
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new System.ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Calculates the network address for the specified IP address and subnet mask
        /// </summary>
        /// <param name="address">The IP address for which the network address should be calculated</param>
        /// <param name="subnetMask">The subnet mask of the IP address</param>
        /// <returns>Returns the network address as an <see cref="IPAddress"/> instance.</returns>
        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new System.ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// The extended instance is address2. Both addresses are masked with the same mask, so the
        /// result says whether address2 lies in address's network. Mixing IPv4 and IPv6 throws
        /// ArgumentException.
        /// </summary>
        public static bool IsInSameSubnet(this IPAddress address2, IPAddress address, IPAddress subnetMask)
        {
            IPAddress network1 = address.GetNetworkAddress(subnetMask);
            IPAddress network2 = address2.GetNetworkAddress(subnetMask);

            return network1.Equals(network2);
        }
    }


}
