/*
 * Reads one model through CanonStatistics on the shared printerDevice field. Supplies come from
 * the base loader with MaxCapacity forced to -2. The serial number is an SNMP read cleaned by the
 * inherited ClearSerialNumber. Counters are delegated to a CanonDefaultEngine working on the same
 * device. Capability flags and firmware are inherited unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IPRC1Q2 : CanonStatistics
    {
        public IPRC1Q2(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The fixed MaxCapacity -2 replaces the base value on every supply.
            foreach (var supply in printerDevice.SuppliesList)
                supply.MaxCapacity = -2;
        }

        public override string GetSerialNumber()
        {
            // The SNMP read is unguarded, so a failure propagates. The result is cleaned with
            // ClearSerialNumber before it is returned.
            string s = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", printerDevice).ToString();
            s = ClearSerialNumber(s);
            return s;
        }

        public override void LoadCountersList()
        {
            // A new engine is created over the same device object, so its counters are added to
            // printerDevice.
            new CanonDefaultEngine(printerDevice).LoadCountersList();
        }
    }
}
