using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Reports only the copies counter read from the general OID.
    /// </summary>
    public class SamsungML2850 : SamsungStatistics
    {
        public SamsungML2850(Monitor.Business.PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            //Copies
            var copies = new Counter(CounterType.Copies);
            copies.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
            Statistic.AddCounter(bx, copies);
        }
    }
}
