/*
 * Reports statistics for the HP Color LaserJet Pro M454dn. Capability flags are fixed: color and
 * duplex are on, the rest are off. Firmware and per-color toner serials are read directly from HP
 * SNMP values. Counters combine the default model and the duplex engine with six extra counters,
 * each filled from a single SNMP integer, all written to the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserJetProM454dn : HPStatistics
{
    public HPColorLaserJetProM454dn(PrinterDevice printerDevice)
    {
        device = printerDevice;

        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    public override void GetIsColor()
    {
        device.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override string GetFirmwareVersion()
    {
        // The two values are joined with "¬", the .6.0 value first. There is no try/catch here, so
        // an SNMP failure reaches the caller.
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The four checks are independent substring tests, so a colorant containing two color
        // names would end up with the serial of the later one. The serial indexes run 1 to 4 for
        // black, cyan, magenta and yellow.
        foreach (var supply in device.SuppliesList)
        {
            if (supply.ColorantValue.ToLower().Contains("black"))
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", device).ToString();

            if (supply.ColorantValue.ToLower().Contains("cyan"))
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.2.0", device).ToString();

            if (supply.ColorantValue.ToLower().Contains("magenta"))
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.3.0", device).ToString();

            if (supply.ColorantValue.ToLower().Contains("yellow"))
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.4.0", device).ToString();
        }
    }
    public override void LoadCountersList()
    {
        // The engine counters are loaded first, then the six model-specific counters are appended
        // in the order shown.
        new HPDefaultModel(device).LoadCountersList();
        new HPDuplexEngine(device).LoadCountersList();

        // Each extra counter sets only Total, from its own HP OID under the same table, with the
        // last number differing.
        var counter = new Counter(CounterType.PrinterSimplexSheets)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.2.0", device)
        };

        Statistic.AddCounter(device, counter);

        var counter2 = new Counter(CounterType.PrinterClean)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.3.0", device)
        };

        Statistic.AddCounter(device, counter2);

        var counter3 = new Counter(CounterType.PrinterImpressionsCEquivalent)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.10.0", device)
        };

        Statistic.AddCounter(device, counter3);

        var counter4 = new Counter(CounterType.PrinterImpressionAdvanced)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.25.0", device)
        };

        Statistic.AddCounter(device, counter4);

        var counter5 = new Counter(CounterType.PrinterEquivalentImpressionAdvanced)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.26.0", device)
        };

        Statistic.AddCounter(device, counter5);

        var counter6 = new Counter(CounterType.PrinterSimplexSheetsACEquivalent)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.101.0", device)
        };

        Statistic.AddCounter(device, counter6);
    }
}
