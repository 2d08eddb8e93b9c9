/*
 * Describes one Lexmark model. It overrides only the duplex flag and reads firmware from one OID
 * without catching errors. Supply types are corrected from description keywords. Counters come
 * from two separate engines, a default one and a scan one, instead of the base implementation.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMX421ade : LexmarkStatistics
    {
        public LexmarkMX421ade(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override string GetFirmwareVersion()
        {
            // With no try/catch here, an exception from the query or from ToString propagates to
            // the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.1.1.1.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Case-insensitive keyword pass over the list the base just loaded. If a description
            // contains both keywords, the later WasteContainer assignment wins.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("imaging"))
                    supply.Type = SupplyType.ImagingUnit;
                if (supply.Description.ToLower().Contains("maintenance"))
                    supply.Type = SupplyType.WasteContainer;
            }
        }

        /// <summary>
        /// The base counter loading is not called. The default engine loads its counters first,
        /// then the scan engine loads its own, and both engines are given this same device object.
        /// </summary>
        public override void LoadCountersList()
        {
            var lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            lexmarkDefaultModel.LoadCountersList();

            var lexmarkScanModel = new LexmarkScan(printerDevice);
            lexmarkScanModel.LoadCountersList();
        }
    }
}
