/*
 * Handles an HP model whose counters come from the Samsung default engine, while firmware and
 * supply details are read over SNMP. Capability flags are fixed, and GetFirmwareVersion joins four
 * trimmed SNMP strings. LoadSuppliesList corrects supply types and fills serial and part numbers
 * on entries the base class has already built.
 */
using System;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserMFP432FDN : HPStatistics
    {
        public HPLaserMFP432FDN(PrinterDevice printerDevice)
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

        public override string GetFirmwareVersion()
        {
            try
            {
                var master = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.1", printerDevice).ToString().Trim();
                var scanner = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", printerDevice).ToString();
                var fax = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", printerDevice).ToString();
                var panel = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.4", printerDevice).ToString();

                // Each string keeps only the text after the last 'dn', matched case-insensitively,
                // so "X DN 12" becomes "12". If 'dn' is absent, LastIndexOf gives -1 and
                // Substring(1) drops just the first character.
                master = master.Substring(master.ToLower().LastIndexOf("dn") + 2).Trim();
                scanner = scanner.Substring(scanner.ToLower().LastIndexOf("dn") + 2).Trim();
                fax = fax.Substring(fax.ToLower().LastIndexOf("dn") + 2).Trim();
                panel = panel.Substring(panel.ToLower().LastIndexOf("dn") + 2).Trim();

                // Parts are joined with '¬'; any exception in the block yields an empty string
                // rather than a partial result.
                return $"{master}¬{scanner}¬{fax}¬{panel}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Reclassification runs in this order. An entry whose description has both
                // 'transfer roller' and 'tray 2' becomes TransferRoller and then fails the
                // TransferUnit test below.
                if (supply.Description.ToLower().Contains("transfer roller") && supply.Type == SupplyType.TransferUnit)
                {
                    supply.Type = SupplyType.TransferRoller;
                }

                if (supply.Description.ToLower().Contains("tray 2") && supply.Type == SupplyType.TransferUnit)
                {
                    supply.Type = SupplyType.FuserUnit;
                }

                if (supply.Description.ToLower().Contains("black toner") && supply.Type == SupplyType.Cartridge)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    // Keeps the text after the first hyphen. With no hyphen, IndexOf returns -1,
                    // so Substring(0) keeps the whole response before trimming.
                    supply.SerialNumber = supply.SerialNumber.Substring(supply.SerialNumber.ToLower().IndexOf("-") + 1).Trim();
                    // The part number is stored as returned, with no trimming.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.1.0", printerDevice).ToString();
                }

                if (supply.Description.ToLower().Contains("black imaging") && supply.Type == SupplyType.OpcDrum)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                    supply.SerialNumber = supply.SerialNumber.Substring(supply.SerialNumber.ToLower().IndexOf("-") + 1).Trim();
                }
            }
        }

        public override void LoadCountersList()
        {
            // The Samsung engine fills the counters directly on printerDevice.
            var engine = new SamsungDefaultEngine(printerDevice);
            engine.LoadCountersList();
        }
    }
}
