/*
 * Reads counters for a model handled as mono-only. Every counter except CopiedPagesFromUsageAB
 * reads a single SNMP value and stores it in both Total and Mono, leaving Color unset. Supplies
 * come unchanged from the base implementation.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMP171 : RicohStatistics
    {
        public RicohAficioMP171(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

        }

        public override void LoadCountersList()
        {
            Counter counter;

            counter = new Counter(CounterType.TotalAll);
            // The chained assignment stores the single read in Mono and then in Total, so a
            // reading of 5000 gives Total 5000 and Mono 5000.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Scanned);
            // Scanned, Copied and Printed read scalar OIDs ending in .0. The later counters read
            // table rows instead.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.2.0", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Copied);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Printed);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Copy_Mono);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.Scanned2File);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPagesFromUsageAB);
            // This is the only counter in the method with separate color and mono reads, so its
            // total is their sum: 20 plus 80 gives 100.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.29", PrinterDevice);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(PrinterDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // This override only forwards to the base supplies logic.
            base.LoadSuppliesList();
        }
    }
}
