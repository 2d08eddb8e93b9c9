/*
 * Reads counters and supplies for a Ricoh production model. Counters are built directly from SNMP,
 * with their own Total, Mono and Color rules. Supplies are handed to the RicohDoubleBlackToner
 * engine. Some counters take their Total and Mono from two separate OIDs. Others take Mono and
 * Color from two OIDs and compute Total as their sum. Every counter is attached to the device
 * through Statistic.AddCounter, in the order it is built.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPro1107EX : RicohStatistics
    {
        public RicohPro1107EX(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");           
        }

        public override void LoadCountersList()
        {
            Counter c1 = new Counter(CounterType.LargeBlackOnly);
            // OidGeneral is inherited from the base class. It supplies the overall total, while
            // Mono comes from a separate column, so the two are not forced to agree.
            c1.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            c1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1", printerDevice);
            Statistic.AddCounter(printerDevice, c1);

            Counter c2 = new Counter(CounterType.LargeMono);
            c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
            c2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
            Statistic.AddCounter(printerDevice, c2);

            Counter c3 = new Counter(CounterType.BigColorPrints);
            c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            c3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            Statistic.AddCounter(printerDevice, c3);

            Counter c4 = new Counter(CounterType.IndexC);
            c4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice);
            // The index counters read a single value that serves as both Total and Mono. Color is
            // not set.
            c4.Mono = c4.Total;
            Statistic.AddCounter(printerDevice, c4);

            Counter c5 = new Counter(CounterType.IndexBiS);
            c5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printerDevice);
            c5.Mono = c5.Total;
            Statistic.AddCounter(printerDevice, c5);
            
            Counter c6 = new Counter(CounterType.LargeColor);
            // Note the reversed column order: Mono is read from .27 and Color from .26.
            c6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice);       
            c6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.26", printerDevice);
            // Total is computed here, not read from the device. For example, Mono 300 and Color
            // 450 give Total 750. IndexA below follows the same rule.
            c6.Total = c6.Mono + c6.Color;                                            
            Statistic.AddCounter(printerDevice, c6);
            
            Counter c7 = new Counter(CounterType.IndexA);
            c7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.25", printerDevice);
            c7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.24", printerDevice);
            c7.Total = c7.Mono + c7.Color;                                              
            Statistic.AddCounter(printerDevice, c7);
        }

        /// <summary>
        /// The base supply loading is not called. The engine is given the same device and fills its
        /// supplies on its own.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var engineRicoh = new RicohDoubleBlackToner(printerDevice);
            engineRicoh.LoadSuppliesList();
        }        
    }
}
