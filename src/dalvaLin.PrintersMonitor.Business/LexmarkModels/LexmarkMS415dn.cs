/*
 * Reads one monochrome Lexmark model with fixed capability flags and counters from the base
 * loader. The colorant of every supply entry is overwritten, and the firmware version is a single
 * SNMP value.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMS415dn : LexmarkStatistics
    {
        public LexmarkMS415dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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

        public override void LoadCountersList()
        {


            // Counters come unchanged from the base loader.
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The lowercase "black" set here differs from the "Black" other models assign. The two
            // strings are not equal under an ordinal comparison.
            foreach (var item in printerDevice.SuppliesList)
            {
                // Every supply, not only the toner, is marked black here.
                item.ColorantValue = "black";
            }
        }

        /// <summary>
        /// Only sub-index 2 of the firmware column is read, so the result is one value with no "¬"
        /// separators.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // There is no try/catch here, unlike the other models, so an SNMP failure or a null
            // response reaches the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString();
        }
    }
}
