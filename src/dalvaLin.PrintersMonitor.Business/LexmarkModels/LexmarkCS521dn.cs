/*
 * Lexmark model whose capability flags are fixed in code instead of queried: color and duplex are
 * set true, copier, fax and scan false. The firmware version comes from a single SNMP read, and
 * the supply list built by the base class is then retyped by description keywords.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Net.Sockets;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkCS521dn : LexmarkStatistics
    {
        public LexmarkCS521dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        /// <summary>
        /// Any failure of the SNMP read, including a missing response, yields an empty string
        /// instead of an exception.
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

        /// <summary>
        /// These overrides write constant values to the device and never contact it.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// The base class fills the list first; the checks then run as independent ifs, so a
        /// description with several keywords ends with the last matching type, e.g. "imaging" plus
        /// "transfer" gives TransferUnit while keeping ColorantValue "NoApply".
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("imaging"))
                {
                    supply.Type = SupplyType.DrumCartridge;
                    supply.ColorantValue = "NoApply";

                }
                if (supply.Description.ToLower().Contains("maintenance"))
                {
                    supply.Type = SupplyType.MaintenanceKit;
                }
                if (supply.Description.ToLower().Contains("transfer"))
                {
                    supply.Type = SupplyType.TransferUnit;
                }
            }
        }
    }
}
