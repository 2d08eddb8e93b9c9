/*
 * Engine for devices with no specific model: it stores the device, logs the request and passes
 * counter and supply reading unchanged to UnknownStatistics.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UnknownModels.Engines
{
    public class UnknownDefaultModel : UnknownStatistics
    {
        public UnknownDefaultModel(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Engine: Unknown 1 requested from printer => {this.printerDevice.Manufacturer} - {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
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
