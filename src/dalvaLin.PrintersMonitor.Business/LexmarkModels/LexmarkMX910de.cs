/*
 * Reads a Lexmark device through the shared base logic, then edits the supply list the base call
 * built, in place and without SNMP queries of its own.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Uses the base Lexmark reading, remapping Developer supplies to ImagingUnit and clearing "0"
/// serials.
/// </summary>
public class LexmarkMX910de : LexmarkStatistics
{
    public LexmarkMX910de(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        // Must run first, because the loop below only changes supplies that this call has already
        // put in the list.
        base.LoadSuppliesList();
        foreach (Supply supply in printerDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.Developer)
            {
                supply.Type = SupplyType.ImagingUnit;
            }

            // This is an exact string comparison, so serials such as "00" or " 0" are kept.
            if (supply.SerialNumber == "0")
            {
                supply.SerialNumber = string.Empty;
            }
        }
    }
}
