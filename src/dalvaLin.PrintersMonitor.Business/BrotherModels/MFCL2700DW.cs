/*
 * Reads firmware, supplies and counters for a monochrome Brother model over SNMP and writes them
 * onto the PrinterDevice passed to the constructor. Supplies keep the list filled by the base
 * implementation; only the toner level is patched from the private hex blob decoded by
 * PrivateMibInfoMaintenance. Counters likewise keep the base list, with the Feed mono value
 * cleared. The capability overrides set fixed flags.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL2700DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device used by every override and logs which printer is being read.
        /// </summary>
        public MFCL2700DW(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        /// <summary>
        /// Fixed to monochrome, while the other capability flags are fixed to true.
        /// </summary>
        public override void GetIsColor()
        {
            device.IsColor = false;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Returns the raw text of one private OID without trimming; any exception gives an
                // empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.17.0", device).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base supply list is loaded first and kept; the private blob only patches entries
            // in it.
            base.LoadSuppliesList();

            var hexString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();

            // An empty reply leaves the base supplies untouched.
            if (hexString.Trim() == string.Empty)
            {
                return;
            }
            // Stays 0 when no parsed entry has ClientControlID "129", and toner entries are then
            // set to 0.
            var fixMonoStatusRemain = 0;

            try
            {
                string[] brInfoHex = null;

                // Without an 'ff' byte in the text, the OID is re-read as raw bytes rendered as
                // dash-separated hex, then normalised with the longest pattern replaced first.
                if (!hexString.ToLower().Contains(" ff") && !hexString.ToLower().Contains("-ff"))
                {
                    hexString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[])
                            .Trim();

                    hexString = hexString.Replace("01-04-20-20-20", "01-04-00-00-00")
                                        .Replace("01-04-20-20", "01-04-00-00")
                                        .Replace("01-04-20", "01-04-00");

                    hexString = hexString.Replace("01-03-20-20", "01-03-00-00")
                                        .Replace("01-03-20", "01-03-00");

                    hexString = hexString.Replace("01-02-20", "01-02-00");
                }

                brInfoHex = hexString.Trim()
                                     .Split('-');

                if (brInfoHex.Length == 1)
                {
                    brInfoHex = hexString.Trim()
                                         .Split(' ');
                }

                var brInfoHexBytes = new List<Byte>();

                foreach (var item in brInfoHex)
                {
                    // A non-hex or empty token makes Byte.Parse throw, and the catch below
                    // rethrows it.
                    brInfoHexBytes.Add(Byte.Parse(item, NumberStyles.HexNumber));
                }

                var infomaintenance = new PrivateMibInfoMaintenance(brInfoHexBytes);

                infomaintenance.DoParser();

                foreach (var item in infomaintenance.SuppliesList)
                {
                    // Only the first parsed entry with this id supplies the value.
                    if (item.ClientControlID == "129")
                    {
                        fixMonoStatusRemain = item.StatusRemain;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // TonerBlack entries get the colorant "Black", and Toner entries get StatusRemain and
            // Level set to the parsed value.
            foreach (var supply in device.SuppliesList)
            {
                if (supply.Type == SupplyType.TonerBlack)
                {
                    supply.ColorantValue = "Black";
                }
                else if (supply.Type == SupplyType.Toner)
                {
                    supply.StatusRemain = supply.Level = fixMonoStatusRemain;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first Feed counter has Mono cleared; its Total and Color keep the base
            // values.
            foreach (var item in device.CountersList)
            {
                if (item.Type == CounterType.Feed)
                {
                    item.Mono = 0;
                    break;
                }
            }
        }

    }

}
