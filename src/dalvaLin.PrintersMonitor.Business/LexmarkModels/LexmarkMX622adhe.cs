/*
 * Describes a monochrome multifunction model through fixed capability flags, a firmware string
 * from one SNMP read, counters from the base class plus LexmarkScan, and base supplies with one
 * maintenance entry retyped. All members share the printerDevice field set in the constructor.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMX622adhe : LexmarkStatistics
    {
        public LexmarkMX622adhe(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Makes a single SNMP read; any exception, including ToString on a null result, returns an
        /// empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.1.1.1.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var lexmarkScan = new  LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }

        /// <summary>
        /// After the base load, only the first supply whose lower-cased description contains
        /// "maintenance" is retyped as Maintenance. The break ends the loop there, so later matches
        /// keep their type.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("maintenance"))
                {
                    supply.Type = SupplyType.Maintenance;
                    break;
                }
            }
        }
    }
}
