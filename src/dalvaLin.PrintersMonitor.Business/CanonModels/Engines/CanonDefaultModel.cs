/*
 * A default engine that adds nothing of its own: counter and supply loading run entirely through
 * the base statistics class, and the constructor only binds the device and logs the request.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines
{
    public class CanonDefaultModel : CanonStatistics
    {
        public CanonDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Canon 3 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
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
