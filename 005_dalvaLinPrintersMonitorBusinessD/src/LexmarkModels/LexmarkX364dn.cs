using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// The X364dn does not parse its own counters. It reuses the X656de reader.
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
            // The X656de reader is built on the same device, so whatever it loads goes to that
            // reader's handling of bx. This class adds nothing of its own.
            LexmarkX656de x656de = new LexmarkX656de(bx);
            x656de.LoadCountersList();
        }

        #endregion
    }
}
