/*
 * Reads supply levels for one HP colour laser model over SNMP and hands counter reading to the
 * shared HPFutureSmartDefault engine. The base class fills the supplies list first. Every entry
 * then gets MaxCapacity -2, and black toner cartridges get their level and percentage re-read.
 */
using HtmlAgilityPack;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJet2605dn : HPStatistics
    {
        public HPColorLaserJet2605dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in printerDevice.SuppliesList)
            {
                item.MaxCapacity = -2; //This printer return calibrated value

                if (item.Type == dalvaLin.Monitor.Business.Supplies.SupplyType.TonerCartridge && item.ColorantValue.ToLower() == "black")
                {
                    // Capacity and level always come from supply index 1, whichever list position
                    // the black cartridge holds. Integer division truncates, so a level of 1
                    // against a capacity of 3 gives 33.
                    var maxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                    item.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                    // Example: level 1500 of capacity 6000 gives 25. A capacity of 0 keeps
                    // the base value.
                    if (maxCapacity != 0)
                        item.StatusRemain = (item.Level * 100) / maxCapacity;
                }
            }
        }

        public override void LoadCountersList()
        {
            // A new engine built on the same device object reads the counters; this class adds
            // nothing to them.
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
        }
    }
}
