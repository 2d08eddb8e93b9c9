/*
 * Reads a small set of counters for one Ricoh device and adds them to Statistic: total, pages,
 * copies, scans, fax and CF. Each counter takes a single SNMP reading, so nothing is derived by
 * subtraction. The device stored by the constructor is used for every read, and supplies are left
 * to the base class.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType3 : RicohStatistics
    {
        public CounterType3(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 15 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            Counter cpt20 = new Counter(CounterType.Total);
            // The chained assignment stores the reading in Total and then copies the same value
            // into Mono. A reading of 12000 sets both fields to 12000, while Color is never
            // assigned.
            cpt20.Mono = cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, cpt20);

            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Mono = cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.2.0", printerDevice);
            Statistic.AddCounter(printerDevice, cpt1);

            Counter cpt2 = new Counter(CounterType.Copy);
            // Copies follow the same pattern: one read fills both Total and Mono.
            cpt2.Mono = cpt2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            Statistic.AddCounter(printerDevice, cpt2);

            Counter cpt12 = new Counter(CounterType.Scanned);
            cpt12.Mono = cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);

            Counter cpt5 = new Counter(CounterType.Fax);
            // Fax also uses a single read for both fields, and no colour share is kept.
            cpt5.Mono = cpt5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", printerDevice);
            Statistic.AddCounter(printerDevice, cpt5);

            Counter cpt4 = new Counter(CounterType.CounterCF);
            cpt4.Mono = cpt4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12", printerDevice);
            Statistic.AddCounter(printerDevice, cpt4);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
