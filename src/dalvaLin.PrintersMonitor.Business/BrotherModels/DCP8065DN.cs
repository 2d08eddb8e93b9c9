/*
 * Sets this model's flags as a mono copier with fax, scanning and duplex, and reuses the inherited
 * supplies loader. It then renames each supply whose lower-cased description contains "tn" to
 * Toner, or else, if it contains "dr", to Drum.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class DCP8065DN : BrotherStatistics
{
    public DCP8065DN(PrinterDevice printerDevice)
    {
        Printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
    }
    
    public override void GetIsCopier()
    {
        Printer.IsCopier = true;
    }

    public override void GetIsFax()
    {
        Printer.IsFax = true;
    }

    public override void GetIsColor()
    {
        Printer.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        Printer.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        Printer.IsScan = true;
    }
    
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        /* Trocando por Toner ou Drum */
        foreach (var supply in Printer.SuppliesList)
        {
            // "tn" is tested first, so a description containing both strings becomes Toner.
            // Descriptions containing neither keep their text.
            if (supply.Description.ToLower().Contains("tn"))
                supply.Description = "Toner";
            else if (supply.Description.ToLower().Contains("dr"))
                supply.Description = "Drum";
        }
    }
}
