/*
 * Describes another multifunction model that reports no colour, with fixed capability flags set on
 * the shared PrinterDevice. The supplies list comes from HL5340D's loader and is then edited in
 * place: one toner/ink cartridge entry and one imaging-unit entry are removed. Belt and drum
 * entries get their maximum capacity from standard Printer MIB reads against the same device.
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
    public class MFC8912DW : BrotherStatistics
    {
        public MFC8912DW(PrinterDevice printerDevice)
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

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug(printerDevice.Model + " using HL5340D's supplies loader");
            new HL5340D(printerDevice).LoadSuppliesList();

            // Each loop removes at most one entry and breaks straight after it, because going on
            // with enumeration of a list that was just changed would throw.
            foreach (Supply s in printerDevice.SuppliesList)
            {
                if (s.Type == SupplyType.TonerCartridgeOriginal && s.Description.ToLower().Contains("toner/ink"))
                {
                    printerDevice.SuppliesList.Remove(s);
                    break;
                }
            }

            foreach (Supply s in printerDevice.SuppliesList)
            {
                // Only the first matching imaging unit is removed; the leading space in " unit"
                // means a word that merely contains "unit" after another letter does not match.
                if (s.Type == SupplyType.ImagingUnit && s.Description.ToLower().Contains(" unit"))
                {
                    printerDevice.SuppliesList.Remove(s);
                    break;
                }

                if (s.Description.ToLower().Contains("belt"))
                {
                    try
                    {
                        // Reads the Printer MIB maximum-capacity column for supply row 6 for any
                        // belt entry; if the query or the Int32 conversion throws, MaxCapacity is
                        // set to -2.
                        s.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.6", PrinterDevice));
                    }
                    catch
                    {
                        s.MaxCapacity = -2;
                    }
                }
                if (s.Description.ToLower().Contains("drum"))
                {
                    try
                    { 
                        // Drum entries get the same read for supply row 7, with the same -2 result
                        // when the query or conversion throws.
                        s.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.7", PrinterDevice));
                    }
                    catch
                    {
                        s.MaxCapacity = -2;
                    }
                }
            }
        }
    }
}
