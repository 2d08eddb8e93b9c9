// Stand-in for the outside SNMP library: SNMPv3 messages (RFC 3412, RFC 3414) as the callers drive
// them. Messenger.GetNextDiscovery(...).GetResponse(...) sends the unauthenticated discovery
// request and returns the agent's Report (engine ID, boots, time). A request message built with
// that report (or with an earlier reply) as its last argument is sent with the user, the engine
// data and the context of that report, authenticated and encrypted by the given providers;
// GetResponse returns the reply: a Response, or a Report (for example notInTimeWindow).
// A request that gets no answer throws SnmpException.
using System.Net;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.Security;

namespace JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.Messaging
{
    public interface ISnmpPdu
    {
        SnmpType TypeCode { get; }
        Integer32 RequestId { get; }
        Integer32 ErrorStatus { get; }
        Integer32 ErrorIndex { get; }
        IList<Variable> Variables { get; }
    }

    public interface ISnmpMessage
    {
        VersionCode Version { get; }
        SecurityParameters Parameters { get; }
        Scope Scope { get; }
        ISnmpPdu Pdu();
    }

    public sealed class Scope
    {
        public Scope(OctetString contextEngineId, OctetString contextName, ISnmpPdu pdu)
        {
            ContextEngineId = contextEngineId;
            ContextName = contextName;
            Pdu = pdu;
        }

        public OctetString ContextEngineId { get; set; }
        public OctetString ContextName { get; set; }
        public ISnmpPdu Pdu { get; }
    }

    public sealed class SecurityParameters
    {
        public OctetString EngineId { get; set; } = OctetString.Empty;
        public Integer32 EngineBoots { get; set; } = new Integer32(0);
        public Integer32 EngineTime { get; set; } = new Integer32(0);
        public OctetString UserName { get; set; } = OctetString.Empty;
        public OctetString AuthenticationParameters { get; set; } = OctetString.Empty;
        public OctetString PrivacyParameters { get; set; } = OctetString.Empty;
    }

    internal sealed class SnmpPdu : ISnmpPdu
    {
        public SnmpType TypeCode { get; init; }
        public Integer32 RequestId { get; init; }
        public Integer32 ErrorStatus { get; init; }
        public Integer32 ErrorIndex { get; init; }
        public IList<Variable> Variables { get; init; }
    }

    /// <summary>A message received from an agent.</summary>
    public abstract class ReceivedMessage : ISnmpMessage
    {
        public VersionCode Version => VersionCode.V3;
        public int MessageId { get; internal set; }
        public SecurityParameters Parameters { get; internal set; }
        public Scope Scope { get; internal set; }
        public ISnmpPdu Pdu() => Scope.Pdu;
    }

    public sealed class ReportMessage : ReceivedMessage { }

    public sealed class ResponseMessage : ReceivedMessage { }

    public static class Messenger
    {
        private static int _messageId = Environment.TickCount & 0x3FFFFFFF;
        private static int _requestId = (Environment.TickCount >> 3) & 0x3FFFFFFF;

        public static int NextMessageId => Interlocked.Increment(ref _messageId) & 0x7FFFFFFF;

        public static int NextRequestId => Interlocked.Increment(ref _requestId) & 0x7FFFFFFF;

        public static int MaxMessageSize { get; set; } = 65507;

        public static Discovery GetNextDiscovery(SnmpType pduType)
        {
            return new Discovery(NextMessageId, NextRequestId, pduType);
        }
    }

    /// <summary>The engine-discovery request: no user, no engine ID, reportable, empty PDU.</summary>
    public sealed class Discovery
    {
        private readonly int _messageId;
        private readonly int _requestId;
        private readonly SnmpType _pduType;

        public Discovery(int messageId, int requestId, SnmpType pduType)
        {
            _messageId = messageId;
            _requestId = requestId;
            _pduType = pduType;
        }

        public ReportMessage GetResponse(int timeout, IPEndPoint receiver, int retries)
        {
            var request = new RequestMessage(_pduType, VersionCode.V3, _messageId, _requestId, OctetString.Empty, 0, 0,
                new List<Variable>(), new DefaultPrivacyProvider(DefaultAuthenticationProvider.Instance), Messenger.MaxMessageSize, null);
            ISnmpMessage reply = request.GetResponse(timeout, receiver, retries);
            return reply as ReportMessage ?? throw new SnmpException("The agent did not answer discovery with a report");
        }
    }

