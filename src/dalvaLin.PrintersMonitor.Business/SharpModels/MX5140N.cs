/*
 * Uses SharpDefaultEngine for counters and declares the device duplex. Supplies and the remaining
 * capability flags come from the base class unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX5140N : SharpStatistics
    {
        public MX5140N(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Usando contadores padrões do modelo.
            SharpDefaultEngine sharpDefaultEngine = new SharpDefaultEngine(this.printerDevice);
            // Delegates all counter reading to the engine, which is built around this device.
            sharpDefaultEngine.LoadCountersList();
        }
        public override void GetIsDuplex()
        {
            // A fixed value; duplex support is not queried from the device.
            this.printerDevice.IsDuplex = true;
        }

    }
}
