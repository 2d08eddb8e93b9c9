/*
 * Reads one color MFP model over SNMP. The capability flags are fixed to true, and the firmware
 * string joins two raw HP-tree values with '¬'. Supplies from the base loader are retyped by
 * matching keywords in several languages, and three more entries are read from rows 14 to 16 of
 * the standard Printer MIB supplies table. Part numbers come from GetPartnumberFromDescription.
 * Counters come from the HPDefaultModel and HPDuplexEngine engines, run in that order.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetFlowMFPM776 : HPStatistics
    {
        public HPColorLaserJetFlowMFPM776(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }
        public override void GetIsCopier() => PrinterDevice.IsCopier = true;
        public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;
        public override void GetIsColor() => PrinterDevice.IsColor = true;
        public override void GetIsFax() => PrinterDevice.IsFax = true;
        public override void GetIsScan() => PrinterDevice.IsScan = true;
        public override string GetFirmwareVersion()
        {
            try
            {
                // The values are used as ToString returns them, with no hex conversion, and any
                // failure gives an empty string.
                string SCB = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", PrinterDevice).ToString();
                string SYS = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", PrinterDevice).ToString();
                return SCB + "¬" + SYS;
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Loops over a copy of the list and edits each entry in place.
            foreach (Supply ss in PrinterDevice.SuppliesList.ToList())
            {
                // The keyword groups are checked in sequence, so a description that matches more
                // than one group ends with the type of the last group it matches.
                if (ss.Description.ToLower().Contains("cartucho") ||
                    ss.Description.ToLower().Contains("cartridge") ||
                    ss.Description.ToLower().Contains("nabój") ||
                    ss.Description.ToLower().Contains("patron") ||
                    ss.Description.ToLower().Contains("cartutx") ||
                    ss.Description.ToLower().Contains("cartuccia") ||
                    ss.Description.ToLower().Contains("cartouche"))
                {
                    ss.Type = SupplyType.Toner;
                    ss.PartNumber = GetPartnumberFromDescription(ss.Description);
                }

                if (ss.Description.ToLower().Contains("transfer") ||
                    ss.Description.ToLower().Contains("transferir") ||
                    ss.Description.ToLower().Contains("przenosić") ||
                    ss.Description.ToLower().Contains("overførsel") ||
                    ss.Description.ToLower().Contains("overføre") ||
                    ss.Description.ToLower().Contains("transferència") ||
                    ss.Description.ToLower().Contains("trasferimento") ||
                    ss.Description.ToLower().Contains("transfert"))
                {
                    // Transfer entries get their part number from the description and become Drum.
                    ss.PartNumber = GetPartnumberFromDescription(ss.Description);
                    ss.Type = SupplyType.Drum;
                }

                if (ss.Description.ToLower().Contains("fusion") ||
                    ss.Description.ToLower().Contains("fusión") ||
                    ss.Description.ToLower().Contains("fusão") ||
                    ss.Description.ToLower().Contains("fusió") ||
                    ss.Description.ToLower().Contains("fusione") ||
                    ss.Description.ToLower().Contains("połączenie") ||
                    ss.Description.ToLower().Contains("fusjon"))
                {
                    // Fuser matches change only the type, so any part number set by an earlier
                    // group stays.
                    ss.Type = SupplyType.FuserRoller;
                }

                // WasteToner entries keep the type the base loader gave them and only get a part
                // number.
                if (ss.Type == SupplyType.WasteToner)
                {
                    ss.PartNumber = GetPartnumberFromDescription(ss.Description);
                }
            }



            // In the Printer MIB supplies table, column 6 is the description and column 9 the
            // level. Row 14 is added with type FeedRoller, and its level is copied from the value
            // read.
            Supply CleanRoller = new Supply(SupplyType.FeedRoller);
            CleanRoller.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", PrinterDevice).ToString();
            CleanRoller.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", PrinterDevice);
            CleanRoller.Level = CleanRoller.StatusRemain;
            CleanRoller.PartNumber = GetPartnumberFromDescription(CleanRoller.Description);
            CleanRoller.MaxCapacity = -2;
            CleanRoller.ColorantValue = "NoApply";
            Statistic.AddSupply(PrinterDevice, CleanRoller);

            // Row 15 is also added as FeedRoller, without a part number.
            Supply FeedRollersKit = new Supply(SupplyType.FeedRoller);
            FeedRollersKit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", PrinterDevice).ToString();
            FeedRollersKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.15", PrinterDevice);
            FeedRollersKit.Level = FeedRollersKit.StatusRemain;
            FeedRollersKit.MaxCapacity = -2;
            FeedRollersKit.ColorantValue = "NoApply";
            Statistic.AddSupply(PrinterDevice, FeedRollersKit);

            // Row 16 is added with type VaporizerSkids. These three reads are outside any try, so
            // an exception from SnmpHelper here leaves the method.
            Supply FuserRollerKit = new Supply(SupplyType.VaporizerSkids);
            FuserRollerKit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", PrinterDevice).ToString();
            FuserRollerKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", PrinterDevice);
            FuserRollerKit.PartNumber = GetPartnumberFromDescription(FuserRollerKit.Description);
            FuserRollerKit.Level = FuserRollerKit.StatusRemain;
            FuserRollerKit.MaxCapacity = -2;
            FuserRollerKit.ColorantValue = "NoApply";
            Statistic.AddSupply(PrinterDevice, FuserRollerKit);
        }
        public override void LoadCountersList()
        {
            new HPDefaultModel(PrinterDevice).LoadCountersList();
            new HPDuplexEngine(PrinterDevice).LoadCountersList();
        }
        /// <summary>
        /// Takes the last space-separated word, or, when the description has a '(', the text
        /// between the first '(' and the last ')'. Example: in "Toner Cartridge (AB123C)",
        /// Substring gives "(AB123C" and Replace turns it into "AB123C".
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                int posi = description.LastIndexOf(" ");
                string partnumber = description.Remove(0, posi).Trim();

                if (description.Contains("("))
                {
                    int posp = description.IndexOf("(");
                    int posn = description.LastIndexOf(")");
                    partnumber = description.Substring(posp, posn - posp).Replace("(", "");
                }

                return partnumber;
            }
            catch
            {
                // A description with no space makes Remove(0, -1) throw, and a ')' missing or
                // placed before '(' gives Substring a negative length. Both cases return an empty
                // string.
                return string.Empty;
            }
        }
    }
}
