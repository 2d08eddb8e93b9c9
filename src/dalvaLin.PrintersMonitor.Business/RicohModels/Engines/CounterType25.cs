/*
 * Gathers the widest set of counters among these engines for one Ricoh device: total, pages,
 * copies, prints, fax, scans, a CF counter and Counter13. It reads them with SNMP through the
 * device stored by the constructor. Counters derive their missing part in three different ways: by
 * subtracting mono, by subtracting colour, or by summing both parts. Each counter is added to
 * Statistic as soon as it is complete, and supplies are loaded by the base class.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType25 : RicohStatistics
    {

        public CounterType25(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 35 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            //cpt 20
            Counter cpt20 = new Counter(CounterType.Total);
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            cpt20.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.14", printerDevice);
            // Colour is whatever the general total exceeds the mono reading by, for example 20000
            // minus 15000 gives 5000.
            cpt20.Color = cpt20.Total - cpt20.Mono;
            Statistic.AddCounter(printerDevice, cpt20);

            //cpt1
            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", printerDevice);
            cpt1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            // Derived in the same way for pages: Total 900 and Mono 700 give Color 200.
            cpt1.Color = cpt1.Total - cpt1.Mono;
            Statistic.AddCounter(printerDevice, cpt1);

            //cpt2
            Counter cpt2 = new Counter(CounterType.Copy);
            cpt2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            cpt2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            // The copy total and its mono part come from separate reads, so Color is the remainder
            // between two independent values.
            cpt2.Color = cpt2.Total - cpt2.Mono;
            Statistic.AddCounter(printerDevice, cpt2);

            //cpt3
            Counter cpt3 = new Counter(CounterType.Prints);
            // Prints carries only a total, and no mono or colour split is computed.
            cpt3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, cpt3);

            //cpt5
            Counter cpt5 = new Counter(CounterType.Fax);
            cpt5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.46", printerDevice);
            cpt5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", printerDevice);
            // For fax, the read value is the colour share and mono is derived from it: Total 50
            // and Color 5 give Mono 45.
            cpt5.Mono = cpt5.Total - cpt5.Color;
            Statistic.AddCounter(printerDevice, cpt5);

            //cpt12
            Counter cpt12 = new Counter(CounterType.Scanned);
            cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);

            //cpt4
            Counter cpt4 = new Counter(CounterType.CounterCF);
            cpt4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.74", printerDevice);
            cpt4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", printerDevice);
            // Unlike the other counters, both parts are read and Total is their sum: Color 40 and
            // Mono 960 give Total 1000.
            cpt4.Total = cpt4.Color + cpt4.Mono;
            Statistic.AddCounter(printerDevice, cpt4);

            //cpt13
            Counter cpt13 = new Counter(CounterType.Counter13);
            // Counter13 takes a single total reading with no split.
            cpt13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.73", printerDevice);
            Statistic.AddCounter(printerDevice, cpt13);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
