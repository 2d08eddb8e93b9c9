/*
 * Reads page counters over SNMP from a vendor table addressed by column and function row, builds
 * one Counter per page type and registers each with Statistic.AddCounter for the device. Supplies
 * are first loaded by the base class into the device's SuppliesList, and then the black toner's
 * MaxCapacity is replaced with a value read from a vendor OID. The constructor must run first,
 * because both load methods read the printerDevice field it sets. Within LoadSuppliesList, the
 * base call must come before the patching loop, since the loop only edits items that the base call
 * has already added.
 */
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Unlike the supply reads in the sibling readers, nothing here is wrapped in try/catch. Any
    /// exception from an SNMP read propagates out of the load method and skips the counters not yet
    /// added.
    /// </summary>
    public class B431 : OkidataStatistics
    {
        /// <summary>
        /// The log line dereferences printerDevice.Manufacturer, so a null device throws here,
        /// before any read is attempted.
        /// </summary>
        public B431(dalvaLin.Monitor.Business.PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }       

        /// <summary>
        /// Counters are added in a fixed order: general, raw black, raw colour, feeder, email in,
        /// email out, fax in, fax out, duplex. Each one is added as soon as it is built, so earlier
        /// counters stay registered even if a later read fails.
        /// </summary>
        public override void LoadCountersList()
        {
            //"General counter"
            dalvaLin.Monitor.Business.Counters.Counter cGeneral = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Page);
            // Both the general counter and the RawBlack counter read the same OID (column 6, row
            // 102), so the two totals are always equal.
            cGeneral.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.6.102", this.printerDevice);            
            // Only Total is set on the general counter, while the RawBlack counter below also
            // copies the value into Mono.
            Statistic.AddCounter(this.printerDevice, cGeneral);

            // RawBlackPages
            dalvaLin.Monitor.Business.Counters.Counter counter5 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageRawBlack);
            // The same OID is queried a second time instead of reusing cGeneral.Total, so the two
            // totals can differ if the device counts a page between the reads.
            counter5.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.6.102", this.printerDevice);
            // Copying Total into Mono and leaving Color unset reports the whole count as black
            // pages; for example, a Total of 5000 gives Mono 5000.
            counter5.Mono = counter5.Total;
            Statistic.AddCounter(this.printerDevice, counter5);

            // Each of the counters below reads colour from column 3 and mono from column 4 of the
            // row that matches its function.
            dalvaLin.Monitor.Business.Counters.Counter counter6 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageRawColor);
            // RawColor uses row 4, and the rows that follow are 3 (feeder), 2 (email in), 5 (email
            // out), 9 (fax in) and 14 (fax out).
            counter6.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.4", this.printerDevice);
            counter6.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.4", this.printerDevice);
            // For example, a colour reading of 120 and a mono reading of 880 give a Total of 1000.
            counter6.Total = counter6.Mono + counter6.Color;
            Statistic.AddCounter(this.printerDevice, counter6);

            // FeederPages 
            dalvaLin.Monitor.Business.Counters.Counter counter7 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageStandard);
            // The feeder row is recorded under CounterType.PageStandard.
            counter7.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", this.printerDevice);
            counter7.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", this.printerDevice);
            counter7.Total = counter7.Mono + counter7.Color;
            Statistic.AddCounter(this.printerDevice, counter7);
            // EmailInPages
            dalvaLin.Monitor.Business.Counters.Counter counter8 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageEmailIn);
            counter8.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.2", this.printerDevice);
            counter8.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.2", this.printerDevice);
            counter8.Total = counter8.Mono + counter8.Color;
            Statistic.AddCounter(this.printerDevice, counter8);
            // EmailOutPages
            dalvaLin.Monitor.Business.Counters.Counter counter9 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageEmailOut);
            counter9.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.5", this.printerDevice);
            counter9.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.5", this.printerDevice);
            counter9.Total = counter9.Mono + counter9.Color;
            Statistic.AddCounter(this.printerDevice, counter9);
            // FaxInPages 
            dalvaLin.Monitor.Business.Counters.Counter counter10 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageFaxIn);
            counter10.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.9", this.printerDevice);
            counter10.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.9", this.printerDevice);
            counter10.Total = counter10.Mono + counter10.Color;
            Statistic.AddCounter(this.printerDevice, counter10);
            // FaxOutPages 
            dalvaLin.Monitor.Business.Counters.Counter counter11 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageFaxOut);
            counter11.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.14", this.printerDevice);
            counter11.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.14", this.printerDevice);
            counter11.Total = counter11.Mono + counter11.Color;
            Statistic.AddCounter(this.printerDevice, counter11);
            // Duplex Pages
            dalvaLin.Monitor.Business.Counters.Counter counter12 = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.PageDuplex);
            // Duplex colour is the sum of column 8 over function rows 2, 3, 4, 5, 9 and 14.
            counter12.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.2", this.printerDevice);
            // Each line adds one row's column-8 value to the running sum, so dropping or
            // reordering a row changes only that row's contribution.
            counter12.Color = counter12.Color + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", this.printerDevice);
            counter12.Color = counter12.Color + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.4", this.printerDevice);
            counter12.Color = counter12.Color + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.5", this.printerDevice);
            counter12.Color = counter12.Color + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.9", this.printerDevice);
            counter12.Color = counter12.Color + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.14", this.printerDevice);
            // Duplex mono is the sum of column 10 over the same six rows; for example, mono values
            // 10, 0, 5, 0, 2, 0 give 17.
            counter12.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.2", this.printerDevice);
            counter12.Mono = counter12.Mono + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", this.printerDevice);
            counter12.Mono = counter12.Mono + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.4", this.printerDevice);
            counter12.Mono = counter12.Mono + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.5", this.printerDevice);
            counter12.Mono = counter12.Mono + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.9", this.printerDevice);
            counter12.Mono = counter12.Mono + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.14", this.printerDevice);
            // As with every counter here, Total is simply Mono + Color; a negative error reading
            // would lower the sum.
            counter12.Total = counter12.Mono + counter12.Color;
            // The duplex counter is added last, after all twelve of its reads have finished.
            Statistic.AddCounter(this.printerDevice, counter12);
        }       
        public override void LoadSuppliesList()
        {
            // The base class fills printerDevice.SuppliesList. The loop below only patches items
            // already in that list, so it has to run after this call.
            base.LoadSuppliesList();
            //Only one item is used.
            string oidMaxCapacity = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.1";
            // Every supply is visited, but only matching ones are changed. If more than one black
            // toner cartridge is present, each gets the same re-read value.
            foreach (var item in this.printerDevice.SuppliesList)
            {
                // Only a black TonerCartridge gets its MaxCapacity overwritten; ToLower throws if
                // ColorantValue is null.
                if (item.Type == dalvaLin.Monitor.Business.Supplies.SupplyType.TonerCartridge &&
                    item.ColorantValue.ToLower() == "black")
                {
                    // The OID is read again for every matching item. Only MaxCapacity is replaced,
                    // and no other field of the item is recalculated from the new value.
                    item.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(oidMaxCapacity, this.printerDevice);
                }
            }
        }
    }
}
