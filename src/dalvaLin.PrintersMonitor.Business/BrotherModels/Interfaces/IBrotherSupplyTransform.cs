using System.Collections.Generic;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Interfaces
{
    /// <summary>A Brother model that merges the supplies of its private block with the Printer MIB ones.</summary>
    public interface IBrotherSupplyTransform
    {
        List<Supply> Transform(List<Supply> hexList, List<Supply> s43);
    }
}
