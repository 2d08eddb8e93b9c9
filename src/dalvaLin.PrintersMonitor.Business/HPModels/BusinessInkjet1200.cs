/*
 * Holds the HP statistics behaviour for one inkjet model. The constructor stores the device that
 * every inherited reading works on. Counters and supplies come unchanged from the HP base class.
 * Both serial-number paths return an empty string, so no SNMP query is made for the serial.
 */
#pragma warning disable CS0108

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class BusinessInkjet1200 : HPStatistics, IHPSerialBehavior
{
    public BusinessInkjet1200(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetSerialNumber()
    {
        return string.Empty;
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
    /// Used only when the object is reached through an IHPSerialBehavior reference; it returns the
    /// same empty result as the public override.
    /// </summary>
    string IHPSerialBehavior.GetSerialNumber()
    {
        return string.Empty;
    }
}
