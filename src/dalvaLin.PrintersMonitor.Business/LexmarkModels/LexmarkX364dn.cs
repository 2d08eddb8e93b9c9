using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// The X364dn does not parse its own counters. It reuses the Lexmark default model.
    /// </summary>
    public class LexmarkX364dn : LexmarkStatistics
    {
        #region "Objetos"

        #endregion

        #region "Propriedades"

        #endregion

        #region "Metodos/Funcoes"

        public LexmarkX364dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            // The Lexmark default model is built on the same device, so whatever it loads goes to that
            // reader's handling of printerDevice. This class adds nothing of its own.
            Engines.LexmarkDefaultModel x656de = new Engines.LexmarkDefaultModel(printerDevice);
            x656de.LoadCountersList();
        }

        #endregion
    }
}
