/*
 * Reads page counters for this model over SNMP. It builds a lifetime counter by summing nine
 * print-source rows per column, then records several per-source counters that each read a single
 * row of the total column. After the base class loads supplies, descriptions containing tk fill
 * any empty part numbers.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.Monitor.Business.Counters.CounterType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFS1370DN : KyoceraStatistics
    {
        public KyoceraFS1370DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(PageCountTotal);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            // Each loop adds rows 1 through 9 of one column into a single field of the fresh
            // Counter: column 6 into Total, 7 into Mono and 8 into Color. For example, nine rows
            // returning 10 each add 90 to Total.
            counter = new Counter(CounterType.LifeMono);

            for (var i = 1; i <= 9; i++)
            {
                counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.{i}", printerDevice);
            }

            for (var i = 1; i <= 9; i++)
            {
                counter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.{i}", printerDevice);
            }

            // A mono sum of zero or less falls back to the total sum; for example, Total 900 with
            // Mono 0 leaves Mono at 900. Color is summed only after this check, so it plays no
            // part in the decision.
            if (counter.Mono <= 0)
            {
                counter.Mono = counter.Total;
            }

            for (var i = 1; i <= 9; i++)
            {
                counter.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.{i}", printerDevice);
            }

            Statistic.AddCounter(printerDevice, counter);

            // The per-source counters read only column 6 and copy it into Mono. Row 8 gets no
            // counter of its own here, although the loops above include it, and PrintDuplex reads
            // row 9.
            counter = new Counter(CounterType.PrintCopyMachine);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintReport);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintCopyDocs);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintFile);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintPCL);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintPS);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Runs after base.LoadSuppliesList, so it only adjusts entries the base class has already
        /// added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply suppItem in printerDevice.SuppliesList)
            {
                // The match ignores case, and only entries with a null or empty PartNumber receive
                // their full description as the part number.
                if (suppItem.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(suppItem.PartNumber))
                {
                    suppItem.PartNumber = suppItem.Description;
                }
            }
        }
    }
}
