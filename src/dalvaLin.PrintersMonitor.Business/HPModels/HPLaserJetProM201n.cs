/*
 * Describes a monochrome duplex printer with fixed capability flags, decodes its firmware version
 * from one SNMP value, and loads counters through two engine helpers. LoadCountersList runs
 * HPDefaultModel first and HPDuplexEngine second, and both write to the same device. Supplies come
 * unchanged from the base loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProM201n : HPStatistics
    {
        #region Constructors

            public HPLaserJetProM201n(PrinterDevice printerDevice)
            {
                Device = printerDevice;

                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
            }

        #endregion

        #region Public Methods

            public override void GetIsColor()
            {
                Device.IsColor = false;
            }

            public override void GetIsDuplex()
            {
                Device.IsDuplex = true;
            }

            public override void GetIsScan()
            {
                Device.IsScan = false;
            }

            public override void GetIsFax()
            {
                Device.IsFax = false;
            }

            public override void GetIsCopier()
            {
                Device.IsCopier = false;
            }

            public override string GetFirmwareVersion()
            {
                // The SNMP reply is turned into a string, decoded by HexToString and stripped of
                // its first two characters. There is no try block, so a decoded string shorter
                // than two characters throws to the caller.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device).ToString()).Remove(0,2);
        }

        public override void LoadCountersList()
            {
                var engineCounters = new HPDefaultModel(Device);
                engineCounters.LoadCountersList();

                var duplex = new HPDuplexEngine(Device);
                duplex.LoadCountersList();
            }


            public override void LoadSuppliesList()
            {
                // Only the base supply loader runs; no entries are adjusted for this model.
                base.LoadSuppliesList();
            }

        #endregion
    }
}
