/*
 * Adapts the shared Samsung statistics reader to a color duplex model. Its capability flags are
 * fixed constants, and it post-processes the supply list that the base class loads. The
 * constructor stores the device in the base field that every override reads, so it must run before
 * any Get or Load call. The MAC address is never queried.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Events;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using HtmlAgilityPack;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungC4010ND_SnmpUsb : SamsungStatistics
    {
        public SamsungC4010ND_SnmpUsb(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }
        public override string GetMacAddress(PrinterDevice printerDevice)
        {
            return "";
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
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Iterating over a ToList copy lets waste-box entries be removed from SuppliesList
            // inside the loop without breaking enumeration; the later checks still run on a
            // removed entry but don't touch the list.
            foreach (Supply supply in printerDevice.SuppliesList.ToList())
            {

                if (supply.Type == SupplyType.WasteBox)
                {
                    printerDevice.SuppliesList.Remove(supply);
                }

                if (supply.Type == SupplyType.ReservoirPermanently)
                {
                    supply.Type = SupplyType.Toner;
                }

                // The match is case-insensitive, so "Waste Toner Box" becomes a maintenance kit
                // with MaxCapacity -2; this check runs last and overrides a Toner type set just
                // above.
                if (supply.Description.ToLower().Contains("waste toner"))
                {
                    supply.Type = SupplyType.MaintenanceKit;
                    supply.MaxCapacity = -2;
                }
            }
        }

    }
}
