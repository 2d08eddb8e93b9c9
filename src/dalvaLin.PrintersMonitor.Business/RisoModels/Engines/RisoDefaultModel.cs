/*
 * Default Riso reader that stores the device and writes a debug line naming the model and address.
 * Both of its overrides only call through to the RisoStatistics methods, so counter and supply
 * loading are unchanged.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Engines
{
    using dalvaLin.Monitor.Business;
    using FensaTra.SDK.Setup;

    public class RisoDefaultModel : RisoStatistics
    {
        public RisoDefaultModel(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Riso 2 requested from printer => " + this.PrinterDevice.Model + " with ip => " + this.PrinterDevice.IpAddressResolved);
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
