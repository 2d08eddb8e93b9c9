/*
 * A Xerox engine with no device-specific OIDs: it stores the printer device for the inherited
 * readers and logs the request. LoadCountersList and LoadSuppliesList both call the base
 * implementations unchanged, so devices using this engine get the generic XeroxStatistics
 * readings.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines
{
    public class XeroxDefaultModel : XeroxStatistics
    {
        #region Constructor

        public XeroxDefaultModel(PrinterDevice printerDevice)
            : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Xerox 2 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        #endregion

        #region LoadCountersList

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        #endregion

        #region LoadSuppliesList

        public override void LoadSuppliesList() => base.LoadSuppliesList();

        #endregion
    }
}
