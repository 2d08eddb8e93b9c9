using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Interfaces
{
    /// <summary>A Ricoh engine that completes the supplies read from the Printer MIB with the private ones.</summary>
    public interface IRicohSupplySetter
    {
        void SetSupply(PrinterDevice printerDevice, List<Supply> publicSupplies, List<RicohToner> privateSupplies);
    }
}
