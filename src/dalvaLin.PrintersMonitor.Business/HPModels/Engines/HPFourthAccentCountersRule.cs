using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    /// <summary>
    /// The accent counter rule as HPDefaultModel and the PageWide MFPs call it; it reads the same
    /// mono and colour engine counts as HPAccentCountersRule.
    /// </summary>
    public class HPFourthAccentCountersRule : HPAccentCountersRule
    {
        public HPFourthAccentCountersRule(PrinterDevice printerDevice)
            : base(printerDevice, 8)
        {
        }
    }
}
