/*
 * Reads supplies and counters for one printer model over SNMP alone. LoadSuppliesList extends the
 * base supply list with one level reading per row. LoadCountersList adds a total counter and then
 * a main counter split into mono and color.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPOfficeJetPro8000 : HPStatistics
{
    public HPOfficeJetPro8000(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        var nivelPattern = ".1.3.6.1.2.1.43.11.1.1.9.1.";

        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            // Row i+1 of the level table goes straight into StatusRemain, with no scaling against
            // capacity.
            printerDevice.SuppliesList[i].MaxCapacity = -2;
            printerDevice.SuppliesList[i].StatusRemain =
                SnmpHelper.GetResponseInt32(nivelPattern + Convert.ToString(i + 1), printerDevice);
        }
    }

    public override void LoadCountersList()
    {
        var totalCounter = new Counter(CounterType.TotalImpressions);
        // A response that does not parse leaves value at 0, so the total counter is still added,
        // with 0.
        int.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out var value);
        totalCounter.Total = value;

        Statistic.AddCounter(printerDevice, totalCounter);

        totalCounter = new Counter(CounterType.MainCounter);
        value = 0;

        // The main counter is added only when the total parses. Mono stays equal to the total
        // unless the color value also parses; for example, total 1000 and color 300 give mono 700.
        if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out value))
        {
            totalCounter.Total = value;
            totalCounter.Mono = totalCounter.Total;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice).ToString(), out value))
            {
                totalCounter.Color = value;
                totalCounter.Mono = totalCounter.Total - totalCounter.Color;
            }

            Statistic.AddCounter(printerDevice, totalCounter);
        }
    }
}
