/*
 * Loads supplies and counters through the shared engine instead of the base class, then relabels
 * the supply entries the engine put on the device list. Toner and drum part numbers are read from
 * vendor OIDs, transfer rollers become transfer units and any kit still unclassified becomes a
 * feeder; colourant values are left as loaded. The feature flags describe a mono copier with fax,
 * scan and duplex.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Supplies come from the shared engine, not the base class, before relabelling.
    /// </summary>
    public class SamsungM4580FX : SamsungStatistics
    {
        public SamsungM4580FX(Monitor.Business.PrinterDevice printerDevice)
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
            // The engine fills printerDevice.SuppliesList itself, so the loop below reads what it
            // left there.
            var supplyLoader = new SamsungDefaultEngine(printerDevice);
            supplyLoader.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.TonerCart)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.4", printerDevice).ToString();
                }

                if (supply.Type == SupplyType.Drum)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.8", printerDevice).ToString();
                }

                // Matches on text alone, whatever the earlier type, and runs before the
                // unclassified check, so an unclassified transfer roller stays a transfer unit
                // rather than becoming a feeder.
                if (supply.Description.ToLower().Contains("transfer roller"))
                {
                    supply.Type = SupplyType.TransferUnit;
                }

                // Every kit left unclassified, including non-feeder items, is treated as a feeder.
                if (supply.Type == SupplyType.MaintenanceKitUnknown)
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                }
            }
        }

        /// <summary>
        /// Counters also come only from the engine; base.LoadCountersList is not called.
        /// </summary>
        public override void LoadCountersList()
        {
            var countersLoader = new SamsungDefaultEngine(printerDevice);
            countersLoader.LoadCountersList();
        }

    }
}
