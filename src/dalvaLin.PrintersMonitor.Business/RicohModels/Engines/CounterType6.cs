/*
 * Collects four counters for one Ricoh device through SNMP and registers each with Statistic: the
 * general total, pages, copies and prints. Only pages and copies are split into mono and colour,
 * with colour derived as total minus mono. The constructor must run first because it sets the
 * device that every read uses.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType6 : RicohStatistics
    {

        public CounterType6(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 18 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {

            Counter cpt20 = new Counter(CounterType.Total);
            // The general total is added without a colour split.
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, cpt20);

            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            cpt1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
            // Colour pages are the remainder: Total 6000 and Mono 5400 give 600.
            cpt1.Color = cpt1.Total - cpt1.Mono;
            Statistic.AddCounter(printerDevice, cpt1);

            Counter cpt2 = new Counter(CounterType.Copy);
            cpt2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            cpt2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            // Same derivation for copies: Total 1500 and Mono 1200 give Color 300.
            cpt2.Color = cpt2.Total - cpt2.Mono;
            Statistic.AddCounter(printerDevice, cpt2);

            Counter cpt3 = new Counter(CounterType.Prints);
            // Prints stores only its total.
            cpt3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, cpt3);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
