/*
 * Describes one device model. Counter reading is handed to SharpDefaultEngine, supplies come from
 * the base class, and the copier, fax, color, duplex and scan flags are set to fixed values rather
 * than queried from the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX4140N : SharpStatistics
    {
        public MX4140N(PrinterDevice printerDevice)
        {
            // Must be set before the debug line, which reads the device's fields through this
            // field.
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Usando contadores padrões do modelo.
            SharpDefaultEngine sharpDefaultEngine = new SharpDefaultEngine(this.printerDevice);
            // The engine receives the same device, so whatever counters it loads belong to this
            // printer; nothing is added here.
            sharpDefaultEngine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }


        public override void GetIsCopier()
        {
            // These flags are fixed for the model, so they hold even when the device is
            // unreachable.
            base.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            base.printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            base.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }
    }

}
