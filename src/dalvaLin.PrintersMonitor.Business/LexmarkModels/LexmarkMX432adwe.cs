/*
 * Describes a monochrome multifunction model to the monitor through fixed capability flags, a
 * firmware string assembled from SNMP reads, and supply and counter lists that start from the base
 * class and are then adjusted. The constructor stores the device in the inherited printerDevice
 * field, which every other override reads and writes, so it must run first. Supplies are reloaded
 * by the base class and then retyped or given serial numbers in place. Counters come from the base
 * class followed by the LexmarkScan engine on the same device.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    // MX432adwe Smart
    public class LexmarkMX432adwe : LexmarkStatistics
    {
        /// <summary>
        /// Besides storing the device, only logs the manufacturer, model and resolved address at
        /// debug level; no device query happens here.
        /// </summary>
        public LexmarkMX432adwe(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability setters below write fixed values for this model instead of querying the
        /// device: copier, duplex, fax and scan are true and color is false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads 22 SNMP values: for indexes 1 to 11 the value under column .6 and the one under
        /// column .7, joined by a space, with "¬" between indexes and none after the last, e.g. "a
        /// b¬c d¬..." ending at index 11. Any exception from a read or from ToString on its result
        /// makes the whole method return an empty string rather than a partial one.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Lets the base class fill SuppliesList first, then adjusts each entry in place: drum kits
        /// are retyped as Maintenance, and the black image unit and toner cartridge get serial
        /// numbers from index 1 and index 2 of the same SNMP column. Each matching supply triggers
        /// its own SNMP read, and two supplies of one type would receive the same serial.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.PrinterDrumKit)
                {
                    supply.Type = SupplyType.Maintenance;
                }
                else if (supply.Type == SupplyType.BlackImageUnit)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", printerDevice).ToString();
                }
                else if (supply.Type == SupplyType.PrinterTonerCartridge)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                }
            }
        }

        /// <summary>
        /// Counters are loaded in two passes on the same device: the base class load first, then
        /// the LexmarkScan engine's load.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }
    }
}
