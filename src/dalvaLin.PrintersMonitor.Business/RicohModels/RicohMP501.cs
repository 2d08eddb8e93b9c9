/*
 * Reads statistics for a mono model. The device capabilities are fixed values and are not read
 * from the device. Supplies and counters come from the RicohStatistics base class, and afterwards
 * any waste-toner supply gets its level from a direct SNMP reading. The constructor must store the
 * device first, because every override reads or writes it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;


public class RicohMP501 : RicohStatistics
{
    public RicohMP501(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Each capability flag is hard-coded. Only color is false; every other flag is set true
    /// without querying the device.
    /// </summary>
    public override void GetIsColor() => printerDevice.IsColor = false;

    public override void GetIsDuplex() => printerDevice.IsDuplex = true;

    public override void GetIsFax() => printerDevice.IsFax = true;

    public override void GetIsScan() => printerDevice.IsScan = true;

    public override void GetIsCopier() => printerDevice.IsCopier = true;

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (Supply supply in printerDevice.SuppliesList)
        {
            // This runs after the base class has filled SuppliesList. Each matching supply gets
            // its own SNMP read, and that one value goes into both Level and StatusRemain.
            if (supply.Type.Equals(SupplyType.WasteToner))
            {
                supply.Level = supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);
            }
        }
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Three labelled readings are joined with '¬'. If any read throws, the whole result
            // becomes an empty string, not a partial one.
            return "System: " + SnmpHelper.GetResponse("1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice) + "¬" +
                   "Web: " + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.23.1.2.1.1.3", printerDevice) + "¬" +
                   "NIB: " + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();
    }
}
