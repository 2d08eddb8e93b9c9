/*
 * Builds counters for one printer model from fixed SNMP OIDs and leaves supply reading to the base
 * class. The constructor must store printerDevice first, since every read targets it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxDocuColor1632 : XeroxStatistics
    {
        public XeroxDocuColor1632(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.serverThreeColor);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.8.101.20.2", printerDevice);
            // Color is what remains after mono; for example a total of 1000 and mono of 600 give
            // 400.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            Counter paperCounter = new Counter(CounterType.totalPaper);
            paperCounter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.8.101.20.3", printerDevice);
            Statistic.AddCounter(printerDevice, paperCounter);
        }

        public override void LoadSuppliesList()
        {
            // Supplies come only from the base class logic.
            base.LoadSuppliesList();
        }
    }
}
