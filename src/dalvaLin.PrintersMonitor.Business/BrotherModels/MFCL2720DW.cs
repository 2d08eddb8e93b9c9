/*
 * Reads counters and supplies for a Brother model over SNMP and writes them onto the PrinterDevice
 * passed to the constructor. Counters are the base set with the Feed split values cleared.
 * Supplies come from the private hex blob: it is normalised, turned into bytes by
 * ReadbyteInfoMaintenace and parsed by PrivateMibInfoMaintenance, and the result replaces the
 * device list. An empty blob falls back to the base supplies.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL2720DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device used by every override and logs which printer is being read.
        /// </summary>
        public MFCL2720DW(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Every Feed counter, not just the first, has Mono and Color set to 0, leaving only
            // Total.
            foreach (var item in device.CountersList)
            {
                if (item.Type == CounterType.Feed)
                {
                    item.Mono = item.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            var hexStringInfo = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();

            // An empty reply falls back to the base supplies and skips the private parse.
            if (hexStringInfo.Trim() == string.Empty)
            {
                base.LoadSuppliesList();

                return;
            }

            try
            {
                // Without an 'ff' byte in the text, the OID is re-read as raw bytes rendered by
                // BitConverter as dash-separated hex.
                if (!hexStringInfo.ToLower().Contains(" ff") && !hexStringInfo.ToLower().Contains("-ff"))
                {
                    hexStringInfo = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[])
                            .Trim();

                    // Longest patterns go first, so "01-04-20-20-20" becomes "01-04-00-00-00"
                    // rather than "01-04-00-20-20".
                    hexStringInfo = hexStringInfo.Replace("01-04-20-20-20", "01-04-00-00-00")
                                                 .Replace("01-04-20-20", "01-04-00-00")
                                                 .Replace("01-04-20", "01-04-00");

                    hexStringInfo = hexStringInfo.Replace("01-03-20-20", "01-03-00-00")
                                                 .Replace("01-03-20", "01-03-00");

                    hexStringInfo = hexStringInfo.Replace("01-02-20", "01-02-00");
                }

                var infomaintenance = new PrivateMibInfoMaintenance(ReadbyteInfoMaintenace(hexStringInfo));

                infomaintenance.DoParser();

                // Because of the break, only the first Ink entry is removed, and any later ones
                // stay.
                foreach (var supply in infomaintenance.SuppliesList.ToList())
                {
                    if (supply.Type == SupplyType.Ink)
                    {
                        infomaintenance.SuppliesList.Remove(supply);
                        break;
                    }
                }

                // The parsed list replaces the device supplies, so no base entries remain.
                device.SuppliesList = infomaintenance.SuppliesList;
            }
            catch (Exception)
            {
                // Read and parse failures propagate unchanged to the caller.
                throw;
            }
        }

        /// <summary>
        /// Turns dash- or space-separated hex text into bytes: "01-04-00" and "01 04 00" both give
        /// 0x01, 0x04, 0x00. Dashes are tried first, and a single piece means spaces are used. A
        /// non-hex or empty token makes Byte.Parse throw.
        /// </summary>
        private List<byte> ReadbyteInfoMaintenace(string brInfoMaintenance)
        {
            var brInfoMaintenanceBytes = new List<byte>();

            string[] brInfoHex = null;

            brInfoHex = brInfoMaintenance.Trim()
                                         .Split('-');

            if (brInfoHex.Length == 1)
            {
                brInfoHex = brInfoMaintenance.Trim()
                                             .Split(' ');
            }

            foreach (var item in brInfoHex)
            {
                brInfoMaintenanceBytes.Add(Byte.Parse(item, NumberStyles.HexNumber));
            }

            return brInfoMaintenanceBytes;
        }
    }
}
