/*
 * Reads one monochrome Lexmark model. The capability flags are fixed, the firmware version is a
 * single SNMP value, and the base supply list is retyped by English keywords in the descriptions.
 * Counters are not overridden, so they come from the base reader.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkM5270 : LexmarkStatistics
    {
        public LexmarkM5270(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // A null response would throw on ToString, and the catch turns that into an empty
                // version.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.1.1.1.0", printerDevice).ToString();
            }
            catch
            {
                // A failed read is signalled to the caller by an empty string, not null.
                return string.Empty;
            }
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            // Duplex is reported as true without asking the device, while the other fixed flags
            // are false.
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // These are broad substring matches: any description containing "imaging" or
                // "maintenance" is retyped. A description with both words ends as ContainerFully,
                // because that check runs second.
                if (item.Description.ToLower().Contains("imaging"))
                {
                    item.Type = SupplyType.OpticalPhotoConductor;
                }
                if (item.Description.ToLower().Contains("maintenance"))
                {
                    item.Type = SupplyType.ContainerFully;
                }
            }
        }
    }
}
