/*
 * Describes one Lexmark model: capability flags are constants, the firmware string joins ten pairs
 * of SNMP values, and supplies loaded by the base class are relabelled afterwards. Toners get a
 * fixed colour, and maintenance or roller items get their type from substrings of the description.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMS812 : LexmarkStatistics
    {
        public LexmarkMS812(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// For i from 1 to 10, appends "&lt;value at 6.1.i&gt; &lt;value at 7.1.i&gt;" and adds ¬
        /// after every entry except the tenth, giving ten entries and nine separators. There is no
        /// try/catch, so an exception from any query reaches the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string v = "";
            for (int i = 1; i <= 10; i++)
            {
                v = v + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1." + i, printerDevice).ToString() + " " +
                        SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1." + i, printerDevice).ToString();

                if (i < 10)
                    v += "¬";
            }

            return v;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        /// <summary>
        /// The base call fills SuppliesList; each pass below edits those entries in place.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Every Toner entry is labelled Black, matching the fixed IsColor = false.
                if (supply.Type.Equals(SupplyType.Toner))
                    supply.ColorantValue = "Black";
                // Each keyword check also accepts an alternative substring. The roller check runs
                // last, so a description matching both checks ends as PickRoller.
                if (supply.Description.ToLower().Contains("maintenance") || supply.Description.ToLower().Contains("manuten"))
                    supply.Type = SupplyType.WasteContainer;
                if (supply.Description.ToLower().Contains("roller") || supply.Description.ToLower().Contains("rolo"))
                    supply.Type = SupplyType.PickRoller;
            }
        }
    }
}
