/*
 * Reads one model through CanonStatistics on the shared printerDevice field. Counters come from a
 * CanonDefaultEngine2 built over the same device. The serial is read by SNMP and cleaned with the
 * inherited ClearSerialNumber. Supplies come from the base loader with MaxCapacity forced to -2.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IPRC1Plus : CanonStatistics
    {
        public IPRC1Plus(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Counters and Supplies
        public override void LoadCountersList()
        {
            // The engine works on the same printerDevice object, so its counters end up on this
            // device.
            new CanonDefaultEngine2(printerDevice).LoadCountersList();
        }

        public override string GetSerialNumber()
        {
            // The read has no try, so an SNMP exception reaches the caller. The raw text is then
            // passed through ClearSerialNumber before it is returned.
            string s = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", printerDevice).ToString();
            s = ClearSerialNumber(s);
            return s;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Every supply gets the fixed MaxCapacity -2.
            foreach (var supply in printerDevice.SuppliesList)
                supply.MaxCapacity = -2;
        }

    }
}
