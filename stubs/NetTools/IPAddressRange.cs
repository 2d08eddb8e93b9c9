// Stand-in for the IPAddressRange library (NetTools.IPAddressRange, not served here): a range
// from a first to a last address, and whether an address lies in it.
using System.Net;

namespace NetTools;

/// <summary>
/// Only the begin-and-end constructor and Contains are here; the library's class also parses range
/// strings and enumerates its addresses.
/// </summary>
public class IPAddressRange
{
    public IPAddress Begin { get; }
    public IPAddress End { get; }

    public IPAddressRange(IPAddress begin, IPAddress end)
    {
        Begin = begin ?? throw new ArgumentNullException(nameof(begin));
        End = end ?? throw new ArgumentNullException(nameof(end));
        if (Begin.AddressFamily != End.AddressFamily)
            throw new ArgumentException("Begin and end are of different address families.", nameof(end));
        if (Compare(Begin.GetAddressBytes(), End.GetAddressBytes()) > 0)
            throw new ArgumentException("Begin must be lower than or equal to end.", nameof(begin));
    }

    public bool Contains(IPAddress ipaddress)
    {
        if (ipaddress == null || ipaddress.AddressFamily != Begin.AddressFamily) return false;
        var bytes = ipaddress.GetAddressBytes();
        return Compare(Begin.GetAddressBytes(), bytes) <= 0 && Compare(bytes, End.GetAddressBytes()) <= 0;
    }

    private static int Compare(byte[] left, byte[] right)
    {
        for (var i = 0; i < left.Length; i++)
        {
            if (left[i] != right[i]) return left[i].CompareTo(right[i]);
        }
        return 0;
    }
}
