/*
 * Reads counters and supplies for a Ricoh production model. The counter layout matches
 * RicohPro1107EX, but several counters come from different column indexes, so the two classes
 * cannot be swapped. Counters are built directly from SNMP and added in order through
 * Statistic.AddCounter. Supplies are handed entirely to the RicohDoubleBlackToner engine. The base
 * counter and supply logic is not called here.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPro8110s : RicohStatistics
    {
        public RicohPro8110s(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter c1 = new Counter(CounterType.LargeBlackOnly);
            // The overall total comes from the inherited OidGeneral, and Mono from its own column.
            // The two values are stored as read.
            c1.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            c1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1", printerDevice);
            Statistic.AddCounter(printerDevice, c1);

            Counter c2 = new Counter(CounterType.LargeMono);
            // This counter and BigColorPrints each read Total and Mono from adjacent columns, with
            // Total in the lower index of each pair.
            c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
            c2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
            Statistic.AddCounter(printerDevice, c2);

            Counter c3 = new Counter(CounterType.BigColorPrints);
            c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            c3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            Statistic.AddCounter(printerDevice, c3);

            Counter c4 = new Counter(CounterType.IndexBiS);
            // The chained assignment reads the device once and stores the same value in both Mono
            // and Total. Here IndexBiS uses column .19, whereas RicohPro1107EX uses .18.
            c4.Mono = c4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice);
            Statistic.AddCounter(printerDevice, c4);

            Counter c5 = new Counter(CounterType.IndexC);
            c5.Mono = c5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", printerDevice);
            Statistic.AddCounter(printerDevice, c5);

            Counter c6 = new Counter(CounterType.IndexA);
            c6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.24", printerDevice);
            c6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", printerDevice);
            // Total is the sum of the two readings. For example, Mono 120 and Color 80 give 200.
            c6.Total = c6.Mono + c6.Color;
            Statistic.AddCounter(printerDevice, c6);

            Counter c7 = new Counter(CounterType.LargeColor);
            // Unlike IndexA just above, Color is read from the lower index (.25) and Mono from the
            // higher one (.26).
            c7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.25", printerDevice);
            c7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.26", printerDevice);
            c7.Total = c7.Mono + c7.Color;
            Statistic.AddCounter(printerDevice, c7);
        }

        public override void LoadSuppliesList()
        {          
            var engineRicoh = new RicohDoubleBlackToner(printerDevice);
            engineRicoh.LoadSuppliesList();
        }        
    }
}
