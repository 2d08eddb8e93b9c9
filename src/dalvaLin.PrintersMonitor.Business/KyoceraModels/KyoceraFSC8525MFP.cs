/*
 * Reads page counters and supply data from one multifunction printer over SNMP. The constructor
 * stores the device and logs it. LoadCountersList then makes a fixed series of reads, building
 * counters for total pages, copy, black copy, copied sheets and fax, plus a set of
 * function-combination counters, and passes each one to Statistic.AddCounter. The combination
 * counters are mapped to one of two index layouts, chosen by whether one reading parses as an
 * integer. LoadSuppliesList lets the base class run first, then fills empty part numbers from
 * supply descriptions that contain "tk".
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{

    /// <summary>
    /// Counter and supply reader for one multifunction model. Every SNMP read goes to the device
    /// stored in printerDevice.
    /// </summary>
    public class KyoceraFSC8525MFP : KyoceraStatistics
    {
        /// <summary>
        /// printerDevice must be assigned before logging and before any Load call, because every read uses it.
        /// </summary>
        public KyoceraFSC8525MFP(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The interpolation dereferences this.printerDevice, so a null argument fails here
            // with a NullReferenceException rather than at the first SNMP read.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each group starts from a new Counter, so no Total, Mono or Color value carries over from
        /// the previous group. Counters reach Statistic.AddCounter in a fixed order: total, copy,
        /// black copy, copied sheets, the three fax counters, then the combination counters from
        /// whichever branch is chosen below.
        /// </summary>
        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.pageTotalCounters);
            // Total is read once from OidGeneral. On both the mono and the colour path it is the
            // figure from which Mono, and possibly Color, is derived.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            // On a colour device Mono starts from its default and collects nine per-function mono
            // readings. On a mono device Mono is simply Total and Color is left unset.
            if (!printerDevice.IsColor)
            {
                counter.Mono = counter.Total;
            }
            else
            {
                // The loop reads indices 1 through 9 of the .7.1 column, one at a time with a
                // separate SNMP request each. For example, i = 3 reads ...7.1.3. The combination
                // counters further down read these same indices individually.
                for (int i = 1; i <= 9; i++)
                    counter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.{i.ToString()}", printerDevice);
                // Colour is never read directly; it is Total minus the summed mono readings. For
                // example, Total 1000 and a mono sum of 700 give Mono 700 and Color 300. When the
                // mono sum passes Total, Mono is reset to 0 and Color is left unset.
                if (counter.Total >= counter.Mono)
                    counter.Color = counter.Total - counter.Mono;
                else
                    counter.Mono = 0;
            }
            // Total always reaches AddCounter from the OidGeneral reading, whichever way Mono and
            // Color were settled above.
            Statistic.AddCounter(printerDevice, counter);

            // Total is not read from the device here. It is computed as Mono plus Color, and Color
            // is the sum of indices 3 and 2. For example, Mono 400, index 3 = 120 and index 2 = 30
            // give Color 150 and Total 550.
            counter = new Counter(CounterType.pageCopyCounters);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Uses the same layout as the copy counter but reads the .1.1.x column instead of
            // .1.2.x. Mono comes from index 1, Color is indices 3 plus 2, and Total is their sum.
            counter = new Counter(CounterType.pageBlackCopyCounters);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //copy
            counter = new Counter(CounterType.pageCopiedSheetCounters);
            // The chained assignment stores the single reading in both Total and Mono. Color is
            // left unset.
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.pageFaxPrintedCounters);
            // The three fax counters each carry only Total, read from its own OID. Mono and Color
            // keep whatever defaults a new Counter has.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.pageFaxScannedCounters);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.pageFaxSentCounters);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // The reading at index 11 of the .6.1 column is converted to text and parsed. When it
            // parses as an integer, the first branch maps combination counters over indices 1
            // through 12. Otherwise the else branch maps a shorter set over indices 1 through 9.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out var tempParsedValue))
            {
                //copy&prints
                counter = new Counter(CounterType.pageCopyAndPrintCounters);
                // Every combination counter in this branch reads Total from .6.1.n, Mono from
                // .7.1.n and Color from .8.1.n, all with the same n. Here n = 1 is used for
                // pageCopyAndPrintCounters, and the next counter uses n = 2.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pagePrintCopyAndPrintCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                //scans
                counter = new Counter(CounterType.pageFaxScanAndSentCounters);
                // From here on n runs from 3 to 10, one counter type per index, in the order the
                // counters are added.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageScanAndCopyCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageScanAndSentCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageScanSentStoredCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageScanCopyAndFileCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageFaxPrintedSentAndStoredCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageScanSentStoreAndFaxCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageFaxScanCopyAndSentCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.pageScanCounters);
                // pageScanCounters is the only counter here that combines two indices, 11 and 12,
                // in each of the three columns. For example, Total 50 at index 11 and 20 at index
                // 12 give Total 70. Mono and Color are summed the same way.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
            }
            else
            {
                //copy&prints
                counter = new Counter(CounterType.pageFaxScanAndSentCounters);
                // In this branch every shared counter type sits two indices lower than in the
                // first branch. For example, pageFaxScanAndSentCounters reads index 1 here but
                // index 3 above. pageCopyAndPrintCounters and pagePrintCopyAndPrintCounters are
                // not produced at all.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Total, Mono and Color again come from the .6.1, .7.1 and .8.1 columns at one
                // shared index, here 2.
                counter = new Counter(CounterType.pageScanAndCopyCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.pageScanAndSentCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.pageScanSentStoredCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.pageFaxPrintedSentAndStoredCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.pageScanSentStoreAndFaxCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.pageFaxScanCopyAndSentCounters);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.pageScanCounters);
                // As in the first branch, pageScanCounters adds the last two indices of each
                // column, here 8 and 9. For example, Mono 30 at index 8 and 5 at index 9 give Mono
                // 35.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                // This is the last counter added on the short-layout path. Indices 10 to 12 are
                // never read in this branch.
                Statistic.AddCounter(printerDevice, counter);
            }
        }

        /// <summary>
        /// The loop runs after base.LoadSuppliesList, so it only sees the supplies that call left
        /// in printerDevice.SuppliesList. Supplies are changed in place, and none are added or
        /// removed.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Running the base logic first means any part number it sets is kept, because the loop
            // below only fills empty ones.
            base.LoadSuppliesList();
            // The check lowercases the description, so "TK", "Tk" and "tk" all match, anywhere in
            // the text. Only a null or empty PartNumber is replaced, and it takes the whole
            // description. For example, description "Toner TK 1" with an empty part number becomes
            // part number "Toner TK 1".
            foreach (Supply supply in printerDevice.SuppliesList)
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                    supply.PartNumber = supply.Description;
        }
    }
}
