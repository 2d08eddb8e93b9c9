/*
 * Describes one multifunction model that reports no colour. Each capability method sets a fixed
 * flag on the shared PrinterDevice, and counters come from the inherited base loader. Supplies are
 * filled by running HL5340D's loader on the same device object, then dropping any entry whose
 * description contains "unit".
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFC8890DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device in the inherited printerDevice field, which every later call reads and
        /// writes, then logs which device is being read.
        /// </summary>
        public MFC8890DW(PrinterDevice printerDevice)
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

        /// <summary>
        /// Fills printerDevice.SuppliesList through HL5340D, then swaps in a filtered copy. The copy is needed
        /// because removing from the list being enumerated would throw.
        /// </summary>
        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug(printerDevice.Model + " using HL5340D's supplies loader");
            new HL5340D(printerDevice).LoadSuppliesList();
            List<Supply> suppliesfiltered = new List<Supply>(printerDevice.SuppliesList);
            foreach (Supply s in printerDevice.SuppliesList)
            {
                // The match ignores case and can fall anywhere in the text, so "Drum Unit" and
                // "UNIT" are both dropped; a supply with a null Description would make ToLower
                // throw here.
                if (s.Description.ToLower().IndexOf("unit") > -1)
                {
                    suppliesfiltered.Remove(s);
                }
            }
            printerDevice.SuppliesList = suppliesfiltered;
        }
    }
}
