/*
 * Gets supplies and counters from the shared engine, then relabels the engine's supply entries:
 * toner part numbers are cut from a fixed slice of a description string read over SNMP, fuser text
 * forces the fuser type, and leftover unclassified kits become feeders. The feature flags describe
 * a mono copier with fax, scan and duplex.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Supplies come from the shared engine, then get relabelled.
    /// </summary>
    public class SamsungM4580FX_SnmpUsb : SamsungStatistics
    {
        public SamsungM4580FX_SnmpUsb(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            var supplyLoader = new SamsungDefaultEngine(printerDevice);
            supplyLoader.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Unlike the 332x and 337x families, there is no black colourant test, so every
                // toner entry is rewritten from the same single OID.
                if (supply.Type == SupplyType.TonerCart)
                {
                    // Drops the first six characters and everything from index 9 on, leaving
                    // characters 6 to 14. A value shorter than 15 characters leaves the part number as it was.
                    var tonerDescription = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    // Example: "ABCDEF123456789XYZ" has 18 characters; Remove(0, 6) leaves
                    // "123456789XYZ" and Remove(9) leaves "123456789".
                    if (tonerDescription.Length >= 15)
                        supply.PartNumber = tonerDescription.Remove(0, 6).Remove(9);
                }

                // Matches on text whatever the earlier type, so even a toner entry whose
                // description says fuser is retyped and loses its colourant.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.Fuser;
                    supply.ColorantValue = "NoApply";
                }

                // Any kit still unclassified after the fuser check becomes a feeder.
                if (supply.Type == SupplyType.MaintenanceKitUnknown)
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        /// <summary>
        /// Counters come only from the engine; the base loader is not called.
        /// </summary>
        public override void LoadCountersList()
        {
            var countersLoader = new SamsungDefaultEngine(printerDevice);
            countersLoader.LoadCountersList();
        }
    }
}
