namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels
{
    /// <summary>
    /// Capability flags are fixed for this model rather than read from the device; the base class
    /// supplies device access through bx.
    /// </summary>
    public class OceImagePRESSV1000 : OceStatistics
    {
        public OceImagePRESSV1000(Monitor.Business.PrinterDevice printerDevice)
        {
            bx = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = false;
        }

        public override void GetIsScan()
        {
            bx.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Collapses the ", PRISMAsync " separator in the base firmware text to a single "¬",
            // keeping both version parts in one string.
            return base.GetFirmwareVersion().Replace(", PRISMAsync ", "¬");
        }

        public override void LoadCountersList()
        {
            // Counters come from the shared default engine unchanged.
            new Engines.OceDefaultModel(bx).LoadCountersList();
        }
    }
}
