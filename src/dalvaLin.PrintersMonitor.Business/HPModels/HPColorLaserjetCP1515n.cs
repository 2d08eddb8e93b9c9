/*
 * Holds a small Id-to-CounterType pairing and reads one HP colour model by reusing the base supply
 * reading and the generic FutureSmart counter engine.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class CounterConnect
    {
        public int Id { get; set; }
        public CounterType Type { get; set; }
    }
    public class HPColorLaserJetCP1515n : HPStatistics
    {
        public HPColorLaserJetCP1515n(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();        
            foreach (Supply item in device.SuppliesList)
            {
                // Every supply the base loaded has its MaxCapacity overwritten with -2, whatever
                // the device reported.
                item.MaxCapacity = -2;
            }
        }

        public override void LoadCountersList()
        {
            // Counters come solely from the generic engine; no model-specific OIDs are read.
            HPFutureSmartDefault impression = new HPFutureSmartDefault(device);
            impression.LoadCountersList();
        }
    }
}
