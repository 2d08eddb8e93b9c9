/*
 * Extends Counter with three integer source ids, one each for the total, colour and mono values.
 */
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class UserCounter : Counter
    {
        public int TotalSourceId { get; set; }
        public int ColorSourceId { get; set; }
        public int MonoSourceId { get; set; }
    }
}
