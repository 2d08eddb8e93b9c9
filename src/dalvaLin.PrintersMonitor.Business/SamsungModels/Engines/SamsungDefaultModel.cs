/*
 * Attaches a printer device to the Samsung statistics engine and logs which engine was picked for
 * its model and resolved IP. Loading counters and supplies is handed to the base class without
 * changes.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines
{
    public class SamsungDefaultModel : SamsungStatistics
    {
        public SamsungDefaultModel(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Device has to be assigned before the log line, because that line reads Device.Model
            // and Device.IpAddressResolved.
            Device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Samsung 2 requested from printer => " + this.Device.Model + " with ip => " + this.Device.IpAddressResolved);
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
