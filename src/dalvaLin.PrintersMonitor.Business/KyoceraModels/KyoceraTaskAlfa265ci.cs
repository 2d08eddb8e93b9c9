/*
 * Reads page and copy counters for one printer model over SNMP and fills in missing supply part
 * numbers, storing both in lists kept by the base class. The constructor stores the device and
 * logs it. LoadSuppliesList runs the inherited loader, then back-fills part numbers.
 * LoadCountersList issues one SNMP query per value, builds a Counter for each counter type and
 * hands it to Statistic.AddCounter with the device. All three use the inherited printerDevice
 * field, which the constructor must set before either loader runs, and the per-size copy counters
 * follow one of two index layouts chosen at run time by probing the device.
 */
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Monitor.Business;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Specializes the inherited statistics reader for this model by overriding only the supplies
    /// and counters loaders, reaching the device through the inherited printerDevice field.
    /// </summary>
    internal class KyoceraTaskAlfa265ci : KyoceraStatistics
    {
        /// <summary>
        /// Takes the device whose address and identity drive every later SNMP query; no query
        /// happens here, only the debug log line.
        /// </summary>
        public KyoceraTaskAlfa265ci(PrinterDevice printerDevice)
        {
            // printerDevice is assigned before the log line because the message reads the manufacturer, model
            // and address from it.
            this.printerDevice = printerDevice;

            // Logged at debug level when the reader is created, before any supply or counter query
            // runs.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Extends the inherited supply loading with a part-number pass; entries that already carry
        /// a part number keep it.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base loader must run first so that printerDevice.SuppliesList is filled before the
            // part-number pass walks it.
            base.LoadSuppliesList();
            // Walks the list the base loader filled and changes entries in place; none are added
            // or removed.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // The match is case-insensitive through ToLower and finds "tk" anywhere in the
                // description, so a supply described as "Black TK-X" with an empty part number
                // gets "Black TK-X" as its part number, while one described as "Waste box" keeps
                // its empty value.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                    supply.PartNumber = supply.Description;
            }
        }

        /// <summary>
        /// Each block creates a fresh Counter, sets Total and sometimes Mono and Color from SNMP
        /// reads against printerDevice, and registers it with Statistic.AddCounter. The one local
        /// is reused, so each counter must be added before the variable is reassigned. Every read
        /// is a separate network query, so one call makes dozens of requests.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.LifeCountTotalPagesPrinted);
            // OidGeneral comes from the base class; only Total is set for this lifetime counter.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DOT4enTotalImpressoes);
            // Mono is read from index 1 of this column, and Color is the sum of indexes 3 and 2.
            // Total is then derived, not read: mono 100, index 3 = 20 and index 2 = 5 give Color
            // 25 and Total 125.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DOT3enFolhasImpressas);
            // Same shape as the block above, taken from the neighbouring column of the same table:
            // column 1 here, against column 2 above.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DOT5enPaginasImpressas);
            // Same shape again, this time from column 3 of that table.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            // Mono is overwritten with the sum, so for this counter Mono equals Total: mono 100
            // and color 25 give Total 125, Mono 125 and Color 25.
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Tandem_BlackCopies);
            // This counter and the next two are single reads stored only in Total; Mono and Color
            // are not assigned here.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Tandem_BlackPrinter);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.TotalColorDoc);
            // This value comes from a different table than the color parts read above, so it is
            // not tied to their Color values.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Probes index 11 of column 6 in the per-size table. When the text of that response
            // parses as an integer, the twelve-index layout is used; otherwise the nine-index
            // layout. In both layouts column 6 feeds Total, column 7 Mono and column 8 Color, each
            // read on its own, so Total is not recomputed from Mono and Color.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out int OidSize))
            {
                // In this layout indexes 1 to 10 map in order to A3, Legal, PostCard, 5.5x8.5, A4,
                // A5, Exe, B6, 16k and 8k, so for example A4 is read from index 5.
                counter = new Counter(CounterType.PrinterLifeCountA3Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountLegalCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountPostCardCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCount5_5x8_5Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountA4Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountA5Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountExeCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountB6Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountNt_16kCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountNt_8kCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeBlackCopies);
                // Black copies combine indexes 11 and 12 in every column: a Total of 40 at index
                // 11 and 10 at index 12 gives 50. Mono and Color are summed the same way from
                // columns 7 and 8.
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
                // This layout has no A3, Legal or Exe counter, and the other sizes shift down:
                // PostCard sits at index 1 and 8k at index 7, so A4 is read from index 3 here
                // instead of 5.
                counter = new Counter(CounterType.PrinterLifeCountPostCardCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCount5_5x8_5Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountA4Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountA5Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountB6Copied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountNt_16kCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeCountNt_8kCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PrinterLifeBlackCopies);
                // Black copies sum indexes 8 and 9, the last two indexes of this layout, column by
                // column. For example, 30 at index 8 and 5 at index 9 in column 6 give a Total of
                // 35.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
            }
        }
    }
}
