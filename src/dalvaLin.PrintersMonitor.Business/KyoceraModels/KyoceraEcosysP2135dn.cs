/*
 * Builds the page counters and fixes supply part numbers for one Kyocera printer from SNMP reads.
 * The constructor keeps the device that every SnmpHelper call is addressed to. LoadCountersList
 * then issues a fixed series of reads, building one Counter per category and handing each to
 * Statistic.AddCounter in turn. Most tray-style counters come from one table where, for each index
 * n, column 6 holds the total, column 7 the mono count and column 8 the color count. Whether entry
 * 11 of column 6 parses as an integer decides which of two index-to-counter layouts is used.
 * LoadSuppliesList relies on the base class filling the device's supply list before it patches
 * missing part numbers.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Replaces the counter loading of KyoceraStatistics entirely, because it does not call the
    /// base version. It extends the base supply loading rather than replacing it.
    /// </summary>
    public class KyoceraEcosysP2135dn : KyoceraStatistics
    {
        // Methods
        public KyoceraEcosysP2135dn(Monitor.Business.PrinterDevice printerDevice)
        {
            // Every SNMP read in this class goes through this stored device, so the Load methods
            // depend on it being set here.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds counters in a fixed order: overall page count, instrument totals, pages, scanner
        /// totals, then the per-tray counters of one of two layouts. Each category gets a freshly
        /// constructed Counter, so values from one category never carry into the next.
        /// </summary>
        public override void LoadCountersList()
        {
            Monitor.Business.Counters.Counter contador;

            contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPageCount);
            // Total is the single value read at OidGeneral. Mono and Color are derived from it and
            // from the tray table below.
            contador.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            // On a mono device Mono is taken from Total and the per-tray mono reads below are
            // skipped.
            if (!printerDevice.IsColor)
            {
                contador.Mono = contador.Total;
            }

            // On a color device, the column-7 readings for indices 1 through 9 are added onto Mono
            // one at a time. Indices 10 to 12 of the tray table are not part of this sum.
            for (int j = 1; printerDevice.IsColor && j <= 9; j++)
            {
                contador.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + j, this.printerDevice);
            }

            // Color is whatever the total holds beyond the mono sum, e.g. Total 1000 and Mono 800
            // give Color 200. On a color device, when Mono exceeds Total, Mono is cleared and
            // Color is left unset.
            if (contador.Total >= contador.Mono)
            {
                // On a mono device Mono equals Total at this point, so Color comes out as 0.
                contador.Color = contador.Total - contador.Mono;
            }
            else if (printerDevice.IsColor)
            {
                contador.Mono = 0;
            }
            Statistic.AddCounter(this.printerDevice, contador);

            // This instrument counter takes Mono from sub-index 1 of column 2 and Color from
            // sub-indices 3 and 2 of the same column.
            contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPrinterInstrument);

            contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice);


            // The first Color reading is assigned and the second is added, so the order of the =
            // and += lines matters.
            contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", this.printerDevice);
            contador.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.printerDevice);

            // Total is derived rather than read. For example, Mono 500 with Color readings 30 and
            // 20 gives Color 50 and Total 550.
            contador.Total = contador.Mono + contador.Color;

            Statistic.AddCounter(this.printerDevice, contador);

            contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);

            // Only Mono is read for this counter, from the 43.10 subtree instead of the 42 subtree
            // used elsewhere.
            contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", this.printerDevice);

            // No Color reading is made for this category, so Total adds the just-read Mono to
            // whatever Color the fresh Counter holds.
            contador.Total = contador.Mono + contador.Color;

            Statistic.AddCounter(this.printerDevice, contador);

            contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPrinterScanner);

            contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", this.printerDevice);

            // The scanner counter has the same shape as the instrument counter, but it reads
            // column 3 instead of column 2.
            contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", this.printerDevice);
            contador.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", this.printerDevice);

            contador.Total = contador.Mono + contador.Color;

            // After the sum, Mono is overwritten with the combined total. The stored scanner
            // counter therefore has Mono equal to Total, while Color keeps the color readings. For
            // example, 400 mono with 60 and 40 color gives Total 500, Mono 500 and Color 100.
            contador.Mono = contador.Total;

            Statistic.AddCounter(this.printerDevice, contador);

            // Runs after the four summary counters are added and before any tray counter is built.
            GetSpecificScans();

            int response = 0;

            // Only whether the text of column-6 entry 11 parses as an Int32 picks the branch. When
            // it parses, indices 1 to 12 are read. Otherwise only indices 1 to 9 are read, mapped
            // to a different set of counter types.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice).ToString(), out response))
            {
                // Trays para os Novos Modelos

                // Bandeja 1

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray1);

                // Each tray block here reads index n from column 6 for Total, column 7 for Mono
                // and column 8 for Color. Index 1 is stored as TotalTray1.
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 2

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray2);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 3

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPrinter);

                // In this layout index 3 is stored under TotalPrinter and index 5 under
                // TotalFaxPrinter. The other indices use the TotalTrayN type that matches their
                // number.
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 4

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray4);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 5

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalFaxPrinter);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 6

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray6);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 7

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray7);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 8

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray8);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 9

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray9);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                // Bandeja 10

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray10);

                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
                contador.Mono = contador.Total;

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                //Bypass TrayAll && TrayManual

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray11);

                // Indices 11 and 12 are merged into one TotalTray11 counter. Total, Mono and Color
                // each add the two entries, so totals 40 and 10 give Total 50.
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
                contador.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);

                contador.Mono = contador.Total;

                // Mono and Color are first assigned from index 11 and then have index 12 added.
                // Swapping the = and += lines would drop the index-11 value.
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);

                contador.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
                contador.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);
            }
            else
            {
                // This fallback layout maps index 1 to TotalPrinter, 2 to TotalTray4, 3 to
                // TotalFaxPrinter, 4 to TotalTray6, 5 to TotalTray8, 6 to TotalTray9 and 7 to
                // TotalTray10. Indices 8 and 9 are merged into TotalTray11. Each block reads Mono
                // and Color directly after Total.
                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPrinter);
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray4);
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalFaxPrinter);
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray6);
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray8);
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray9);
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray10);
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);

                contador = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray11);
                // Indices 8 and 9 are summed column by column, the same way indices 11 and 12 are
                // in the other layout. For example, totals 15 and 5 give Total 20.
                contador.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
                contador.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);

                contador.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
                contador.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);

                contador.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);
                contador.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, contador);
            }
        }

        public override void LoadSuppliesList()
        {
            // The base load runs first so the loop below sees the filled SuppliesList.
            base.LoadSuppliesList();

            foreach (var printerSupply in printerDevice.SuppliesList)
            {
                // tratamento especifico para corrigir PN não capturado na base964
                if (printerSupply.Description.ToLower().Contains("tk") && String.IsNullOrEmpty(printerSupply.PartNumber))
                {
                    // The match is case-insensitive through ToLower, and "tk" may appear anywhere
                    // in the description. Only a null or empty part number is filled, so a supply
                    // described as "Toner TK-x" with no part number gets "Toner TK-x" copied in,
                    // while an existing part number is kept.
                    printerSupply.PartNumber = printerSupply.Description;
                }
            }
        }
    }
}
