/*
 * Reads one Lexmark model with every capability flag fixed to true and a firmware string built
 * from ten SNMP name/code pairs. Supplies are retyped by description keywords, and the counters
 * are the base counters followed by the LexmarkScan engine.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkCX921de : LexmarkStatistics
    {
        public LexmarkCX921de(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            string oid = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string oidCode = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            string output = "";

            // For i from 1 to 10, each entry is the value at ...6.1.i, then ': ', then the value
            // at ...7.1.i, followed by '¬'. Because i is appended to the prefix as text, i = 10
            // gives ...6.1.10.
            for (int i = 1; i <= 10; i++)
            {
                output += SnmpHelper.GetResponse(oid + i, printerDevice).ToString() + ": " + SnmpHelper.GetResponse(oidCode + i, printerDevice).ToString() + "¬";
            }

            // The loop always leaves a trailing '¬', which this call strips; for example 'a: x¬b:
            // y¬' becomes 'a: x¬b: y'.
            return output.Remove(output.Length - 1, 1);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The three checks are independent, so the last matching one sets the type. A
            // description containing both 'maintenance' and 'photoconductor' ends as
            // Photoreceptor, and so does one containing 'cmy imaging' and 'photoconductor'.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("maintenance"))
                {
                    supply.Type = SupplyType.KitMaintenance;
                }

                if (supply.Description.ToLower().Contains("developer") || supply.Description.ToLower().Contains("cmy imaging"))
                {
                    supply.Type = SupplyType.Developer;
                }

                if (supply.Description.ToLower().Contains("photoconductor"))
                {
                    supply.Type = SupplyType.Photoreceptor;
                }
            }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            var engine = new LexmarkScan(printerDevice);
            engine.LoadCountersList();
        }

    }
}
