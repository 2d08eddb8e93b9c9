/*
 * Holds HP statistics for another inkjet model that reads its serial number over SNMP. The
 * constructor stores the device that every query uses. Counters and supplies are left entirely to
 * the HP base class.
 */
#pragma warning disable CS0108

using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class BusinessInkjet2300 : HPStatistics, IHPSerialBehavior
{
    public BusinessInkjet2300(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.4.3.1.25.0", printerDevice).ToString();
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }

    /// <summary>
    /// Sends the same query as the public override, so a caller holding the object as
    /// IHPSerialBehavior gets the same text; the reply is converted to a string without trimming.
    /// </summary>
    string IHPSerialBehavior.GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.4.3.1.25.0", printerDevice).ToString();
    }
}
