namespace dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;

/// <summary>
/// SNMP privacy protocol. None is 0.
/// </summary>
public enum PrivacyProtocols
{
    None = 0,
    DES = 1,
    AES128 = 2,
    AES192 = 3,
    AES256 = 4,
    TripleDES = 5
}
