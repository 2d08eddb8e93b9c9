/*
 * Reads one device's counters over SNMP and records each as a Counter through
 * Statistic.AddCounter. The values come from three parallel tables under one subtree, indexed 1 to
 * 9, whose 6.1, 7.1 and 8.1 branches hold total, mono and color values for each function. The
 * Print counter sums all nine indexes of each branch. The function counters read one index each,
 * and ScrFw sums indexes 8 and 9. Every read targets the device set in the constructor, so
 * construction must come before loading. After the base supply load, any supply whose description
 * contains "tk" and that has no part number takes its description as the part number.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFSC5150DN: KyoceraStatistics
    {
        public KyoceraFSC5150DN(PrinterDevice printerDevice)
        {
            // printerDevice must be set before any read, because every SNMP query and AddCounter call below
            // uses it as the target device.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each block builds a new Counter, so reassigning the variable never changes a counter
        /// that was already added.
        /// </summary>
        public override void LoadCountersList()
        {
            /*********** General **********/
            Counter counter = new(CounterType.Counter)
            {
                Total = SnmpHelper
                    .GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            /***************** FUNÇÕES totais, coloridas e monocromáticas **********
             * Mibtree: 1.3.6.1.4.1.1347.42.2.1.1.1.     
             * 
             * 6.1.1 to 9 = total;
             * 7.1.1 to 9 = mono;
             * 8.1.1 to 9 = color;
             *************/
            
            counter = new Counter(CounterType.Print)
            {
                Mono = 0
            };
            // Sums the total branch over all nine function indexes. For example, readings 500,
            // 100, 0, 50, 0, 0, 0, 0, 0 give Total 650. Total starts from the Counter
            // constructor's value, because the initializer sets only Mono.
            for (int i = 1; i <= 9 ; i++)
            {
                counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.{i}", printerDevice);
            }
            for (int i = 1; i <= 9; i++)
            {
                counter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.{i}", printerDevice);
            }
            // A mono sum of zero or below falls back to the grand total, so a device whose mono
            // branch reports nothing counts as all monochrome. For example, a mono sum of 0 with
            // Total 650 gives Mono 650. Color is summed afterwards and plays no part in this
            // check.
            if (counter.Mono <= 0)
                counter.Mono = counter.Total;

            for (int i = 1; i <= 9; i++)
            {
                counter.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.{i}", printerDevice);
            }
            Statistic.AddCounter(printerDevice, counter);

            //***************** FUNÇÕES  **********
            //Pritn total
            counter = new Counter(CounterType.PrintTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice),                
            };
            // Only the print-total counter has this fallback. When the device is not flagged as
            // color and both mono and color read 0, Total is copied into Mono. Copy through ScrAdf
            // below keep their raw readings even when both are 0.
            if (!PrinterDevice.IsColor && counter.Mono == 0 && counter.Color == 0)
                counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //Copy
            counter = new Counter(CounterType.Copy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //FaxSend  //FaxRecv
            counter = new Counter(CounterType.Fax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice)
            };             
            Statistic.AddCounter(printerDevice, counter);

            //Scan
            counter = new Counter(CounterType.Scan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice)
            };            
            Statistic.AddCounter(printerDevice, counter);

            // Other
            counter = new Counter(CounterType.Other)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice)
            };            
            Statistic.AddCounter(printerDevice, counter);

            // FW Mode
            counter = new Counter(CounterType.FWMode)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice)
            };            
            Statistic.AddCounter(printerDevice, counter);
            
            // ScrAdf
            counter = new Counter(CounterType.ScrAdf)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            // ScrFw
            counter = new Counter(CounterType.ScrFw)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice)
            };
            // ScrFw merges indexes 8 and 9 in all three branches: each field is first set from
            // index 8 and then increased by index 9. For example, totals of 40 and 10 give Total
            // 50.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);

            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // The base supply load runs first, so the loop below works on
            // printerDevice.SuppliesList as the base step leaves it.
            base.LoadSuppliesList();

            foreach (Supply item in printerDevice.SuppliesList)
            {
                // ToLower makes the match ignore case, so a description containing "TK" also
                // qualifies. A supply that already has a part number keeps it.
                if (item.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(item.PartNumber))
                {
                    // The whole description becomes the part number, not just the "tk" part of it.
                    item.PartNumber = item.Description;
                }
            }            
        }
    }
}
