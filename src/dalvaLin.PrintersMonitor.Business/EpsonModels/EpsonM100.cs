/*
 * Uses the base class for everything except counters. After the base load, the first
 * InitialPageCount counter is removed from the device's list.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonM100 : EpsonStatistics
    {
        public EpsonM100(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var ctr in printerDevice.CountersList)
            {
                if (ctr.Type == CounterType.InitialPageCount)
                {
                    // The removal happens inside the foreach, so the break right after it stops
                    // enumerating the changed list. Any later InitialPageCount counter stays.
                    printerDevice.CountersList.Remove(ctr);
                    break;
                }
            }
        }
    }
}
