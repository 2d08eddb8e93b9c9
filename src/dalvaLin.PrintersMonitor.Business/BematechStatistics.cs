/*
 * Resolves the Bematech model name, trims surrounding whitespace from it, and returns a
 * BematechDefaultModel built on the same PrinterDevice.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BematechModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public abstract class BematechStatistics : Statistic
    {
        #region [-Constructors-]
        internal static BematechStatistics GetBematechtInstance(PrinterDevice printerDevice)
        {
            // The device is passed by ref, so the callee may replace the reference that the
            // following lines and the new model use.
            LoadModelName(ref printerDevice);
            printerDevice.Model = printerDevice.Model.Trim();
            printerDevice.Model.ToLower();
            return new BematechDefaultModel(printerDevice);
        }
        #endregion [-Constructors-]
    }
}
