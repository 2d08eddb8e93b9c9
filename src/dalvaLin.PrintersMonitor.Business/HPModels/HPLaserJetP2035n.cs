/*
 * Reuses the inherited supply reading and then sets the MaxCapacity of TonerCartridge supplies
 * from a single fixed OID.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetP2035n : HPStatistics
    {

        #region Read
        public HPLaserJetP2035n(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.TonerCartridge)
                {
                    // The OID is fixed at row 1, so every TonerCartridge supply gets the same
                    // MaxCapacity, overwriting the value the base class read.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32("1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                }
            }
        }
        #endregion

    }
}
