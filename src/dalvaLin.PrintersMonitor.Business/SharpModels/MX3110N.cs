/*
 * Declares fixed capabilities for this Sharp model: copier, colour, duplex and scan, but no fax.
 * It passes counter reading to SharpDefaultEngine and keeps the inherited supply loading.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX3110N : SharpStatistics
    {
        public MX3110N(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList() => new SharpDefaultEngine(printerDevice).LoadCountersList();

        /// <summary>
        /// Only calls the base method, so supply loading behaves exactly as inherited.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }


        public override void GetIsCopier() => printerDevice.IsCopier = true;
        /// <summary>
        /// This model is reported as having no fax, unlike the MX3071, which sets it to true.
        /// </summary>
        public override void GetIsFax() => printerDevice.IsFax = false;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsScan() => printerDevice.IsScan = true;
    }
}
