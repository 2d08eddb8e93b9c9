/*
 * Reads a colour multifunction device whose capability flags are all fixed to true. Firmware comes
 * from SNMP, and one Total counter is read from the inherited OidGeneral address after the base
 * counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPRV700P400 : CanonStatistics
    {
        #region Constructors
        public CanoniPRV700P400(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }     
        #endregion             

        #region Methods
        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        /// <summary>
        /// A failed SNMP read gives an empty firmware string instead of an exception.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The Total is read as an integer with GetResponseInt32 and added after the base
            // loader's counters through Statistic.AddCounter.
            var counterCopy = new Counter(CounterType.Total);
            counterCopy.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, counterCopy);
        }

        #endregion
    }
}
