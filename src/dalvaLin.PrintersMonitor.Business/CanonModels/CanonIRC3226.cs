/*
 * Canon model handler that marks the device as a color duplex copier with fax and scan. It reads
 * firmware over SNMP, relabels one toner supply, and hands counter loading to CanonDefaultEngine2.
 * Supplies come from the base list and are adjusted afterward, while counters skip the base
 * entirely.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonIRC3226 : CanonStatistics
    {

        public CanonIRC3226(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// The capability flags are constants for this model, so no device query happens.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Returns an empty string if any exception is thrown during the read.
                return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Only the first Toner supply is retyped to TonerCopia. The break ends the loop, so
            // any later Toner entry keeps its type.
            foreach (var supply in this.printerDevice.SuppliesList)
                if (supply.Type == SupplyType.Toner)
                {
                    supply.Type = SupplyType.TonerCopia;
                    break;
                }
        }
        public override void LoadCountersList()
        {
            // Counters come only from CanonDefaultEngine2, which is given the same device.
            // base.LoadCountersList is not called.
            var canonCounters = new CanonDefaultEngine2(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
