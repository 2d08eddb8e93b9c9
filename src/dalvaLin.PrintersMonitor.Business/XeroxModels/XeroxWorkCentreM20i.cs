/*
 * Reads a total counter and a color counter for one printer model straight from two vendor OIDs,
 * in place of the base counter logic, while supplies are loaded by the base reader unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentreM20i : XeroxStatistics
    {
        public XeroxWorkCentreM20i(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The base load is not called here, so these two counters are the only ones this override
        /// adds, and each is reported in Total only.
        /// </summary>
        public override void LoadCountersList()
        {
            var totalCounter = new Counter(CounterType.total);
            totalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", printerDevice);
            Statistic.AddCounter(printerDevice, totalCounter);

            var count = new Counter(CounterType.color);
            count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.3", printerDevice);
            Statistic.AddCounter(printerDevice, count);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
