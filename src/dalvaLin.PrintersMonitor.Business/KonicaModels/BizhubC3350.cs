/*
 * Reads a fixed set of SNMP counters for one printer model and registers each one with
 * Statistic.AddCounter. The constructor stores the device in the inherited printerDevice field,
 * which every read in LoadCountersList uses. Every value comes from SnmpHelper.GetResponseInt32,
 * and every counter is passed on without a positive check, unlike the parse-and-filter approach in
 * BizhubC284e. Where a counter has Mono and Color, its Total is their sum.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    ///  Manufacturer : get statistics
    /// </summary>
    public class BizhubC3350 : KonicaStatistics
    {
        public BizhubC3350(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds nine counters in a fixed order, each as a new instance. Nothing in this method
        /// skips a counter whose reading is zero.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.MPQT);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PageCost);            
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);            
            Statistic.AddCounter(printerDevice, counter);

            // This model's FUColorTotal uses only two .5.x.2 readings, with colour from .5.2.2
            // alone. Mono 1000 and colour 200 give Total 1200.
            counter = new Counter(CounterType.FUColorTotal);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.TotalPrints);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice) ; //PCBlackTtl;
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice); //PCFullTtl; 
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxJobBlackTotal);             //FJobBlackTtl;
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Total is the sum of two job entries, .3.1.5.1 and .3.1.5.2. Readings 300 and 45 give
            // 345.
            counter = new Counter(CounterType.GetCounterBlackCopy);             //CJobTotal;
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // The sheet counters read the .6.x subtree, whereas BizhubC284e reads its sheet counts
            // from .7.x.
            counter = new Counter(CounterType.FUAllSheet);  //CopySheetTotal
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.2", printerDevice); //PCBlackTtl
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.2", printerDevice); // PCFullTtl
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.AllSheet); //TotalSheetTotal
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", printerDevice); //PCBlackTtl
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", printerDevice); // PCFullTtl
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Reads job-resource index 1 directly as the A4 copy count, without checking that
            // entry's type code as BizhubC284e does.
            counter = new Counter(CounterType.JobCopyA4); 
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
