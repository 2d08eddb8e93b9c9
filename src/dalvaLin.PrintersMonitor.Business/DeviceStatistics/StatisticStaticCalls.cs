using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics
{
    /// <summary>
    /// The model classes call the static helpers of Statistic as this.Statistic.AddCounter(...) and
    /// this.Statistic.AddSupply(...); this.Statistic gives them an object that forwards to the
    /// static methods.
    /// </summary>
    public sealed class StatisticStaticCalls
    {
        internal static readonly StatisticStaticCalls Instance = new StatisticStaticCalls();

        public bool AddCounter(PrinterDevice printerDevice, Counter counter)
        {
            return DeviceStatistics.Statistic.AddCounter(printerDevice, counter);
        }

        public void AddSupply(PrinterDevice printerDevice, Supply supply)
        {
            DeviceStatistics.Statistic.AddSupply(printerDevice, supply);
        }
    }

    public static class StatisticStaticCallsExtension
    {
        extension<T>(T statistic) where T : Statistic
        {
            public StatisticStaticCalls Statistic => StatisticStaticCalls.Instance;
        }
    }
}
