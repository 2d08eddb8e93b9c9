namespace dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;

/// <summary>
/// SNMP version numbered 1 to 3. There is no zero value.
/// </summary>
public enum SnmpVersion
{
    Version1 = 1,
    Version2 = 2,
    Version3 = 3
}
