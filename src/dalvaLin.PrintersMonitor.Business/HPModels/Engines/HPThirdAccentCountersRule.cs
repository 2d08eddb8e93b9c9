using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    /// <summary>
    /// The accent counter rule as the managed PageWide models call it; it reads the same mono and
    /// colour engine counts as HPAccentCountersRule.
    /// </summary>
    public class HPThirdAccentCountersRule : HPAccentCountersRule
    {
        public HPThirdAccentCountersRule(PrinterDevice printerDevice)
            : base(printerDevice, 7)
        {
        }
    }
}
