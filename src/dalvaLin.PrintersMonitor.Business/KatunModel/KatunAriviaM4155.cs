/*
 * Describes another Katun mono multifunction model with fixed capability flags: colour is off, and
 * copier, fax, duplex and scan are on. Firmware comes from SNMP with "; " turned into '¬'.
 * Supplies come from the base list, with the first toner marked black. Counters are handed
 * entirely to the Katun M-model engine built on this same device object.
 */
#pragma warning disable CS0108, CS0114

using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel;

public class KatunAriviaM4155 : KatunStatistics
{
    public KatunAriviaM4155(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.31.10.0", printerDevice).ToString().Replace("; ", "¬");
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        // Only the first toner entry gets the black colorant, because of the break; any further
        // toner entries keep their colorant.
        foreach (var item in printerDevice.SuppliesList.Where(w => w.Type.Equals(SupplyType.Toner)))
        {
            item.ColorantValue = "Black";
            break;
        }
    }

    public override void LoadCountersList()
    {
        // The base counter loader is not called here; the M-model engine fills counters on the
        // shared printerDevice.
        new KatunMModelsEngine(printerDevice).LoadCountersList();
    }
}
