/*
 * Reads counters by running two shared engines in sequence, both writing into the same device's
 * CountersList. The PrinterFunction counter they produce is then replaced with one read directly
 * over SNMP. Firmware text is two SNMP strings joined by '¬', or an empty string if a read throws.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;
public class RicohMPC3002 : RicohStatistics
{
    public RicohMPC3002(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(@".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice) + "¬" +
                   SnmpHelper.GetResponse(@".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        RicohDefaultEngineColorLevel defaultEngine = new(printerDevice);
        defaultEngine.LoadCountersList();

        RicohA3FullColor a3FullColor = new(printerDevice);
        a3FullColor.LoadCountersList();

        // Only the first PrinterFunction counter found is removed. The break right after Remove
        // ends the enumeration before the changed list is walked further.
        foreach (Counter? counter in printerDevice.CountersList)
        {
            if (counter.Type == CounterType.PrinterFunction)
            {
                printerDevice.CountersList.Remove(counter);
                break;
            }
        }

        // The replacement counter carries only Total, taken from a single OID read.
        Counter printerFunction = new(CounterType.PrinterFunction);
        printerFunction.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.46", printerDevice);
        Statistic.AddCounter(printerDevice, printerFunction);
    }
}
