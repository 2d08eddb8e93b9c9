/*
 * Adapts a monochrome model with constant capability flags. Its firmware string is two readings
 * joined by "¬", with no labels and no exception handling. Counter loading is handed to
 * RicohDefaultEngine, and supply loading is left as the base does it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP2553 : RicohStatistics
    {

        public RicohMP2553(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability override sets a constant: not color, and duplex, fax, scan and copier
        /// all true.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Any read exception goes straight to the caller, with no empty-string fallback.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
        }

        /// <summary>
        /// Builds a new engine on the same device on every call, and nothing from the engine is
        /// used here after LoadCountersList returns.
        /// </summary>
        public override void LoadCountersList()
        {
            var engine = new RicohDefaultEngine(printerDevice);
            engine.LoadCountersList();
        }

        /// <summary>
        /// Only forwards to the base, so supplies behave exactly as in RicohStatistics.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
