// Stand-in for the outside SNMP library: the community-based (v2c) facade. Timeouts are in
// milliseconds and retries count the sends after the first. A missing object (noSuchName,
// noSuchObject, noSuchInstance, endOfMibView) or no answer gives null; GetNextResponse then also
// sets the oid to an empty string. Other error statuses throw SnmpException.
using System.Net;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace JalvaTec.Core.Net.Protocols.SNMP
{
    public enum SnmpVariableType
    {
        OctetStringType,
        IntegerType,
        NullType,
        ObjectIdentifierType,
        IpAddressSmiType,
        Counter32SmiType,
        Gauge32SmiType,
        TimeTicksSmiType,
        OpaqueType,
        Counter64SmiType,
        UInteger32SmiType,
        NoSuchObjectExceptionType,
        NoSuchInstanceExceptionType,
        EndOfMibViewExceptionType,
    }

    public class SnmpException : Exception
    {
        public SnmpException(string message) : base(message) { }

        public SnmpException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>The address, community and timing of one SNMP agent.</summary>
    public class Agent
    {
        public Agent(string host, string community, int timeout, int retries, int port)
        {
            Host = host;
            Community = community;
            Timeout = timeout;
            Retries = retries;
            Port = port;
        }

        public string Host { get; set; }
        public string Community { get; set; }
        public int Timeout { get; set; }
        public int Retries { get; set; }
        public int Port { get; set; }
    }

    public class SnmpVariable
    {
        public SnmpVariable(string oid)
        {
            ObjectIdentifier = oid;
        }

        public string ObjectIdentifier { get; set; }

        /// <summary>The value; its ToString gives the value's text.</summary>
        public object Value { get; set; }

        /// <summary>The raw content octets of the value; null for a missing object.</summary>
        public byte[] ValueByte { get; set; }

        public SnmpVariableType Type { get; set; }

        internal static SnmpVariable From(Variable variable)
        {
            var result = new SnmpVariable(variable.Id.ToString()) { Type = ToVariableType(variable.Data.TypeCode) };
            if (!variable.IsException)
            {
                result.Value = variable.Data;
                result.ValueByte = variable.Data.ToBytes();
            }
            return result;
        }

        internal static SnmpVariableType ToVariableType(SnmpType type)
        {
            switch (type)
            {
                case SnmpType.Integer32: return SnmpVariableType.IntegerType;
                case SnmpType.OctetString: return SnmpVariableType.OctetStringType;
                case SnmpType.ObjectIdentifier: return SnmpVariableType.ObjectIdentifierType;
                case SnmpType.IPAddress: return SnmpVariableType.IpAddressSmiType;
                case SnmpType.Counter32: return SnmpVariableType.Counter32SmiType;
                case SnmpType.Gauge32: return SnmpVariableType.Gauge32SmiType;
                case SnmpType.TimeTicks: return SnmpVariableType.TimeTicksSmiType;
                case SnmpType.Opaque: return SnmpVariableType.OpaqueType;
                case SnmpType.Counter64: return SnmpVariableType.Counter64SmiType;
                case SnmpType.Unsigned32: return SnmpVariableType.UInteger32SmiType;
                case SnmpType.NoSuchObject: return SnmpVariableType.NoSuchObjectExceptionType;
                case SnmpType.NoSuchInstance: return SnmpVariableType.NoSuchInstanceExceptionType;
                case SnmpType.EndOfMibView: return SnmpVariableType.EndOfMibViewExceptionType;
                default: return SnmpVariableType.NullType;
            }
        }
    }

    public static class SnmpManager
    {
        /// <summary>Used by the calls that take no port, timeout or retries.</summary>
        public static int DefaultPort { get; set; } = 161;
        public static int DefaultTimeout { get; set; } = 3000;
        public static int DefaultRetries { get; set; } = 3;

        private const int NoSuchName = 2;
        private static int _requestId = Environment.TickCount & 0x3FFFFFFF;

        public static object GetResponse(string oid, string host, string community, int port, int retries, int timeout)
        {
            Variable variable = Request(SnmpType.GetRequestPdu, 0, 0, new[] { oid }, host, community, port, timeout, retries)?.FirstOrDefault();
            return variable == null || variable.IsException ? null : variable.Data;
        }

        public static object GetResponse(string oid, string host, string community)
        {
            return GetResponse(oid, host, community, DefaultPort, DefaultRetries, DefaultTimeout);
        }

        public static List<SnmpVariable> GetResponseArray(string[] oids, Agent agent)
        {
            return Request(SnmpType.GetRequestPdu, 0, 0, oids, agent.Host, agent.Community, agent.Port, agent.Timeout, agent.Retries)
                ?.Select(SnmpVariable.From).ToList();
        }

        /// <summary>Sets oid to the next object's OID (with its leading dot), or to "" past the end.</summary>
        public static object GetNextResponse(ref string oid, string host, string community)
        {
            Variable variable = Request(SnmpType.GetNextRequestPdu, 0, 0, new[] { oid }, host, community, DefaultPort, DefaultTimeout, DefaultRetries)?.FirstOrDefault();
            if (variable == null || variable.IsException)
            {
                oid = string.Empty;
                return null;
            }
            oid = variable.Id.ToString();
            return variable.Data;
        }

        public static void SetResponse(string oid, string value, SnmpVariableType type, string host, string community)
        {
            var variable = new Variable(new ObjectIdentifier(oid), ToData(value, type));
            List<Variable> result = Exchange(SnmpType.SetRequestPdu, 0, 0, new List<Variable> { variable }, host, community, DefaultPort, DefaultTimeout, DefaultRetries, out int errorStatus);
            if (result == null)
            {
                throw new SnmpException($"No answer from {host}");
            }
            if (errorStatus != 0)
            {
                throw new SnmpException($"Set of {oid} failed with error status {errorStatus}");
            }
        }

        /// <summary>The objects that follow, in walk order, without endOfMibView and noSuch* entries.</summary>
        public static List<SnmpVariable> GetBulkResponse(string[] oids, int maxRepetitions, int nonRepeaters, string host, string community)
        {
            return Request(SnmpType.GetBulkRequestPdu, nonRepeaters, maxRepetitions, oids, host, community, DefaultPort, DefaultTimeout, DefaultRetries)
                ?.Where(v => !v.IsException).Select(SnmpVariable.From).ToList();
        }

        private static ISnmpData ToData(string value, SnmpVariableType type)
        {
            switch (type)
            {
                case SnmpVariableType.IntegerType: return new Integer32(int.Parse(value));
                case SnmpVariableType.ObjectIdentifierType: return new ObjectIdentifier(value);
                case SnmpVariableType.IpAddressSmiType: return new SnmpValue(SnmpType.IPAddress, IPAddress.Parse(value).GetAddressBytes());
                case SnmpVariableType.Counter32SmiType: return new SnmpValue(SnmpType.Counter32, Ber.UnsignedContent(uint.Parse(value)));
                case SnmpVariableType.Gauge32SmiType:
                case SnmpVariableType.UInteger32SmiType: return new SnmpValue(SnmpType.Gauge32, Ber.UnsignedContent(uint.Parse(value)));
                case SnmpVariableType.TimeTicksSmiType: return new SnmpValue(SnmpType.TimeTicks, Ber.UnsignedContent(uint.Parse(value)));
                case SnmpVariableType.Counter64SmiType: return new SnmpValue(SnmpType.Counter64, Ber.UnsignedContent(ulong.Parse(value)));
                case SnmpVariableType.NullType: return new SnmpValue(SnmpType.Null, null);
                default: return new OctetString(value);
            }
        }

        /// <summary>
        /// The reply's variables; null when nothing answered or when a v1-style noSuchName came back.
        /// Any other error status throws.
        /// </summary>
        private static List<Variable> Request(SnmpType type, int second, int third, string[] oids, string host, string community, int port, int timeout, int retries)
        {
            var variables = oids.Select(o => new Variable(new ObjectIdentifier(o))).ToList();
            List<Variable> result = Exchange(type, second, third, variables, host, community, port, timeout, retries, out int errorStatus);
            if (errorStatus == NoSuchName)
            {
                return null;
            }
            if (errorStatus != 0)
            {
                throw new SnmpException($"Agent {host} answered with error status {errorStatus}");
            }
            return result;
        }

        private static List<Variable> Exchange(SnmpType type, int second, int third, List<Variable> variables, string host, string community, int port, int timeout, int retries, out int errorStatus)
        {
            errorStatus = 0;
            int requestId = Interlocked.Increment(ref _requestId) & 0x7FFFFFFF;
            byte[] request = Ber.Encode(Ber.Sequence,
                Ber.Integer((int)VersionCode.V2),
                Ber.OctetString(new OctetString(community).Raw),
                Ber.EncodePdu(type, requestId, second, third, variables));

            List<Tlv> pdu = null;
            byte[] reply = Ber.Exchange(new IPEndPoint(Ber.Resolve(host), port), request, timeout, retries, bytes =>
            {
                List<Tlv> message = Ber.Decode(bytes).Children();
                List<Tlv> fields = message[2].Children();
                if (message[2].Tag != (byte)SnmpType.ResponsePdu || Ber.ToInt32(fields[0]) != requestId)
                {
                    return false;
                }
                pdu = fields;
                return true;
            });
            if (reply == null)
            {
                return null;
            }

            errorStatus = Ber.ToInt32(pdu[1]);
            return Ber.DecodeVariables(pdu[3]);
        }
    }
}
