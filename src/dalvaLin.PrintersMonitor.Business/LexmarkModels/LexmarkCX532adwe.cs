/*
 * Reads a Lexmark colour multifunction device over SNMP by refining what LexmarkStatistics loads
 * for it. The constructor stores the device. The capability overrides set fixed flags without any
 * network query, while the firmware, supplies and counters overrides each query SNMP against that
 * same device. LoadSuppliesList and LoadCountersList first let the base class fill the lists, then
 * patch the entries in place.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels {    
    /// <summary>
    /// Model-specific reader for the CX532adwe; every override writes into printerDevice rather than
    /// returning, except the firmware string.
    /// </summary>
    public class LexmarkCX532adwe : LexmarkStatistics {
        public LexmarkCX532adwe(PrinterDevice printerDevice)
        {
            // Assigned before the log call below, which reads Manufacturer, Model and
            // IpAddressResolved through this field.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are hard-coded true for this model; none of these five overrides asks the
        /// device, so the flags are the same whatever the unit reports.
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
            printerDevice.IsColor = true;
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
        /// Builds eleven "A B" pairs, where A comes from the .6 OID and B from the .7 OID with the
        /// same trailing index, 1 to 11, and joins them with '¬' with no trailing separator. For
        /// example, if index 1 gives X1 and Y1 and index 2 gives X2 and Y2, the result starts "X1
        /// Y1¬X2 Y2¬".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // The ?. turns a null response into an empty piece, so a missing value leaves a
                // bare space between separators; an exception from any lookup discards the whole
                // string, and the catch returns string.Empty.
                return
                      SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice)?.ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice)?.ToString();
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            // The base fills SuppliesList first; the loop below only retypes entries and sets
            // serial numbers, and it never adds or removes supplies.
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                // The three renames and the cartridge branch form one else-if chain, so each
                // supply is tested against its original type and matches at most one branch per
                // pass.
                if (s.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyMaintenanceKit)
                {
                    s.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyTransferKit;
                }
                else if (s.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyTransferBelt)
                {
                    s.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyTransferUnit;
                }
                else if (s.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyFuserKit)
                {
                    s.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyFixingUnit;
                }
                else if (s.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyPrintCartridge || s.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyOpcKit)
                {
                    // Cartridges and OPC kits get a serial number chosen by colour, compared
                    // lower-cased so "Black" and "BLACK" both match; a colour outside these five
                    // leaves SerialNumber unchanged.
                    string toner = s.ColorantValue.ToLower();

                    if (toner == "black")
                    {
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                    }
                    else if (toner == "cyan")
                    {
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                    }
                    else if (toner == "other")
                    {
                        // An "other" colorant also gets its ColorantValue replaced with "NoApply",
                        // so anything reading the supply later no longer sees "other".
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", printerDevice).ToString();
                        s.ColorantValue = "NoApply";
                    }
                    else if (toner == "magenta")
                    {
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.6", printerDevice).ToString();
                    }
                    else if (toner == "yellow")
                    {
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.9", printerDevice).ToString();
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            // Base counters load first; then a LexmarkScan engine built on the same PrinterDevice
            // runs its own LoadCountersList against it.
            base.LoadCountersList();

            Engines.LexmarkScan scan = new(printerDevice);
            scan.LoadCountersList();
        }
    }
}
