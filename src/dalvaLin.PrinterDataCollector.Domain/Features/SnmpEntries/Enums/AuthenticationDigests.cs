/*
 * SNMP authentication digests. None is 0, so it is also the enum's default value.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;

public enum AuthenticationDigests
{
    None = 0,
    MD5 = 1,
    SHA1 = 2
}