    public class RequestMessage
    {
        private const byte FlagAuth = 0x01;
        private const byte FlagPriv = 0x02;
        private const byte FlagReportable = 0x04;
        private const int SecurityModelUsm = 3;

        private readonly SnmpType _type;
        private readonly int _messageId;
        private readonly int _requestId;
        private readonly OctetString _user;
        private readonly int _second;
        private readonly int _third;
        private readonly IList<Variable> _variables;
        private readonly IPrivacyProvider _privacy;
        private readonly int _maxMessageSize;
        private readonly ISnmpMessage _report;

        internal RequestMessage(SnmpType type, VersionCode version, int messageId, int requestId, OctetString userName, int second, int third,
            IList<Variable> variables, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
        {
            if (version != VersionCode.V3)
            {
                throw new ArgumentException("Only SNMP v3 messages are built here", nameof(version));
            }
            _type = type;
            _messageId = messageId;
            _requestId = requestId;
            _user = userName ?? OctetString.Empty;
            _second = second;
            _third = third;
            _variables = variables;
            _privacy = privacy;
            _maxMessageSize = maxMessageSize;
            _report = report;
        }

        public ISnmpMessage GetResponse(int timeout, IPEndPoint receiver, int retries)
        {
            byte[] request = Encode();
            ReceivedMessage received = null;
            byte[] reply = Ber.Exchange(receiver, request, timeout, retries, bytes =>
            {
                received = Decode(bytes);
                return received != null && received.MessageId == _messageId;
            });
            if (reply == null)
            {
                throw new SnmpException($"No answer from {receiver}");
            }
            return received;
        }

        private bool Authenticates => _report != null && _privacy.AuthenticationProvider is not DefaultAuthenticationProvider;

        private bool Encrypts => Authenticates && _privacy is not DefaultPrivacyProvider;

        private byte[] Encode()
        {
            SecurityParameters engine = _report?.Parameters ?? new SecurityParameters();
            byte[] engineId = engine.EngineId.Raw;
            int boots = engine.EngineBoots.ToInt32();
            // Boots and time go out exactly as the report carried them, never advanced by the time
            // elapsed since it arrived. SNMPv3 has the sender keep a running estimate of the
            // agent's clock, so with a report older than the agent's 150-second window an
            // authenticated request here draws a notInTimeWindow report.
            int time = engine.EngineTime.ToInt32();

            OctetString contextEngineId = _report?.Scope?.ContextEngineId;
            if (contextEngineId == null || contextEngineId.Raw.Length == 0)
            {
                contextEngineId = engine.EngineId;
            }
            OctetString contextName = _report?.Scope?.ContextName ?? OctetString.Empty;

            byte[] pdu = Ber.EncodePdu(_type, _requestId, _second, _third, _variables);
            byte[] scopedPdu = Ber.Encode(Ber.Sequence, Ber.OctetString(contextEngineId.Raw), Ber.OctetString(contextName.Raw), pdu);

            byte[] privacyParameters = Array.Empty<byte>();
            if (Encrypts)
            {
                scopedPdu = Ber.OctetString(_privacy.Encrypt(scopedPdu, engineId, boots, time, out privacyParameters));
            }

            byte flags = (byte)(FlagReportable | (Authenticates ? FlagAuth : 0) | (Encrypts ? FlagPriv : 0));
            byte[] header = Ber.Encode(Ber.Sequence, Ber.Integer(_messageId), Ber.Integer(_maxMessageSize), Ber.OctetString(new[] { flags }), Ber.Integer(SecurityModelUsm));

            byte[] authHead = Ber.OctetString(Authenticates ? new byte[12] : Array.Empty<byte>());
            byte[] usmStart = Ber.OctetString(engineId).Concat(Ber.Integer(boots)).Concat(Ber.Integer(time)).Concat(Ber.OctetString(_user.Raw)).ToArray();
            byte[] privacyTlv = Ber.OctetString(privacyParameters);
            byte[] usm = Ber.Encode(Ber.Sequence, usmStart, authHead, privacyTlv);
            byte[] securityParameters = Ber.OctetString(usm);
            byte[] message = Ber.Encode(Ber.Sequence, Ber.Integer((int)VersionCode.V3), header, securityParameters, scopedPdu);

            if (Authenticates)
            {
                // The 12 zero bytes: after the OCTET STRING header, the USM SEQUENCE header, the USM
                // fields before them and their own two-byte header.
                int offset = message.Length - scopedPdu.Length - securityParameters.Length
                    + (securityParameters.Length - usm.Length)
                    + (usm.Length - (usmStart.Length + authHead.Length + privacyTlv.Length))
                    + usmStart.Length + 2;
                byte[] hash = _privacy.AuthenticationProvider.ComputeHash(message, engineId);
                hash.CopyTo(message, offset);
            }
            return message;
        }

        /// <summary>Decodes, checks and decrypts a reply; null when it is not an SNMPv3 message.</summary>
        private ReceivedMessage Decode(byte[] bytes)
        {
            List<Tlv> message = Ber.Decode(bytes).Children();
            if (Ber.ToInt32(message[0]) != (int)VersionCode.V3)
            {
                return null;
            }
            List<Tlv> header = message[1].Children();
            int messageId = Ber.ToInt32(header[0]);
            byte flags = header[2].Content.FirstOrDefault();

            Tlv usmTlv = Ber.Decode(message[2].Content);
            List<Tlv> usm = usmTlv.Children();
            var parameters = new SecurityParameters
            {
                EngineId = new OctetString(usm[0].Content),
                EngineBoots = new Integer32(Ber.ToInt32(usm[1])),
                EngineTime = new Integer32(Ber.ToInt32(usm[2])),
                UserName = new OctetString(usm[3].Content),
                AuthenticationParameters = new OctetString(usm[4].Content),
                PrivacyParameters = new OctetString(usm[5].Content),
            };

            if ((flags & FlagAuth) != 0 && messageId == _messageId)
            {
                // The authentication parameters' offset in the whole message: the USM SEQUENCE lies
                // inside message[2]'s content.
                int offset = message[2].Offset + usm[4].Offset;
                var copy = (byte[])bytes.Clone();
                Array.Clear(copy, offset, usm[4].Length);
                byte[] expected = _privacy.AuthenticationProvider.ComputeHash(copy, parameters.EngineId.Raw);
                if (!expected.SequenceEqual(usm[4].Content))
                {
                    throw new SnmpException("SNMPv3 reply failed authentication");
                }
            }

            Tlv scoped = message[3];
            if ((flags & FlagPriv) != 0)
            {
                byte[] plain = _privacy.Decrypt(scoped.Content, parameters.EngineId.Raw, parameters.EngineBoots.ToInt32(), parameters.EngineTime.ToInt32(), parameters.PrivacyParameters.Raw);
                scoped = Ber.Decode(plain);
            }

            List<Tlv> scopedFields = scoped.Children();
            Tlv pduTlv = scopedFields[2];
            List<Tlv> pduFields = pduTlv.Children();
            var pdu = new SnmpPdu
            {
                TypeCode = (SnmpType)pduTlv.Tag,
                RequestId = new Integer32(Ber.ToInt32(pduFields[0])),
                ErrorStatus = new Integer32(Ber.ToInt32(pduFields[1])),
                ErrorIndex = new Integer32(Ber.ToInt32(pduFields[2])),
                Variables = Ber.DecodeVariables(pduFields[3]),
            };
            var scope = new Scope(new OctetString(scopedFields[0].Content), new OctetString(scopedFields[1].Content), pdu);

            ReceivedMessage result = pdu.TypeCode == SnmpType.ReportPdu ? new ReportMessage() : new ResponseMessage();
            result.MessageId = messageId;
            result.Parameters = parameters;
            result.Scope = scope;
            return result;
        }
    }

    public sealed class GetRequestMessage : RequestMessage
    {
        public GetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(SnmpType.GetRequestPdu, version, messageId, requestId, userName, 0, 0, variables, privacy, maxMessageSize, report)
        {
        }
    }

    public sealed class GetNextRequestMessage : RequestMessage
    {
        public GetNextRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(SnmpType.GetNextRequestPdu, version, messageId, requestId, userName, 0, 0, variables, privacy, maxMessageSize, report)
        {
        }
    }

    public sealed class SetRequestMessage : RequestMessage
    {
        public SetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(SnmpType.SetRequestPdu, version, messageId, requestId, userName, 0, 0, variables, privacy, maxMessageSize, report)
        {
        }
    }

    public sealed class GetBulkRequestMessage : RequestMessage
    {
        public GetBulkRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, int nonRepeaters, int maxRepetitions,
            IList<Variable> variables, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(SnmpType.GetBulkRequestPdu, version, messageId, requestId, userName, nonRepeaters, maxRepetitions, variables, privacy, maxMessageSize, report)
        {
        }
    }
}
