/*
 * Adjusts the shared Samsung statistics reader for one model family by post-processing the supply
 * list that the base class builds. The constructor only stores the device and logs it. Every other
 * reader is inherited unchanged.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM283x : SamsungStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field, which LoadSuppliesList reads later, so it must
        /// be set before any reader runs.
        /// </summary>
        public SamsungM283x(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // The drum remap runs before the colorant check, so a drum that becomes a fuser
                // unit is still marked black.
                if (supply.Type == SupplyType.Drum)
                {
                    supply.Type = SupplyType.FuserUnit;
                }

                // Every entry except an unknown maintenance kit gets the black colorant, whatever
                // its type.
                if (supply.Type != SupplyType.MaintenanceKitUnknown)
                {
                    supply.ColorantValue = "Black";
                }
            }
        }
    }
}
