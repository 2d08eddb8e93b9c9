/*
 * Collects page, scan and per-source print counters from the device over SNMP, and fills empty
 * supply part numbers once the base class has loaded supplies. LoadCountersList reuses one local
 * variable, building a fresh Counter for each CounterType, filling Total and, where read, Mono and
 * Color, then passing it to Statistic.AddCounter before the next one is created. Print counters
 * come from three parallel OID columns, 6 for Total, 7 for Mono and 8 for Color, and the last OID
 * component selects the row. LoadSuppliesList calls the base first so that the supply list exists
 * before it is adjusted.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.Monitor.Business.Counters.CounterType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Counter reader for the FS-1320D. Every value is read by SNMP from the device held in printerDevice, and
    /// each counter is added to Statistic right after it is filled.
    /// </summary>
    public class KyoceraFS1320D : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP read and AddCounter call goes through; the debug
        /// line only logs which device is being read.
        /// </summary>
        public KyoceraFS1320D(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are passed to Statistic in the same order as the blocks below, one AddCounter
        /// call per CounterType.
        /// </summary>
        public override void LoadCountersList()
        {
            // PageCountTotal is read from OidGeneral, which is inherited from the base class, and
            // the same value is copied into Mono.
            Counter counter = new Counter(PageCountTotal);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            // LifeTotal and LifeMono read neighbouring entries of one table, .1.2 and .1.1, so
            // changing either OID affects only its own counter.
            counter = new Counter(LifeTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(LifeMono);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            counter.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(LifeColor);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);


            // LifeMachine and ScanTotal set only Total, so Mono and Color keep whatever the
            // Counter constructor gives them.
            counter = new Counter(LifeMachine);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(ScanTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // ScanFlatbed is the sum of two readings: the first call assigns and the second adds,
            // so if entry .4 returns 120 and entry .1 returns 30, Total is 150. Swapping the
            // assignment and the addition would discard the first value.
            counter = new Counter(ScanFlatbed);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            // Row 1 of each column fills PrintTotal. The blocks that follow repeat this pattern
            // for rows 2 to 10, one CounterType per row, with only the last OID component
            // changing.
            counter = new Counter(PrintTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);

            Statistic.AddCounter(printerDevice, counter);



            counter = new Counter(PrintApplication);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(PrintCopyMachine);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(PrintReport);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(PrintCopyDocs);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(PrintFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(PrintFaxSend);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(PrintFile);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(PrintPCL);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(PrintPS);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            // PrintDuplex combines rows 11 and 12 in every field. Total adds row 12 to row 11
            // directly, so readings of 40 and 60 give 100. Mono and Color are first set from row
            // 11 and then have row 12 added, so all three fields end up as the row 11 value plus
            // the row 12 value.
            counter = new Counter(PrintDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // This loop runs after the base class has filled printerDevice.SuppliesList, so it only changes
            // entries that already exist.
            foreach (Supply suppItem in printerDevice.SuppliesList)
            {
                // The description is lowercased before the check, so "TK" and "tk" both match. An
                // entry is changed only while its PartNumber is null or empty, so a part number
                // that is already set is never replaced.
                if (suppItem.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(suppItem.PartNumber))
                {
                    // The whole description is copied, not just the part that contains tk.
                    suppItem.PartNumber = suppItem.Description;
                }
            }
        }
    }
}
