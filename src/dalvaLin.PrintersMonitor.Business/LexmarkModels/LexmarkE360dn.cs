/*
 * Collects counters for this model: the base class loads its counters first, then a printed-pages
 * total read as a 32-bit integer over SNMP is added as a separate Printed counter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkE360dn : LexmarkStatistics
    {
        public LexmarkE360dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var counter = new Counter(CounterType.Printed);
                // Only Total is filled from the SNMP reply; Mono and Color are not set here.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.2.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

        }
    }
}
