using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// The M100 takes the base counters and drops the initial page count counter.
    /// </summary>
    public class EpsonM100 : EpsonStatistics
    {
        public EpsonM100(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The loop breaks right after Remove so the enumeration never resumes on the changed
            // list. Only one matching counter is removed.
            foreach (var ctr in bx.CountersList)
            {
                if (ctr.Type == CounterType.InitialPageCount)
                {
                    bx.CountersList.Remove(ctr);
                    break;
                }
            }
        }
    }
}
