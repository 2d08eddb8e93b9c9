/*
 * Reads consumables and page counters over SNMP for three printer models, each a subclass of
 * OkidataStatistics that overrides the base loaders. Every constructor stores the PrinterDevice in
 * the inherited printerDevice field, and the loaders depend on that field. The loaders query
 * values through SnmpHelper and build Supply or Counter objects. They fix up sentinel values and
 * hand each object to Statistic.AddSupply or Statistic.AddCounter. MC780 and MPS5501b adjust the
 * list the base class has already loaded. MPS5502mb builds its own supply list by walking a
 * supplies table, and it hands its counters to another engine.
 */
using System;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Model handler that keeps the base supply list and adds drum, belt, fuser and waste-toner
    /// entries read from vendor OIDs. Every counter type is read from one vendor table, using its
    /// columns .1 to .4.
    /// </summary>
    public class MC780 : OkidataStatistics
    {
        /// <summary>
        /// The device must be stored here before any Load method runs, because every SNMP query in
        /// this class passes printerDevice. The debug line logs the manufacturer, model and
        /// resolved IP address that are about to be read.
        /// </summary>
        public MC780(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Runs the base loader first, so the loop below works only on supplies the base already
        /// put in printerDevice.SuppliesList. The supplies this method adds are built after that
        /// loop, so its overrides never touch them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supp in this.printerDevice.SuppliesList)
            {
                // Each base-loaded supply has its capacity forced to -2, whatever the base read.
                // The CalcStatusSupply calls below do not use these entries, so no status here is
                // worked out from this -2.
                supp.MaxCapacity = -2;

                // A remaining status of -100 becomes -3, and so does the level. A supply with
                // StatusRemain 50 is left as it is, apart from its capacity.
                if (supp.StatusRemain == -100)
                {
                    supp.StatusRemain = -3;
                    supp.Level = -3;
                }
            }

            // The image drum entries differ only in colorant, ClientControlID and the last OID
            // index. Index 1 is black, 2 cyan, 3 magenta and 4 yellow. Column .4 gives the
            // capacity and column .3 gives the level. If either SNMP read fails, whatever
            // GetResponseInt32 returns is used as it stands.
            var tsInfo = new Supply(SupplyType.DrumKit)
            {
                Description = "Image Drum Unit OKI DATA CORP",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.5",
                ColorantValue = "black",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", printerDevice),
                Unit = 7,
                Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", printerDevice)
            };
            // This mapping runs opposite to the loop above: a level of -3 read here is stored as
            // -100 before the status is worked out. It applies only to the supplies added in this
            // method.
            if (tsInfo.Level == -3)
                tsInfo.Level = -100;
            // The status comes from the capacity and the level, both read above. It is worked out
            // before AddSupply, so the stored object already carries it.
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, tsInfo.Level);
            Statistic.AddSupply(printerDevice, tsInfo);

            // Cyan drum, read from index 2 of the same columns as the black drum.
            tsInfo = new Supply(SupplyType.DrumKit)
            {
                Description = "Image Drum Unit OKI DATA CORP",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.6",
                ColorantValue = "cyan",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.2", printerDevice),
                Unit = 7,
                Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.2", printerDevice)
            };
            if (tsInfo.Level == -3)
                tsInfo.Level = -100;
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, tsInfo.Level);
            Statistic.AddSupply(printerDevice, tsInfo);

            // Magenta drum, read from index 3.
            tsInfo = new Supply(SupplyType.DrumKit)
            {
                Description = "Image Drum Unit OKI DATA CORP",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.7",
                ColorantValue = "magenta",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.3", printerDevice),
                Unit = 7,
                Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.3", printerDevice)
            };
            if (tsInfo.Level == -3)
                tsInfo.Level = -100;
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, tsInfo.Level);
            Statistic.AddSupply(printerDevice, tsInfo);

            // Yellow drum, read from index 4.
            tsInfo = new Supply(SupplyType.DrumKit)
            {
                Description = "Image Drum Unit OKI DATA CORP",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.8",
                ColorantValue = "yellow",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.4", printerDevice),
                Unit = 7,
                Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.4", printerDevice)
            };
            if (tsInfo.Level == -3)
                tsInfo.Level = -100;
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, tsInfo.Level);
            Statistic.AddSupply(printerDevice, tsInfo);

            // The belt is read from table 100.5 instead of the drum table 100.4. It uses the same
            // column .4 for capacity and .3 for level, with the -3 to -100 mapping.
            tsInfo = new Supply(SupplyType.TransferBelt)
            {
                Description = "Belt Unit OKI DATA CORP",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.9",
                ColorantValue = "NoApply",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.4.1", printerDevice),
                Unit = 7,
                Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.3.1", printerDevice)
            };
            if (tsInfo.Level == -3)
                tsInfo.Level = -100;
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, tsInfo.Level);
            Statistic.AddSupply(printerDevice, tsInfo);

            // The fuser follows the belt pattern but reads table 100.6.
            tsInfo = new Supply(SupplyType.Fuser)
            {
                Description = "Fuser Unit OKI DATA CORP",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.10",
                ColorantValue = "NoApply",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1", printerDevice),
                Unit = 7,
                Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1", printerDevice)
            };
            if (tsInfo.Level == -3)
                tsInfo.Level = -100;
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, tsInfo.Level);
            Statistic.AddSupply(printerDevice, tsInfo);

            // The waste toner box gets no SNMP read at all. Capacity, level and remaining status
            // are all fixed at -2, and CalcStatusSupply is not called, so StatusRemain keeps that
            // -2.
            tsInfo = new Supply(SupplyType.WasteToner)
            {
                Description = "Waste Toner box OKI DATA CORP",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.11",
                ColorantValue = "NoApply",
                MaxCapacity = -2,
                Unit = 7,
                Level = -2,
                StatusRemain = -2
            };
            Statistic.AddSupply(printerDevice, tsInfo);
        }

        /// <summary>
        /// Adds one Total counter and seven typed counters. Each typed counter reads four rows of
        /// one column of the vendor table: .1 and .2 are summed into Color, .3 is Mono and .4 is
        /// Total.
        /// </summary>
        public override void LoadCountersList()
        {
            // The overall total comes from the OidGeneral OID that OkidataStatistics supplies. It
            // is not derived from the per-type counters below.
            var counter = new Counter(CounterType.Total)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            // Print counter, read from column 3. For example, if .1 returns 100, .2 returns 20, .3
            // returns 500 and .4 returns 620, the result is Color 120, Mono 500 and Total 620.
            counter = new Counter(CounterType.Print)
            {
                Mono = SnmpHelper.GetResponseInt32(
                     ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.3", printerDevice),

                Color = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.1", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.2", printerDevice);
            // Total is taken from the device's own .4 row and is not recomputed as Mono plus
            // Color. The two can therefore disagree without this code noticing.
            counter.Total = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Copy counter, read from column 4 with the same pattern.
            counter = new Counter(CounterType.Copy)
            {
                Mono = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.3", printerDevice),

                Color = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.1", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.2", printerDevice);
            counter.Total = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Duplex impressions, read from column 7.
            counter = new Counter(CounterType.DuplexImpressions)
            {
                Mono = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.3 ", printerDevice),

                Color = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.1", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.2", printerDevice);
            counter.Total = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Large-size impressions, read from column 11.
            counter = new Counter(CounterType.LargeSizeImpression)
            {
                Mono = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3", printerDevice),

                Color = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.1", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.2", printerDevice);
            counter.Total = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // CopyMonoColor, read from column 9. Here Color is assigned before Mono, but the
            // result is the same.
            counter = new Counter(CounterType.CopyMonoColor)
            {
                Color = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.1", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.3", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.2", printerDevice);
            counter.Total = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            // DuplexCopies, read from column 8. Mono is set after construction, with the same
            // outcome.
            counter = new Counter(CounterType.DuplexCopies)
            {
                Color = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.1", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.3", printerDevice);
            counter.Total = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // PrintMonoColor, read from column 10.
            counter = new Counter(CounterType.PrintMonoColor)
            {
                Color = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.1", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.3", printerDevice);
            counter.Total = SnmpHelper.GetResponseInt32(
                           ".1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }

    /// <summary>
    /// Model handler whose counters come from the vendor table under 11.1.10. It keeps the base
    /// supply list and drops at most one drum entry from it.
    /// </summary>
    public class MPS5501b : OkidataStatistics
    {
        /// <summary>
        /// Same setup as the other models: the stored device feeds every SNMP call, and the read is
        /// logged at debug level.
        /// </summary>
        public MPS5501b(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Unlike MC780, most of these counters compute Total locally as Mono plus Color, rather
        /// than reading a total OID.
        /// </summary>
        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Total)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //PageSent
            counter = new Counter(CounterType.TotalPrinted);
            // The chained assignment stores the single value in both Total and Mono. The counter
            // has one figure and no color split.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            //BrochuresPrinted
            counter = new Counter(CounterType.ImpressionesEnPapelTablet);
            // Same single-value pattern, read from a scalar OID that ends in .0.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.137.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            //Copy
            counter = new Counter(CounterType.CopyMono)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.4", printerDevice)
            };
            // Color comes from column 3 and Mono from column 4, both at row 4.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.4", printerDevice);
            // For example, Color 30 and Mono 470 give Total 500. A failed read that returns a
            // negative number lowers this sum.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //PrintMono
            counter = new Counter(CounterType.PrintMono)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", printerDevice)
            };
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Impressions, read from row 2 of columns 3 and 4.
            counter = new Counter(CounterType.Impressions)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.2", printerDevice),
            };
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //scan-mono-color
            counter = new Counter(CounterType.Scan)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.5", printerDevice)
            };
            // Scan, read from row 5.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.5", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //serv-fax-color-mono
            counter = new Counter(CounterType.Fax)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.9", printerDevice)
            };
            // Fax, read from row 9.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.9", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //ServPD
            counter = new Counter(CounterType.Other)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.14", printerDevice)
            };
            // Counter type Other, read from row 14.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.14", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // ScanUSB adds up rows 2, 3, 4, 5, 9 and 14 of column 8 into Color. These are the same
            // rows used by the counters above.
            counter = new Counter(CounterType.ScanUSB)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.2", printerDevice)
            };
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.4", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.5", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.9", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.14", printerDevice);
            // Mono gets the sum of the same six rows from column 10. Plain assignment starts the
            // sum, and the next lines add to it.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.2", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.4", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.5", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.9", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.14", printerDevice);
            // For example, Color rows summing to 12 and Mono rows summing to 40 give Total 52.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

        }
        /// <summary>
        /// Loads the base supply list, then removes the first DrumKitOther entry whose capacity is
        /// anything but 90000. An entry reporting exactly 90000 stays.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var sup in printerDevice.SuppliesList)
            {
                // Entries of every other type are kept whatever their capacity.
                if (sup.Type == SupplyType.DrumKitOther && sup.MaxCapacity != 90000)
                {
                    printerDevice.SuppliesList.Remove(sup);
                    // Returning right after Remove means at most one entry is dropped. It also
                    // means the foreach never moves on over the collection it just changed. A
                    // second drum that also fails the test stays in the list.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Model handler that builds its whole supply list by walking the supplies table entry by
    /// entry. It adds drum and maintenance entries from vendor OIDs, and it takes its counters from
    /// another engine.
    /// </summary>
    public class MPS5502mb : OkidataStatistics
    {
        /// <summary>
        /// Same device setup as the other models. Every SNMP read below uses this stored device.
        /// </summary>
        public MPS5502mb(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Joins three firmware strings read by GetResponse into one value, each with its own
        /// label. Entries after the first are separated by the ¬ character, so callers can split on
        /// it.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return $"ROM principal {SnmpHelper.GetResponse(".1.3.6.1.4.1.1129.2.3.50.1.2.4.1.5.1.1", printerDevice)}" +
                $"¬ROM scanner {SnmpHelper.GetResponse(".1.3.6.1.4.1.1129.2.3.50.1.2.4.1.14.1.1", printerDevice)}" +
                $"¬Copiadora {SnmpHelper.GetResponse(".1.3.6.1.4.1.1129.2.3.50.1.2.4.1.62.1.1", printerDevice)}";
        }
        /// <summary>
        /// Walks the supply descriptions one entry at a time. For each index found it reads the
        /// colorant, capacity, type and level, normalises the sentinel values and adds the supply.
        /// It then appends a drum and a maintenance kit.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // supOidIndex is passed by ref to GetNextResponse, which changes it on each step. The
            // other strings are prefixes that get the numeric index appended.
            string supOidIndex = ".1.3.6.1.2.1.43.11.1.1.6.1";
            string suColorindexOid = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            string colorantOid = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            string maxCapacityOid = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string suCurrent = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string suMaxCapacityOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            // The loop has no fixed count. It ends only when the walk leaves the description
            // column, so a table with no entries adds nothing here.
            while (true)
            {
                // The description is read before the column check, so the value from the step that
                // leaves the column is thrown away along with the unused object.
                var itemSup = new Supply()
                {
                    Description = SnmpHelper.GetNextResponse(ref supOidIndex, printerDevice).ToString(),
                };

                // Once the returned OID is no longer under the description column, the table has
                // been fully walked.
                if (!supOidIndex.Contains("1.3.6.1.2.1.43.11.1.1.6.1."))
                    break;

                // The index is the last OID segment. For example, ".1.3.6.1.2.1.43.11.1.1.6.1.4"
                // gives 4, which is then appended to every other prefix. A non-numeric last
                // segment would throw in Convert.ToInt32.
                var idIndex = Convert.ToInt32(supOidIndex.Substring(supOidIndex.LastIndexOf(".") + 1));
                itemSup.ClientControlID = idIndex.ToString();

                // A colorant index of 0 means no colorant lookup. Any other value is used as the
                // row number in the colorant table.
                itemSup.ColorantIndex = SnmpHelper.GetResponseInt32(suColorindexOid + idIndex.ToString(), printerDevice);
                try
                {
                    if (itemSup.ColorantIndex == 0)
                    {
                        itemSup.ColorantValue = "NoApply";
                    }
                    else
                        itemSup.ColorantValue = SnmpHelper.GetResponse(colorantOid + itemSup.ColorantIndex, printerDevice).ToString();
                }
                catch
                {
                    itemSup.ColorantValue = "NoApply";
                }

                // Capacity is read from the vendor column first, and unit 7 goes with it.
                itemSup.MaxCapacity = SnmpHelper.GetResponseInt32(maxCapacityOid + idIndex.ToString(), printerDevice);
                itemSup.Unit = 7;

                // If the vendor capacity is zero or negative, the capacity is read from the
                // supplies table instead and the unit becomes 19.
                if (itemSup.MaxCapacity <= 0)
                {
                    itemSup.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + idIndex.ToString(), printerDevice);
                    itemSup.Unit = 19;
                }

                // The integer read at this index is cast straight to SupplyType. A number with no
                // matching enum member still casts without error.
                itemSup.Type = (SupplyType)SnmpHelper.GetResponseInt32(suMaxCapacityOid + idIndex.ToString(), printerDevice);

                itemSup.Level = SnmpHelper.GetResponseInt32(suCurrent + idIndex.ToString(), printerDevice);

                // Levels below -3 become -2, except for -100. A -3 becomes -100 only for the
                // softwareOther type. So -5 becomes -2, -100 stays -100, and -3 on a toner stays
                // -3.
                if (itemSup.Level < -3 && itemSup.Level != -100)
                    itemSup.Level = -2;
                else if (itemSup.Level == -3 && itemSup.Type == SupplyType.softwareOther)
                    itemSup.Level = -100;

                // The unit is reset to 19 here whichever branch ran above. From this point only
                // the level re-read can change it to 7.
                itemSup.Unit = 19;
                // A level of zero or less is read again from the standard current-level column.
                // The same -2 and -100 rules apply, and a non-negative result selects unit 7.
                if (itemSup.Level <= 0)
                {
                    itemSup.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + idIndex.ToString(), printerDevice);
                    if (itemSup.Level < -3 && itemSup.Level != -100)
                        itemSup.Level = -2;
                    else if (itemSup.Level == -3 && itemSup.Type == SupplyType.softwareOther)
                        itemSup.Level = -100;
                    if (itemSup.Level >= 0)
                        itemSup.Unit = 7;
                }
                // With unit 7 the status is worked out by CalcStatusSupply. With unit 19 the level
                // itself becomes the remaining status, so a level of 45 gives StatusRemain 45.
                if (itemSup.Unit != 19)
                    itemSup.CalcStatusSupply();
                else
                    itemSup.StatusRemain = itemSup.Level;

                // A softwareOther supply whose colorant contains "black" takes both its level and
                // its status from index 1 of the current-level column. This happens whatever its
                // own index is.
                if (itemSup.Type.Equals(SupplyType.softwareOther) && itemSup.ColorantValue.ToLower().Contains("black"))
                    itemSup.StatusRemain = itemSup.Level =
                       SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);

                // The capacity used for the status above is replaced with -2 before the supply is
                // stored. So no entry added by this loop carries a real capacity.
                itemSup.MaxCapacity = -2;

                Statistic.AddSupply(printerDevice, itemSup);
            }

            // The drum's level is not read directly. It is the capacity minus the value read from
            // column .3, index 1.
            var tsInfo = new Supply(SupplyType.DrumKit)
            {
                Description = "Image Drum Unit",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.5",
                ColorantValue = "black",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", printerDevice)
            };
            var supOne = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", printerDevice);
            // For example, a capacity of 30000 with a read value of 12000 gives a level of 18000.
            // That level is then passed to CalcStatusSupply.
            tsInfo.Level = tsInfo.MaxCapacity - supOne;
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, tsInfo.Level);
            // Unit 7 is set only after the status has been worked out.
            tsInfo.Unit = 7;

            Statistic.AddSupply(printerDevice, tsInfo);

            // The maintenance kit reads table 100.6, the table MC780 uses for its fuser, and is
            // stored with type Funser.
            tsInfo = new Supply(SupplyType.Funser)
            {
                Description = "Maintenance Kit",
                ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.9",
                ColorantValue = "NoApply",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1", printerDevice),
                Unit = 7
            };
            supOne = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1", printerDevice);
            // Level is remaining = capacity - used, while CalcStatusSupply gets the used amount
            // and false, unlike the drum above, which passes its remaining Level.
            tsInfo.Level = tsInfo.MaxCapacity - supOne;
            // For example, a capacity of 200000 with a read value of 50000 gives Level 150000.
            // CalcStatusSupply still receives 50000.
            tsInfo.CalcStatusSupply(tsInfo.MaxCapacity, supOne, false);

            Statistic.AddSupply(printerDevice, tsInfo);
        }

        /// <summary>
        /// Counters are not read in this class. The work goes to a fresh ToshibaDefaultEngine2
        /// built on the same device, which is expected to add its own counters.
        /// </summary>
        public override void LoadCountersList()
        {
            new ToshibaDefaultEngine2(printerDevice).LoadCountersList();
        }
    }
}
