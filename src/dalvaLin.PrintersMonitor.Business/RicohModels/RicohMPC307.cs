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
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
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
            var helper = new RicohDefaultEngine(bx);
            helper.LoadCountersList();

            var hp = new RicohDefaultHelper(bx);
            var counter = new Counter(CounterType.DuplexTotalScaned);
            counter.Total = hp.GetCounter(854);
            counter.Color = counter.Total;
            Statistic.AddCounter(bx, counter);

            counter = new Counter(CounterType.SimplexTotalScaned);
            counter.Total = hp.GetCounter(855);
            counter.Color = counter.Total;
            Statistic.AddCounter(bx, counter);

            //DADF Scanned Pages
            counter = new Counter(CounterType.DadfTotalScanned);
            counter.Total = hp.GetCounter(856);
            counter.Color = counter.Total;
            Statistic.AddCounter(bx, counter);
        }

        #endregion
    }
}
