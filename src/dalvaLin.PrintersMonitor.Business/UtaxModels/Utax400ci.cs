/*
 * Reads one device's capabilities, firmware text, supplies and usage counters over SNMP, and
 * stores the results on the PrinterDevice given to the constructor. The constructor must set the
 * inherited printerDevice field first, because every later method reads and writes through it.
 * Capability flags are fixed to true. The firmware string joins five replies. Supplies come from
 * UtaxDefaultModel, with part numbers taken from descriptions. Counters are read from fixed OIDs
 * and handed to Statistic.AddCounter one at a time.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{
    public class Utax400ci : UtaxStatistics
    {
        /// <summary>
        /// Only stores the device and writes a debug log line; no SNMP request is made here.
        /// </summary>
        public Utax400ci(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This method and the four below set their flag to true without querying the device, so
        /// the flags stay true even if the device never responds.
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
                // The parts come from indexes 1, 2, 3, 4 and 6 of one table, in that order, joined
                // with ¬. This always gives five parts separated by four ¬ characters.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice) + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice) + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice) + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice) + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", printerDevice);
            }
            catch
            {
                // A throw from any of the five reads discards the ones already read, so callers
                // get an empty string instead of a partial result.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The shared loader must fill printerDevice.SuppliesList before the part-number pass below.
            new UtaxDefaultModel(printerDevice).LoadSuppliesList();

            // The loop walks a ToList copy of the entries filled in by the shared loader. It
            // copies each Description into PartNumber, then clears PartNumber for entries of type
            // Other.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                supply.PartNumber = supply.Description;

                if (supply.Type == SupplyType.Other)
                    supply.PartNumber = string.Empty;
            }
        }

        /// <summary>
        /// There is no catch here. A failing read stops the method, leaves the counters already
        /// added in place, and skips the rest.
        /// </summary>
        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.LifetimeMeter);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            var counter1 = new Counter(CounterType.TotalPages);

            counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            // Color adds the .2 and .3 entries of the row whose .1 entry gives Mono. For example,
            // 800 and 200 give 1500 only if the replies are 1200 and 300; 800 and 200 give 1000.
            counter1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice) +
                             SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter1);

            var counter2 = new Counter(CounterType.TotalPagesDuplex);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice) +
                             SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter2);

            // This counter and the next two carry only Total; their Mono and Color stay at the
            // Counter defaults.
            var counter3 = new Counter(CounterType.TrayMainImpressions);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter3);

            var counter4 = new Counter(CounterType.StandardSheet);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter4);

            var counter5 = new Counter(CounterType.EngineStarts);
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter5);

            // From here each counter reads index N of the table under .42.2.1.1.1. Column 6 gives
            // Total, column 7 gives Mono, and column 8 alone gives Color, with no second read
            // added. The indexes used are 1, 3, 5 and 6 for single counters.
            var counter6 = new Counter(CounterType.CopiedDuplex);
            counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter6);

            var counter7 = new Counter(CounterType.Printed);
            counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter7);

            var counter8 = new Counter(CounterType.Tray1Pulls);
            counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter8);

            var counter9 = new Counter(CounterType.Tray2Pulls);
            counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter9.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter9);

            // TotalDuplex sums indexes 8 and 9 in each of the three columns; Total replies of 250
            // and 150 are recorded as 400.
            var counter10 = new Counter(CounterType.TotalDuplex);
            counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice) +
                              SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice) +
                             SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice) +
                              SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter10);
        }
    }
}
