/*
 * Hands both supply and counter loading to a LexmarkDefaultModel reader built over the same
 * device, then relabels imaging units as OpcUnit. The loaders inherited from LexmarkStatistics are
 * never called here.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using System.Linq;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXM1246 : LexmarkStatistics
    {
        public LexmarkXM1246(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            // A new default-model reader is created on every call. The loop relies on that reader
            // having filled printerDevice.SuppliesList.
            lexmarkDefaultModel.LoadSuppliesList();
            foreach (var _supply in printerDevice.SuppliesList)
            {

                if (_supply.Description.ToLower().Contains("imaging unit"))
                {
                    // Only Type changes here; unlike the XM1145 and XM3150 readers, no colorant is
                    // set.
                    _supply.Type = SupplyType.OpcUnit;
                }
            }
        }

        public override void LoadCountersList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            lexmarkDefaultModel.LoadCountersList();
        }
    }
}
