/*
 * Builds the counter list and fills gaps in the supply list for one colour device model from SNMP
 * readings. LoadCountersList does not use the base counter logic. Instead, it creates each
 * counter, fills Total and often Mono and Color from separate reads, and passes each one to
 * Statistic.AddCounter in a fixed order. LoadSuppliesList lets the base build the supplies first
 * and then supplies missing part numbers. Both methods use the inherited device field, so the
 * constructor must assign it before either runs.
 */
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa255C : KyoceraStatistics
    {
        /// <summary>
        /// Assigns the inherited device field that both overrides use for every SNMP call and list
        /// update; the log line names the device being read.
        /// </summary>
        public KyoceraTaskAlfa255C(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(
                $"Reading => {this.device.Manufacturer}, {this.device.Model}, {this.device.IpAddressResolved}");
        }

        /// <summary>
        /// There is no base call here, so the base class's counter gathering does not run for this
        /// model. Every counter this method produces comes from the reads below, one SNMP request
        /// per value, so a block with three reads costs three round trips.
        /// </summary>
        public override void LoadCountersList()
        {
            // Paper 
            var newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Paper);
            // OidGeneral is an inherited member whose reply becomes the Paper total; no Mono or
            // Color split is read for this counter.
            newCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            Statistic.AddCounter(device, newCounter);

            // Total PRints area A4
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintTotal);
            // The PrintTotal, Prints and PagesWidth blocks share one layout. Total comes from
            // ...42.3.1.1.1.1.N, and Mono and Color come from ...42.3.1.2.1.1.N.1 and N.2 with the
            // same N, so changing N for one field means changing all three.
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", device);
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", device);
            Statistic.AddCounter(device, newCounter);

            // Total Prints
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Prints);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", device);
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", device);
            Statistic.AddCounter(device, newCounter);

            // Black & White Copies AV01
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PagesWidth);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.3", device);
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", device);
            Statistic.AddCounter(device, newCounter);

            // Dual Scan and Fax
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scans);
            // Scans and PrintsTotalWidth carry only a Total; this method never sets their Mono or
            // Color.
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", device);
            Statistic.AddCounter(device, newCounter);

            // printer print volume paper size area totals - b & w prints A4
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintsTotalWidth);
            // This is a single read of index 3 of the ...42.3.1.4.1.1 row; indexes 4 and 1 of the
            // same row are summed in the next block.
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", device);
            Statistic.AddCounter(device, newCounter);

            // black & white prints Area A
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyTotalAllSizes);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", device);
            // CopyTotalAllSizes is the sum of two readings, ending .4.1.1.4 and .4.1.1.1; for
            // example, replies 1200 and 300 give a Total of 1500.
            newCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", device);
            Statistic.AddCounter(device, newCounter);


            // Copier black and white meters A4
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMono);
            // From here on, each paper-size meter takes Total, Mono and Color from the .6, .7 and
            // .8 branches with the same final index. For example, index 3 reads .6.1.3, .7.1.3 and
            // .8.1.3 into CopyMonoMid.
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", device);
            Statistic.AddCounter(device, newCounter);

            // Copier black and white meters - A5
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMonoSmallEmpty);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", device);
            Statistic.AddCounter(device, newCounter);

            // Copier black and white meters - B5 area
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMonoMid);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", device);
            Statistic.AddCounter(device, newCounter);

            // Copier black and white meters - Folio
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMonoOther);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", device);
            Statistic.AddCounter(device, newCounter);

            // Copier black and white meters - K (Kai)
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMonoSmall);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", device);
            Statistic.AddCounter(device, newCounter);

            // Copier black and white meters - 8K
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMonoSmallEmpty2);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", device);
            Statistic.AddCounter(device, newCounter);

            // Copier black and white meters - 16K
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyMonoLarge);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", device);
            Statistic.AddCounter(device, newCounter);

            // Printer/fax black and white meters A4
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintMono);
            // Indexes 8 to 12 feed the Print counters, while indexes 1 to 7 above feed the Copy
            // counters. The counter type depends only on which index a block reads, so each type
            // must stay paired with its index for the meters to land under the right type.
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", device);
            Statistic.AddCounter(device, newCounter);

            // Printer/fax black and white meters - A5
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintMonoSmallEmpty);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", device);
            Statistic.AddCounter(device, newCounter);

            // Printer/fax black and white meters - B5
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintMonoMidEmpty);
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", device);
            Statistic.AddCounter(device, newCounter);

            // Printer/fax black and white meters - Envelope
            newCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintMonoOtherEmpty);
            // The last counter folds indexes 11 and 12 together: Total, Mono and Color each add
            // both readings. For example, Totals 40 and 10 give 50, and Mono values 30 and 8 give
            // 38.
            newCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", device);
            newCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", device);
            newCounter.Mono = newCounter.Total;
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", device);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", device);
            // These additions must follow the index 11 assignments above, because += builds on
            // whatever Mono and Color already hold.
            newCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", device);
            newCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", device);
            Statistic.AddCounter(device, newCounter);
        }

        public override void LoadSuppliesList()
        {
            // The base call fills device.SuppliesList first; the loop below only fills gaps in it
            // and never adds or removes supplies.
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                // Lowercasing the description makes the tk match case-insensitive. Only supplies
                // whose part number is null or empty are changed, so a part number already set by
                // the base is kept.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    // The whole description becomes the part number; for example, a supply
                    // described as TK Cyan with no part number gets the part number TK Cyan.
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
