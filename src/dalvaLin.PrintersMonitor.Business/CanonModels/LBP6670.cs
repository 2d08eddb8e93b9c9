/*
 * Reports only a paper total, read from the inherited OidGeneral and copied into Mono, and always
 * marks the printer as not color.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class LBP6670 : CanonStatistics
    {
        public LBP6670(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.C_TOTAL_PAPERS);
            // If the response text does not parse as an int, the counter is still added with Total
            // and Mono unset; on success Mono equals Total, for example 5230 and 5230.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printer).ToString(), out int total))
            {
                counter.Total = total;
                counter.Mono = counter.Total;
            }
            Statistic.AddCounter(printer, counter);
        }

        public override void GetIsColor() { printer.IsColor = false; }

    }
}
