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
        bx = printerDevice;

        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The level OID value is stored directly as StatusRemain, with no percentage conversion.
        var nivelPattern = ".1.3.6.1.2.1.43.11.1.1.9.1.";

        for (var i = 0; i < bx.SuppliesList.Count; i++)
        {
            bx.SuppliesList[i].MaxCapacity = -2;
            bx.SuppliesList[i].StatusRemain =
                SnmpHelper.GetResponseInt32(nivelPattern + Convert.ToString(i + 1), bx);
        }
    }

    public override void LoadCountersList()
    {
        var totalCounter = new Counter(CounterType.TotalImpressions);
        // Unparsable responses leave value at 0, so the total is still added as zero.
        int.TryParse(SnmpHelper.GetResponse(OidGeneral, bx).ToString(), out var value);
        totalCounter.Total = value;

        Statistic.AddCounter(bx, totalCounter);

        totalCounter = new Counter(CounterType.MainCounter);
        value = 0;

        // MainCounter is only added when the general counter parses.
        if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, bx).ToString(), out value))
        {
            totalCounter.Total = value;
            totalCounter.Mono = totalCounter.Total;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", bx).ToString(), out value))
            {
                totalCounter.Color = value;
                // Mono is derived as total minus colour, e.g. 5000 - 1200 gives 3800; without a
                // colour reading, mono equals total.
                totalCounter.Mono = totalCounter.Total - totalCounter.Color;
            }

            Statistic.AddCounter(bx, totalCounter);
        }
    }
}
