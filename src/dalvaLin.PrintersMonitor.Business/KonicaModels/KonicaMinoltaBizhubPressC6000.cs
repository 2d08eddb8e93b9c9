/*
 * Loads counters for one model through the KonicaColor engine. It then adds one derived counter,
 * the type 20 total minus the type 1 total, copied into both Total and Color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubPressC6000 : KonicaStatistics
    {
        //Bizhub PRESS C6000
        public KonicaMinoltaBizhubPressC6000(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Load Default Counters ".1.3.6.1.4.1.18334.1.1.1.5.1.2.1.4.0"
            KonicaColor KonicaColor = new(this.printerDevice);
            KonicaColor.LoadCountersList();
            // Any exception here is swallowed, such as one caused by a null from Find when a
            // counter type is missing. The engine's counters stay in place and only the derived
            // counter is skipped.
            try
            {
                Counter blackAndWhite = printerDevice.CountersList.Find(x => x.Type == (CounterType)20);
                Counter copy = printerDevice.CountersList.Find(x => x.Type == (CounterType)1);

                int printer = blackAndWhite.Total - copy.Total;
                Counter Counter2424 = new Counter((CounterType)2424) { Total = printer, Color = printer };
                Statistic.AddCounter(this.printerDevice, Counter2424);
            }
            catch
            {
            }
        }
    }
}
