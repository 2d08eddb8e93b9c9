/*
 * Reads counters for one Ricoh model over SNMP. Total, print and copier are read as single totals,
 * while scan is read as colour and mono values summed into a total. Each counter is passed to
 * Statistic.AddCounter in that order, and supplies come unchanged from the RicohStatistics base.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohW3601 : RicohStatistics
    {
        public RicohW3601(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Print);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.39", printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.Copier);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.38", printerDevice);            
            Statistic.AddCounter(printerDevice, counter);


            // Scan is the only split counter in this model, and its total is built from its parts
            // rather than read. For example, Color 40 and Mono 160 give Total 200. Print and
            // copier totals are not split into mono and colour.
            counter = new Counter(CounterType.ScanControl);

            counter.Color= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.44", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.45", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);  
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
