/*
 * Reads the K4250RX with capability flags partly fixed to true and counters taken from
 * SamsungDefaultEngine. The base supply list is post-processed in place. The firmware string
 * combines three host-resource SNMP values, each cut by GetFirmwareValue, with one raw engine
 * value. For supplies, each entry runs through ordered checks. Later description checks can
 * override an earlier type change. The toner and ink checks run last, so a supply retyped earlier
 * in the pass gets no part number from them.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungK4250RX : SamsungStatistics
    {
        #region Methods

        public SamsungK4250RX(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Overrides

        public override string GetFirmwareVersion()
        {
            // OID: 1.3.6.1.2.1.25.6.3.1.2.1 
            // Value: Main Firmware: K4250RX_4600_SMB_102_PMK_0967:Controller Boot Version: K4250RX_4600_SMB_102_PMK_0967

            // OID: 1.3.6.1.2.1.25.6.3.1.2.2 
            // Value: Main Firmware: K4250RX_4600_SMB_102_PMK_0967:Framework Version: STD_Ver_27_May_2014_K4250RX
            string mainFW = this.GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.1", "Firmware");
            // The framework value is taken from the text after the last "Framework" label,
            // because of how GetFirmwareValue splits.
            string xoaFW = this.GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.2", "Framework");

            // OID: 1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.20
            // Value: K4200_3200_SMB_Ver. 1.00.02 (03.12.09) 
            string engineFW = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.20", printerDevice).ToString();

            // OID: 1.3.6.1.2.1.25.6.3.1.2.8
            // Value: UI Version: K4250RX_4400_SMB_ProductKorea_CP_0685:Plugin1 Version: K4200_3200_SMB_Ver:
            string uiFW = this.GetFirmwareValue(".1.3.6.1.2.1.25.6.3.1.2.8", "Firmware");

            // The four labeled parts are joined with the ¬ character. None of the values are
            // escaped, so a ¬ inside a reply would blur the boundaries.
            return "Main Firmware:" + mainFW + "¬XOA Framework:" + xoaFW + "¬Engine Firmware:" + engineFW + "¬UI Firmware:" + uiFW;
        }
        
        /// <summary>
        /// Duplex, copier and scan support are fixed for this model rather than read from the
        /// device.
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void LoadCountersList()
        {
            var samsungEngine = new SamsungDefaultEngine(printerDevice);
            samsungEngine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The base class fills SuppliesList, and every change below edits those entries in
            // place.
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.OpcKit || supply.Type == SupplyType.MarkingSupply)
                {
                    // StatusRemain is overwritten with -3 for these types, whatever the base read
                    // produced.
                    supply.StatusRemain = -3;
                }

                if (supply.Type == SupplyType.Developer)
                {
                    // The description is replaced before the text checks below. "developer"
                    // contains none of the words they look for, so such a supply stays Developer.
                    supply.Description = "Developer";
                }

                if (supply.Description.ToLower().Contains("transfer roller"))
                {
                    supply.Type = SupplyType.TransferRoller;
                }

                if (supply.Description.ToLower().Contains("ozone filter"))
                {
                    supply.Type = SupplyType.OzoneFilter;
                }

                // These checks come after the roller and filter checks, so a description
                // containing both "transfer roller" and "tray" ends up as VendorConsumable. "mp"
                // matches any description containing those two letters together.
                if (supply.Description.ToLower().Contains("adf") || supply.Description.ToLower().Contains("mp") || supply.Description.ToLower().Contains("tray"))
                {
                    supply.Type = SupplyType.VendorConsumable;
                }

                if (supply.Type == SupplyType.Toner)
                {
                    // Every Toner supply receives the value at index 4, regardless of colorant.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.4", printerDevice).ToString();
                }

                if (supply.Type == SupplyType.Ink)
                {
                    // Every Ink supply receives the value at index 8, regardless of colorant.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.8", printerDevice).ToString();
                }
            }
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Split uses the whole splitValue word as its separator. The
        /// text after the last separator is returned trimmed. For example, "Firmware" splits on the
        /// word "Firmware".
        /// </summary>
        private string GetFirmwareValue(string oid, string splitValue)
        {
            // OID: 1.3.6.1.2.1.25.6.3.1.2.8
            // Value: UI Version: K4250RX_4400_SMB_ProductKorea_CP_0685:Plugin1 Version: K4200_3200_SMB_Ver:

            // OID: 1.3.6.1.2.1.25.6.3.1.2.1
            // Value: Main Firmware: K4250RX_4600_SMB_102_PMK_0967:Controller Boot Version: K4250RX_4600_SMB_102_PMK_0967

            // OID: 1.3.6.1.2.1.25.6.3.1.2.2
            // Value: Main Firmware: K4250RX_4600_SMB_102_PMK_0967:Framework Version: STD_Ver_27_May_2014_K4250RX

            string[] lines = SnmpHelper.GetResponse(oid, printerDevice).ToString().Split(new[] { splitValue }, System.StringSplitOptions.None);

            // Only the text after the last separator is kept. For the sample main value, splitting
            // on "Firmware" leaves ": K4250RX_4600_SMB_102_PMK_0967:Controller Boot Version:
            // K4250RX_4600_SMB_102_PMK_0967", which keeps its leading colon. When splitValue does
            // not occur, as with "Firmware" in the sample UI value, Split yields one element and
            // the whole trimmed reply is returned.
            return lines[lines.Length - 1].Trim();
        }

        #endregion

        #endregion

    }

}
