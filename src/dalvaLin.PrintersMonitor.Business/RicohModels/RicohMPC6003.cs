using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMPC6003 : RicohStatistics
    {
        public RicohMPC6003(PrinterDevice printerDevice)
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
        #region Counter

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", bx);
            Statistic.AddCounter(bx, counter);

            foreach (var c in bx.CountersList.ToList())
            {
                if (c.Type.Equals(CounterType.DuplexTotalScaned)
                || c.Type.Equals(CounterType.SimplexTotalScaned)
                || c.Type.Equals(CounterType.DadfTotalScanned))
                {
                    c.Color = c.Total;
                }

                if (c.Type == CounterType.Scan)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }
            }
        }

        #endregion

        #region Supply

        public override string GetFirmwareVersion()
        {
            var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", bx).ToString();
            var fw2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", bx).ToString();

            return $"{fw1}¬{fw2}";
        }
        #endregion
    }
}
