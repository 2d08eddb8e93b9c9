/*
 * Handles one model by handing both supplies and counters to the HPFutureSmartDefault engine,
 * built on the same PrinterDevice, while the capability flags and firmware reading stay with
 * HPStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetFlowMFPM680 : HPStatistics
    {
        /// <summary>
        /// Keeps the device that the engine calls below read from and fill.
        /// </summary>
        public HPColorLaserJetFlowMFPM680(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            new HPFutureSmartDefault(PrinterDevice).LoadSuppliesList();
        }
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(PrinterDevice).LoadCountersList();
        }
    }
}
