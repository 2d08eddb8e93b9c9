// Stand-in for the outside SNMP library: BER encoding and decoding of SNMP messages (RFC 1157,
// RFC 3416, RFC 3412), and the UDP exchange with timeout and retries shared by every request.
using System.Net;
using System.Net.Sockets;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace JalvaTec.Core.Net.Protocols.SNMP
{
    /// <summary>One decoded TLV: its tag, and where its content lies in the buffer it came from.</summary>
    internal readonly struct Tlv
    {
        public readonly byte Tag;
        public readonly byte[] Buffer;
        public readonly int Offset;
        public readonly int Length;

        public Tlv(byte tag, byte[] buffer, int offset, int length)
        {
            Tag = tag;
            Buffer = buffer;
            Offset = offset;
            Length = length;
        }

        public byte[] Content => Buffer.AsSpan(Offset, Length).ToArray();

        /// <summary>The TLVs inside this one (for SEQUENCE and PDU tags).</summary>
        public List<Tlv> Children()
        {
            var list = new List<Tlv>();
            int pos = Offset;
            int end = Offset + Length;
            while (pos < end)
            {
                list.Add(Ber.Read(Buffer, ref pos, end));
            }
            return list;
        }
    }

    internal static class Ber
    {
        public const byte Sequence = 0x30;

        public static Tlv Read(byte[] buffer, ref int pos, int end)
        {
            if (pos + 2 > end)
            {
                throw new SnmpException("Truncated BER data");
            }

            byte tag = buffer[pos++];
            int length = buffer[pos++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                if (count == 0 || count > 4 || pos + count > end)
                {
                    throw new SnmpException("Bad BER length");
                }
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | buffer[pos++];
                }
            }
            if (length < 0 || pos + length > end)
            {
                throw new SnmpException("Truncated BER data");
            }

            var tlv = new Tlv(tag, buffer, pos, length);
            pos += length;
            return tlv;
        }

        public static Tlv Decode(byte[] buffer)
        {
            int pos = 0;
            return Read(buffer, ref pos, buffer.Length);
        }

        public static byte[] Length(int length)
        {
            if (length < 0x80)
            {
                return new[] { (byte)length };
            }
            if (length <= 0xFF)
            {
                return new byte[] { 0x81, (byte)length };
            }
            if (length <= 0xFFFF)
            {
                return new byte[] { 0x82, (byte)(length >> 8), (byte)length };
            }
            return new byte[] { 0x83, (byte)(length >> 16), (byte)(length >> 8), (byte)length };
        }

        public static byte[] Encode(byte tag, byte[] content)
        {
            byte[] length = Length(content.Length);
            var result = new byte[1 + length.Length + content.Length];
            result[0] = tag;
            length.CopyTo(result, 1);
            content.CopyTo(result, 1 + length.Length);
            return result;
        }

        public static byte[] Encode(byte tag, params byte[][] parts)
        {
            return Encode(tag, parts.SelectMany(p => p).ToArray());
        }

        public static byte[] Integer(long value) => Encode(0x02, IntegerContent(value));

        public static byte[] OctetString(byte[] value) => Encode(0x04, value ?? Array.Empty<byte>());

        /// <summary>Minimal two's complement big-endian content of a signed integer.</summary>
        public static byte[] IntegerContent(long value)
        {
            var bytes = new List<byte>();
            for (int i = 7; i >= 0; i--)
            {
                bytes.Add((byte)(value >> (i * 8)));
            }
            while (bytes.Count > 1 &&
                   ((bytes[0] == 0x00 && (bytes[1] & 0x80) == 0) || (bytes[0] == 0xFF && (bytes[1] & 0x80) != 0)))
            {
                bytes.RemoveAt(0);
            }
            return bytes.ToArray();
        }

        /// <summary>Content of an unsigned value (Counter32, Gauge32, TimeTicks, Counter64).</summary>
        public static byte[] UnsignedContent(ulong value)
        {
            var bytes = new List<byte>();
            for (int i = 7; i >= 0; i--)
            {
                bytes.Add((byte)(value >> (i * 8)));
            }
            while (bytes.Count > 1 && bytes[0] == 0x00 && (bytes[1] & 0x80) == 0)
            {
                bytes.RemoveAt(0);
            }
            if ((bytes[0] & 0x80) != 0)
            {
                bytes.Insert(0, 0x00);
            }
            return bytes.ToArray();
        }

        public static long ToInt64(byte[] content)
        {
            if (content.Length == 0)
            {
                return 0;
            }
            long value = (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        public static ulong ToUInt64(byte[] content)
        {
            ulong value = 0;
            foreach (byte b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        public static int ToInt32(Tlv tlv) => (int)ToInt64(tlv.Content);

        /// <summary>Builds a value object from a decoded TLV.</summary>
        public static ISnmpData ToData(Tlv tlv)
        {
            switch (tlv.Tag)
            {
                case 0x02:
                    return new Integer32((int)ToInt64(tlv.Content));
                case 0x04:
                    return new OctetString(tlv.Content);
                case 0x06:
                    return new ObjectIdentifier(tlv.Content);
                default:
                    return new SnmpValue((SnmpType)tlv.Tag, tlv.Content);
            }
        }

        /// <summary>TLV of a value: its type code on the wire, then its content octets.</summary>
        public static byte[] EncodeData(ISnmpData data)
        {
            if (data == null)
            {
                return new byte[] { 0x05, 0x00 };
            }
            byte tag = data.TypeCode == SnmpType.Unsigned32 ? (byte)SnmpType.Gauge32 : (byte)data.TypeCode;
            return Encode(tag, data.ToBytes());
        }

        public static byte[] EncodeVariables(IList<Variable> variables)
        {
            return Encode(Sequence, variables.Select(v => Encode(Sequence, Encode(0x06, v.Id.ToBytes()), EncodeData(v.Data))).ToArray());
        }

        /// <summary>
        /// A PDU. For GetBulk the two middle integers are non-repeaters and max-repetitions, for the
        /// others error-status and error-index.
        /// </summary>
        public static byte[] EncodePdu(SnmpType type, int requestId, int second, int third, IList<Variable> variables)
        {
            return Encode((byte)type, Integer(requestId), Integer(second), Integer(third), EncodeVariables(variables));
        }

        public static List<Variable> DecodeVariables(Tlv list)
        {
            var result = new List<Variable>();
            foreach (Tlv varbind in list.Children())
            {
                List<Tlv> pair = varbind.Children();
                result.Add(new Variable(new ObjectIdentifier(pair[0].Content), ToData(pair[1])));
            }
            return result;
        }

        public static IPAddress Resolve(string host)
        {
            if (IPAddress.TryParse(host, out IPAddress address))
            {
                return address;
            }
            IPAddress[] addresses = Dns.GetHostAddresses(host);
            return addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.First();
        }

        /// <summary>
        /// Sends the request and waits timeout milliseconds for a reply that <paramref name="matches"/>
        /// accepts; sends again up to <paramref name="retries"/> more times. Null when nothing answered.
        /// </summary>
        public static byte[] Exchange(IPEndPoint endPoint, byte[] request, int timeout, int retries, Func<byte[], bool> matches)
        {
            using var socket = new Socket(endPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.Connect(endPoint);
            var buffer = new byte[65535];
            for (int attempt = 0; attempt <= Math.Max(0, retries); attempt++)
            {
                try
                {
                    socket.Send(request);
                }
                catch (SocketException)
                {
                    continue;
                }

                DateTime deadline = DateTime.UtcNow.AddMilliseconds(Math.Max(1, timeout));
                while (true)
                {
                    int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0 || !socket.Poll(left * 1000, SelectMode.SelectRead))
                    {
                        break;
                    }
                    int received;
                    try
                    {
                        received = socket.Receive(buffer);
                    }
                    catch (SocketException)
                    {
                        // Port unreachable: nothing listens there; counts as an attempt without answer.
                        break;
                    }
                    byte[] reply = buffer.AsSpan(0, received).ToArray();
                    try
                    {
                        if (matches(reply))
                        {
                            return reply;
                        }
                    }
                    catch (Exception ex) when (ex is SnmpException || ex is ArgumentException || ex is IndexOutOfRangeException)
                    {
                        // A malformed datagram is ignored like any reply that isn't ours.
                    }
                }
            }
            return null;
        }
    }
}
