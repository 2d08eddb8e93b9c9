/*
 * Describes a colour multifunction device whose capability flags are fixed. Firmware is read over
 * SNMP, and counters come from CanonDefaultEngine2 working on the same device object. Supplies
 * come from the base loader, after which at most one entry is retagged as an ADF supply.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CANONiRADVC3826 : CanonStatistics
    {
        #region Constructors
        public CANONiRADVC3826(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion


        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override void GetIsCopier() => printerDevice.IsCopier = true;

        /// <summary>
        /// Any failure reading the firmware value gives an empty string instead of an exception, so
        /// a missing value does not stop the device read.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }


        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Only the first supply whose lowercased description contains "adf" becomes
            // AdfTransporter. The break leaves any later matches with the type the base loader
            // gave them, and an empty list changes nothing.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("adf"))
                {
                    supply.Type = SupplyType.AdfTransporter;

                    break;
                }
            }
        }

        public override void LoadCountersList() => new CanonDefaultEngine2(printerDevice).LoadCountersList();
    }
}
