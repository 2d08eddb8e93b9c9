/*
 * Reads full statistics for a color model. Capabilities are hard-coded true, firmware text is
 * built from two SNMP strings, and counters come from many single OID reads without the base
 * counter logic. The link between Total, Mono and Color changes from block to block: some Totals
 * are read, some are sums, and one Mono comes from subtraction, so each block must keep its own
 * formula. Every block reuses the variable c and creates a new Counter before each AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohMPC2003 : RicohStatistics
{
    public RicohMPC2003(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier() => printerDevice.IsCopier = true;

    public override void GetIsFax() => printerDevice.IsFax = true;

    public override void GetIsColor() => printerDevice.IsColor = true;

    public override void GetIsDuplex() => printerDevice.IsDuplex = true;

    public override void GetIsScan() => printerDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
        // Two labelled readings are joined with '¬'. There is no try/catch, so an exception from
        // either read reaches the caller.
        return "System:" + SnmpHelper.GetResponse(@".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice) + "¬" +
        "NIB:" + SnmpHelper.GetResponse(@".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice);
    }

    public override void LoadCountersList()
    {
        Counter? c = new(CounterType.TotalSize);
        // Mono is not read but derived from the other two values: Total 50,000 with Color 12,000
        // gives Mono 38,000.
        c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", printerDevice);
        c.Mono = c.Total - c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.TotalPrinterColor);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.74", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", printerDevice);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Fax);
        // All three values are read independently, so Total is not forced to equal Mono + Color.
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Copy);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
        // Copy Color is the sum of two OIDs. The .10 value added second is also read on its own
        // for TotalPrinterFullColor below, so that value is requested twice.
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.11", printerDevice);
        c.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.TotalPrinterFullColor);
        c.Total = c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.TotalPrinterMono);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.71", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.72", printerDevice);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        // From here on, the counters get only a Total. The three copier duplex counters below also
        // copy that Total into Color.
        c = new(CounterType.PrinterFunction);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.46", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.DuplexTotal);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Scan);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        // Each of the last three counters reads one value and mirrors it into Color. Mono is not
        // set in these blocks.
        c = new(CounterType.CopierFullColorDuplex);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.85", printerDevice);
        c.Color = c.Total;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.CopierMixedColorDuplex);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.86", printerDevice);
        c.Color = c.Total;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.CopierFullColorDoublePassDuplex);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.87", printerDevice);
        c.Color = c.Total;
        Statistic.AddCounter(printerDevice, c);
    }
}
