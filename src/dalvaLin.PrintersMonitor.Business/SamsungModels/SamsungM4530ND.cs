/*
 * Builds the supply list with the base loader and then adjusts it entry by entry: toners get a
 * part number from a vendor OID, and description keywords set the colourant and, for transfer and
 * feeder parts, the type. Duplex is forced on here; every other feature flag and the counters come
 * from the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Duplex mono model; relabelling depends on description keywords.
    /// </summary>
    public class SamsungM4530ND : SamsungStatistics
    {
        public SamsungM4530ND(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.TonerCart)
                {
                    // This toner OID ends in .6.1.1, not the .19 branch the other models read, and
                    // it overwrites any part number the base set.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.1", printerDevice).ToString();
                }

                // Imaging supplies are set to black while keeping their type.
                if (supply.Description.ToLower().Contains("imaging"))
                {
                    supply.ColorantValue = "Black";
                }

                // Runs after the imaging check, so a description holding both words ends as
                // NoApply; the type is left as the base set it.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.ColorantValue = "NoApply";
                }

                if (supply.Description.ToLower().Contains("transfer"))
                {
                    supply.Type = SupplyType.TransferUnit;
                    supply.ColorantValue = "NoApply";
                }

                // Runs last, so a transfer supply whose text also holds "tray" or "mp" ends up as
                // a feeder.
                if (supply.Description.ToLower().Contains("tray") || supply.Description.ToLower().Contains("mp"))
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                    supply.ColorantValue = "NoApply";
                }
            }
        }
    }
}
