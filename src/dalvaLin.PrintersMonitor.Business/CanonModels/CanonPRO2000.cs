/*
 * Reads the serial number from its own SNMP OID and normalizes the supplies that the base loads.
 * Firmware, flags and counters come from CanonStatistics.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonPRO2000 : CanonStatistics
    {

        public CanonPRO2000(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override string GetSerialNumber()
        {
            // There is no fallback, so a failed read throws to the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", this.printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                // Spaces are stripped from every colorant, so "Photo Black" becomes "PhotoBlack",
                // and a null ColorantValue would throw here. Every capacity is then set to
                // unknown. Waste-ink receptacles finally get NoApply, which replaces the stripped
                // value.
                supply.ColorantValue = supply.ColorantValue.Replace(" ", "");
                supply.MaxCapacity = SupplyEmptySpaceStatus.Unknow;
                if (supply.Type == SupplyType.WasteInkReceptacle)
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }
    }
}
