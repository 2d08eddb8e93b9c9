/*
 * Describes one Lexmark model: capability flags are fixed constants and the firmware version comes
 * from one SNMP value. Counters are left to the base class. Supply types are corrected from
 * description keywords after the base class has loaded the list.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMS622de : LexmarkStatistics
    {
        public LexmarkMS622de(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads a single OID; any failure during the query or ToString returns an empty string
        /// instead of throwing.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString();
            }
            catch
            {
                return "";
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
        /// Counter loading for this model is exactly the base behaviour, with nothing added before
        /// or after it.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        /// <summary>
        /// The base must populate SuppliesList first, because the loop below only adjusts existing
        /// entries.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Both checks run on the lowercased description in order. For "Imaging Unit
                // Maintenance" both match, and the later WasteContainer assignment is the one that
                // stays.
                if (supply.Description.ToLower().Contains("imaging"))
                    supply.Type = SupplyType.ImagingUnit;
                if (supply.Description.ToLower().Contains("maintenance"))
                    supply.Type = SupplyType.WasteContainer;
            }
        }
    }
}
