/*
 * Adjusts the supply list for one HP model after the base loader fills it. Each supply's part
 * number is taken from the end of its description, and residual-bin supplies are reclassified as
 * maintenance kits. Counters are handed entirely to the FutureSmart loader, and only the color
 * flag is overridden here.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetE60055 : HPStatistics
    {
        public HPLaserJetE60055(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // The text after the last "hp" is the candidate part number. With no "hp",
                // the candidate is empty.
                int hpIndex = supply.Description.ToLower().LastIndexOf("hp");
                // Using Length as the start yields an empty substring instead of an exception when
                // "hp" is missing. Every supply therefore gets its PartNumber overwritten, with an
                // empty value in that case.
                int startIndex = hpIndex < 0 ? supply.Description.Length : hpIndex + 2;
                int length = supply.Description.Length - startIndex;
                string substitutionString = supply.Description.Substring(startIndex, length).Trim();
                // For "Fuser Kit HP 220V" the candidate "220V" contains "220", so the part number
                // is cleared. For "Toner HP 89A" the part number stays "89A".
                if (substitutionString.ToLower().Contains("110") || substitutionString.ToLower().Contains("220"))
                {
                    supply.PartNumber = string.Empty;
                }
                else
                {
                    supply.PartNumber = substitutionString;
                }

                // The reclassification runs after the part number is set, so residual bins also
                // receive the parsed value.
                if (supply.Type == Monitor.Business.Supplies.SupplyType.ResidualBin)
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.MaintenanceKit;
                }
            }
        }

        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
        }

        public override void GetIsColor()
        {
            base.printerDevice.IsColor = false;
        }
    }
}
