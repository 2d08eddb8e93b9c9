/*
 * Reads a multifunction model whose capability flags are fixed constants rather than values
 * queried from the device. The firmware text is built from thirteen SNMP name/value pairs.
 * Supplies come from the private-supplies reader and are then retyped by description. Counters
 * come from the base loader, followed by the scan reader. Everything works on the one
 * printerDevice passed to the constructor.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using System.Linq;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXM1145 : LexmarkStatistics
    {
        public LexmarkXM1145(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This is a fixed answer: the model is reported as not color without asking the device.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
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
            // Entry i of the name table pairs with entry i of the value table. For i = 1, the
            // queries are the two prefixes followed by "1".
            string nameOidPrefix = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string valueOidPrefix = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            string firmwareVersion = string.Empty;
            int _qty = 13;

            for (int i = 1; i <= _qty; i++)
            {
                firmwareVersion = firmwareVersion + SnmpHelper.GetResponse(nameOidPrefix + i.ToString(), printerDevice).ToString() + " " + SnmpHelper.GetResponse(valueOidPrefix + i.ToString(), printerDevice).ToString();
                // The separator goes only between pairs, so 13 pairs give 12 "¬" marks, as in "n1
                // v1¬n2 v2¬...¬n13 v13".
                if (i != _qty)
                {
                    firmwareVersion += "¬";
                }
            }
            return firmwareVersion;
        }
        public override void LoadSuppliesList()
        {
            LexmarkGetPrivateSupplies lexmarkGetPrivateSupplies = new LexmarkGetPrivateSupplies(printerDevice);
            // The private-supplies reader fills printerDevice.SuppliesList, which the loop then
            // walks.
            lexmarkGetPrivateSupplies.LoadSuppliesList();
            foreach (var _supply in printerDevice.SuppliesList)
            {
                if (_supply.Description.ToLower().Contains("imaging unit"))
                {
                    // An imaging unit is recorded as an Opc supply with a Black colorant. If a
                    // description contains both "imaging unit" and "maintenance", it ends as
                    // MaintenanceKit, because that check runs second.
                    _supply.Type = SupplyType.Opc;
                    _supply.ColorantValue = "Black";
                }

                if (_supply.Description.ToLower().Contains("maintenance"))
                {
                    _supply.Type = SupplyType.MaintenanceKit;
                }
            }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Scan counters are loaded after the base counters, onto the same device.
            LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }
    }
}
