/*
 * Loads counters through the default Océ engine, then fills Mono on two black-and-white simplex
 * size counters from their Total.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels
{
    public class OceVarioPrint110 : OceStatistics
    {
        public OceVarioPrint110(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Must run first so CountersList holds the counters the loop adjusts.
            new Engines.OceDefaultModel(printerDevice).LoadCountersList();

            #region Colocar total nos counters mono
            foreach (Monitor.Business.Counters.Counter ctr in printerDevice.CountersList)
            {
                // Both tests are enum comparisons; the int cast changes nothing.
                if ((int)ctr.Type == (int)Monitor.Business.Counters.CounterType.Size_US_FLAT_Simplex_BW ||
                    ctr.Type == Monitor.Business.Counters.CounterType.Size_US_LEDGER_Simplex_BW)
                {
                    // Overwrites any earlier Mono value, e.g. Total 500 gives Mono 500.
                    ctr.Mono = ctr.Total;
                }
            }
            #endregion
        }
    }
}
