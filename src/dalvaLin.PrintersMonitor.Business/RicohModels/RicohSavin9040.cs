/*
 * Reads counters and supplies for this model through the shared Ricoh base reader, then rewrites
 * the BigColorPrints counter from its own table index after the base list is built.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSavin9040 : RicohStatistics
    {
        public RicohSavin9040(PrinterDevice printerDevice)
        {  
            this.printerDevice = printerDevice;     
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// BigColorPrints is replaced with index 19 of the counter table and counted entirely as
        /// mono; every matching counter gets the change.
        /// </summary>
        public override void LoadCountersList()
        {
            // Runs first so the loop below sees the counters the base added; a list with no
            // BigColorPrints is left as it is.
            base.LoadCountersList();

            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.BigColorPrints)
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice);
                    // Color keeps its base value, so Mono plus Color need not equal Total.
                    counter.Mono = counter.Total;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
