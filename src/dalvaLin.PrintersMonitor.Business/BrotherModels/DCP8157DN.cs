/*
 * Describes a monochrome multifunction model whose capabilities are fixed and whose supplies come
 * from the HL5340D loader run against the same PrinterDevice, then filtered and patched in three
 * passes. Counters come from BrotherStatistics unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP8157DN : BrotherStatistics
    {
        public DCP8157DN(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => PrinterDevice.IsCopier = true; 
        public override void GetIsFax() => PrinterDevice.IsFax = true;
        public override void GetIsColor() => PrinterDevice.IsColor = false;
        public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;
        public override void GetIsScan() => PrinterDevice.IsScan = true;

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{PrinterDevice.Model} using HL5340D's supplies loader");
            // The HL5340D instance writes its result into the shared PrinterDevice.SuppliesList,
            // which the steps below edit or replace.
            var impl = new HL5340D(PrinterDevice);
            impl.LoadSuppliesList();

            // Removal happens on a copy while the original list is enumerated, and the copy then
            // replaces the device list.
            var values = new List<Monitor.Business.Supplies.Supply>(PrinterDevice.SuppliesList);
            foreach (var item in PrinterDevice.SuppliesList)
            {
                if (item.Description.ToLower().IndexOf("toner/ink") > -1)
                {
                    values.Remove(item);
                }
            }
            PrinterDevice.SuppliesList = values;

            // Only the first 'fuser unit' entry is removed; the break leaves the loop right after
            // the removal, so enumeration never continues over the changed list.
            foreach (var item in PrinterDevice.SuppliesList)
            {
                if (item.Description.ToLower().IndexOf("fuser unit") > -1)
                {
                    PrinterDevice.SuppliesList.Remove(item);
                    break;
                }
            }

            foreach (var item in PrinterDevice.SuppliesList)
            {
                if (item.Description.ToLower().IndexOf("drum") > -1)
                {
                    // Every drum entry gets the same two SNMP reads; a zero or negative reply
                    // keeps the value the HL5340D loader set.
                    var max = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", PrinterDevice);
                    var current = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", PrinterDevice);
                    if (max > 0)
                    {
                        item.MaxCapacity = max;
                    }
                    if (current > 0)
                    {
                        item.Level = current;
                    }
                }
            }
        }
    }
}
