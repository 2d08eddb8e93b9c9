using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Sharp colour copier with scan and without fax. Counters come from the shared engine.
    /// </summary>
    public class MX3640N : SharpStatistics
    {
        public MX3640N(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList() => new SharpDefaultEngine(bx).LoadCountersList();

        public override void GetIsCopier() => bx.IsCopier = true;
        /// <summary>
        /// Fax is reported off regardless of the hardware.
        /// </summary>
        public override void GetIsFax() => bx.IsFax = false;
        public override void GetIsColor() => bx.IsColor = true;
        public override void GetIsDuplex() => bx.IsDuplex = true;
        public override void GetIsScan() => bx.IsScan = true;
    }
}
