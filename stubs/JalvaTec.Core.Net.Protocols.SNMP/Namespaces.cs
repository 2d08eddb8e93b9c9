// Stand-in for the outside SNMP library: namespaces of that library that the project's files import
// but from which they use no type. A namespace exists for other assemblies only when it holds a type,
// so each gets one empty internal placeholder.
namespace JalvaTec.Core.Net.Protocols.SNMP.Data
{
    internal static class NamespacePlaceholder { }
}

namespace JalvaTec.Core.Net.Protocols.SNMP.Definations
{
    internal static class NamespacePlaceholder { }
}

namespace JalvaTec.Core.Net.Protocols.SNMP.Lib.ObjectIdentifier
{
    internal static class NamespacePlaceholder { }
}

namespace JalvaTec.Net.Protocols.SNMP
{
    internal static class NamespacePlaceholder { }
}
