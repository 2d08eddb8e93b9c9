/*
 * A Panasonic model class that adds no behaviour of its own: both load methods defer to
 * PanasonicStatistics, so only the stored device and the debug log line differ.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PanasonicModels.Engines
{
    public class PanasonicDefaultModel : PanasonicStatistics
    {        
        public PanasonicDefaultModel(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Panasonic 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        /// <summary>
        /// An explicit override that calls straight through; all counter logic is the base class's.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
