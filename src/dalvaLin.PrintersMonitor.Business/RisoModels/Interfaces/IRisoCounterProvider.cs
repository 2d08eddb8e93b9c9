using System.Collections.Generic;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Interfaces
{
    /// <summary>A Riso reader that gives the counters it read.</summary>
    public interface IRisoCounterProvider
    {
        List<Counter> Counters { get; }
    }
}
