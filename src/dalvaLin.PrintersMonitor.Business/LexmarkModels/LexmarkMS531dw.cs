/*
 * Reads model-specific data from one Lexmark printer over SNMP. The constructor stores the device,
 * and every other member reads from it or writes to it. The capability methods write fixed flags,
 * and the firmware method joins nine pairs of SNMP values into one string. Supply loading lets the
 * base class fill SuppliesList first, then adds serial numbers by supply type from fixed OIDs.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using JalvaTec.Core.Net.Protocols.SNMP;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMS531dw : LexmarkStatistics
    {
        /// <summary>
        /// The device passed in becomes the shared state for every later override: they query SNMP
        /// against it and write flags, serials and types onto it.
        /// </summary>
        public LexmarkMS531dw(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This model's capabilities are hard-coded rather than queried, so each Get* flag method
        /// only assigns a constant to the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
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
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// For n from 1 to 9, appends the value at the OID ending 6.1.n, a space, then the value at
        /// the OID ending 7.1.n, with ¬ between entries. That makes eighteen queries, nine entries
        /// and eight separators. If any one query or ToString throws, the partial string is dropped
        /// and an empty string is returned.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " +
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
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base call must run first because it populates printerDevice.SuppliesList. The
            // loop below only edits entries already in the list, so an empty list leaves nothing
            // to do.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Each supply type maps to one fixed serial-number OID, so two supplies of the
                // same type receive the same serial. Types not listed keep whatever the base set.
                if (supply.Type == SupplyType.ImagingUnit)
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", printerDevice).ToString();

                else if (supply.Type == SupplyType.Ink)
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();

                else if (supply.Type == SupplyType.TonerKit)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                    // The retype happens after the serial is read and after the else-if chain was
                    // chosen, so the entry is not matched again in this pass. Code that runs later
                    // sees it as WasteContainer.
                    supply.Type = SupplyType.WasteContainer;
                }
            }
        }
    }
}
