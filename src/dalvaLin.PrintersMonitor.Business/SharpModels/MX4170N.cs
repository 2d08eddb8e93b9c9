/*
 * Binds one device model to the shared counter logic. Counters come from SharpDefaultEngine,
 * supplies come from the base class, and capability checks are inherited unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX4170N : SharpStatistics
    {
        public MX4170N(PrinterDevice printerDevice)
        {
            // Set before logging, because the log message reads the device through this field.
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Usando contadores padrões do modelo.
            SharpDefaultEngine sharpDefaultEngine = new SharpDefaultEngine(this.printerDevice);
            // The engine is built around this same device, so all counter work for the model
            // happens inside it.
            sharpDefaultEngine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
