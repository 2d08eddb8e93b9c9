/*
 * Builds the general, copy and duplex counters for one colour printer model directly from SNMP.
 * Values the device does not report are derived from those it does, and supplies are taken
 * unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC420dn : RicohStatistics
    {
        public RicohSPC420dn(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// Does not call the base loader, so only these three counters are registered.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = null;

            counter = new Counter(CounterType.General);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printer);
            // Colour is derived as the difference between Total and Mono. For example, a total of
            // 1000 and a mono count of 600 give 400.
            counter.Color = counter.Total - counter.Mono;

            Statistic.AddCounter(printer, counter);

            counter = new Counter(CounterType.Copies);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13", printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.14", printer);
            // Here the total is built the other way round, as Mono plus Color. A copy count of 300
            // mono and 200 colour gives 500.
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printer, counter);

            counter = new Counter(CounterType.Duplex);
            // The duplex counter carries only a total, and its Mono and Color are left unset.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", printer);

            Statistic.AddCounter(printer, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
