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
    public RicohMPC3003(PrinterDevice printerDevice)
    {
        bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    public override void GetIsColor() => bx.IsColor = true;

    public override void GetIsCopier() => bx.IsCopier = true;

    public override void GetIsDuplex() => bx.IsDuplex = true;

    public override void GetIsFax() => bx.IsFax = true;

    public override void GetIsScan() => bx.IsScan = true;

    /// <summary>
    /// Sets Color to |Total - Mono|. If that doesn't add back up to Total, which happens when Mono
    /// &gt; Total, both parts are zeroed. For example, total 100 and mono 130 give color 30, and
    /// 130 + 30 ≠ 100, so both become 0.
    /// </summary>
    private void SetDiference(Counter c)
    {
        c.Color = Math.Abs(c.Total - c.Mono);
        if (c.Mono + c.Color != c.Total)
        {
            c.Mono = 0;
            c.Color = 0;
        }
    }

    public override void LoadCountersList()
    {

        Counter c = new(CounterType.TotalSize);
        c.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", bx);
        // Mono must be set before this call, since Color is derived from it.
        SetDiference(c);
        Statistic.AddCounter(bx, c);

        c = new(CounterType.Copy);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", bx);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", bx);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(bx, c);

        c = new(CounterType.Fax);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", bx);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", bx);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(bx, c);

        c = new(CounterType.Print);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", bx);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", bx);
        // Unlike TotalSize, nothing guards this difference, so Color can go negative.
        c.Color = c.Total - c.Mono;
        Statistic.AddCounter(bx, c);

        c = new(CounterType.Scan);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", bx);
        Statistic.AddCounter(bx, c);

        c = new(CounterType.TotalPrinterColor);
        c.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.74", bx);
        c.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", bx);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(bx, c);

        c = new(CounterType.PrinterFunction);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.69", bx);
        Statistic.AddCounter(bx, c);



        c = new(CounterType.DuplexTotal);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", bx);
        Statistic.AddCounter(bx, c);

        c = new(CounterType.CopierFullColorDuplex);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.85", bx);
        c.Color = c.Total;
        Statistic.AddCounter(bx, c);

        c = new(CounterType.CopierMixedColorDuplex);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.86", bx);
        c.Color = c.Total;
        Statistic.AddCounter(bx, c);

        c = new(CounterType.CopierFullColorDoublePassDuplex);
        c.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.87", bx);
        c.Color = c.Total;
        Statistic.AddCounter(bx, c);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
