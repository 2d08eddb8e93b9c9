/*
 * Reads three counters for this model with single SNMP gets: the general total, copies and scans.
 * General and copy set Mono equal to Total, while scan fills only Total. Supplies come unchanged
 * from the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet9040n : HPStatistics
    {
        public HPLaserJet9040n(Monitor.Business.PrinterDevice printerDevice)
        {
            Printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter cGeneral = new Counter(CounterType.General);
            // The same base-class OID that HPLaserJet9040 reads for its general counter.
            cGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, Printer);
            cGeneral.Mono = cGeneral.Total;

            Statistic.AddCounter(Printer, cGeneral);

            Counter copy = new Counter(CounterType.Copy);
            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.63.0", Printer);
            copy.Mono = copy.Total;

            Statistic.AddCounter(Printer, copy);

            Counter Scan = new Counter(CounterType.Scan);
            // Scan leaves Mono untouched, so only Total carries the reading.
            Scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", Printer);

            Statistic.AddCounter(Printer, Scan);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
