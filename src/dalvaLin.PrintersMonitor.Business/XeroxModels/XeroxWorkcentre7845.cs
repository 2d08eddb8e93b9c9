/*
 * Declares two WorkCentre models that behave identically. Each reports color, copier, duplex, fax
 * and scan support as fixed true values without querying the device. Counter and supply loading is
 * passed to a XeroxWorkcentreEngine built in the constructor around the same PrinterDevice, so the
 * engine holds the actual reading logic for both models.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre7845 : XeroxStatistics
    {
        /// <summary>
        /// Engine behind both load methods, created once per instance and bound to this device.
        /// </summary>
        private readonly XeroxWorkcentreEngine _xeroxWorkcentreEngine;
        
        public XeroxWorkCentre7845(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug(
                $"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            // Built after _printerDevice is set and from the same object, so counters and supplies
            // are loaded for the device this instance holds.
            _xeroxWorkcentreEngine = new XeroxWorkcentreEngine(_printerDevice);
        }

        /// <summary>
        /// Capability flags are set to true unconditionally, with no SNMP read.
        /// </summary>
        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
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

        public override void LoadCountersList()
        {
            _xeroxWorkcentreEngine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            _xeroxWorkcentreEngine.LoadSuppliesList();
        }
    }

    /// <summary>
    /// Same behaviour as XeroxWorkCentre7845 under a different class name.
    /// </summary>
    public class XeroxWorkCentre7855 : XeroxStatistics
    {
        private readonly XeroxWorkcentreEngine _xeroxWorkcentreEngine;
        
        public XeroxWorkCentre7855(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug(
                $"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            _xeroxWorkcentreEngine = new XeroxWorkcentreEngine(_printerDevice);
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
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

        public override void LoadCountersList()
        {
            _xeroxWorkcentreEngine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            _xeroxWorkcentreEngine.LoadSuppliesList();
        }
    }
}
