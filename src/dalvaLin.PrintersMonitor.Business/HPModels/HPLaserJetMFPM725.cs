/*
 * Reads counters for this multifunction model through HPFutureSmartDefault and supplies through
 * the inherited HPStatistics logic, then overwrites the part number of TonerCartridgeC supplies
 * with the last word of their description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{

    public class HPLaserJetMFPM725 : HPStatistics
    {

        #region Read
        public HPLaserJetMFPM725(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The counter engine is given the same PrinterDevice, so its counters land in this
            // device's lists.
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The base call must fill SuppliesList first; the loop below only adjusts supplies
            // that already exist.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Only TonerCartridgeC supplies get their part number from the last word of the
                // description. A description without a space gives the whole description as the
                // part number.
                if (supply.Type == SupplyType.TonerCartridgeC)
                {
                    var x = supply.Description.LastIndexOf(" ") + 1;
                    var y = supply.Description.Length - x;
                    supply.PartNumber = supply.Description.Substring(x, y).Trim();
                }
            }
        }
        #endregion
    }
}
