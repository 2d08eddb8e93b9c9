/*
 * Reads three counters for one Ricoh device over SNMP and adds them to Statistic: the general
 * total, pages and scans. Only the page counter is split into mono and colour. The device set by
 * the constructor is the target of every read.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType4 : RicohStatistics
    {


        public CounterType4(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 16 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {

            Counter cpt20 = new Counter(CounterType.Total);
            // The total is not split here; Mono and Color stay at the Counter's initial values.
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, cpt20);

            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            cpt1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            // Colour pages are the difference: Total 4000 and Mono 3100 give 900.
            cpt1.Color = cpt1.Total - cpt1.Mono;
            Statistic.AddCounter(printerDevice, cpt1);

            Counter cpt12 = new Counter(CounterType.Scanned);
            // The scan counter stores only a total.
            cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);

        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
