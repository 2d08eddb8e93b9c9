/*
 * Loads counters through KonicaDefaultEngine and then derives one extra counter from two of the
 * engine's results. Supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizHubPressC7000P : KonicaStatistics
    {
        //Bizhub PRESS C7000P / bizhub PRESS C6000P
        public KonicaMinoltaBizHubPressC7000P(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            KonicaDefaultEngine KonicaDefault = new(this.printerDevice);
            KonicaDefault.LoadCountersList();

            // There is no try block here. If either counter type is absent, Find returns null and
            // the exception reaches the caller after the engine counters are already stored.
            Counter blackAndWhite = printerDevice.CountersList.Find(x => x.Type == (CounterType)20);
            Counter copy = printerDevice.CountersList.Find(x => x.Type == (CounterType)1);

            int Printer = blackAndWhite.Total - copy.Total;

            Counter Counter2424 = new((CounterType)2424) { Total = Printer, Color = Printer };

            Statistic.AddCounter(this.printerDevice, Counter2424);
        }

        public override void LoadSuppliesList()
        {
            // Only delegates to the base, so supplies behave as if this override were absent.
            base.LoadSuppliesList();
        }
    }
}
