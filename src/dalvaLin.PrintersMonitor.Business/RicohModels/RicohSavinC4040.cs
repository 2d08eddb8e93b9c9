/*
 * Reads this model with the shared Ricoh base logic and, once counters are loaded, rebuilds the
 * first BigColorPrints Total from its Mono and Color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSavinC4040 : RicohStatistics
    {
        public RicohSavinC4040(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Same recomputation as the C3535: the first BigColorPrints Total becomes Mono plus Color.
        /// </summary>
        public override void LoadCountersList()
        {
            // The correction only works on counters the base has already added, so this call comes
            // first.
            base.LoadCountersList();
            
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.BigColorPrints)
                {
                    // Mono 2500 plus Color 800 gives 3300; a list without BigColorPrints is left
                    // unchanged.
                    counter.Total = counter.Mono + counter.Color;
                    break;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // Supplies are read with no change.
            base.LoadSuppliesList();
        }
    }
}
