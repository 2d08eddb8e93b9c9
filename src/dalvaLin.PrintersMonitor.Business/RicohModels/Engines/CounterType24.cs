/*
 * Reads three SNMP counters for one Ricoh device and adds them to Statistic. These are the overall
 * total, scans and fax. The constructor's stored device drives every read, and the supplies step
 * is delegated to the base class unchanged.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType24 : RicohStatistics
    {

        public CounterType24(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 34 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {

            Counter cpt20 = new Counter(CounterType.Total);
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            cpt20.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            // Color is the remainder: Total 8000 minus Mono 6500 gives 1500.
            cpt20.Color = cpt20.Total - cpt20.Mono;
            Statistic.AddCounter(printerDevice, cpt20);

            // The scan counter is added before the fax counter here, so it reaches Statistic in
            // that order.
            Counter cpt12 = new Counter(CounterType.Scanned);
            cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.29", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);

            Counter cpt5 = new Counter(CounterType.Fax);
            cpt5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
            cpt5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", printerDevice);
            // Fax colour is read directly and mono is the remainder: Total 120 and Color 10 give
            // Mono 110.
            cpt5.Mono = cpt5.Total - cpt5.Color;
            Statistic.AddCounter(printerDevice, cpt5);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
            
    }
}
