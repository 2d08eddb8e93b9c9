/*
 * Reads usage counters for one Kyocera multifunction model over SNMP and fills in missing supply
 * part numbers. The constructor stores the device that every later read and AddCounter call uses.
 * LoadCountersList builds one Counter per counter type from one or more integer SNMP reads, then
 * passes each to Statistic.AddCounter in a fixed order. LoadSuppliesList first lets the base class
 * fill the device's SuppliesList, then patches those entries in place.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Model-specific subclass of KyoceraStatistics. It fully replaces counter loading but only
    /// extends the base supply loading.
    /// </summary>
    public class KyoceraFS6025MFP : KyoceraStatistics
    {
        /// <summary>
        /// The printerDevice field must be set before either Load method runs, because every SNMP
        /// read and every AddCounter call passes it.
        /// </summary>
        public KyoceraFS6025MFP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Reading => " + this.printerDevice.Manufacturer + ", " + this.printerDevice.Model + ", " + this.printerDevice.IpAddressResolved);
        }
        public override void LoadCountersList()
        {
            // The overall total uses the shared OidGeneral from the base class rather than a
            // literal OID. It sets no mono or color split.
            Counter counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(KyoceraStatistics.OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // The impressions, copy and operative-impression counters are treated as mono-only.
            // Mono is copied from Total, and Color is left at whatever a new Counter holds.
            counter = new Counter(CounterType.Impressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.Copy);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.OperativeImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            // The fax counters set only Total, with no mono or color values.
            counter = new Counter(CounterType.Faxsends);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.FaxReceives);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // ImpressionsPages adds two separate readings, and each reading is added as returned.
            // For example, reads of 120 and 30 give a Total of 150.
            counter = new Counter(CounterType.ImpressionsPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // The size-specific copy counters follow one OID pattern. The OID ending .6.1.n gives
            // Total, .7.1.n gives Mono and .8.1.n gives Color. The final arc n picks the entry: 1
            // here, 2 for the next block, and so on up to 12.
            counter = new Counter(CounterType.Copy18Large5);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.Copy18Large5HVT);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // Copy6Large5HVT reads only the .6.1.3 OID. Mono equals Total and no Color read is
            // made.
            counter = new Counter(CounterType.Copy6Large5HVT);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            // Same Total, Mono and Color layout as the blocks above, using entry 4.
            counter = new Counter(CounterType.CopyFan8HarfVRT);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.Copy13Large2);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // Entries 6 through 10 repeat the three-read layout for the paper-size counter types,
            // one entry per block.
            counter = new Counter(CounterType.CopyA3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyB4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyA4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyA5);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.CopyA6);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // CopyB5 merges entries 11 and 12, summing Total, Mono and Color across both. For
            // example, totals of 40 and 5 give 45, and mono reads of 30 and 4 give 34.
            counter = new Counter(CounterType.CopyB5);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);
            // The entry-12 mono and color reads are added after entry 11 has been stored, so both
            // entries count toward the result.
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);
            // Counters are passed to AddCounter in the order they are built above.
            Statistic.AddCounter(this.printerDevice, counter);
        }
        public override void LoadSuppliesList()
        {
            // The base call has to come first because the loop below walks the SuppliesList that
            // it fills.
            base.LoadSuppliesList();

            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // Matching lowercases the description, so "TK" and "tk" both match. Contains is a
                // substring test, so "tk" anywhere in the text counts. Only supplies whose part
                // number is null or empty are changed, so a part number already set by the base
                // class is kept.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    // The whole description becomes the part number, not just the part that
                    // contains "tk". For example, a description of "Toner TK" with no part number
                    // ends up with a part number of "Toner TK".
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
