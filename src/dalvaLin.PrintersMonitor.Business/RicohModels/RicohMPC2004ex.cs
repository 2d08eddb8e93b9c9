/*
 * Reads statistics for a color model. All capability flags are hard-coded true, firmware text is
 * two unlabelled SNMP strings joined by '¬', and the base counter list is extended with a duplex
 * total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohMPC2004ex : RicohStatistics
{
    public RicohMPC2004ex(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsColor() => printerDevice.IsColor = true;

    public override void GetIsDuplex() => printerDevice.IsDuplex = true;

    public override void GetIsFax() => printerDevice.IsFax = true;

    public override void GetIsScan() => printerDevice.IsScan = true;

    public override void GetIsCopier() => printerDevice.IsCopier = true;

    public override string GetFirmwareVersion()
    {
        // No labels are added, so a consumer sees only the raw values, split by '¬'.
        return SnmpHelper.GetResponse(@".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice) + "¬" +
               SnmpHelper.GetResponse(@".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice);
    }


    public override void LoadCountersList()
    {
        // The base counters are loaded first. One extra DuplexTotal counter, with only Total set,
        // is then added to them.
        base.LoadCountersList();

        Counter counter = new(CounterType.DuplexTotal)
        {
            Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter);

    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
