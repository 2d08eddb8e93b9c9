/*
 * Builds the page-counter list for a Ricoh plotter by reading seven counters directly over SNMP,
 * with no help from the base counter logic. Each counter is created, filled and then added to the
 * device through Statistic.AddCounter. Supplies are loaded exactly as the base class loads them.
 * The constructor only stores the device and writes a debug line.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPlotter : RicohStatistics
    {
        public RicohPlotter(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;            

            AgentSDK.Log.Debug($"Engine: Ricoh 10 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This replaces the base counter logic entirely. Each value comes from one SNMP column of
        /// the same table, picked by the last OID index.
        /// </summary>
        public override void LoadCountersList()
        {
           
            Counter c1 = new Counter(CounterType.LargeBlackOnly);
            c1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1", printerDevice);
            // For the first four counters, Mono is set equal to Total. So a reading of 1200 gives
            // Total 1200 and Mono 1200, whatever the counter type.
            c1.Mono = c1.Total;
            Statistic.AddCounter(printerDevice, c1);

            Counter c2 = new Counter(CounterType.BigColorPrints);
            c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            c2.Mono = c2.Total;
            Statistic.AddCounter(printerDevice, c2);

            Counter c3 = new Counter(CounterType.LargeMono);
            c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
            c3.Mono = c3.Total;
            Statistic.AddCounter(printerDevice, c3);

            Counter c4 = new Counter(CounterType.LargeColor);
            c4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
            c4.Mono = c4.Total;
            Statistic.AddCounter(printerDevice, c4);


            // The last three counters set only Total. Their Mono and Color keep whatever defaults
            // Counter gives them.
            Counter c5 = new Counter(CounterType.ModuleBMonoCopies);
            c5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.37", printerDevice);
            Statistic.AddCounter(printerDevice, c5);

            Counter c6 = new Counter(CounterType.ModuleBMonoPrints);
            c6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.38", printerDevice);
            Statistic.AddCounter(printerDevice, c6);

            Counter c7 = new Counter(CounterType.ModuleBColorPrints);
            c7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.39", printerDevice);
            Statistic.AddCounter(printerDevice, c7);            
        }

        /// <summary>
        /// This override adds no behaviour of its own. It calls the base supply loading and nothing
        /// else.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
