/*
 * Internal model class that loads counters through KonicaDefaultEngine. It then adds a counter
 * equal to the type 20 total minus the type 1 total, stored as Total and Color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    internal class KonicaMinoltaBizhubPressC70hc : KonicaStatistics
    {
        public KonicaMinoltaBizhubPressC70hc(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Load Default Counters ".1.3.6.1.4.1.18334.1.1.1.5.1.2.1.4.0"
            KonicaDefaultEngine KonicaDefault = new(this.printerDevice);
            // The engine has to fill printerDevice.CountersList first, because both lookups below
            // search that list.
            KonicaDefault.LoadCountersList();

            // Failures in the derivation are swallowed. The engine counters remain, but the
            // derived counter is not added.
            try
            {
                Counter blackAndWhite = printerDevice.CountersList.Find(x => x.Type == (CounterType)20);
                Counter copy = printerDevice.CountersList.Find(x => x.Type == (CounterType)1);

                int printer = blackAndWhite.Total - copy.Total;

                Counter Counter2424 = new((CounterType)2424) { Total = printer, Color = printer };
                Statistic.AddCounter(this.printerDevice, Counter2424);

            }
            catch
            {
            }
        }
    }
}
