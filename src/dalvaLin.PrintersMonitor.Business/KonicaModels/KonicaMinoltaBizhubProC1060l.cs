/*
 * Loads counters through KonicaDefaultEngine and drops the first type 12 counter it produced. It
 * then adds a counter equal to the type 20 total minus the type 1 total, stored as both Total and
 * Color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubProC1060l : KonicaStatistics
    {
        public KonicaMinoltaBizhubProC1060l(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Load Default Counters ".1.3.6.1.4.1.18334.1.1.1.5.1.2.1.4.0"
            KonicaDefaultEngine KonicaDefaultEngine = new(this.printerDevice);
            KonicaDefaultEngine.LoadCountersList();

            foreach (Counter counterItem in printerDevice.CountersList)
            {
                if (counterItem.Type == (CounterType)12)
                {
                    printerDevice.CountersList.Remove(counterItem);
                    // Leaving the loop right after Remove is required, because continuing a
                    // foreach over a List after changing it throws InvalidOperationException. As a
                    // result, only the first type 12 counter is removed.
                    break;
                }
            }

            // There is no guard here. If either type is absent, Find returns null and the
            // exception reaches the caller.
            Counter blackAndWhite = printerDevice.CountersList.Find(x => x.Type == (CounterType)20);
            Counter copy = printerDevice.CountersList.Find(x => x.Type == (CounterType)1);

            int printer = blackAndWhite.Total - copy.Total;
            Counter Counter2424 = new Counter((CounterType)2424) { Total = printer, Color = printer };
            Statistic.AddCounter(this.printerDevice, Counter2424);
        }
    }
}
