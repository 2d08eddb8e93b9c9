/*
 * Reads page, copy, fax and scan counters for one printer over SNMP and adjusts its supply list.
 * The constructor stores the PrinterDevice that every later SNMP read and Statistic.AddCounter
 * call uses, so it must run before LoadCountersList or LoadSuppliesList. LoadCountersList reads
 * fixed OIDs one by one, builds a Counter for each CounterType and hands it to Statistic.
 * LoadSuppliesList lets the inherited KyoceraStatistics logic build the supply list, then fills
 * blank part numbers from the descriptions.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Overrides only counter and supply loading; OidGeneral and the base LoadSuppliesList come
    /// from KyoceraStatistics.
    /// </summary>
    public class KyoceraTaskAlfa255 : KyoceraStatistics
    {
        public KyoceraTaskAlfa255(PrinterDevice printerDevice)
        {
            // printerDevice must be set before logging and before any Load method runs, because every SNMP
            // read goes through it.
            this.printerDevice = printerDevice;

            // Logged once per instance, at debug level, naming the device whose counters and
            // supplies will be read.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each counter is added to Statistic with printerDevice right after it is read, so the order of
        /// AddCounter calls follows the order of the reads.
        /// </summary>
        public override void LoadCountersList()
        {
            // The first counter reads the inherited OidGeneral rather than a literal OID, and it
            // sets only Total.
            Counter counter = new(CounterType.CopyUnAssigned);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Level1
            counter = new(CounterType.TotalPrints);
            // Level1 print counters copy Total into Mono, so each of these carries the same value
            // in both fields.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.BlackPrints);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.ColorPrints);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // Fax and other prints set only Total, so Mono keeps whatever value a new Counter
            // starts with.
            counter = new(CounterType.FaxPrints);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.OtherPrints);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.ScannerScans);
            // Scanner scans are the sum of two reads: if they return 40 and 15, Total becomes 55,
            // and Mono is left unset.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Level2
            counter = new(CounterType.TotalPrintsCopiesBlack);
            // Level2 reads consecutive entries of one table, ending .1 through .12. Each entry
            // goes into its own CounterType, with Mono mirrored from Total.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalPrintsCopiesColor);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalePrintsPrintJobBlack);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.ePrintsPrintJobColor);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalPrintsFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalPrintsRFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalPrintsPrint);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalPrintsReceived);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotaleScanSend);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalScanBox);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.TotalScanSharefolder);
            // Sharefolder scans add the entries ending .11 and .12 before the sum is mirrored into
            // Mono, so reads of 7 and 3 give 10 in both Total and Mono.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // The base class fills printerDevice.SuppliesList first; the loop below only adjusts entries it
            // produced.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // The match is case-insensitive and can sit anywhere in the text, so a description
                // such as "Black TK unit" qualifies. Entries that already have a part number are
                // left unchanged.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    // The whole description becomes the part number, not just the matched letters,
                    // so the example above gets "Black TK unit".
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
