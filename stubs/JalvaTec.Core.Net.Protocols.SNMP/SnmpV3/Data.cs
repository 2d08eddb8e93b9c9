// Stand-in for the outside SNMP library: the value types (OctetString, ObjectIdentifier, Integer32,
// Variable), the SnmpType codes and VersionCode. ToString gives the text the callers parse:
// decimal numbers, dotted OIDs with a leading dot, text for printable octet strings and upper-case
// hex pairs ("00 1B 78 AA BB CC") for the others; an absent value (noSuch*, endOfMibView, NULL)
// gives an empty string.
using System.Text;

namespace JalvaTec.Core.Net.Protocols.SNMP.SnmpV3
{
    /// <summary>SMI and PDU type codes; the value is the BER tag on the wire.</summary>
    public enum SnmpType
    {
        Integer32 = 0x02,
        OctetString = 0x04,
        Null = 0x05,
        ObjectIdentifier = 0x06,
        Sequence = 0x30,
        IPAddress = 0x40,
        Counter32 = 0x41,
        Gauge32 = 0x42,
        TimeTicks = 0x43,
        Opaque = 0x44,
        Counter64 = 0x46,
        /// <summary>Sent as Gauge32 (same tag); a Gauge32 on the wire decodes as Gauge32.</summary>
        Unsigned32 = 0x47,
        NoSuchObject = 0x80,
        NoSuchInstance = 0x81,
        EndOfMibView = 0x82,
        GetRequestPdu = 0xA0,
        GetNextRequestPdu = 0xA1,
        ResponsePdu = 0xA2,
        SetRequestPdu = 0xA3,
        GetBulkRequestPdu = 0xA5,
        ReportPdu = 0xA8,
    }

    public enum VersionCode
    {
        V1 = 0,
        V2 = 1,
        V3 = 3,
    }

    public interface ISnmpData
    {
        SnmpType TypeCode { get; }

        /// <summary>The content octets of the value (no tag or length).</summary>
        byte[] ToBytes();
    }

    public sealed class OctetString : ISnmpData
    {
        private readonly byte[] _raw;

        public OctetString(string content)
        {
            _raw = Encoding.UTF8.GetBytes(content ?? string.Empty);
        }

        public OctetString(byte[] raw)
        {
            _raw = raw ?? Array.Empty<byte>();
        }

        public static OctetString Empty => new OctetString(Array.Empty<byte>());

        public SnmpType TypeCode => SnmpType.OctetString;

        public byte[] ToBytes() => (byte[])_raw.Clone();

        internal byte[] Raw => _raw;

        public override string ToString()
        {
            int length = _raw.Length;
            while (length > 0 && _raw[length - 1] == 0)
            {
                length--;
            }

            bool printable = true;
            for (int i = 0; i < length; i++)
            {
                byte b = _raw[i];
                if ((b < 0x20 || b > 0x7E) && b != 0x09 && b != 0x0A && b != 0x0D)
                {
                    printable = false;
                    break;
                }
            }

            // A value of NUL bytes only is binary, not an empty text.
            return printable && (length > 0 || _raw.Length == 0) ? Encoding.ASCII.GetString(_raw, 0, length) : ToHex(_raw);
        }

        internal static string ToHex(byte[] bytes) => string.Join(" ", bytes.Select(b => b.ToString("X2")));
    }

    public sealed class ObjectIdentifier : ISnmpData
    {
        private readonly uint[] _arcs;

        public ObjectIdentifier(string text)
        {
            _arcs = (text ?? string.Empty).Trim().TrimStart('.').Split('.', StringSplitOptions.RemoveEmptyEntries)
                .Select(uint.Parse).ToArray();
            if (_arcs.Length == 0 || _arcs[0] > 2)
            {
                throw new ArgumentException($"Invalid object identifier '{text}'");
            }
            if (_arcs.Length == 1)
            {
                // ".1" is encoded as its first sub-identifier, 1.0.
                _arcs = new[] { _arcs[0], 0u };
            }
        }

        /// <summary>Decodes BER content octets.</summary>
        internal ObjectIdentifier(byte[] content)
        {
            var arcs = new List<uint>();
            ulong value = 0;
            foreach (byte b in content)
            {
                value = (value << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    if (arcs.Count == 0)
                    {
                        uint first = value < 40 ? 0u : value < 80 ? 1u : 2u;
                        arcs.Add(first);
                        arcs.Add((uint)(value - first * 40));
                    }
                    else
                    {
                        arcs.Add((uint)value);
                    }
                    value = 0;
                }
            }
            _arcs = arcs.ToArray();
        }

        public SnmpType TypeCode => SnmpType.ObjectIdentifier;

        internal uint[] Arcs => _arcs;

        public byte[] ToBytes()
        {
            var bytes = new List<byte>();
            var values = new List<ulong> { _arcs[0] * 40UL + _arcs[1] };
            values.AddRange(_arcs.Skip(2).Select(a => (ulong)a));
            foreach (ulong v in values)
            {
                var chunk = new Stack<byte>();
                ulong rest = v;
                chunk.Push((byte)(rest & 0x7F));
                rest >>= 7;
                while (rest > 0)
                {
                    chunk.Push((byte)(0x80 | (rest & 0x7F)));
                    rest >>= 7;
                }
                bytes.AddRange(chunk);
            }
            return bytes.ToArray();
        }

        public override string ToString() => "." + string.Join(".", _arcs);
    }

    public sealed class Integer32 : ISnmpData
    {
        private readonly int _value;

        public Integer32(int value)
        {
            _value = value;
        }

        public SnmpType TypeCode => SnmpType.Integer32;

        public int ToInt32() => _value;

        public byte[] ToBytes() => Ber.IntegerContent(_value);

        public override string ToString() => _value.ToString();
    }

    /// <summary>Any other value: NULL, IpAddress, counters, gauges, time ticks, opaque, noSuch*, endOfMibView.</summary>
    internal sealed class SnmpValue : ISnmpData
    {
        private readonly byte[] _content;

        public SnmpValue(SnmpType type, byte[] content)
        {
            TypeCode = type;
            _content = content ?? Array.Empty<byte>();
        }

        public SnmpType TypeCode { get; }

        public byte[] ToBytes() => (byte[])_content.Clone();

        public override string ToString()
        {
            switch (TypeCode)
            {
                case SnmpType.Counter32:
                case SnmpType.Gauge32:
                case SnmpType.Unsigned32:
                case SnmpType.TimeTicks:
                case SnmpType.Counter64:
                    return Ber.ToUInt64(_content).ToString();
                case SnmpType.IPAddress:
                    return string.Join(".", _content.Select(b => b.ToString()));
                case SnmpType.Null:
                case SnmpType.NoSuchObject:
                case SnmpType.NoSuchInstance:
                case SnmpType.EndOfMibView:
                    return string.Empty;
                default:
                    return OctetString.ToHex(_content);
            }
        }
    }

    public sealed class Variable
    {
        public Variable(ObjectIdentifier id)
            : this(id, new SnmpValue(SnmpType.Null, null))
        {
        }

        public Variable(ObjectIdentifier id, ISnmpData data)
        {
            Id = id;
            Data = data;
        }

        public ObjectIdentifier Id { get; }

        public ISnmpData Data { get; }

        /// <summary>True for noSuchObject, noSuchInstance and endOfMibView.</summary>
        internal bool IsException => Data.TypeCode == SnmpType.NoSuchObject || Data.TypeCode == SnmpType.NoSuchInstance || Data.TypeCode == SnmpType.EndOfMibView;
    }
}
