/*
 * Defines three Okidata model readers that fill one printer's statistics by reading integer values
 * at fixed OIDs and turning them into typed counters. Each constructor stores the device first,
 * because every later read in LoadCountersList is made against printerDevice. LoadCountersList
 * builds one Counter per counter type and fills Color and Mono from paired reads. Total is usually
 * their sum, and each counter is handed to Statistic.AddCounter in turn. Z013 and Z015 also keep
 * local running totals across drawer readings to produce calculated counters at the end, while
 * Z016 reads only per-size and duplex counters. Supplies are left to the base class in all three.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Reads print jobs, per-size pages, duplex pages and two paper drawers, then derives a
    /// weighted PagesMono counter from the drawer readings.
    /// </summary>
    public class Z013 : OkidataStatistics
    {
        /// <summary>
        /// The device is stored in printerDevice before logging because the log line and every later counter
        /// read take their values from printerDevice.
        /// </summary>
        public Z013(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // These accumulators feed the calculated counter at the end. The drawer 1 block
            // assigns to them rather than adding, so it must run before the drawer 2 block or
            // drawer 2's values would be lost.
            int totalMonochrome = 0;
            int totalColor = 0;
            // Total of the job counter keeps the general OID reading, while Mono and Color come
            // from their own OIDs below, so Total is not forced to equal Mono + Color, unlike the
            // counters that follow.
            Counter counter = new Counter(CounterType.PrintJobs)
            {
                Total = GetResponseInt32(OidGeneral, printerDevice)
            };

            // oids test 6S buscando total semelhante aos das trays
            counter.Mono = counter.Total;

            // adicionando contador de v46
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", printerDevice);
            // This read replaces the Mono copied from Total just above, so the recorded Mono is
            // the .130.0 reading.
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", printerDevice);

            // Each counter type gets a new Counter object, so reassigning the variable afterwards
            // leaves the instance already passed to AddCounter untouched.
            Statistic.AddCounter(printerDevice, counter);

            // contador v6 paginas tabloides
            counter = new Counter(CounterType.PagesTabloid)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.4", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.4", printerDevice)
            };
            // Per-size counters read colour from column .3 and mono from column .4 of the same
            // table, with the last OID part choosing the size row (4 here). Total is their sum,
            // e.g. 120 colour + 380 mono gives 500.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v5 paginas carta
            counter = new Counter(CounterType.PagesLetter)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v10 paginas ejecutivo
            counter = new Counter(CounterType.PagesA5Executive)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.2", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.2", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v7 paginas carta mezcladas
            counter = new Counter(CounterType.PagesMixedLetter)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.5", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.5", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v8 MP bypass
            counter = new Counter(CounterType.PagesMPFBypass)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.9", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.9", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v11 paginas carta
            counter = new Counter(CounterType.PagesOfficialLetter)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.14", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.14", printerDevice)
            };
            // Row 14 is the last size row read. The duplex sum below reads exactly rows 2, 3, 4,
            // 5, 9 and 14, the same rows these per-size counters use.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v12 paginas 1 y 2 caras 
            counter = new Counter(CounterType.Pages1and2Sided)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.2", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.4", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.5", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.9", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.14", printerDevice),

                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.2", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.4", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.5", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.9", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.14", printerDevice)
            };
            // Color adds column .8 and Mono adds column .10 over the six rows; for colour readings
            // 10, 20, 0, 5, 3 and 2, Color is 40, and Total then adds both sums.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v14 paper drawer 1
            counter = new Counter(CounterType.PagesPaperDrawer1)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", printerDevice)
            };
            // Drawer 1 counts twice in the calculated totals while drawer 2 counts once; plain
            // assignment here discards the initial zeros.
            totalColor = counter.Color * 2;
            counter.Total = counter.Mono + counter.Color;
            totalMonochrome = counter.Mono * 2;
            Statistic.AddCounter(printerDevice, counter);


            // contador v16 paper drawer 2
            counter = new Counter(CounterType.PagesPaperDrawer2)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice)
            };
            // Drawer 2 is added at weight one.
            totalColor += counter.Color;
            totalMonochrome += counter.Mono;

            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Contadores calculados
            counter = new Counter(CounterType.PagesMono)
            {
                Color = totalColor,
                Mono = totalMonochrome
            };
            // With drawer 1 at 100 colour and 50 mono and drawer 2 at 30 colour and 20 mono, this
            // counter carries Color 230, Mono 120 and Total 350.
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Supplies use the base OkidataStatistics logic unchanged.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }

    /// <summary>
    /// Reads four paper drawers, A3 and A4 totals and a refill count, derives three calculated
    /// counters from weighted drawer and size totals, then adds letter and tabloid counters.
    /// </summary>
    public class Z015 : OkidataStatistics
    {
        public Z015(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // There are two accumulator pairs: the plain pair is fed by drawers 3 and 4, and the
            // Large pair by drawers 1 and 2. The total variable combines the A3 and A4 readings.
            int totalMonochrome = 0;
            int totalColor = 0;
            int totalMonochromeLarge = 0;
            int totalColorLarge = 0;
            int total = 0;
            Counter counter = new Counter(CounterType.PrintJobs) { Total = GetResponseInt32(OidGeneral, printerDevice) };
            // As in Z013, Total keeps the general reading, and Mono and Color are then taken from
            // separate OID reads, so this copy of Total into Mono is replaced two lines later.
            counter.Mono = counter.Total;
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", printerDevice);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //con v15
            counter = new Counter(CounterType.PagesPaperDrawer3) { Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", printerDevice) };
            // Drawer 3 is weighted twice, with colour and mono from columns .14 and .16 of the
            // drawer table. The accumulators are assigned here, so this block must precede drawer
            // 4.
            totalColor = counter.Color * 2;


            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1", printerDevice);
            totalMonochrome = counter.Mono * 2;
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //con v17
            counter = new Counter(CounterType.PagesPaperDrawer4) { Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", printerDevice) };
            // Drawer 4 (columns .15 and .17) is added once: drawer 3 colour 50 and drawer 4 colour
            // 10 give totalColor 110.
            totalColor += counter.Color;


            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", printerDevice);
            totalMonochrome += counter.Mono;
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);


            //v14 para subbandeja
            counter = new Counter(CounterType.PagesPaperDrawer1) { Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", printerDevice) };
            // Drawers 1 and 2 feed the separate Large accumulators with the same
            // double-then-single weighting, using columns .18/.20 and .19/.21.
            totalColorLarge = counter.Color * 2;


            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1", printerDevice);
            totalMonochromeLarge = counter.Mono * 2;
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //v16 para subbandeja
            counter = new Counter(CounterType.PagesPaperDrawer2) { Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", printerDevice) };
            totalColorLarge += counter.Color;

            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", printerDevice);
            totalMonochromeLarge += counter.Mono;
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //con v18
            counter = new Counter(CounterType.PagesA3) { Total = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", printerDevice) };
            // PagesA3 and PagesA4 carry only Total, and total becomes A3 + 2 × A4, so A3 40 and A4
            // 100 give 240.
            total = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //con v19
            counter = new Counter(CounterType.PagesA4) { Total = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", printerDevice) };
            total += counter.Total * 2;
            Statistic.AddCounter(printerDevice, counter);

            //abastecimento bandeja principal
            counter = new Counter(CounterType.RefillsPaperDrawer1) { Total = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0", printerDevice) };
            // The refill count comes from a different OID branch and sets only Total; Mono and
            // Color are not set here.
            Statistic.AddCounter(printerDevice, counter);

            //totals
            counter = new Counter(CounterType.PagesMono) { Color = totalColorLarge, Mono = totalMonochromeLarge };
            // PagesMono is filled from the Large accumulators (drawers 1 and 2), while PagesColor
            // below uses drawers 3 and 4. Swapping the accumulators would swap which drawers each
            // counter reports.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PagesColor) { Color = totalColor, Mono = totalMonochrome };
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PagesType) { Total = total };
            // PagesType reports the weighted A3/A4 total both as Total and as Mono, with Color not
            // set.
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //v14 bandeja principal
            counter = new Counter(CounterType.PagesLetter)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", printerDevice)
            };
            // The letter and tabloid counters reread drawer-table columns .2/.4 and .3/.5 of row
            // 1. These are the same OIDs Z013 uses for its drawer 1 and drawer 2 counters.
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            //v16 bandeja principal
            counter = new Counter(CounterType.PagesTabloid)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Supplies come from the base class unchanged.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }

    /// <summary>
    /// Reads print jobs, with mono derived as total minus colour, plus the per-size and duplex page
    /// counters also read by Z013. It has no drawer or calculated counters.
    /// </summary>
    public class Z016 : OkidataStatistics
    {
        public Z016(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // total de impressões
            Counter counter = new Counter(CounterType.PrintJobs)
            {
                Total = GetResponseInt32(OidGeneral, printerDevice)
            };

            counter.Mono = counter.Total;
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", printerDevice);
            // Mono is derived rather than read: Total 1000 and Color 300 give Mono 700, and a
            // colour reading larger than Total yields a negative Mono. The earlier Mono = Total
            // assignment is replaced by this one.
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v4 paginas 1 e 2 lados
            counter = new Counter(CounterType.PagesTabloid)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.4", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.4", printerDevice)
            };
            // Tabloid uses row 4 of the size table, with colour in column .3 and mono in column
            // .4, and Total is their sum, as in every per-size counter here.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v5 paginas carta ou a4
            counter = new Counter(CounterType.PagesLetter)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v10 paginas ejecutivo
            counter = new Counter(CounterType.PagesA5Executive)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.2", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.2", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v7 paginas carta  tabloide ou A3
            counter = new Counter(CounterType.PagesMixedLetter)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.5", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.5", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v8 MP bypass ou MPF bypass
            counter = new Counter(CounterType.PagesMPFBypass)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.9", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.9", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v11 paginas carta
            counter = new Counter(CounterType.PagesOfficialLetter)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.14", printerDevice),
                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.14", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // contador v12 paginas 1 e 2 lados 
            counter = new Counter(CounterType.Pages1and2Sided)
            {
                Color = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.2", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.4", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.5", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.9", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.14", printerDevice),

                Mono = GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.2", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.4", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.5", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.9", printerDevice) +
                GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.14", printerDevice)
            };
            // Duplex totals sum columns .8 (colour) and .10 (mono) across rows 2, 3, 4, 5, 9 and
            // 14, matching the size rows read above.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Supplies are left to the base class.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
