/*
 * Describes a monochrome, duplex-only Samsung printer read over SNMP or USB, with fixed capability
 * flags and no MAC address. LoadSuppliesList retypes the base class's supply entries from keywords
 * in their descriptions. The order of the checks matters, because the roller rule relies on
 * transfer rollers already having been retyped.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM4530ND_SnmpUsb : SamsungStatistics
    {
        public SamsungM4530ND_SnmpUsb(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        /// <summary>
        /// Returns an empty string for every device instead of asking the base class.
        /// </summary>
        public override string GetMacAddress(PrinterDevice printerDevice)
        {
            return "";
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Transfer rollers are retyped first, so that the general roller rule below skips
                // them.
                if (supply.Description.ToLower().Contains("transfer roller"))
                {
                    supply.Type = SupplyType.TransferUnit;
                    supply.ColorantValue = "NoApply";
                }

                // The fuser keeps whatever type the base class gave it; only its colorant is
                // cleared.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.ColorantValue = "NoApply";
                }

                // A "retard" entry, or any roller that is not already a transfer unit, becomes a
                // supplied feeder. A description with "fuser roller" therefore ends up as a feeder
                // too.
                if (supply.Description.ToLower().Contains("retard") || (supply.Description.ToLower().Contains("roller") && supply.Type != SupplyType.TransferUnit))
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                    supply.ColorantValue = "NoApply";
                }
            }
        }
    }
}
