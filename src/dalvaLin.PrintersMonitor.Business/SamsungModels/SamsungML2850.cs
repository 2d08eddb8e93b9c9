/*
 * Replaces counter loading with a single Copies counter read over SNMP from the inherited
 * OidGeneral; supplies, MAC address and feature flags all come from the base class.
 */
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
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            //Copies
            var copies = new Counter(CounterType.Copies);
            // Only Total is set here; Mono and Color are not assigned.
            copies.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, copies);
        }
    }
}
