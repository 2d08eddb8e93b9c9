/*
 * Describes one Océ press with fixed capabilities: duplex and color on, copier, fax and scan off.
 * Firmware text comes from the base reader with one separator rewritten, and counters come from
 * the default Océ engine.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels
{
    /// <summary>
    /// Capability flags are fixed for this model rather than read from the device; the base class
    /// supplies device access through printerDevice.
    /// </summary>
    public class OceImagePRESSV1000 : OceStatistics
    {
        public OceImagePRESSV1000(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Rewrites the separator in the base firmware string, so "A, PRISMAsync B" becomes
            // "A¬B"; text without that exact substring passes through unchanged.
            return base.GetFirmwareVersion().Replace(", PRISMAsync ", "¬");
        }

        public override void LoadCountersList()
        {
            // Uses a fresh OceDefaultModel bound to the same device in place of the base counter
            // logic.
            new Engines.OceDefaultModel(printerDevice).LoadCountersList();
        }
    }
}
