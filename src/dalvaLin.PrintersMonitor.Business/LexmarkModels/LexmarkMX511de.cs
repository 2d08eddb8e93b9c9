/*
 * Describes another monochrome multifunction model through fixed capability flags, a labelled
 * firmware string, and supplies loaded through the LexmarkC2132 engine rather than the base class
 * and then retagged. Counters come from the base class followed by LexmarkScan, and all members
 * work on the printerDevice field the constructor sets.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMX511de : LexmarkStatistics
    {
        public LexmarkMX511de(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Builds one "Label value¬" part per dictionary entry, where the value is read from the .7
        /// column at the entry's key, e.g. key 7 reads index .7 and yields "Engine &lt;value&gt;¬".
        /// There is no try/catch, so an SNMP or null failure propagates to the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string fwVersion = "";
            string oid = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            var versions = new Dictionary<int, string>()
            {
                { 1,  "Loader" },
                { 2,  "Kernel" },
                { 3,  "Base" },
                { 4,  "Network" },
                { 5,  "Network Driver" },
                { 6,  "Panel" },
                { 7,  "Engine" },
                { 8,  "UICC" },
                { 9,  "Font" },
                { 10, "LES" },
                { 11, "AIO" },
                { 12, "Fax" },
                { 13, "Scanner" }
            };

            foreach (var version in versions)
                fwVersion += (version.Value + " " + SnmpHelper.GetResponse(oid + version.Key.ToString(), printerDevice).ToString() + "¬");

            // The dictionary always has 13 entries, so the string ends in ¬ and removing its last
            // character strips exactly that separator; every double quote left in the result,
            // labels included, then becomes a space.
            fwVersion = fwVersion.Remove(fwVersion.Length - 1, 1).Replace('"', ' ');
            return fwVersion;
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
        /// The C2132 engine loads the supplies into this same device. The loop then gives black
        /// image units the Black colorant and retypes any supply whose lower-cased description
        /// contains "maintenance" or "manuten" as Maintenance. The two checks are independent, so
        /// one supply can be changed by both.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var smx522adhSupply = new LexmarkC2132(printerDevice);
            smx522adhSupply.LoadSuppliesList();
            
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.BlackImageUnit))
                    supply.ColorantValue = "Black";
                if (supply.Description.ToLower().Contains("maintenance") || supply.Description.ToLower().Contains("manuten"))
                    supply.Type = SupplyType.Maintenance;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }
    }
}
