/*
 * Reads one HP colour laser model entirely through inherited and shared code. Supplies use the
 * base class's LoadSuppliesList unchanged, while counters are handed to a new HPFutureSmartDefault
 * engine built on the same device object each time LoadCountersList runs.
 */
using HtmlAgilityPack;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using CounterType = dalvaLin.Monitor.Business.Counters.CounterType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJet2605dtn : HPStatistics
    {
        public HPColorLaserJet2605dtn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
        }
    }
}
