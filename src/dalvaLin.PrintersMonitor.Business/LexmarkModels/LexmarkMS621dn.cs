/*
 * Describes one Lexmark model: its capability flags are constants, its firmware version is a
 * single SNMP value, and its supply types are corrected from description keywords after the base
 * class loads the supply list.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMS621dn : LexmarkStatistics
    {
        public LexmarkMS621dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Any exception from the query or from ToString becomes an empty string, so callers get no
        /// version rather than an error.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.1.1.1.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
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
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// The base must fill SuppliesList before the keyword pass below can reclassify entries.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Matching is case-insensitive through ToLower. The two checks are separate ifs,
                // so a description containing both "imaging" and "maintenance" ends as
                // WasteContainer because the second assignment wins. Descriptions with neither
                // keyword keep their base type.
                if (supply.Description.ToLower().Contains("imaging"))
                    supply.Type = SupplyType.ImagingUnit;
                if (supply.Description.ToLower().Contains("maintenance"))
                    supply.Type = SupplyType.WasteContainer;
            }
        }
    }
}
