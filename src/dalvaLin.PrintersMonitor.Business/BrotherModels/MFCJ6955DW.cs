/*
 * Reads supplies, counters and firmware text for a Brother model over SNMP and writes them onto
 * the PrinterDevice passed to the constructor. The capability overrides set fixed flags. Counters
 * start from the base implementation; this class trims that list, then extends it with private-OID
 * readings and a duplex counter that BrotherHexInfo decodes from a hex string. Supplies come from
 * the private hex blob parsed by PrivateMibInfoMaintenance and are converted from toner to ink
 * entries. A waste-toner supply read from separate OIDs follows them. An empty blob leaves the
 * base supply list in place instead.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System.Linq;
using FensaTra.SDK.Setup;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCJ6955DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device used by every override and logs which printer is being read.
        /// </summary>
        public MFCJ6955DW(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability override assigns a constant true, whatever the printer reports.
        /// </summary>
        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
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
                // Removes a fixed seven-character prefix and all double quotes; the sub value
                // below drops nine characters instead. A reply shorter than its prefix makes
                // Remove throw, and the catch turns that into an empty string.
                var firmwareMain = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", device).ToString()
                    .Remove(0, 7)
                    .Replace("\"", "");

                var firmwareSub = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", device).ToString()
                    .Remove(0, 9)
                    .Replace("\"", "");

                // Main and sub parts are joined with a single space; no separate printer firmware
                // part is included.
                string firmwareVersion = $"{firmwareMain} {firmwareSub}";

                return firmwareVersion;
            }
            catch
            {
                return string.Empty;
            }

        }

        public override void LoadSuppliesList()
        {
            // This first read is used only to test for an empty reply and for 'ff' bytes in its
            // text form.
            var hexString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();

            // An empty reply uses the base supplies and returns before the waste-toner supply at
            // the end is added.
            if (hexString.Trim() == string.Empty)
            {
                base.LoadSuppliesList();

                return;
            }

            try
            {
                string[] brInfoHex = null;

                // Without an 'ff' byte in the text, the OID is re-read as raw bytes and rendered
                // by BitConverter as dash-separated hex.
                if (!hexString.ToLower().Contains(" ff") && !hexString.ToLower().Contains("-ff"))
                {
                    hexString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[])
                            .Trim();

                    // Longest patterns go first, so "01-04-20-20-20" becomes "01-04-00-00-00"
                    // rather than a partly replaced "01-04-00-20-20".
                    hexString = hexString.Replace("01-04-20-20-20", "01-04-00-00-00")
                                        .Replace("01-04-20-20", "01-04-00-00")
                                        .Replace("01-04-20", "01-04-00");

                    hexString = hexString.Replace("01-03-20-20", "01-03-00-00")
                                        .Replace("01-03-20", "01-03-00");

                    hexString = hexString.Replace("01-02-20", "01-02-00");
                }

                // Dash separators are tried first, and a single piece means the text is
                // space-separated.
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

                // The parsed supplies replace the device list, so nothing from the base supply
                // implementation survives on this path.
                device.SuppliesList = infomaintenance.SuppliesList;

                // Iterates over a snapshot because entries are removed from the device list inside
                // the loop.
                foreach (var item in device.SuppliesList.ToList())
                {
                    // Drops parsed entries typed Ink whose description contains "ink" in any
                    // letter case.
                    if (item.Description.ToLower().Contains("ink") && item.Type == SupplyType.Ink)
                    {
                        device.SuppliesList.Remove(item);
                    }

                    // Toner entries become ink: colorant "Cyan" gives "Cyan Ink Cartridge", and
                    // Level copies StatusRemain.
                    if (item.Type == SupplyType.Toner)
                    {
                        item.Description = $"{item.ColorantValue} Ink Cartridge";
                        item.Type = SupplyType.Ink;
                        item.Level = item.StatusRemain;
                    }
                }
            }
            catch (Exception)
            {
                // A failure propagates before the waste-toner supply below is added.
                throw;
            }


            // The waste-toner supply comes from two OIDs outside the private blob. Level mirrors
            // StatusRemain, and MaxCapacity and ColorantValue are fixed values.
            var wasteToner = new Supply(SupplyType.WasteToner);
            wasteToner.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", device);
            wasteToner.Level = wasteToner.StatusRemain;
            wasteToner.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", device).ToString();
            wasteToner.MaxCapacity = -2;
            wasteToner.ColorantValue = "NoApply";

            Statistic.AddSupply(device, wasteToner);
        }

        /// <summary>
        /// Loads the base counters first, then keeps only Total on Feed and removes the four print
        /// and copy usage-type and usage-size counters, so the readings added below are the only
        /// ones of those types except the copy-type counter, which is not re-added.
        /// </summary>
        public override void LoadCountersList()
        {
            //Remove HTML-CountersList using SNMP
            base.LoadCountersList();

            // Walks a snapshot because counters are removed from the device list inside the loop.
            foreach (var item in device.CountersList.ToList())
            {
                if (item.Type == CounterType.Feed)
                {
                    item.Mono = 0;
                    item.Color = 0;
                }

                else if (item.Type == CounterType.PrintUsageType ||
                         item.Type == CounterType.PrintUsageSizes ||
                         item.Type == CounterType.CopyUsageType ||
                         item.Type == CounterType.CopyUsageSizes)
                {
                    device.CountersList.Remove(item);
                }
            }

            //Print Size 
            var printSize = new Counter(CounterType.PrintUsageSizes);
            printSize.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", device);
            printSize.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", device);
            printSize.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", device);
            Statistic.AddCounter(device, printSize);

            //Copy Size
            var copySize = new Counter(CounterType.CopyUsageSizes);
            copySize.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", device);
            copySize.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", device);
            copySize.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", device);
            Statistic.AddCounter(device, copySize);

            //Printed Media 
            var printedMedia = new Counter(CounterType.PrintUsageMedia);
            printedMedia.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.5", device);
            printedMedia.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", device);
            printedMedia.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", device);
            Statistic.AddCounter(device, printedMedia);

            //Pages enviadas - Fax
            var totalFaxPage = new Counter(CounterType.FaxSentUsageGeneral);
            // The sent, received and frame fax counters each carry only a Total from their own
            // private OID.
            totalFaxPage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", device);
            Statistic.AddCounter(device, totalFaxPage);


            //Pages recebidas - Fax
            var totalFax = new Counter(CounterType.FaxUsageGeneral);
            totalFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", device);
            Statistic.AddCounter(device, totalFax);


            //frame Fax
            var totalFaxFrame = new Counter(CounterType.FaxFrame);
            totalFaxFrame.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", device);
            Statistic.AddCounter(device, totalFaxFrame);

            // This private counter string is decoded further down to fill the duplex print
            // counter.
            var privateHexString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", device).ToString();

            // Whenever "0x" appears, the first two characters are dropped, which strips a leading
            // "0x" prefix.
            if (privateHexString.Contains("0x"))
            {
                privateHexString = privateHexString.Remove(0, 2);
            }

            var totalPrintDup = new Counter(CounterType.PrintUsageType);

            // An empty string skips decoding; the duplex counter is still added, with no values
            // set.
            if (!string.IsNullOrEmpty(privateHexString))
            {
                // A null result from Split becomes an empty collection, so the loop then does
                // nothing.
                var brHexcol = BrotherHexInfo.Split(privateHexString, ' ', 7) ?? [];

                // Entries are matched by Id, and if an Id appears more than once the last value
                // wins.
                foreach (var counterBR in brHexcol)
                {
                    if (counterBR.Id == BrotherHexId.TotalDuplexPrint)
                    {
                        totalPrintDup.Total = counterBR.Value;
                    }
                    else if (counterBR.Id == BrotherHexId.TotalDuplexPrintMono)
                    {
                        totalPrintDup.Mono = counterBR.Value;
                    }
                    else if (counterBR.Id == BrotherHexId.TotalDuplexPrintColor)
                    {
                        totalPrintDup.Color = counterBR.Value;
                    }
                }

            }

            Statistic.AddCounter(device, totalPrintDup);
        }

    }
}
