/*
 * Reads counters and supplies for this model through the PantumStatistics base and keeps every
 * base step. After the base fills the counter list, any counter whose Type converts to the integer
 * 1000 gets Mono set to Total. Supplies are left exactly as the base produces them.
 */
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    public class PantumM7100DN : PantumStatistics
    {
        public PantumM7100DN(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // The test uses the numeric enum value rather than a named member, so it matches
            // whichever CounterType has the value 1000. For example, a matching counter with Total
            // 300 gets Mono 300.
            foreach (var counter in _printerDevice.CountersList)
            {
                if ((int)counter.Type == 1000)
                {
                    counter.Mono = counter.Total;
                }
            }
        }
    }
}
