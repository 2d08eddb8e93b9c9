/*
 * Describes a mono printer model with fixed capabilities: duplex only, with no copy, fax, scan or
 * colour. Its firmware string is built from three SNMP values. The base class's supply list is
 * loaded first, and then tray 1 roller parts are retyped. Counter loading is handed entirely to
 * SamsungDefaultEngine.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungML375x: SamsungStatistics
    {
        public SamsungML375x(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
           
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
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
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            // Duplex is the only capability reported as present for this model.
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Joins three SNMP firmware values with "¬" and lowercases the whole result.
            // Lowercasing first lets the model series text be removed regardless of its original
            // case before the final trim.
            return (SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.2.0", printerDevice).ToString().Trim() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", printerDevice).ToString().Trim() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", printerDevice).ToString().Trim()).ToLower().Replace("samsung ml-375x series", "").Trim();
        }
        public override void LoadSuppliesList()
        {
            // The base class fills the supply list first, and only then are its types adjusted.
            base.LoadSuppliesList();

            /*Ajuste refletindo código legado para identificar pickup roller*/

            foreach (var supp in printerDevice.SuppliesList)
            {
                // Matching is on the lowercased description, so "Tray 1 Roller" and "tray 1
                // roller" are treated the same.
                if (supp.Description.ToLower().Contains("tray 1 roller") || supp.Description.ToLower().Contains("tray 1 torque limiter"))
                {
                    supp.Type = SupplyType.r_pickupRoller;
                }
            }
        }
        public override void LoadCountersList()
        {
            SamsungDefaultEngine samsungDefaultEngine = new SamsungDefaultEngine(printerDevice);
            // All counters come from the shared default engine for this device, with no
            // model-specific changes.
            samsungDefaultEngine.LoadCountersList();
        }
    }
}
