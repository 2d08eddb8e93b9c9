/*
 * Reads a color device's usage counters over SNMP and adds each one to printerDevice through
 * Statistic.AddCounter. Capability flags are set to fixed values rather than queried, and supplies
 * come from the base reader. In LoadCountersList, each counter gets its split in one of three
 * ways: Total is read and Color is derived through SetDiference, Total is summed from the Mono and
 * Color readings, or only Total is read. The counters are added in a fixed order, one new object
 * per type.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;
/// <summary>
/// Color reader with capability flags fixed in code. Color parts are checked or derived against
/// their totals.
/// </summary>
public class RicohMPC3003 : RicohStatistics
{
    /// <summary>
    /// The device is stored here because every override below reads and writes through this field.
    /// </summary>
    public RicohMPC3003(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Each flag is set without any SNMP query, so the result is the same whatever the device
    /// reports.
    /// </summary>
    public override void GetIsColor() => printerDevice.IsColor = true;

    public override void GetIsCopier() => printerDevice.IsCopier = true;

    public override void GetIsDuplex() => printerDevice.IsDuplex = true;

    public override void GetIsFax() => printerDevice.IsFax = true;

    public override void GetIsScan() => printerDevice.IsScan = true;

    /// <summary>
    /// Sets Color to |Total - Mono|. If that doesn't add back up to Total, which happens when Mono
    /// &gt; Total, both parts are zeroed. For example, total 100 and mono 130 give color 30, and
    /// 130 + 30 ≠ 100, so both become 0.
    /// </summary>
    private void SetDiference(Counter c)
    {
        // When Mono is not above Total, the check below passes. For example, total 1000 and mono
        // 700 give color 300, and 700 + 300 = 1000, so both parts are kept.
        c.Color = Math.Abs(c.Total - c.Mono);
        if (c.Mono + c.Color != c.Total)
        {
            c.Mono = 0;
            c.Color = 0;
        }
    }

    public override void LoadCountersList()
    {

        // c is replaced by a new Counter after each add, so values set on one counter do not carry
        // into the next.
        Counter c = new(CounterType.TotalSize);
        c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", printerDevice);
        // Mono must be set before this call, since Color is derived from it.
        SetDiference(c);
        Statistic.AddCounter(printerDevice, c);

        // Copy and Fax sum their two readings, so their Total always equals Mono + Color.
        // TotalSize is different: its Total is read directly and its parts may be zeroed.
        c = new(CounterType.Copy);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", printerDevice);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Fax);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printerDevice);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Print);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", printerDevice);
        // Unlike TotalSize, nothing guards this difference, so Color can go negative.
        c.Color = c.Total - c.Mono;
        Statistic.AddCounter(printerDevice, c);

        // Scan, PrinterFunction and DuplexTotal set only Total, so Mono and Color keep whatever
        // the Counter constructor gives them.
        c = new(CounterType.Scan);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.TotalPrinterColor);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.74", printerDevice);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", printerDevice);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.PrinterFunction);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.69", printerDevice);
        Statistic.AddCounter(printerDevice, c);



        c = new(CounterType.DuplexTotal);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        // Each duplex copier counter copies its Total into Color and never sets Mono.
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

    /// <summary>
    /// Supplies add nothing model-specific here and come entirely from the base reader.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
