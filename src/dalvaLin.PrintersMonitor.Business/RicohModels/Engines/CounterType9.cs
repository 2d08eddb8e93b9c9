/*
 * Reads six counters for one Ricoh device over SNMP and adds them to Statistic in a fixed order:
 * total, pages, copies, prints, fax and scans. The total, pages and copies counters each pair a
 * total read with a mono read and derive colour by subtraction. Prints, fax and scans keep only a
 * total. All reads use the device stored by the constructor, and supplies are left to the base
 * class.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType9 : RicohStatistics
    {

        public CounterType9(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 21 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            //cpt20
            Counter cpt20 = new Counter(CounterType.Total);
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            cpt20.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.1.14", printerDevice);
            // Colour is the remainder of the general total over the mono read: 10000 minus 8500
            // gives 1500.
            cpt20.Color = cpt20.Total - cpt20.Mono;
            Statistic.AddCounter(printerDevice, cpt20);

            //cpt1
            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", printerDevice);
            cpt1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            // Page colour is derived the same way: Total 2000 and Mono 1800 give Color 200.
            cpt1.Color = cpt1.Total - cpt1.Mono;
            Statistic.AddCounter(printerDevice, cpt1);

            //cpt2
            Counter cpt2 = new Counter(CounterType.Copy);
            cpt2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            cpt2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            // Copy colour is the difference between two separate reads, for example 600 minus 550
            // gives 50.
            cpt2.Color = cpt2.Total - cpt2.Mono;
            Statistic.AddCounter(printerDevice, cpt2);

            //cpt3
            Counter cpt3 = new Counter(CounterType.Prints);
            // Prints stores only a total, with no split.
            cpt3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, cpt3);

            //cpt5
            Counter cpt5 = new Counter(CounterType.Fax);
            // Fax keeps a single total here, with no mono or colour part.
            cpt5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.39", printerDevice);
            Statistic.AddCounter(printerDevice, cpt5);

            //cpt12
            Counter cpt12 = new Counter(CounterType.Scanned);
            // Scans also store only a total.
            cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.40", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
