/*
 * Reads counters by taking every value from RicohDefaultHelper, aliased here as
 * RicohCounterHelper, using numeric counter codes instead of SNMP OIDs. Each block creates a
 * Counter, fills it from one to three codes, and adds it; its Total is either read directly or
 * summed. After all adds, a non-color device has Mono overwritten from Total, so the final loop
 * must stay after every block.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using FensaTra.SDK.Setup;
using RicohCounterHelper = dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines.RicohDefaultHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;
public class RicohMPC3001 : RicohStatistics
{
    public RicohMPC3001(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }


    public override void LoadCountersList()
    {
        // One helper instance, bound to this device, serves every GetCounter call below.
        RicohCounterHelper helper = new(printerDevice);

        Counter c = new(CounterType.TotalSize);
        c.Total = helper.GetCounter(10);
        c.Mono = helper.GetCounter(609);
        c.Color = helper.GetCounter(608);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Copy);
        c.Total = helper.GetCounter(400);
        c.Mono = helper.GetCounter(607);
        c.Color = helper.GetCounter(606);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Fax);
        c.Mono = helper.GetCounter(605);
        c.Color = helper.GetCounter(604);
        // Fax and Print Totals are sums rather than readings: Mono 1,200 and Color 300 give Total
        // 1,500.
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Print);
        c.Mono = helper.GetCounter(300);
        c.Color = helper.GetCounter(361);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.TotalPrinter);
        c.Total = c.Mono = helper.GetCounter(872);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.TotalPrinterMono);
        c.Mono = helper.GetCounter(871);
        c.Color = helper.GetCounter(870);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.TotalPrinterColor);
        c.Mono = helper.GetCounter(874);
        c.Color = helper.GetCounter(873);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.PrinterFunction);
        c.Total = helper.GetCounter(700);
        c.Color = helper.GetCounter(610);
        // Mono is derived. A negative result sets both Mono and Color to zero while Total is kept:
        // Total 100 and Color 150 give Mono -50, so the counter is stored as Total 100, Mono 0,
        // Color 0.
        c.Mono = c.Total - c.Color;
        if (c.Mono < 0)
        {
            c.Mono = 0;
            c.Color = 0;
        }
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Scan);
        // Scan sets only Total. On a color device its Mono is left unset, because the loop below
        // fills it only for non-color devices.
        c.Total = helper.GetCounter(701);
        Statistic.AddCounter(printerDevice, c);

        // On a device not flagged as color, every counter except the two printer color/mono splits
        // gets Mono = Total. This runs after all the adds so it covers them all, which assumes
        // printerDevice.IsColor is already set.
        if (!printerDevice.IsColor)
        {
            foreach (Counter _c in printerDevice.CountersList)
            {
                if (_c.Type != CounterType.TotalPrinterColor && _c.Type != CounterType.TotalPrinterMono)
                {
                    _c.Mono = _c.Total;
                }
            }
        }
    }
}
