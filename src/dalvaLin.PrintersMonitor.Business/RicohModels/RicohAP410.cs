/*
 * Reads one total page count over SNMP and records it twice for the device: once as an untyped
 * counter and once as a printer counter, each with Mono equal to Total. Supplies come unchanged
 * from the base Ricoh loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAP410 : RicohStatistics
    {
        public RicohAP410(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The untyped counter is queried once and the printer counter copies its total, so
            // both carry the same figure without a second SNMP request.
            var countersTmp = new Counter(CounterType.Unknow);
            countersTmp.Mono = countersTmp.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, countersTmp);
            var counters = new Counter(CounterType.Printer);
            counters.Mono = counters.Total = countersTmp.Total;
            Statistic.AddCounter(this.printerDevice, counters);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
