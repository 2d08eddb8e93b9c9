/*
 * Reports statistics for a color multifunction model by reusing Lexmark loaders for supplies and
 * counters. It then retypes supplies by matching their descriptions against keywords in several
 * languages. The constructor fills the inherited printerDevice field that every method reads.
 * Capability flags are constants, and the firmware is read over SNMP with a fallback to an empty
 * string on any exception. The class has no access modifier, so it is internal to its assembly.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    class XeroxC315 : XeroxStatistics
    {
        public XeroxC315(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsScan() => printerDevice.IsScan = true;
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        /// <summary>
        /// Unlike GetFirmwareVersion, this read has no try/catch, so any exception from the SNMP
        /// read or from ToString reaches the caller.
        /// </summary>
        public override String GetSerialNumber() => SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
        public override String GetFirmwareVersion()
        {
            try
            {
                // Reads eleven OID pairs, joining each pair with a space and the pairs with "¬",
                // which gives ten separators. One failing read returns an empty string for the
                // whole value.
                return String.Concat(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString());
            }
            catch
            {
                return String.Empty;

            }
        }

        public override void LoadSuppliesList()
        {
            LexmarkGetPrivateSupplies lexmarkGetPrivateSupplies = new LexmarkGetPrivateSupplies(printerDevice);
            lexmarkGetPrivateSupplies.LoadSuppliesList();
            // The three keyword checks are independent ifs rather than else-if, so when a
            // description matches several sets the last match wins: maintenance kit over image
            // unit over transfer unit. For example, "transfer maintenance kit" ends as
            // MaintenanceKit. A description matching both the imaging and maintenance sets keeps
            // the "noApply" colorant while its type becomes MaintenanceKit.
            foreach (Supply supply in printerDevice.SuppliesList)
            {

                // Each check lowercases the description and looks for a lowercase keyword anywhere
                // inside it. A supply that matches no keyword keeps the type the Lexmark loader
                // gave it.
                if (supply.Description.ToLower().Contains("transfer") || supply.Description.ToLower().Contains("transferencia")
                    || supply.Description.ToLower().Contains("transferência") || supply.Description.ToLower().Contains("transférert")
                    || supply.Description.ToLower().Contains("trasferimento") || supply.Description.ToLower().Contains("overdracht")
                    || supply.Description.ToLower().Contains("przenosić") || supply.Description.ToLower().Contains("aistriú"))
                {
                    supply.Type = SupplyType.TransferUnit;
                }

                if (supply.Description.ToLower().Contains("imaging kit") || supply.Description.ToLower().Contains("kit de imagem")
                    || supply.Description.ToLower().Contains("kit de imagen") || supply.Description.ToLower().Contains("beeldverwerkingskit")
                    || supply.Description.ToLower().Contains("zestaw do obrazowania") || supply.Description.ToLower().Contains("kit di imaging")
                    || supply.Description.ToLower().Contains("kit d'imagerie") || supply.Description.ToLower().Contains("trealamh íomháithe"))
                {
                    // Only imaging kits have their colorant overwritten. Transfer units and
                    // maintenance kits keep the colorant set by the Lexmark loader.
                    supply.ColorantValue = "noApply";
                    supply.Type = SupplyType.ImageUnit;
                }

                if (supply.Description.ToLower().Contains("kit de manuten") || supply.Description.ToLower().Contains("kit de mantenimiento")
                    || supply.Description.ToLower().Contains("kit de maintenance") || supply.Description.ToLower().Contains("maintenance kit")
                    || supply.Description.ToLower().Contains("onderhoudskit") || supply.Description.ToLower().Contains("zestaw do konserwacji")
                    || supply.Description.ToLower().Contains("kit di manutenzione") || supply.Description.ToLower().Contains("kit de manteniment"))
                {
                    supply.Type = SupplyType.MaintenanceKit;
                }
            }
        }

        /// <summary>
        /// Default Lexmark counters are loaded first and scan counters are added on top. No
        /// counters are removed or rewritten for this model.
        /// </summary>
        public override void LoadCountersList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            lexmarkDefaultModel.LoadCountersList();

            LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }

    }
}
