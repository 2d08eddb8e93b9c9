/*
 * Stored entity for one blocked serial number, set through the constructor.
 */
using dalvaLin.Workstation.Domain.Data;

namespace dalvaLin.Workstation.Domain.Settings.SDKSettings;

public class BlockSerial(string serial) : EntityBase
{
    public string Serial { get; set; } = serial;
}
