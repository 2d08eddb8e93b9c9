/*
 * Describes a monochrome multifunction model through fixed capability flags, an SNMP firmware
 * listing, base supplies with two types remapped, and counters from the base class plus
 * LexmarkScan; every member uses the printerDevice field set by the constructor.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMX522adhe : LexmarkStatistics
    {
        public LexmarkMX522adhe(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// For indexes 1 to 11, pairs the .6 column value with the .7 column value as "a: b",
        /// separating indexes with ¬. The loop always runs, so there is always a trailing ¬ for the
        /// final Remove to drop. There is no exception handling, so a failed read escapes to the
        /// caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string oidname = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string oidval = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            string result = "";

            for (int x = 1; x <= 11; x++)
            {
                result += SnmpHelper.GetResponse(oidname + x.ToString(), printerDevice).ToString() + ": " + SnmpHelper.GetResponse(oidval + x.ToString(), printerDevice).ToString() + "¬";
            }

            return result.Remove(result.Length - 1, 1);
        }

        /// <summary>
        /// Remaps types after the base load: PhotoReceptor becomes BlackImageUnit and
        /// PrinterDrumKit becomes Maintenance. A supply changed by the first check can no longer
        /// match the second, so each entry is remapped at most once.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.PhotoReceptor)
                    supply.Type = SupplyType.BlackImageUnit;

                if (supply.Type == SupplyType.PrinterDrumKit)
                    supply.Type = SupplyType.Maintenance;
            }                
        }

        /// <summary>
        /// Base counters are loaded first, then the LexmarkScan engine runs on the same device.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var lexmarkScan = new  LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }        
    }
}
