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
    TripleDES = 5,

    // Names the SNMP v3 discovery code compares with.
    Privacy_DES = DES,
    Privacy_AES = AES128,
    Privacy_AES192 = AES192,
    Privacy_AES256 = AES256,
    Privacy_3DES = TripleDES
}
