/*
 * Loads the base Ricoh counters, then recomputes Total as Mono plus Color for the
 * CopiedPagesFromUsageAB and Unknown counters. Supplies use the base logic unchanged.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMP201 : RicohStatistics
    {
        public RicohAficioMP201(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Counters are only changed in place and none are added or removed, so no copy of the
            // list is needed. For example, Mono 300 and Color 50 give Total 350.
            foreach (Counter counter in PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.CopiedPagesFromUsageAB)
                {
                        counter.Total = counter.Mono + counter.Color;
                }
                if (counter.Type == CounterType.Unknown)
                {
                        counter.Total = counter.Mono + counter.Color;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
