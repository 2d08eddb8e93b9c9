/*
 * Reuses the base counter list and then corrects three counter types in Device.CountersList. Type
 * 20 loses its Mono and Color values, type 1 is reread as row 1 arc 7 alone, and type 12 becomes
 * row 11 arc 5 plus row 1 arc 9. For the two reread types, Total is set to Mono, which leaves
 * Color out of the total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre5890: XeroxStatistics
    {
        public XeroxWorkCentre5890(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // This must run first, because the loop edits the counters already in
            // Device.CountersList. Every counter of a matching type is changed, not only the
            // first.
            base.LoadCountersList();
            foreach (Counter counter in Device.CountersList)
            {
                if (counter.Type == (CounterType)20)
                {
                    counter.Mono = counter.Color = 0;
                }

                if (counter.Type == (CounterType)1)
                {
                    counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", Device);
                    counter.Total = counter.Mono;
                }

                if (counter.Type == (CounterType)12)
                {
                    counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.5", Device);
                    counter.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", Device);
                    counter.Total = counter.Mono;
                }
            }
        }
    }
}
