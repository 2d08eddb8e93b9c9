using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel
{
    /// <summary>
    /// Supplies and counters are delegated to a KatunCModelsEngine that is built for the same
    /// device, while capabilities and firmware are answered here.
    /// </summary>
    internal class KatunAriviaC3145 : KatunStatistics
    {
        readonly Manufacturers.KatunModel.Engines.KatunCModelsEngine _katunCModelsEngine;
        public KatunAriviaC3145(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            // The engine gets the same PrinterDevice, so its results are written to the device
            // held in bx.
            _katunCModelsEngine = new KatunModel.Engines.KatunCModelsEngine(printerDevice);
            AgentSDK.Log.Debug(
                $"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        #region Overriden methods

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each "; " separator is replaced with "¬"; on any failure an empty string is
                // returned.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.31.10.0", bx).ToString().Replace("; ", "¬");

            }
            catch
            {

                return string.Empty;
            }

        }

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
