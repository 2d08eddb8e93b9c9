using System.Collections.Generic;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces
{
    /// <summary>A model that reads the colour-level (ColorQube/Phaser) counters.</summary>
    public interface IColorLevelBehavior
    {
        List<Counter> GetColorLevelListCounters();
    }
}
