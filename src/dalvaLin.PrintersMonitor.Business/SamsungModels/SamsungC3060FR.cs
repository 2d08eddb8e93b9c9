/*
 * Describes a Samsung color multifunction model by hard-setting its copier, fax, color, duplex and
 * scan flags to true and delegating counters and supplies to SamsungDefaultEngine. The supplies
 * are then reclassified by description and type, and toner part numbers are read over SNMP, one
 * request per matching colorant.
 */
using System;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungC3060FR : SamsungStatistics
    {
        public SamsungC3060FR(PrinterDevice printerDevice)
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
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            Engines.SamsungDefaultEngine m = new Engines.SamsungDefaultEngine(printerDevice);
            m.LoadSuppliesList();

            // The checks run in order on each supply. Transfer units and waste toner are typed
            // first, so they are no longer Other when the next check turns every remaining Other
            // into TransferRoller. All four non-toner kinds get ColorantValue "NoApply".
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("transfer unit"))
                {
                    supply.Type = SupplyType.TransferBelt;
                    supply.ColorantValue = "NoApply";
                }

                if (supply.Description.ToLower().Contains("waste toner"))
                {
                    supply.Type = SupplyType.TonerWaste;
                    supply.ColorantValue = "NoApply";
                }

                if (supply.Type == SupplyType.Other)
                {
                    supply.Type = SupplyType.TransferRoller;
                    supply.ColorantValue = "NoApply";
                }

                if (supply.Type == SupplyType.Fuser)
                    supply.ColorantValue = "NoApply";

                // Part numbers are set only for toners whose colorant is cyan, magenta, yellow or
                // black in any case, each costing one SNMP request. Any other colorant keeps the
                // part number the default engine gave it.
                if (supply.Type == SupplyType.Toner)
                {
                    if (supply.ColorantValue.ToLower() == "cyan")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.1", printerDevice).ToString();

                    if (supply.ColorantValue.ToLower() == "magenta")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.2", printerDevice).ToString();

                    if (supply.ColorantValue.ToLower() == "yellow")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.3", printerDevice).ToString();

                    if (supply.ColorantValue.ToLower() == "black")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.4", printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // Counters come entirely from the default engine, with no adjustment afterwards.
            Engines.SamsungDefaultEngine m = new Engines.SamsungDefaultEngine(printerDevice);
            m.LoadCountersList();
        }
    }
}
