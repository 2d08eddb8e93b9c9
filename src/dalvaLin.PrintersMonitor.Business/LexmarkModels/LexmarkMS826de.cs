/*
 * Describes one Lexmark model: capability flags are constants, the firmware version comes from one
 * SNMP value, and counters come from the base class. After the base load, supplies are retyped
 * only when the description holds the full phrase "maintenance kit". The constructor also builds a
 * LexmarkDefaultModel over the same device.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMS826de : LexmarkStatistics
    {
        /// <summary>
        /// Built in the constructor from the same PrinterDevice instance, so it sees the same
        /// device state as this class.
        /// </summary>
        private LexmarkDefaultModel _lexmarkDefaultModel;

        public LexmarkMS826de(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            _lexmarkDefaultModel = new LexmarkDefaultModel(this.printerDevice);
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
        /// Returns the single SNMP value as the version, or an empty string if the query or
        /// ToString throws.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.1.1.1.0", printerDevice).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Counters for this model come entirely from the base implementation.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Only the two-word phrase "maintenance kit" triggers the retype, which is
                // narrower than the plain "maintenance" check other models use. Every other supply
                // keeps its base type.
                if (supply.Description.ToLower().Contains("maintenance kit"))
                    supply.Type = SupplyType.WasteContainer;
            }
        }
    }
}
