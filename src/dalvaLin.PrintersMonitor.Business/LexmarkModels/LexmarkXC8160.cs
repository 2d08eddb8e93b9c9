/*
 * Loads this model's supplies through the inherited Lexmark logic, then changes supply types
 * according to words in each supply's description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXC8160 : LexmarkStatistics
    {
        public LexmarkXC8160(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // The base call fills printerDevice.SuppliesList first. The loop below changes only
            // the Type of the entries it finds there.
            base.LoadSuppliesList();

            foreach (var _supply in printerDevice.SuppliesList)
            {
                // The description is lowercased before matching, so "Developer" and "DEVELOPER"
                // both match. Both checks run on every supply, so a description containing both
                // words ends as OpcUnit, because that check is applied last.
                if (_supply.Description.ToLower().Contains("developer"))
                {
                    _supply.Type = SupplyType.Developer;
                }

                if (_supply.Description.ToLower().Contains("photoconductor"))
                {
                    _supply.Type = SupplyType.OpcUnit;
                }
            }
        }
    }
}
