/*
 * Reads statistics for a third HP colour laser model. Capability flags are fixed values, firmware
 * and counters are read over SNMP into the device assigned in the constructor, and supplies come
 * straight from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserJetCP5225dn : HPStatistics
{
    public HPColorLaserJetCP5225dn(PrinterDevice printerDevice)
    {
        device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        device.IsColor = true;
    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        // The hex-decoded HP firmware value, minus its first two characters, is joined with '¬' to
        // the fourth comma-separated field of the standard sysDescr value. For a sysDescr of
        // "a,b,c,d" the second part is "d".
        var firmware =
            $"{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device)).Remove(0, 2)}¬{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", device).ToString().Split(',')[3]}";

        return firmware;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }

    public override void LoadCountersList()
    {
        // No engine helper is used here. The General, Printed and Duplex counters are each read
        // from their own OIDs, and Printed is also split into Mono and Color.
        var generalCounter = new Counter(CounterType.General)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, device)
        };

        Statistic.AddCounter(device, generalCounter);

        var printed = new Counter(CounterType.Printed)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", device),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", device),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", device)
        };

        Statistic.AddCounter(device, printed);

        var duplexCounter = new Counter(CounterType.Duplex)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", device)
        };

        Statistic.AddCounter(device, duplexCounter);
    }
}
