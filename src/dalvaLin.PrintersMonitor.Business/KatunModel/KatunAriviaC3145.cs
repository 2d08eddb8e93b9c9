/*
 * Reports fixed capabilities for one device model and hands supply and counter collection to a
 * KatunCModelsEngine. The engine is built in the constructor with the same PrinterDevice, so the
 * capability flags, the firmware string and the engine's results all land on one device object.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel
{
    internal class KatunAriviaC3145 : KatunStatistics
    {
        readonly Manufacturers.KatunModel.Engines.KatunCModelsEngine _katunCModelsEngine;
        public KatunAriviaC3145(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The engine gets the same PrinterDevice, so its results are written to the device
            // held in printerDevice.
            _katunCModelsEngine = new KatunModel.Engines.KatunCModelsEngine(printerDevice);
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Overriden methods

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads one OID and replaces each "; " with "¬". Any exception gives an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.31.10.0", printerDevice).ToString().Replace("; ", "¬");

            }
            catch
            {

                return string.Empty;
            }

        }

        /// <summary>
        /// Supplies and counters come from the engine alone. Neither override calls the
        /// KatunStatistics loader itself.
        /// </summary>
        public override void LoadSuppliesList()
        {
            _katunCModelsEngine.LoadSuppliesList();
        }


        public override void LoadCountersList()
        {
            _katunCModelsEngine.LoadCountersList();
        }
        #endregion
    }
}
