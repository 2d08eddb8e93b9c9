/*
 * Reports a third MFC model's capabilities, reads its counters over SNMP and builds its supply
 * list from the private maintenance blob. The constructor stores the device that every override
 * uses, and the flag overrides mark it as copier, fax, color, duplex and scanner. LoadCountersList
 * reads the same fixed print, impression, scan and fax OIDs as MFCJ6520DW, with no large-format
 * sum and no id table walk. LoadSuppliesList starts from an empty list and, when the blob arrives
 * as raw bytes, rewrites certain byte runs before parsing. It then adds entries whose description
 * lacks "ink" as ink cartridges.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using JalvaTec.Core.Net.Protocols.SNMP;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class MFCJ6720DW : BrotherStatistics
    {
        public MFCJ6720DW(PrinterDevice printerDevice) : base()
        {
            // Stores the device in the inherited field used by the overrides, then logs which
            // device is being read.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are set to fixed true values, without querying the device.
        /// </summary>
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
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        #region Supplies Level

        public override void LoadSuppliesList()
        {
            // The list is emptied before anything else, so it ends up holding only the entries
            // added below. A blank reply hands the work to the base loading instead.
            printerDevice.SuppliesList = new List<Supply>();

            string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            if (response.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {

                string[] ResponseArray = null;
                string sourceBytes = response;

                // The check is case-insensitive because of ToLower. If the text reply already
                // contains " ff" or "-ff", it is used as the hex source directly. Otherwise the
                // raw bytes are fetched and formatted with BitConverter.
                if (!response.ToLower().Contains(" ff") && !response.ToLower().Contains("-ff"))
                {
                    sourceBytes =
                    BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();

                    // The longest patterns are replaced first. If "01-04-20" were handled first,
                    // "01-04-20-20-20" would become "01-04-00-20-20", which the longer pattern no
                    // longer matches. In that order, up to three 0x20 bytes after 01-04, two after
                    // 01-03 and one after 01-02 become 00.
                    sourceBytes = sourceBytes.Replace("01-04-20-20-20", "01-04-00-00-00")
                                .Replace("01-04-20-20", "01-04-00-00")
                                .Replace("01-04-20", "01-04-00");

                    sourceBytes = sourceBytes.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");

                    sourceBytes = sourceBytes.Replace("01-02-20", "01-02-00");
                }

                // The text is split on '-', with a space split tried when that gives only one
                // piece. Each piece is parsed as hex, and a piece that is not hex throws.
                ResponseArray = sourceBytes.Trim().Split('-');

                if (ResponseArray.Length == 1)
                    ResponseArray = sourceBytes.Trim().Split(' ');

                List<byte> lByte = new List<byte>();
                foreach (var item in ResponseArray)
                {
                    lByte.Add(byte.Parse(item, System.Globalization.NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance pimf = new(lByte);

                pimf.DoParser();


                // Only parsed entries whose description lacks "ink" (in any case) are added,
                // renamed as "Ink " plus their colorant and typed as ink cartridges. Entries
                // already mentioning ink are not added at all.
                foreach (Supply item in pimf.SuppliesList)
                {
                    if (!item.Description.ToLower().Contains("ink"))
                    {
                        item.Description = "Ink " + item.ColorantValue;
                        item.Type = SupplyType.TYPE_INK_CARTRIDGE;
                        Statistic.AddSupply(printerDevice, item);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Same fixed readings and sub-id order as MFCJ6520DW: print .1/.3/.2, impressions
        /// .4/.6/.5, scan .7/.9/.8.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter copyCounter = new Counter(CounterType.COPY);
            copyCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, copyCounter);

            //print: page count 
            Counter printCounter = new Counter(CounterType.PRINT);
            printCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            printCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            printCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, printCounter);

            //print: Media Impressions 
            Counter printMediaImpresssions = new Counter(CounterType.PRINT_MEDIA_IMPRESSIONS);
            printMediaImpresssions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            printMediaImpresssions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            printMediaImpresssions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            Statistic.AddCounter(printerDevice, printMediaImpresssions);

            // scan
            Counter capturecounter = new Counter(CounterType.CAPTURE);
            capturecounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            capturecounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            capturecounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            Statistic.AddCounter(printerDevice, capturecounter);

            // fax
            Counter faxCounter = new Counter(CounterType.FAX_PAGECOUNT);
            // The fax Total is derived as Mono + Color, e.g. 12 and 0 give 12.
            faxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice);
            faxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", printerDevice);
            faxCounter.Total = faxCounter.Mono + faxCounter.Color;
            Statistic.AddCounter(printerDevice, faxCounter);

            //fax Media Impressions
            Counter FaxMediaImpresssions = new Counter(CounterType.FAX_IMPRESSIONS);
            FaxMediaImpresssions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", printerDevice);
            FaxMediaImpresssions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", printerDevice);
            FaxMediaImpresssions.Total = FaxMediaImpresssions.Mono + FaxMediaImpresssions.Color;
            Statistic.AddCounter(printerDevice, FaxMediaImpresssions);
        }
    }
}
