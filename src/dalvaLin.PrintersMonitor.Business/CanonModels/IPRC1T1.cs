/*
 * Reads one model through CanonStatistics on the shared printerDevice field. Counters are
 * delegated to a CanonDefaultEngine over the same device, and the serial is an SNMP read cleaned
 * by ClearSerialNumber. Supplies, capabilities and firmware use the inherited behaviour.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IPRC1T1 : CanonStatistics
    {
        public IPRC1T1(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Counters and Supplies
        public override void LoadCountersList()
        {
            // The engine shares printerDevice, so the counters it loads are stored on this device.
            new CanonDefaultEngine(printerDevice).LoadCountersList();
        }

        public override string GetSerialNumber()
        {
            // The read is unguarded, so any exception reaches the caller; the text is then cleaned
            // by ClearSerialNumber.
            string s = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", printerDevice).ToString();
            s = ClearSerialNumber(s);
            return s;
        }
    }
}
