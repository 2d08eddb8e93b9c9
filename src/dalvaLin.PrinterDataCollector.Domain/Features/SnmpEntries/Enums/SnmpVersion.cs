namespace dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;

/// <summary>
/// SNMP version numbered 1 to 3. There is no zero value.
/// </summary>
public enum SnmpVersion
{
    Version1 = 1,
    Version2 = 2,
    Version3 = 3,

    // Names the discovery, monitoring and configuration code compares with.
    v1 = Version1,
    v2c = Version2,
    v3 = Version3,
    V3 = Version3
}
