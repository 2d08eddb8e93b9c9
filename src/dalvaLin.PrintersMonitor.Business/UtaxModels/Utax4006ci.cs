/*
 * Reads one device's capabilities, firmware text, supplies and usage counters over SNMP, and
 * writes each result into the PrinterDevice given to the constructor. The constructor stores that
 * device in the inherited printerDevice field, which every other method reads, so it must run
 * before any of them. Capability flags are set without asking the device. Firmware and counters
 * come from fixed OIDs. Supplies are first loaded by UtaxDefaultModel and then adjusted here. Each
 * counter is built from one or more integer reads and passed to Statistic.AddCounter in the order
 * written.
 */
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
    /// read from hard-coded SNMP OIDs on the device in printerDevice.
    /// </summary>
    public class Utax4006ci : UtaxStatistics
    {
        /// <summary>
        /// Only stores the device and logs its manufacturer, model and resolved address at debug
        /// level; no SNMP request is sent until one of the Get or Load methods is called.
        /// </summary>
        public Utax4006ci(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This method and the four below write true unconditionally, so these flags never depend
        /// on what the device reports or on whether it answers at all.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The five OIDs share one prefix and differ only in the last index, 1 to 5. Their
                // replies are joined in that order with ¬ between them, so replies A, B, C, D and
                // E give "A¬B¬C¬D¬E".
                return
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice) + "¬" +
                    SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", printerDevice);
            }
            catch
            {
                // If any of the five reads throws, the parts already read are dropped and the
                // caller gets an empty string rather than a partial join.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // This must run first, because the loop below only edits entries that this call has
            // put into printerDevice.SuppliesList.
            new UtaxDefaultModel(printerDevice).LoadSuppliesList();

            // ToList makes a copy of the list, and the loop walks that copy, so it sees exactly
            // the entries the shared loader left. Only properties of each entry change; no entry
            // is added or removed.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                // Every entry first gets its Description as PartNumber. The check below then
                // clears it again for entries of type Other. As a result, an entry of any other
                // type keeps its description as part number, while an Other entry ends with an
                // empty one.
                supply.PartNumber = supply.Description;

                if (supply.Type == SupplyType.Other)
                    supply.PartNumber = string.Empty;
            }
        }

        /// <summary>
        /// The method has no catch. If a read throws, the counters already passed to AddCounter
        /// stay on the device and the rest are skipped. Total is always read from the device and
        /// never computed from Mono and Color, so the three values are not forced to agree.
        /// </summary>
        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.LifetimeMeter);
            // The lifetime meter uses the inherited OidGeneral value instead of a literal OID, so
            // its source is set outside this class.
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            var counter1 = new Counter(CounterType.TotalPages);
            counter1.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            counter1.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            // Color is the sum of the .2 and .3 entries of the same row, while Mono reads .1
            // alone. With replies of 1200 and 300, Color becomes 1500.
            counter1.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter1);

            var counter2 = new Counter(CounterType.TotalPagesDuplex);
            counter2.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            counter2.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            counter2.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter2);

            // This counter and the next two set only Total, so Mono and Color keep whatever value
            // a new Counter starts with.
            var counter3 = new Counter(CounterType.TrayMainImpressions);
            counter3.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter3);

            var counter4 = new Counter(CounterType.StandardSheet);
            counter4.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter4);

            var counter5 = new Counter(CounterType.EngineStarts);
            counter5.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter5);

            var counter6 = new Counter(CounterType.Copied);
            // From here each counter reads one index N of the table under .42.2.1.1.1. Column 6
            // gives Total, column 7 gives Mono, and columns 8 and 9 are summed for Color, all at
            // row .1.N. N follows the device table, not the order written here: Copied uses 1,
            // CopiedDuplex 3, Printed 5, the two tray scans 2 and 4, and ManualFeedScan to
            // Tray3Pulls use 6 to 10.
            counter6.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter6.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter6.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter6);

            var counter7 = new Counter(CounterType.CopiedDuplex);
            counter7.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter7.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter7.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter7);

            var counter8 = new Counter(CounterType.Printed);
            counter8.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter8.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter8.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter8);

            var counter9 = new Counter(CounterType.LowerPrintTray1Scan);
            counter9.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter9.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter9.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter9);

            var counter10 = new Counter(CounterType.UpperPrintTray2Scan);
            counter10.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter10.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter10.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter10);

            var counter11 = new Counter(CounterType.ManualFeedScan);
            counter11.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter11.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter11.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter11);

            var counter12 = new Counter(CounterType.LargeCap);
            counter12.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter12.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter12.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter12);

            var counter13 = new Counter(CounterType.Tray1Pulls);
            counter13.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter13.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter13.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.8", printerDevice);
            Statistic.AddCounter(printerDevice, counter13);

            var counter14 = new Counter(CounterType.Tray2Pulls);
            counter14.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter14.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter14.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter14);

            var counter15 = new Counter(CounterType.Tray3Pulls);
            counter15.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counter15.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counter15.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.10", printerDevice);
            Statistic.AddCounter(printerDevice, counter15);

            var counter16 = new Counter(CounterType.DuplexPrints)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter16);

            var counter17 = new Counter(CounterType.BothSidesLargeTray3Prints)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter17);
        }
    }
}
