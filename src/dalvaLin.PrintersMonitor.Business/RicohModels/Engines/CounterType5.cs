/*
 * Reads four counters for one Ricoh device and adds them to Statistic: the general total, pages,
 * copies and prints. Pages and copies each combine a total read with a mono read and derive colour
 * from the difference. The total and prints counters keep only a total. All reads target the
 * device stored by the constructor.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType5 : RicohStatistics
    {

        public CounterType5(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 17 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {

            Counter cpt20 = new Counter(CounterType.Total);
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // Only the total is set, with no mono or colour split.
            Statistic.AddCounter(printerDevice, cpt20);

            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.2.0", printerDevice);
            cpt1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            // Colour is derived from two reads: Total 2500 and Mono 2000 give Color 500.
            cpt1.Color = cpt1.Total - cpt1.Mono;
            Statistic.AddCounter(printerDevice, cpt1);

            Counter cpt2 = new Counter(CounterType.Copy);
            cpt2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            cpt2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
            // Copy colour follows the same rule, for example 700 minus 650 gives 50.
            cpt2.Color = cpt2.Total - cpt2.Mono;
            Statistic.AddCounter(printerDevice, cpt2);

            Counter cpt3 = new Counter(CounterType.Prints);
            // Prints keeps a single total reading.
            cpt3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, cpt3);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
