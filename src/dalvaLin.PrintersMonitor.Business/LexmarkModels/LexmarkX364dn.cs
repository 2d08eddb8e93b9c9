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
            this.bx = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            // The Lexmark default model is built on the same device, so whatever it loads goes to that
            // reader's handling of bx. This class adds nothing of its own.
            Engines.LexmarkDefaultModel x656de = new Engines.LexmarkDefaultModel(bx);
            x656de.LoadCountersList();
        }

        #endregion
    }
}
