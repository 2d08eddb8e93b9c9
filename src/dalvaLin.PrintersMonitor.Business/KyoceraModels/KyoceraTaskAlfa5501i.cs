/*
 * Collects statistics for one printer model over SNMP: fixed capability flags, page, scan, fax and
 * copy counters, supply part numbers and a combined firmware string. Each value is read with
 * SnmpHelper for the PrinterDevice given to the constructor, so every override depends on that
 * property being set first. Each counter is created, filled and passed to Statistic.AddCounter
 * before the next one is built. Copy counters come from a three-column table (Total, Mono and
 * Color columns ending .6.1.n, .7.1.n and .8.1.n). Which counter type each row index feeds depends
 * on whether row 11 of the Total column parses as an integer.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Model-specific statistics reader that overrides the KyoceraStatistics members for capability
    /// flags, counters, supplies and firmware.
    /// </summary>
    public class KyoceraTaskAlfa5501i : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device before logging because the debug line reads its manufacturer, model
        /// and resolved address from the PrinterDevice property.
        /// </summary>
        public KyoceraTaskAlfa5501i(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are hard-coded rather than queried, so no SNMP traffic happens
        /// here: copier, fax, duplex and scan are reported as present.
        /// </summary>
        public override void GetIsCopier() { PrinterDevice.IsCopier = true; }
        public override void GetIsFax() { PrinterDevice.IsFax = true; }
        /// <summary>
        /// Color is reported as absent even though the copy counters below still fill a Color field
        /// from the device.
        /// </summary>
        public override void GetIsColor() { PrinterDevice.IsColor = false; }
        public override void GetIsDuplex() { PrinterDevice.IsDuplex = true; }
        public override void GetIsScan() { PrinterDevice.IsScan = true; }

        /// <summary>
        /// Reads every counter in sequence, reusing one local variable; each new Counter replaces
        /// the previous one only after it has been added, so the order of creation and AddCounter
        /// matters.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter;

            counter = new Counter(CounterType.PrintedPages);
            // OidGeneral is an inherited member, so the object queried for the printed-page total
            // comes from the base class rather than a literal here.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.PrintedImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", PrinterDevice);
            // Mono is set to the same figure as Total, so this counter carries one value in both
            // fields.
            counter.Mono = counter.Total;
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.PrintedImpressionsMono);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", PrinterDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.ScannedImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.FaxImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.FaxImpressionsDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", PrinterDevice);
            // The duplex fax total is the sum of two rows of the same fax table, index 4 and index
            // 1; for example, 30 from index 4 and 12 from index 1 gives a Total of 42.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            int num = 0;
            // Chooses between two layouts of the copy table. If the value at row 11 of the Total
            // column converts to text that parses as an integer, the twelve-row layout is used;
            // otherwise the nine-row layout in the else branch is used. The same row index maps to
            // different counter types in the two branches.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", PrinterDevice).ToString(), out num))
            {
                // Twelve-row layout: each counter takes Total from column .6, Mono from .7 and
                // Color from .8 at the same row index, rows 1 to 10 each feeding one counter.
                counter = new Counter(CounterType.CopiedImpressions);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice);
                counter.Mono = counter.Total;
                // Mono is overwritten straight away, so the value copied from Total on the
                // previous line does not survive; the same pattern repeats for each counter in
                // this branch.
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsDuplex);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsSingle);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColorDuplex);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColorMono);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColorReceive);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColorSingle);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColor);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsMono);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsMonoDuplex);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                // The last counter of this layout merges rows 11 and 12 in all three columns; for
                // example, Total rows of 100 and 25 give 125, and the Mono and Color rows are
                // added the same way.
                counter = new Counter(CounterType.CopiedImpressionsMonoSingle);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", PrinterDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", PrinterDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", PrinterDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", PrinterDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);
            }
            else
            {
                // Nine-row layout: rows 1 to 7 each feed one counter directly, starting with
                // CopiedImpressionsSingle at row 1 instead of CopiedImpressions, and Mono is not
                // copied from Total first.
                counter = new Counter(CounterType.CopiedImpressionsSingle);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColorDuplex);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColorMono);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColorReceive);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsColor);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsMono);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                counter = new Counter(CounterType.CopiedImpressionsMonoDuplex);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);

                // Rows 8 and 9 are merged in each column, mirroring how the twelve-row layout
                // merges its last two rows; for example, Color rows of 4 and 6 give 10.
                counter = new Counter(CounterType.CopiedImpressionsMonoSingle);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", PrinterDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", PrinterDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", PrinterDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", PrinterDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", PrinterDevice);
                Statistic.AddCounter(PrinterDevice, counter);
            }

            // Scan images are read from index 4 of the same scan table whose index 2 feeds
            // ScannedImpressions above.
            counter = new Counter(CounterType.ScannedImages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            // Combined printed, copied, fax and scanned figure; Mono is set to Total, as for the
            // other single-value counters.
            counter = new Counter(CounterType.PrintedCopiesFaxScannedImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", PrinterDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(PrinterDevice, counter);

            // Fax clock time is stored as a counter like the page counts, with Mono set to the
            // same value as Total.
            counter = new Counter(CounterType.FaxClockTimeUsage);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(PrinterDevice, counter);
        }

        /// <summary>
        /// Runs the base supply loading first, so the loop below works on whatever SuppliesList the
        /// base call leaves on the device.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Any supply whose description contains "tk" in any letter case gets its whole
            // description as its part number; for example, a description "Toner tk123" sets
            // PartNumber to "Toner tk123". Supplies without that text keep their existing part
            // number.
            foreach (Supply supply in PrinterDevice.SuppliesList)
                if (supply.Description.ToLower().Contains("tk"))
                    supply.PartNumber = supply.Description;
        }

        /// <summary>
        /// Builds one string from four firmware entries, indices 1 to 4 of the same table, each
        /// with its own label.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Parts are joined with the ¬ character, giving text such as
            // "System:A¬Mechanism:B¬Panel:C¬Scanner:D", so any reader of this value has to split
            // on that character.
            return $"System:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", PrinterDevice)}" +
                   $"¬Mechanism:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", PrinterDevice)}" +
                   $"¬Panel:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", PrinterDevice)}" +
                   $"¬Scanner:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", PrinterDevice)}";
        }

    }
}
