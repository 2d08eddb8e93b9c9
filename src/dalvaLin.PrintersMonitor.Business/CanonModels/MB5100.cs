/*
 * Defers entirely to the Canon base class: both overrides only call base, so supplies, counters,
 * serial number and capability flags all use the default Canon reading.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class MB5100 : CanonStatistics
    {
        public MB5100(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
