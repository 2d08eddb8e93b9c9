/*
 * Reports fixed capabilities for one model and reads its firmware, toner level and counters over
 * SNMP, layering model-specific values on top of what BrotherStatistics loads. The capability
 * overrides only set flags on the shared PrinterDevice and never query the device.
 * LoadSuppliesList and LoadCountersList each call the base version first and then rewrite entries
 * in the device's SuppliesList and CountersList, so the adjustments only reach entries the base
 * has already put there. The toner level comes from a private byte block that is turned into a
 * byte list and decoded by PrivateMibInfoMaintenance.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL5650DN : BrotherStatistics
    {
        /// <summary>
        /// Every later SNMP query targets this device, and every override writes its results into
        /// it.
        /// </summary>
        public DCPL5650DN(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are fixed for this model, so these overrides set PrinterDevice fields
        /// without asking the device.
        /// </summary>
        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        /// <summary>
        /// Reads four firmware strings, strips each one's field quoting with GetFirmwareFormated,
        /// and joins them as "id version¬id version" for the main and fast firmware. Nothing is
        /// caught here, so a failed SNMP read propagates to the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            var mainFirmware = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", this.PrinterDevice).ToString();
            mainFirmware = GetFirmwareFormated("FIRMID", mainFirmware);
            var mainFirmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", this.PrinterDevice).ToString();
            mainFirmwareVersion = GetFirmwareFormated("FIRMVER", mainFirmwareVersion);
            var fastFirmwareID = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", this.PrinterDevice).ToString();
            fastFirmwareID = GetFirmwareFormated("FIRMID", fastFirmwareID);
            var fastFirmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", this.PrinterDevice).ToString();
            fastFirmwareVersion = GetFirmwareFormated("FIRMVER", fastFirmwareVersion);
            return $"{mainFirmware} {mainFirmwareVersion}¬{fastFirmwareID} {fastFirmwareVersion}";
        }

        /// <summary>
        /// The base fills SuppliesList first. This override then marks the black toner and the
        /// waste toner as Black, and replaces the toner's StatusRemain with the level parsed from
        /// the private block.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in this.PrinterDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("black toner"))
                {
                    supply.ColorantValue = "Black";
                    var value = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice).ToString();
                    // An empty response returns from the whole method, not just from this
                    // iteration, so supplies later in the list are left as the base loaded them.
                    if (value.Trim() == string.Empty)
                    {
                        return;
                    }
                    // Stays 0 if the parsed block has no consumable with ClientControlID "111",
                    // and the toner then reports 0 remaining.
                    int tonerRemainingLevel = 0;
                    try
                    {
                        string[] hexadecimals = null;
                        // A response that already contains " ff" or "-ff" is used as hex text.
                        // Otherwise the same OID is read again as raw bytes, and
                        // BitConverter.ToString renders them as dashed hex such as "01-04-20-20".
                        if (!value.ToLower().Contains(" ff") && !value.ToLower().Contains("-ff"))
                        {
                            value = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.PrinterDevice) as byte[]).Trim();
                            // Rewrites 20 bytes that follow the 01-04, 01-03 and 01-02 prefixes to
                            // 00. The longest pattern goes first: "01-04-20-20-20" becomes
                            // "01-04-00-00-00", whereas the short pattern alone would change only
                            // the first 20.
                            value = value.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                            value = value.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                            value = value.Replace("01-02-20", "01-02-00");
                        }
                        // Dashed text splits into one piece per byte. With no dash the split
                        // yields a single piece, and the text is split on spaces instead. A piece
                        // that is not a hex byte makes byte.Parse throw, and the exception reaches
                        // the caller.
                        hexadecimals = value.Trim().Split('-');
                        if (hexadecimals.Length == 1)
                        {
                            hexadecimals = value.Trim().Split(' ');
                        }
                        List<byte> bytes = new List<byte>();
                        foreach (var number in hexadecimals)
                        {
                            bytes.Add(byte.Parse(number, NumberStyles.HexNumber));
                        }
                        // SuppliesList is read only after DoParser has run on the bytes.
                        PrivateMibInfoMaintenance result = new PrivateMibInfoMaintenance(bytes);
                        result.DoParser();

                        foreach (var consumable in result.SuppliesList)
                        {
                            if (consumable.ClientControlID == "111")
                            {
                                tonerRemainingLevel = consumable.StatusRemain;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {

                        throw;
                    }
                    supply.StatusRemain = tonerRemainingLevel;
                }
                else if (supply.Type == SupplyType.WasteToner)
                {
                    supply.ColorantValue = "Black";
                }
            }
        }

        /// <summary>
        /// Adjusts the base counters by type: Device gets Mono 0, Other becomes all mono, and the
        /// Printer and Scanner totals are replaced by reads from this model's OIDs. It then builds
        /// counters for duplex, fax received and three scan-to-FTP formats and passes each one to
        /// Statistic.AddCounter.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var counter in this.PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.Device)
                {
                    counter.Mono = 0;
                }
                else if (counter.Type == CounterType.Other)
                {
                    counter.Color = 0;
                    counter.Mono = counter.Total;
                }
                else if (counter.Type == CounterType.Printer)
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", this.PrinterDevice);
                    counter.Mono = counter.Total;
                    counter.Color = 0;
                }
                else if (counter.Type == CounterType.Scanner)
                {
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.4", this.PrinterDevice);
                }
            }

            Counter duplexCounter = new Counter(CounterType.Duplex);
            duplexCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.4.1.3.1", this.PrinterDevice);
            duplexCounter.Mono = duplexCounter.Total;
            duplexCounter.Color = 0;
            Statistic.AddCounter(this.PrinterDevice, duplexCounter);

            Counter faxReceivedMono = new Counter(CounterType.FaxReceivedMono);
            faxReceivedMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.PrinterDevice);
            faxReceivedMono.Mono = faxReceivedMono.Total;
            faxReceivedMono.Color = 0;
            Statistic.AddCounter(this.PrinterDevice, faxReceivedMono);

            // The scan-to-FTP counters set only Total, so Mono and Color keep whatever the Counter
            // constructor gives them.
            Counter scanAsBmpToFtp = new Counter(CounterType.ScanAsBMPToFTP);
            scanAsBmpToFtp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, scanAsBmpToFtp);

            Counter scanAsJpegToFtp = new Counter(CounterType.ScanAsJPEGToFTP);
            scanAsJpegToFtp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, scanAsJpegToFtp);

            Counter scanAsTiffToFtp = new Counter(CounterType.ScanAsTIFFToFTP);
            scanAsTiffToFtp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, scanAsTiffToFtp);
        }

        /// <summary>
        /// Removes the leading FIELD=" prefix and every other double quote. For example, with field
        /// "FIRMVER" the text FIRMVER="1.05" becomes 1.05.
        /// </summary>
        private string GetFirmwareFormated(string field, string firmwareResponse)
        {
            return firmwareResponse.Replace($"{field}=\"", "").Replace("\"", "");
        }
    }
}
