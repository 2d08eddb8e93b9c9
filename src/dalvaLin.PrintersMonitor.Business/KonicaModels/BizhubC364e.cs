/*
 * Reads a fixed set of SNMP counters for one printer model and registers each one with
 * Statistic.AddCounter. The constructor stores the device in the inherited printerDevice field, on
 * which every read in LoadCountersList depends. All values come from SnmpHelper.GetResponseInt32
 * with no positive filtering, and counters with a Mono and Color split get Total as their sum.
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
    public class BizhubC364e : KonicaStatistics
    {
        public BizhubC364e(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds ten counters in a fixed order, each as a new instance. A zero reading is passed on
        /// like any other value.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.MPQT);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PageCost); // MachineCounter100024111
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Colour adds .5.2.2 and .5.4.2 but not .5.3.2. With mono 900 and colour readings 100
            // and 40, Color is 140 and Total is 1040.
            counter = new Counter(CounterType.FUColorTotal);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice); //PCBlackTtl           
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.TotalPrints);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice) ; //PCBlackTtl
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice); // PCFullTtl
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // The sheet counters use the .7.x subtree, matching BizhubC284e, whereas BizhubC3350
            // reads .6.x.
            counter = new Counter(CounterType.FUAllSheet);  //CopyColorSheet
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice); //PCBlackTtl
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.AllSheet);  // CopyMonoSheet 
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice); //PCBlackTtl
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice); // PCFullTtl
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Black copy here takes only .3.1.5.1, while BizhubC3350 adds .3.1.5.2 to it.
            counter = new Counter(CounterType.GetCounterBlackCopy);             //FJobBlackTtl;
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.TotalPagesScan);             //CJobTotal;
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // A3 and A4 copy counts come from fixed job-resource indices 1 and 3, not from a
            // lookup of each index's type code. BizhubC3350 reads index 1 as A4 instead.
            counter = new Counter(CounterType.JobCopyA3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1", printerDevice); //FCopyA3CopyCntrCurVal
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.JobCopyA4); 
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
