/*
 * Uses the shared Ricoh base reading for counters and supplies, then makes the first
 * BigColorPrints Total consistent with its own Mono and Color parts.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSavinC3535 : RicohStatistics
    {
        public RicohSavinC3535(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The base Total for BigColorPrints is recomputed as Mono plus Color; only the first match
        /// is changed.
        /// </summary>
        public override void LoadCountersList()
        {
            // Must run before the loop, which only adjusts counters already in the list.
            base.LoadCountersList();
            
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.BigColorPrints)
                {
                    // For example, Mono 4000 and Color 1500 give a Total of 5500, replacing
                    // whatever the base stored.
                    counter.Total = counter.Mono + counter.Color;
                    break;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // Supplies need no model-specific change.
            base.LoadSuppliesList();
        }
    }
}
