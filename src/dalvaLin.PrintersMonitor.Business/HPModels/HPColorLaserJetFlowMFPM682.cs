/*
 * Loads one model's data through the HPFutureSmartDefault engine and then adjusts what it
 * produced: supply types are remapped, one counter is removed, and the HPNewA4Units engine adds
 * more counters. The copier flag is set to true without querying the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetFlowMFPM682 : HPStatistics
    {
        public HPColorLaserJetFlowMFPM682(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            new HPFutureSmartDefault(PrinterDevice).LoadSuppliesList();
            foreach (Supply ss in PrinterDevice.SuppliesList)
            {
                // None of the target types is checked again, so each entry is remapped at most
                // once.
                if (ss.Type == SupplyType.Transfer) ss.Type = SupplyType.Drum;
                if (ss.Type == SupplyType.Fuser) ss.Type = SupplyType.FuserRoller;
                if (ss.Type == SupplyType.CleanRoller) ss.Type = SupplyType.PickupRoller;
                if (ss.Type == SupplyType.Container) ss.Type = SupplyType.FeedRoller;
                if (ss.Type == SupplyType.VaporizerSkids)
                {
                    // VaporizerSkids entries keep their type but get fixed capacity and level
                    // values.
                    ss.MaxCapacity = -2;
                    ss.Level = -3;
                }
            }
        }
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(PrinterDevice).LoadCountersList();

            foreach (var counter in PrinterDevice.CountersList)
            {
                // Only the first counter whose type value is 1001 is removed. The break leaves the
                // loop right after Remove, before the changed list is enumerated again.
                if ((int)counter.Type == 1001)
                {
                    PrinterDevice.CountersList.Remove(counter);
                    break;
                }
            }

            // Runs after the removal, so any counter of that type added by HPNewA4Units is kept.
            new HPNewA4Units(PrinterDevice).LoadCountersList();
        }
        public override void GetIsCopier() => PrinterDevice.IsCopier = true;
    }
}
