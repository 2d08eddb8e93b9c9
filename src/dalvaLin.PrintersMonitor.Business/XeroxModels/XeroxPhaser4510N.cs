/*
 * Reads two counters for one printer: total impressions from the inherited OidGeneral and total
 * pages from counter 16 of unit 1, each setting only Total. Supplies come unchanged from the base
 * reader.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser4510N : XeroxStatistics
    {
        public XeroxPhaser4510N(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter CounterTotalImpressions = new Counter(CounterType.TotalImpressions);
            // Only Total is set on both counters; Mono and Color are left as the Counter
            // constructor leaves them.
            CounterTotalImpressions.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, CounterTotalImpressions);

            Counter CounterTotalAllPages = new Counter(CounterType.TotalAllPages);
            CounterTotalAllPages.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.16", printerDevice);
            Statistic.AddCounter(printerDevice, CounterTotalAllPages);
        }

        public override void LoadSuppliesList()
        {
            // Defers to XeroxStatistics with no model-specific changes.
            base.LoadSuppliesList();
        }
    }
}
