/*
 * Reads a multifunction model the same way the XM1145 reader does: it uses fixed capability flags,
 * builds a firmware string from thirteen SNMP name/value pairs, and retypes the supplies from the
 * private-supplies reader by description. It has no counter override, so counters come from
 * LexmarkStatistics unchanged.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using System;
using System.Linq;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXM3150 : LexmarkStatistics
    {
        public LexmarkXM3150(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The five Get* overrides report copier, fax, duplex and scan as present and color as
        /// absent, all without querying the device.
        /// </summary>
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

        public override string GetFirmwareVersion()
        {
            string nameOidPrefix = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string valueOidPrefix = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            string firmwareVersion = string.Empty;
            int _qty = 13;

            for (int i = 1; i <= _qty; i++)
            {
                // Each step sends two SNMP requests, one for the name at index i and one for the
                // value at the same index, and joins them with one space.
                firmwareVersion = firmwareVersion + SnmpHelper.GetResponse(nameOidPrefix + i.ToString(), printerDevice).ToString() + " " + SnmpHelper.GetResponse(valueOidPrefix + i.ToString(), printerDevice).ToString();
                if (i != _qty)
                {
                    // No separator is added after the 13th pair, so the result never ends with
                    // "¬".
                    firmwareVersion += "¬";
                }
            }
            return firmwareVersion;
        }

        public override void LoadSuppliesList()
        {
            LexmarkGetPrivateSupplies lexmarkGetPrivateSupplies = new LexmarkGetPrivateSupplies(printerDevice);
            lexmarkGetPrivateSupplies.LoadSuppliesList();
            foreach (var _supply in printerDevice.SuppliesList)
            {
                if (_supply.Description.ToLower().Contains("imaging unit"))
                {
                    // "imaging unit", in any letter case, maps to Opc with a Black colorant. If
                    // both words appear, the later "maintenance" check overrides the Type.
                    _supply.Type = SupplyType.Opc;
                    _supply.ColorantValue = "Black";
                }

                if (_supply.Description.ToLower().Contains("maintenance"))
                {
                    _supply.Type = SupplyType.MaintenanceKit;
                }
            }
        }
    }
}
