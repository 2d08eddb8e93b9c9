/*
 * Combines the cleaned serial-number read of IrAdv8105U1 with CanonDefaultEngine2 counters,
 * base-read supplies whose MaxCapacity is forced to -2, and hard-coded capabilities. Each
 * capability method sets its flag true without querying the device, so the printer reports copier,
 * fax, color, duplex and scan whatever the device itself reports.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IrAdvC5051B1 : CanonStatistics
    {
        public IrAdvC5051B1(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override string GetSerialNumber()
        {
            string serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printer).ToString();
            // The result of the inherited ClearSerialNumber, not the raw SNMP text, is returned.
            serial = ClearSerialNumber(serial);
            return serial;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                supply.MaxCapacity = -2;
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }

        /// <summary>
        /// These five overrides write constants to the shared printer object; removing one falls
        /// back to whatever the base class sets.
        /// </summary>
        public override void GetIsCopier() { printer.IsCopier = true; }
        public override void GetIsFax() { printer.IsFax = true; }
        public override void GetIsColor() { printer.IsColor = true; }
        public override void GetIsDuplex() { printer.IsDuplex = true; }
        public override void GetIsScan() { printer.IsScan = true; }

    }
}
