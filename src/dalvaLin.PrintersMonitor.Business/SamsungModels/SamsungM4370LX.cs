/*
 * Uses the base loaders for counters and supplies, then overwrites the part number of each toner
 * and drum entry with a value read from one of two vendor OIDs. The supply loop reads the list the
 * base loader left on the device object passed to the constructor.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Fetches toner and drum part numbers from separate vendor OIDs, ending .4 and .8.
    /// </summary>
    public class SamsungM4370LX : SamsungStatistics
    {
        public SamsungM4370LX(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Only delegates to the base class.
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
                // The OID has no per-supply index, so every toner entry gets the same part number,
                // and any value the base set is replaced.
                if (supply.Type == SupplyType.TonerCart)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.4", printerDevice).ToString();
                }

                if (supply.Type == SupplyType.Drum)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.8", printerDevice).ToString();
                }
            }
        }
    }
}
