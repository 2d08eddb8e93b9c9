/*
 * Adapts a monochrome model with constant capability flags. Its firmware string puts its own
 * reading before the base's firmware string. After base supply loading, each toner entry takes one
 * shared level reading and the waste-toner entries get a fixed colorant label.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP2554 : RicohStatistics
    {

        public RicohMP2554(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability overrides do no SNMP reads: copier, duplex, fax and scan are true and
        /// color is false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Puts this model's system reading, then "¬", then the base firmware string. An exception
        /// from either part discards both and returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString()
                + "¬" + base.GetFirmwareVersion();
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply sup in printerDevice.SuppliesList)
            {
                if (sup.Type == SupplyType.Toner)
                {
                    // One read fills both Level and StatusRemain, and every toner entry gets the
                    // same value.
                    sup.Level = sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                }
                else if (sup.Type == SupplyType.WasteToner)
                {
                    // Waste-toner entries get ColorantValue "NoApply", and entries of any other
                    // type are left as the base loaded them.
                    sup.ColorantValue = "NoApply";
                }
            }
        }
    }
}
