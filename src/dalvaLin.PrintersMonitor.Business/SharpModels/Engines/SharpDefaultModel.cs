/*
 * Second Sharp engine, logged as "Sharp 2" so the log shows which engine served a device. Counters
 * and supplies both come unchanged from SharpStatistics, unlike SharpDefaultEngine, which walks
 * the counter table itself.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;
using System.Diagnostics;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines
{
    public class SharpDefaultModel : SharpStatistics
    {
        public SharpDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Sharp 2 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
