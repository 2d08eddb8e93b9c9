/*
 * Reads three counters for one Ricoh device and adds them to Statistic: the general total, pages
 * and scans. The total and page counters read their mono part separately and derive colour by
 * subtraction. Scans keep only a total, and supplies come from the base class.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType7 : RicohStatistics
    {

        public CounterType7(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 19 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {

            Counter cpt20 = new Counter(CounterType.Total);
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            cpt20.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            // Colour is the difference between the general total and the mono read, for example
            // 9000 minus 7000 gives 2000.
            cpt20.Color = cpt20.Total - cpt20.Mono;
            Statistic.AddCounter(printerDevice, cpt20);

            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
            cpt1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
            // Derived the same way for pages: Total 3000 and Mono 2600 give Color 400.
            cpt1.Color = cpt1.Total - cpt1.Mono;
            Statistic.AddCounter(printerDevice, cpt1);

            Counter cpt12 = new Counter(CounterType.Scanned);
            // The scan counter takes one total reading.
            cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
            
    }
}
