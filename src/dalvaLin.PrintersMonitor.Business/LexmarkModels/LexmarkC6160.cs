/*
 * Refines the supply types produced by the base class for this model by matching each supply's
 * lowercased description against Portuguese and English part names.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkC6160 : LexmarkStatistics
{
    public LexmarkC6160(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply supplies in this.printerDevice.SuppliesList)
        {
            if (supplies.Description.ToLower().Contains(
                    "fotocondutor") ||
                supplies.Description.ToLower().Contains(
                    "photoconductor"))
                supplies.Type = SupplyType.Imagingkit;
            // The two checks are independent, so a description matching both word groups ends up
            // as DeveloperUnit because that assignment runs second; supplies matching neither keep
            // their base type.
            if (supplies.Description.ToLower().Contains(
                    "fotorrevel") ||
                supplies.Description.ToLower().Contains(
                    "developer"))
                supplies.Type = SupplyType.DeveloperUnit;
        }
    }
}
