/*
 * Supplies come from the base loader, and counters are delegated to HPLaserJet400. Its constructor
 * fetches the product usage XML, and its LoadCountersList in turn builds an HPDefaultModel, so one
 * call here creates two further model objects.
 */
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet400M401dne : HPStatistics
    {
        public HPLaserJet400M401dne(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            HPLaserJet400 model = new HPLaserJet400(printerDevice);
            model.LoadCountersList();
        }
    }
}
