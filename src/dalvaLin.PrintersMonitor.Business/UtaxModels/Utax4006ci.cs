using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{
    /// <summary>
    /// Status reader for the 4006ci model. Capabilities are fixed for this model, and counters are
    /// read from hard-coded SNMP OIDs on the device in bx.
    /// </summary>
    public class Utax4006ci : UtaxStatistics
    {
        /// <summary>
        /// The device must be assigned before logging, because the debug line reads its
        /// manufacturer, model and resolved address.
        /// </summary>
        public Utax4006ci(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        /// <summary>
        /// Set unconditionally without asking the device, since every unit of this model is treated
        /// as a copier. The other capability setters below follow the same rule.
        /// </summary>
        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        /// <summary>
        /// Builds one string from five firmware parts, read in order from OID suffixes 1 to 5 and
        /// joined by "¬". For example, parts A, B, C, D and E give "A¬B¬C¬D¬E". Consumers that
        /// split on "¬" depend on this order and separator.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", bx) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", bx) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", bx) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", bx) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", bx);
            }
            catch
            {
                // Any exception during the five reads yields an empty string rather than a partial
                // join. Callers cannot tell a failed read from a device with no firmware data.
                return string.Empty;
            }
        }

        /// <summary>
        /// Reuses the shared Utax supply loader, then derives a part number for each supply.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // This must run first, because the loop below only edits entries that this call has
            // put into bx.SuppliesList.
            new UtaxDefaultModel(bx).LoadSuppliesList();

            // Iterates over a copy, so the loop does not depend on the live list staying unchanged
            // during the pass.
            foreach (var supply in bx.SuppliesList.ToList())
            {
                // The description is used as the part number.
                supply.PartNumber = supply.Description;

                // Supplies of type Other get an empty part number, so only typed supplies such as
                // toner carry one.
                if (supply.Type == SupplyType.Other)
                    supply.PartNumber = string.Empty;
            }
        }

        /// <summary>
        /// Adds counters in a fixed order. Each one is read straight from the device, with no
        /// cross-check between totals and their parts.
        /// </summary>
        public override void LoadCountersList()
        {
            // The lifetime meter comes from the base class OID, not from this model's table.
            var counter = new Counter(CounterType.LifetimeMeter);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, bx);
            Statistic.AddCounter(bx, counter);

            var counter1 = new Counter(CounterType.TotalPages);
            counter1.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", bx);
            counter1.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", bx);
            // Colour is the sum of two sub-counters, suffixes .2 and .3, while mono is .1. For
            // example, 500 and 120 give a colour value of 620. The sum is plain int addition.
            counter1.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", bx);
            Statistic.AddCounter(bx, counter1);

            var counter2 = new Counter(CounterType.TotalPagesDuplex);
            counter2.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", bx);
            counter2.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", bx);
            counter2.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", bx);
            Statistic.AddCounter(bx, counter2);

            // The counters from here on each have a single total and no mono/colour split.
            var counter3 = new Counter(CounterType.TrayMainImpressions);
            counter3.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", bx);
            Statistic.AddCounter(bx, counter3);

            var counter4 = new Counter(CounterType.StandardSheet);
            counter4.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", bx);
            Statistic.AddCounter(bx, counter4);

            var counter5 = new Counter(CounterType.EngineStarts);
            counter5.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", bx);
            Statistic.AddCounter(bx, counter5);

            // In the 42.2.1.1.1 table, column 6 holds the total, 7 mono, and 8 plus 9 colour. The
            // final index selects the source: 1 copied, 3 copied duplex, 5 printed, 2, 4 and 6 the
            // scan feeds, 7 large capacity, and 8 to 10 trays 1 to 3.
            var counter6 = new Counter(CounterType.Copied);
            counter6.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", bx);
            counter6.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", bx);
            counter6.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.1", bx);
            Statistic.AddCounter(bx, counter6);

            var counter7 = new Counter(CounterType.CopiedDuplex);
            counter7.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", bx);
            counter7.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", bx);
            counter7.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.3", bx);
            Statistic.AddCounter(bx, counter7);

            var counter8 = new Counter(CounterType.Printed);
            counter8.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", bx);
            counter8.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", bx);
            counter8.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.5", bx);
            Statistic.AddCounter(bx, counter8);

            var counter9 = new Counter(CounterType.LowerPrintTray1Scan);
            counter9.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", bx);
            counter9.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", bx);
            counter9.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.2", bx);
            Statistic.AddCounter(bx, counter9);

            var counter10 = new Counter(CounterType.UpperPrintTray2Scan);
            counter10.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", bx);
            counter10.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", bx);
            counter10.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.4", bx);
            Statistic.AddCounter(bx, counter10);

            var counter11 = new Counter(CounterType.ManualFeedScan);
            counter11.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", bx);
            counter11.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", bx);
            counter11.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.6", bx);
            Statistic.AddCounter(bx, counter11);

            var counter12 = new Counter(CounterType.LargeCap);
            counter12.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", bx);
            counter12.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", bx);
            counter12.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.7", bx);
            Statistic.AddCounter(bx, counter12);

            var counter13 = new Counter(CounterType.Tray1Pulls);
            counter13.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", bx);
            counter13.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", bx);
            counter13.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.8", bx);
            Statistic.AddCounter(bx, counter13);

            var counter14 = new Counter(CounterType.Tray2Pulls);
            counter14.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", bx);
            counter14.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", bx);
            counter14.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.9", bx);
            Statistic.AddCounter(bx, counter14);

            var counter15 = new Counter(CounterType.Tray3Pulls);
            counter15.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", bx);
            counter15.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", bx);
            counter15.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.10", bx);
            Statistic.AddCounter(bx, counter15);

            // Indexes 11 and 12 are added together in each column to form one duplex counter.
            // Colour here uses column 8 only.
            var counter16 = new Counter(CounterType.DuplexPrints)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", bx)
            };
            Statistic.AddCounter(bx, counter16);

            // Same pairing as above, using indexes 13 and 14. Column 9 is not included in the
            // colour value.
            var counter17 = new Counter(CounterType.BothSidesLargeTray3Prints)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14", bx)
            };
            Statistic.AddCounter(bx, counter17);
        }
    }
}
