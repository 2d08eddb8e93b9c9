/*
 * Reports a Ricoh model as copier, duplex, fax and scanner, but not colour. It corrects the supply
 * list the base class builds, matching left and right toners by words in several languages and
 * tagging them " K1" and " K2". Each toner's level is re-read from row 1 or 2 of the standard SNMP
 * supplies table. The single ink entry reads row 3. The firmware string joins the controller
 * version with the version the base class reports.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPro8300s : RicohStatistics
    {
        public RicohPro8300s(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        
        public override void GetIsColor() => printerDevice.IsColor = false;
        
        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;
        
        public override string GetFirmwareVersion()
        {
            try
            {
                string controller = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
                // This reuses the base firmware lookup for the second part, where RicohPROC5210S
                // reads its own OID. Any exception from either step gives an empty string.
                string embedded = base.GetFirmwareVersion();
                return controller + "¬" + embedded;
            }
            catch
            {
                return string.Empty;
            }

        }
        
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Only toner and ink entries are changed. Every other supply type keeps what the
                // base class set.
                if (supply.Type == SupplyType.Toner)
                {
                    // The lower-cased description is checked for "left" in several languages.
                    // Because the "right" words sit in an else-if, a description matching both
                    // gets only the K1 treatment.
                    if (supply.Description.ToLower().Contains("left") || supply.Description.ToLower().Contains("izquierd") || supply.Description.ToLower().Contains("gauche")
                                                                || supply.Description.ToLower().Contains("venstre") || supply.Description.ToLower().Contains("links"))
                    {
                        supply.Description += " K1";
                        // The chained assignment makes StatusRemain and Level hold the same value
                        // from a single request.
                        supply.StatusRemain = supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                    }
                    else if (supply.Description.ToLower().Contains("right") || supply.Description.ToLower().Contains("derecha") || supply.Description.ToLower().Contains("droite")
                                                                       || supply.Description.ToLower().Contains("rechts") || supply.Description.ToLower().Contains("dret"))
                    {
                        supply.Description += " K2";
                        supply.StatusRemain = supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
                    }
                }
                else if (supply.Type == SupplyType.Ink)
                {
                    supply.ColorantValue = "NoApply";
                    supply.StatusRemain = supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
                }
            }
        }
    }
}
