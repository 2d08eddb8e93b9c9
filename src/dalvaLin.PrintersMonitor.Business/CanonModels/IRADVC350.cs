/*
 * Fixes this model's capabilities instead of querying them: copier, fax, color, duplex and scan
 * are all set true whatever the device reports. Counters come from CanonDefaultEngine2, and
 * supplies come from the base reader with Level overwritten.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IRADVC350 : CanonStatistics
    {
        public IRADVC350(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void GetIsCopier() { printer.IsCopier = true; }
        public override void GetIsFax() { printer.IsFax = true; }
        public override void GetIsColor() { printer.IsColor = true; }
        public override void GetIsDuplex() { printer.IsDuplex = true; }
        public override void GetIsScan() { printer.IsScan = true; }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Unlike the sibling models, this overwrites Level, not MaxCapacity, with -2 on every
            // supply the base call loaded.
            foreach (Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                supply.Level = -2;
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }
    }
}
