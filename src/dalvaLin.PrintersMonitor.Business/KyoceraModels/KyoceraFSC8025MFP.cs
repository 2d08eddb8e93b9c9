/*
 * Reads usage counters for one multifunction printer model over SNMP and fills in missing supply
 * part numbers, as a subclass of KyoceraStatistics. The constructor stores the target device that
 * both load methods query. LoadCountersList first reads fixed counters from several subtrees. It
 * then probes row 11 of the total/mono/color table to choose between two row layouts: a 12-row
 * layout that starts with ServicePageCounter and TotalImpressions, and a 9-row layout where every
 * category sits two rows earlier. Each Counter is filled and then passed to Statistic.AddCounter,
 * and LoadSuppliesList patches the list the base class builds.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFSC8025MFP : KyoceraStatistics
    {
        /// <summary>
        /// The device must be stored here, because every SnmpHelper call in both load methods takes
        /// it as its target.
        /// </summary>
        public KyoceraFSC8025MFP(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            // This must follow the assignment because it reads the stored device's Manufacturer,
            // Model and IpAddressResolved.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }


        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.TotalLifeCounter);
            // OidGeneral is inherited, and only Total is set for the lifetime counter.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.PagesProcessed);
            // Here the total is not read from the device. Mono and color come from two rows of one
            // subtree, and Total is their sum, so 1200 mono and 300 color give Total 1500.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.TotalScan);
            // Scans use the same pattern as PagesProcessed: rows 1 and 2 give mono and color, and
            // Total is computed locally as their sum.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.PageCountTransmission);
            // The chained assignment stores one reading in both Total and Mono, so a transmission
            // count of 80 gives Total 80 and Mono 80, with Color left at its default.
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.FaxBWTransmit);
            // The three fax counters here each set only Total, with Mono and Color left at the
            // Counter defaults.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.FaxPgsTransmit);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.FaxBWPrints);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            // This probe decides the layout. If row 11 of the total column returns text that
            // parses as an Int32, the device is read as having 12 rows. Otherwise only rows 1 to 9
            // are read, and the same counter types appear two row indexes lower.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.PrinterDevice).ToString(), out int r))
            {
                // Rows 1 and 2 exist only in the 12-row layout, where they feed ServicePageCounter
                // and TotalImpressions. Mono is then taken from column 7, so the split values come
                // from the device and are not copied from Total.
                counter = new Counter(CounterType.ServicePageCounter);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);


                counter = new Counter(CounterType.TotalImpressions);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.TotalPrints);
                // From here on, each counter reads the row two higher than in the 9-row layout.
                // TotalPrints uses row 3 here but row 1 in the else branch.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.CopyTotal);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.TotalFaxesPrinted);
                // Rows 4 to 10 follow in sequence, one counter type per row. Each block creates a
                // new Counter, so objects already passed to AddCounter stay as they were.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.Fax);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                // CopyFaxPrinted is produced only in the 12-row layout; the 9-row layout has no
                // matching block.
                counter = new Counter(CounterType.CopyFaxPrinted);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.PrintTotal);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.FaxLinearPrints);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.FaxScannedPrinting);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.ScanFaxesPrinted);
                // ScanFaxesPrinted merges rows 11 and 12. For example, totals of 30 and 5 give
                // Total 35.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.PrinterDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.PrinterDevice);
                counter.Mono = counter.Total;
                // Mono and Color start from row 11, and the row-12 values are added to each of
                // them just below, so every column sums the same two rows as Total.
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.PrinterDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.PrinterDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);
            }
            else
            {
                counter = new Counter(CounterType.TotalPrints);
                // The 9-row layout starts TotalPrints at row 1 and matches the row mapping used by
                // the FS-C5400DN class.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.CopyTotal);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.TotalFaxesPrinted);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.Fax);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.PrintTotal);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.FaxLinearPrints);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.FaxScannedPrinting);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);

                counter = new Counter(CounterType.ScanFaxesPrinted);
                // Rows 8 and 9 are summed in each of the three columns, which mirrors the row 11
                // and 12 merge in the 12-row layout.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.PrinterDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.PrinterDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.PrinterDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.PrinterDevice);
                Statistic.AddCounter(this.PrinterDevice, counter);
            }


        }

        public override void LoadSuppliesList()
        {

            // The base class fills SuppliesList first, and the loop below only edits entries
            // already in it.
            base.LoadSuppliesList();
            foreach (Supply supply in this.PrinterDevice.SuppliesList)
            {
                // Any description containing "tk" in any case fills an empty or null PartNumber
                // with the description text unchanged. Entries that already have a part number are
                // not changed.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }

}
