/*
 * Reports the device as fully featured through fixed capability flags and gathers its counters in
 * two stages. The first stage loads the standard RicohDefaultEngine set. The second adds three
 * scanned-page counters fetched by number through RicohDefaultHelper. Both helpers are built from
 * the printerDevice the constructor stores, so all values land on that device. Supplies come
 * unchanged from RicohStatistics.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMPC307 : RicohStatistics
    {
        public RicohMPC307(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        #region Supply

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

        }

        #endregion

        #region Counter

        public override void LoadCountersList()
        {
            // The engine runs first, so its standard counters are loaded before the scan counters
            // below are added for the same device.
            var helper = new RicohDefaultEngine(printerDevice);
            helper.LoadCountersList();

            var hp = new RicohDefaultHelper(printerDevice);
            // Each scan counter takes its Total from a numbered helper lookup and copies it into
            // Color, leaving Mono unassigned.
            var counter = new Counter(CounterType.DuplexTotalScaned);
            counter.Total = hp.GetCounter(854);
            counter.Color = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.SimplexTotalScaned);
            counter.Total = hp.GetCounter(855);
            counter.Color = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //DADF Scanned Pages
            counter = new Counter(CounterType.DadfTotalScanned);
            counter.Total = hp.GetCounter(856);
            counter.Color = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
        }

        #endregion
    }
}
