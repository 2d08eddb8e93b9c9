/*
 * Adapts the shared Samsung statistics for one colour model. Duplex support is fixed as true, and
 * supplies are loaded by SamsungStatistics and then changed in place: each toner gets a part
 * number from an SNMP table indexed 1 to 4 by colorant, and supplies are retyped from keywords in
 * their descriptions.
 */
using System;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Events;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
// ReSharper disable All
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungC4010ND : SamsungStatistics
    {
        public SamsungC4010ND(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Duplex is reported without querying the device.
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void LoadSuppliesList()
        {
            // The base load must run first, because the loop below only edits the supplies already
            // in printerDevice.SuppliesList.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Part numbers are set before the description checks below, so a toner whose
                // description contains "waste" still gets one and is then retyped.
                if (supply.Type == SupplyType.Toner)
                {
                    // Matching uses Contains, so colorant strings with extra text still match.
                    if (supply.ColorantValue.ToLower().Contains("cyan"))
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.1", printerDevice).ToString();

                    // The checks are not exclusive, so a colorant naming two colours, such as
                    // "cyan black", keeps the part number from the later OID.
                    if (supply.ColorantValue.ToLower().Contains("magenta"))
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.2", printerDevice).ToString();

                    if (supply.ColorantValue.ToLower().Contains("yellow"))
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.3", printerDevice).ToString();

                    if (supply.ColorantValue.ToLower().Contains("black"))
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.4", printerDevice).ToString();
                }

                // The checks run in order, so a later match overrides an earlier one. For example,
                // a description containing both "belt" and "waste" ends up as TonerWaste.
                if (supply.Description.ToLower().Contains("belt"))
                    supply.Type = SupplyType.TransferBelt;

                // Any description containing "t2" or "tray" is retyped as a transfer roller.
                if (supply.Description.ToLower().Contains("t2") || supply.Description.ToLower().Contains("tray"))
                    supply.Type = SupplyType.TransferRoller;

                if (supply.Description.ToLower().Contains("waste"))
                    supply.Type = SupplyType.TonerWaste;
            }
        }
    }
}
