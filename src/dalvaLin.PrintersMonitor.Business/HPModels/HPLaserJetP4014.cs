/*
 * Fixes every capability flag to false and reads the serial number from one SNMP OID, storing it
 * on the device as well as returning it. It also post-processes the lists that the base class
 * loads. Supplies are retyped after the base load. Counters are loaded by the base class and then
 * by HPNewA4Units, after which the General counter's Mono and Color are zeroed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetP4014 : HPStatistics
    {
        #region Constructors

        public HPLaserJetP4014(PrinterDevice printerDevice)
        {
            Device = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        #endregion

        #region Public Methods

        public override string GetSerialNumber()
        {
            return Device.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", Device).ToString();
        }

        public override void GetIsCopier()
        {
            Device.IsCopier = false;
        }

        public override void GetIsFax()
        {
            Device.IsFax = false;
        }

        public override void GetIsColor()
        {
            Device.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            Device.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            Device.IsScan = false;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The two checks are independent. An OPCUnitBlack entry retyped to TonerBlack no
            // longer matches the second check, so each item changes type at most once.
            foreach (var item in Device.SuppliesList)
            {
                if (item.Type == SupplyType.OPCUnitBlack)
                {
                    item.Type = SupplyType.TonerBlack;
                }
                if (item.Type == SupplyType.OPCUnitMagenta)
                {
                    item.Type = SupplyType.OPCUnitKit;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            var engineCounters = new HPNewA4Units(Device);
            engineCounters.LoadCountersList();

            // Only the split values of General are cleared; its Total keeps what the loaders read.
            // This runs after both loaders, so it also covers a General counter that either of
            // them added.
            foreach (var counter in Device.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.General)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }

        #endregion
    }
}
