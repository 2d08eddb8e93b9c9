/*
 * Describes one colour model whose capability flags are all set to true. Firmware, supplies and
 * counters come from KyoceraStatistics unchanged, because LoadCountersList only calls the base and
 * the other loaders are not overridden.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa7052ci : KyoceraStatistics
    {
        /// <summary>
        /// The inherited _printerDevice must be set here because the log line and the overrides
        /// below read it.
        /// </summary>
        public KyoceraTaskAlfa7052ci(PrinterDevice printer)
        {
            _printerDevice = printer;
            AgentSDK.Log.Debug($"Reading => " +
                                    $"{_printerDevice.Manufacturer}, " +
                                    $"{_printerDevice.Model}, " +
                                    $"{_printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
