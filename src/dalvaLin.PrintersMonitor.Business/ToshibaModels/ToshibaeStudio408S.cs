/*
 * Reads a model whose counters and supplies both come from ToshibaStatistics. Afterwards, every
 * supply whose lower-cased description contains an imaging-unit phrase in one of several languages
 * is relabelled ImagingUnit.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels;

public class ToshibaeStudio408S : ToshibaStatistics
{
    /// <summary>
    /// Sets the device that the inherited load methods query and logs it.
    /// </summary>
    public ToshibaeStudio408S(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        // The base call must run first because it fills SuppliesList, which the loop then edits in
        // place.
        base.LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            // Supplies whose description matches none of these phrases keep the type the base
            // method assigned.
            if (supply.Description.ToLower().Contains("imaging unit") ||
                supply.Description.ToLower().Contains("unidade de imagem") ||
                supply.Description.ToLower().Contains("unidad de imagen") ||
                supply.Description.ToLower().Contains("bildeenhet") ||
                supply.Description.ToLower().Contains("billedenhed") ||
                supply.Description.ToLower().Contains("unitat d’imatge") ||
                supply.Description.ToLower().Contains("jednostka obrazowania") ||
                supply.Description.ToLower().Contains("unità di imaging") ||
                supply.Description.ToLower().Contains("unité d'imagerie"))
            {
                supply.Type = Monitor.Business.Supplies.SupplyType.ImagingUnit;
            }
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();
    }
}
