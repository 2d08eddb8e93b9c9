// Stand-in for the IPAddressRange library (NetTools.IPAddressRange; the NuGet package is not served
// here): an inclusive range between two addresses of the same family, with the members the
// printer network agent calls.
using System.Net;

namespace NetTools;

public class IPAddressRange
{
    public IPAddress Begin { get; set; }
    public IPAddress End { get; set; }

    public IPAddressRange(IPAddress begin, IPAddress end)
    {
        Begin = begin;
        End = end;
    }

    /// <summary>True when the address lies between Begin and End, both included.</summary>
    public bool Contains(IPAddress ipaddress)
    {
        if (ipaddress.AddressFamily != Begin.AddressFamily) return false;
        var address = ipaddress.GetAddressBytes();
        return Compare(Begin.GetAddressBytes(), address) <= 0 && Compare(address, End.GetAddressBytes()) <= 0;
    }

    private static int Compare(byte[] left, byte[] right)
    {
        for (int i = 0; i < left.Length && i < right.Length; i++)
        {
            if (left[i] != right[i]) return left[i].CompareTo(right[i]);
        }
        return left.Length.CompareTo(right.Length);
    }
}
