/*
 * Reuses the C610 counter and supply logic for this model, then adjusts the results on the shared
 * device: it adds a PRINT counter, clears the CE mono and colour values, and replaces the capacity
 * of ink supplies.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

public class Mb491 : OkidataStatistics
{
    #region CTOR's

    public Mb491(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region Methods


    public override void LoadCountersList()
    {
        var cnt = new C610(printerDevice);
        cnt.LoadCountersList();
        
        Counter ctMain = new Counter(CounterType.PRINT);
        // Mono and Total get the same single reading; Color keeps whatever the new Counter starts
        // with.
        ctMain.Mono = ctMain.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        // Every CE counter in the list has both Mono and Color cleared.
        foreach (Counter t in printerDevice.CountersList)
        {
            if (t.Type == CounterType.CE)
            {
                t.Mono = 0;
                t.Color = 0;
            }
        }
    }

    public override void LoadSuppliesList()
    {
        var cnt = new C610(printerDevice);
        cnt.LoadSuppliesList();
        foreach (Supply sp in printerDevice.SuppliesList)
        {
            if (sp.Type == SupplyType.INK)
            {
                // Every INK supply gets the same capacity reading. Convert.ToInt32 throws on a
                // reply it cannot convert, and nothing here catches it.
                sp.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.1", printerDevice));
            }
        }
    }

    #endregion
}
