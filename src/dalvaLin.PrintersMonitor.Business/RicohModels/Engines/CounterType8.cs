/*
 * Reads four single-value counters for one Ricoh device and adds them to Statistic: total, pages,
 * scans and fax. Each reading is copied into both Total and Mono, and colour is never set. The
 * device stored by the constructor is the target of each read.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType8 : RicohStatistics
    {

        public CounterType8(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 20 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            Counter cpt20 = new Counter(CounterType.Total);
            // One read fills both fields: a reading of 5000 makes Total and Mono both 5000.
            cpt20.Mono = cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, cpt20);

            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Mono = cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            Statistic.AddCounter(printerDevice, cpt1);

            Counter cpt12 = new Counter(CounterType.Scanned);
            cpt12.Mono = cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);

            // The variable is reused for a new Counter object. The total counter added earlier is
            // a separate instance and is not changed by this assignment.
            cpt20 = new Counter(CounterType.Fax);
            cpt20.Mono = cpt20.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
            Statistic.AddCounter(printerDevice, cpt20);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
