/*
 * Holds the broadcast addresses and IP ranges that a discovery search covers, and rejects null
 * lists at construction so both public fields start out non-null.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;

namespace dalvaLin.DiscoveryPrinters.Business;

public class DiscoveryInput
{
    public List<IPBroadcast> IpBroadcastListToSearch;
    public List<IPRange> IpRangeListToSearch;

    public DiscoveryInput
        (List<IPBroadcast> ipBroadcastListToSearch,
        List<IPRange> ipRangeListToSearch)
    {
        // Empty lists are accepted; only null throws, naming the parameter.
        IpBroadcastListToSearch = ipBroadcastListToSearch ?? throw new ArgumentNullException(nameof(ipBroadcastListToSearch));
        IpRangeListToSearch = ipRangeListToSearch ?? throw new ArgumentNullException(nameof(ipRangeListToSearch));
    }
}
