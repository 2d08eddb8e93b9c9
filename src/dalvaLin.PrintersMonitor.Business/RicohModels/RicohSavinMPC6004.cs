/*
 * Reads this model with the shared Ricoh base logic and afterwards makes the Total of each
 * BigColorPrints counter equal its Mono plus Color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSavinMPC6004 : RicohStatistics
    {
        public RicohSavinMPC6004(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Every BigColorPrints counter, not just the first, gets Total recomputed as Mono plus
        /// Color.
        /// </summary>
        public override void LoadCountersList()
        {
            // Fills the list that the loop below walks, so it has to run first.
            base.LoadCountersList();
            
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.BigColorPrints)
                {                    
                    // With no break, duplicates each get their own sum, for example Mono 900 and
                    // Color 100 give 1000.
                    counter.Total = counter.Mono + counter.Color;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // No supply changes for this model.
            base.LoadSuppliesList();
        }
    }
}
