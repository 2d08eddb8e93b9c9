/*
 * Reads counters for a model that takes capabilities, firmware and supplies from the base class
 * and overrides only counters. Each block creates a new Counter, fills it from SNMP, and hands it
 * to Statistic.AddCounter, making seven AddCounter calls in a fixed order. Except for the last
 * block, one reading goes into both Mono and Total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohMP9002 : RicohStatistics
{
    public RicohMP9002(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        // OidGeneral is inherited from the base class; every other OID in this method is written
        // out literally.
        Counter total = new(CounterType.TotalSize);
        total.Mono = total.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, total);

        Counter copy = new(CounterType.Copy);
        copy.Mono = copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
        Statistic.AddCounter(printerDevice, copy);

        Counter fax = new(CounterType.Fax);
        fax.Mono = fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
        Statistic.AddCounter(printerDevice, fax);

        Counter print = new(CounterType.Print);
        print.Mono = print.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
        Statistic.AddCounter(printerDevice, print);

        Counter printerFunction = new(CounterType.PrinterFunction);
        printerFunction.Mono = printerFunction.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
        Statistic.AddCounter(printerDevice, printerFunction);

        Counter scan = new(CounterType.Scan);
        scan.Mono = scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
        Statistic.AddCounter(printerDevice, scan);

        Counter totalPrinter = new(CounterType.TotalPrinter);
        totalPrinter.Mono = totalPrinter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
        Statistic.AddCounter(printerDevice, totalPrinter);

        // Mono reads the same OID as TotalPrinter above, so that value is requested twice. Total
        // is derived, not read: Color 2,000 and Mono 8,000 give Total 10,000.
        Counter totalPrinterColor = new(CounterType.TotalPrinterColor);
        totalPrinterColor.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice);
        totalPrinterColor.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
        totalPrinterColor.Total = totalPrinterColor.Mono + totalPrinterColor.Color;
        Statistic.AddCounter(printerDevice, totalPrinterColor);
    }
}
