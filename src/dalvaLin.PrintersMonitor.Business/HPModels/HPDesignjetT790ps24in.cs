/*
 * Reports the device's capabilities as fixed values, with color on and copier, fax, duplex and
 * scan off, and hands firmware, supply and counter reads to a single plotter engine.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// All status reading is delegated to one HPPlotterEngine, which is created once per device and
    /// shared by firmware, supplies and counters.
    /// </summary>
    public class HPDesignjetT790ps24in : HPStatistics
    {
        private HPPlotterEngine _plotterEngine;

        public HPDesignjetT790ps24in(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // The engine is given the same device object that the base class fields hold.
            _plotterEngine = new HPPlotterEngine(this.printerDevice);
        }

        /// <summary>
        /// These capability flags are constants, not values read from the device, so changing one
        /// only means changing its assignment.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            return _plotterEngine.GetFirmwareVersion();
        }

        /// <summary>
        /// The engine alone fills supplies and counters here; no base or default reader runs before
        /// it and no values are adjusted afterwards.
        /// </summary>
        public override void LoadSuppliesList()
        {
            _plotterEngine.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            _plotterEngine.LoadCountersList();
        }
    }
}
