/*
 * Describes a color laser model whose counters come from HPFutureSmartDefault and whose supplies
 * come from the base class, then adjusts them. Capability methods set fixed flags on the shared
 * PrinterDevice instead of querying it, and the firmware version is read over SNMP.
 * LoadSuppliesList rewrites type and part number on each supply that base.LoadSuppliesList has
 * placed in SuppliesList, so that call must come first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetM553 : HPStatistics
    {
        public HPColorLaserJetM553(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The converted response loses its first two characters. An SNMP failure, or a
                // result shorter than two characters that makes Remove throw, falls into the catch
                // and yields an empty string.
                return this.HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this._printerDevice)).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void GetIsCopier()
        {
            this._printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            this._printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            this._printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this._printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this._printerDevice.IsScan = false;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in this._printerDevice.SuppliesList)
            {
                try
                {
                    if (supply.Type == SupplyType.Consumível)
                    {
                        supply.Type = SupplyType.Toner;
                    }


                    // The part number is the last space-separated word: for "Black Toner ABC123",
                    // idx is the final space and the trimmed tail is ABC123. With no space, idx is
                    // -1, Substring throws, and the catch clears PartNumber.
                    int idx = supply.Description.LastIndexOf(" ");
                    int length = supply.Description.Length - idx;
                    string pn = supply.Description.Substring(idx, length).Trim();
                    // A tail of nine characters or fewer is kept unless it contains "none"; in
                    // that case PartNumber keeps whatever the base class set. Longer tails are
                    // cleared.
                    if (pn.Length <= 9)
                    {
                        if (!(pn.ToLower().Contains("none")))
                        {
                            supply.PartNumber = pn;
                        }
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }
                // These description checks run after the Consumível-to-Toner remap and outside the
                // try, so they override it. "unidade de coleta" is checked last and wins if both
                // phrases appear.
                if (supply.Description.ToLower().Contains("kit do fusor"))
                {
                    supply.Type = SupplyType.FuserKit;
                }

                if (supply.Description.ToLower().Contains("unidade de coleta"))
                {
                    supply.Type = SupplyType.WasteBin;
                }
            }
        }

        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(this._printerDevice).LoadCountersList();
        }

    }
}
