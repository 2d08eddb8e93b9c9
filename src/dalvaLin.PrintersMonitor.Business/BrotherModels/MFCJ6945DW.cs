/*
 * Reads counters, supplies and firmware text for one Brother model over SNMP and writes them onto
 * the PrinterDevice passed to the constructor. Every override reads that device through the
 * inherited device field. The capability overrides set fixed flags without querying the printer.
 * Counters come from private OIDs: each reading is wrapped in a Counter and passed to
 * Statistic.AddCounter. Supplies come from a private hex blob parsed by PrivateMibInfoMaintenance;
 * the base supply list is read only to carry over its waste-toner entry. If the blob is empty, the
 * base implementation alone fills the supplies.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCJ6945DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device for all later overrides and logs the manufacturer, model and resolved
        /// address taken from it.
        /// </summary>
        public MFCJ6945DW(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability override below assigns a constant true, so these flags hold for this
        /// model whatever the printer reports.
        /// </summary>
        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            //.1.3.6.1.4.1.2435.2.4.3.1240.6.5.0

            try
            {
                // The printer firmware text is only trimmed, while the two module values below
                // also need a prefix stripped.
                var firmwarePrinter = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.1240.6.5.0", device).ToString().Trim();

                //ModuleID
                var firmwareMain = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", device).ToString();
                var firmwareSub = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", device).ToString();

                // Keeps the text starting two characters after the first '=', turns double quotes
                // into spaces and trims the result. With no '=', IndexOf returns -1, so only the
                // first character is dropped.
                firmwareMain = firmwareMain.Substring(firmwareMain.IndexOf('=') + 2).Replace('"', ' ').Trim();
                firmwareSub = firmwareSub.Substring(firmwareSub.IndexOf('=') + 2).Replace('"', ' ').Trim();

                // Joins the printer firmware and the module pair with '¬': printer "A", main "B"
                // and sub "C" give "A¬B C".
                return $"{firmwarePrinter}¬{firmwareMain} {firmwareSub}";
            }
            catch (Exception)
            {
                // Any failure in the three reads or in the string slicing yields an empty version
                // instead of an exception.
                return string.Empty;
            }

        }

        public override void LoadCountersList()
        {
            var total = new Counter(CounterType.Feed);
            // OidGeneral is inherited. Only Total is set here, so Color and Mono are left unset.
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            Statistic.AddCounter(device, total);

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

            //Print Type
            var totalPrintType = new Counter(CounterType.PrintUsageType);
            // The print-type total is the sum of three separate readings, so 100 + 20 + 5 gives
            // 125; Color and Mono are left unset.
            totalPrintType.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", device);
            totalPrintType.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.14", device);
            totalPrintType.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.23", device);
            Statistic.AddCounter(device, totalPrintType);

            //Copy Type
            var totalCopyType = new Counter(CounterType.CopyUsageType);
            totalCopyType.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", device);
            totalCopyType.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", device);
            totalCopyType.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", device);
            Statistic.AddCounter(device, totalCopyType);

            //Pages received - Fax
            var totalFax = new Counter(CounterType.FaxUsageGeneral);
            // The fax counters carry only a Total, each from its own private OID.
            totalFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", device);
            Statistic.AddCounter(device, totalFax);

            //Pages transmitted - Fax
            var totalFaxPageSent = new Counter(CounterType.FaxPagesSent);
            totalFaxPageSent.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.4", device);
            Statistic.AddCounter(device, totalFaxPageSent);

            //Printed Media 
            var printedMedia = new Counter(CounterType.PrintUsageMedia);
            printedMedia.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.5", device);
            printedMedia.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", device);
            printedMedia.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", device);
            Statistic.AddCounter(device, printedMedia);

            //Scanned Pages
            var scan = new Counter(CounterType.ScanPageUsageGeneral);
            scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.6", device);
            scan.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", device);
            // Mono is derived rather than read: Total 500 and Color 120 give Mono 380.
            scan.Mono = scan.Total - scan.Color;
            Statistic.AddCounter(device, scan);
        }

        public override void LoadSuppliesList()
        {
            // This first read is used only to test for an empty reply and for 'ff' bytes in its
            // text form.
            var hexString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();

            // An empty reply falls back to the base supply list and skips the private parse
            // entirely.
            if (hexString.Trim() == string.Empty)
            {
                base.LoadSuppliesList();

                return;
            }

            try
            {
                string[] brInfoHex = null;

                // When the text form has no 'ff' byte, the same OID is re-read as raw bytes and
                // rendered by BitConverter as dash-separated hex such as "01-04-20-20-20".
                if (!hexString.ToLower().Contains(" ff") && !hexString.ToLower().Contains("-ff"))
                {
                    hexString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[])
                            .Trim();

                    // Within each group the longest pattern is replaced first. Otherwise
                    // "01-04-20-20-20" would become "01-04-00-20-20" and the longer forms would
                    // never match; in this order it becomes "01-04-00-00-00".
                    hexString = hexString.Replace("01-04-20-20-20", "01-04-00-00-00")
                                        .Replace("01-04-20-20", "01-04-00-00")
                                        .Replace("01-04-20", "01-04-00");

                    hexString = hexString.Replace("01-03-20-20", "01-03-00-00")
                                        .Replace("01-03-20", "01-03-00");

                    hexString = hexString.Replace("01-02-20", "01-02-00");
                }

                // Dash separators are tried first. A single resulting piece means the text uses
                // spaces instead, as in "01 04 00".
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
                    // A token that is not hex, such as an empty piece from doubled spaces, makes
                    // Byte.Parse throw, and the catch below passes that exception on unchanged.
                    brInfoHexBytes.Add(Byte.Parse(item, NumberStyles.HexNumber));
                }

                var infomaintenance = new PrivateMibInfoMaintenance(brInfoHexBytes);

                // Parsing runs here, before the parser's SuppliesList is read further down.
                infomaintenance.DoParser();

                // Placeholder that is appended at the end when the base list has no waste-toner
                // entry.
                var suppliesStatusRemain = new Supply();

                // The base list is loaded only so its first waste-toner supply can be found; the
                // list is replaced right after.
                base.LoadSuppliesList();

                foreach (var supply in device.SuppliesList)
                {
                    if (supply.Type == SupplyType.WasteToner)
                    {
                        suppliesStatusRemain = supply;
                        break;
                    }
                }

                // Starts a fresh list so that only the parsed supplies and the carried-over
                // waste-toner entry remain.
                device.SuppliesList = new List<Supply>();
                foreach (var supply in infomaintenance.SuppliesList)
                {
                    // Only entries not already typed Ink are kept, each relabelled as ink with a
                    // description such as "Ink Cyan". Entries that were already Ink are dropped.
                    if (supply.Type != SupplyType.Ink)
                    {
                        supply.Description = $"Ink {supply.ColorantValue}";
                        supply.Type = SupplyType.Ink;

                        Statistic.AddSupply(device, supply);
                    }
                }

                //Adjusted statusRemain
                device.SuppliesList.Add(suppliesStatusRemain);
            }
            catch (Exception)
            {
                // Read and parse failures propagate to the caller, leaving device.SuppliesList as
                // it stood when the failure happened.
                throw;
            }
        }

    }

}
