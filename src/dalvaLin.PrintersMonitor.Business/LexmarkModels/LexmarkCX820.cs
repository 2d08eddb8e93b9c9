/*
 * Retypes supplies for one Lexmark model after the base reading has filled SuppliesList, using
 * lowercase substring matches on each description. Capability flags, firmware and counters stay as
 * the base class reads them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkCX820 : LexmarkStatistics
    {
        public LexmarkCX820(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// base.LoadSuppliesList must run first, since the loop only edits entries that already
        /// exist.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("fotocondutor") ||
                    supply.Description.ToLower().Contains("photoconductor") ||
                    supply.Description.ToLower().Contains("fotoconductor"))
                {
                    supply.Type = SupplyType.Photoreceptor;
                }

                // The two checks are independent and run in this order, so a description matching
                // both keyword groups ends up as Developer.
                if (supply.Description.ToLower().Contains("fotorrevel") ||
                    supply.Description.ToLower().Contains("revelador") ||
                    supply.Description.ToLower().Contains("developer"))
                {
                    supply.Type = SupplyType.Developer;
                }
            }
        }
    }
}
