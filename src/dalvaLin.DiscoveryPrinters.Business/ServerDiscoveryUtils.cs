/*
 * Works out local IPv4 networks and steps through addresses. GetServerAddress gathers each
 * non-loopback IPv4 address with its mask and its adapter's MAC. LoadIPBroadcastLocal turns each
 * address and mask pair into a broadcast address with GetBroadcastAddress and keeps the distinct
 * ones. GetNextIp steps a dotted address by one with carry, and RangeIPSearch uses it to walk its
 * range. All members are static and share no state.
 */
using dalvaLin.Monitor.Business;

namespace dalvaLin.DiscoveryPrinters.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;

    public class ServerDiscoveryUtils
    {
        /// <summary>
        /// ips and masks line up by index. macs can be shorter, because adapters with an empty
        /// physical address add nothing, so its index need not match.
        /// </summary>
        private static void GetServerAddress(ref string[] ips, ref string[] masks, ref string[] macs)
        {
            List<string> addresses = new List<string>();
            List<string> mascaras = new List<string>();
            List<string> macsEndereco = new List<string>();

            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                IEnumerable<UnicastIPAddressInformation> validAddresses = adapter.GetIPProperties().UnicastAddresses.Where(uni => uni.Address.AddressFamily == AddressFamily.InterNetwork && !uni.Address.Equals(IPAddress.Loopback) && uni.IPv4Mask != null);

                foreach (UnicastIPAddressInformation address in validAddresses)
                {
                    addresses.Add(address.Address.ToString());
                    mascaras.Add(address.IPv4Mask.ToString());
                    // The MAC is read once per kept address, so an adapter with two IPv4 addresses
                    // adds its MAC twice.
                    byte[] macAddressBytes = adapter.GetPhysicalAddress().GetAddressBytes();
                    
                    if (macAddressBytes.Length != 0)
                    {
                        //Convert mac on readeble format
                        var macAddressStr = macAddressBytes.Select(x => x.ToString("X02")).ToArray();
                        macsEndereco.Add(string.Join("-", macAddressStr));
                    }
                }
            }

            ips = addresses.ToArray();
            masks = mascaras.ToArray();
            macs = macsEndereco.ToArray();
        }

        public static List<IPBroadcast> LoadIPBroadcastLocal()
        {
            List<IPBroadcast> broadcastList = new List<IPBroadcast>();

            string[] serverIps = null;
            string[] serverMasks = null;
            string[] serverMacAddresses = null;
            GetServerAddress(ref serverIps, ref serverMasks, ref serverMacAddresses);

            // Only the address and mask arrays are used, and they share one index.
            for (int i = 0; i < serverIps.Length; i++)
            {
                IPBroadcast ipBroadcast = new IPBroadcast();
                ipBroadcast.Mask = serverMasks[i];
                ipBroadcast.IPAddress = GetBroadcastAddress(IPAddress.Parse(serverIps[i]), IPAddress.Parse(serverMasks[i])).ToString();

                // Which entries count as duplicates depends on how IPBroadcast defines equality.
                if (!broadcastList.Contains(ipBroadcast))
                {
                    broadcastList.Add(ipBroadcast);
                }
            }

            return broadcastList;
        }
        public static IPAddress GetBroadcastAddress(IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                return null;

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Returns null unless the input has exactly four parts and each part parses as a byte.
        /// </summary>
        public static string GetNextIp(string ip)
        {
            string[] numbers = ip.Split('.');
            // Octets are pushed in order, so popping yields the last octet first.
            Stack<byte> ipNumbers = new Stack<byte>();
            if (!(numbers.Length == 4))
                return null;

            byte octet;

            for (int i = 0; i < numbers.Length; i++)
            {
                if (byte.TryParse(numbers[i], out octet))
                {
                    ipNumbers.Push(octet);
                }
                else
                {
                    return null;
                }
            }

            // Pushing the popped octets onto a second stack restores their original order.
            Stack<byte> outStack = new Stack<byte>();
            bool reset = false;
            int iteration = 0;

            while (ipNumbers.Count > 0)
            {
                byte pop = ipNumbers.Pop();
                // Only the last octet is always changed; a higher octet changes only while a 255
                // is rolling over to 0.
                if (iteration == 0)
                {
                    //Is the last position of the ip                
                    if (pop == 255)
                    {
                        pop = 0;
                        reset = true;
                    }
                    else
                    {
                        pop += 1;
                        //Control the continuity of the sequence
                        reset = false;
                    }
                }
                else if (reset == true)
                {
                    if (pop == 255)
                    {
                        pop = 0;
                        reset = true;
                    }
                    else
                    {
                        pop += 1;
                        //Control the continuity of the sequence
                        reset = false;
                    }
                }
                outStack.Push(pop);
                iteration++;
            }
            // Pops return the first octet first, rebuilding the dotted form in order.
            return outStack.Pop() + "." + outStack.Pop() + "." + outStack.Pop() + "." + outStack.Pop();
        }
    }
}
