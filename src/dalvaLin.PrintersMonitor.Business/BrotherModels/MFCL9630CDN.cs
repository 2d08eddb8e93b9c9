/*
 * Reports capability flags, firmware text, supplies and page counters over SNMP for one device
 * model, layering model-specific data on top of the base class results. LoadSuppliesList and
 * LoadCountersList both call the base implementation first and then edit the lists it left on the
 * PrinterDevice. Supply parsing turns a maintenance response into hex bytes for
 * PrivateMibInfoMaintenance, whose results only update the remaining status of existing
 * cartridges. The counter method removes several base entries and re-adds them from dedicated
 * OIDs, and it decodes the duplex counter from a hex byte string through BrotherHexInfo.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL9630CDN : BrotherStatistics
    {
        public MFCL9630CDN(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads four OIDs, cleans each one with GetFirmware and joins them. Any failure returns an
        /// empty string instead of throwing, including a value whose '=' is its last character,
        /// which makes Substring throw.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                string firmware1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", _printerDevice).ToString();
                firmware1 = GetFirmware(firmware1);

                string firmware2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", _printerDevice).ToString();
                firmware2 = GetFirmware(firmware2);

                string firmware3 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", _printerDevice).ToString();
                firmware3 = GetFirmware(firmware3);

                string firmware4 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", _printerDevice).ToString();
                firmware4 = GetFirmware(firmware4);

                // For cleaned values A, B, C and D, this yields "A B¬C D".
                return firmware1 + " " + firmware2 + "¬" + firmware3 + " " + firmware4;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base call fills _printerDevice.SuppliesList first, and the cartridge updates
            // below search that list.
            base.LoadSuppliesList();

            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice).ToString();

            // Parsing runs only when something other than "0x" and whitespace remains; the
            // retyping loop at the end of the method runs either way.
            if (brInfoMaintenance.Replace("0x", string.Empty).Trim().Length > 0)
            try
            {
                // The first two characters are dropped whenever "0x" appears anywhere in the text.
                if (brInfoMaintenance.Contains("0x"))
                {
                    brInfoMaintenance = brInfoMaintenance.Remove(0, 2);
                }
                string[] values = null;

                // Without " ff" or "-ff" in the text, the OID is re-read as raw bytes and
                // formatted as dash-separated hex. Longest patterns are replaced first, so
                // replacing "01-03-20" early cannot leave the second 20 in "01-03-20-20"
                // unchanged.
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice) as byte[]).Trim();

                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }

                values = brInfoMaintenance.Trim().Split('-');

                if (values.Length == 1)
                {
                    values = brInfoMaintenance.Trim().Split(' ');
                }

                List<byte> btList = new List<byte>();

                // A token that is not a hex byte throws, and the catch below wraps that exception.
                foreach (string b in values)
                {
                    btList.Add(byte.Parse(b, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance privateMibInfoMantenance = new PrivateMibInfoMaintenance(btList);
                privateMibInfoMantenance.DoParser();


                // The loop iterates a copy so that removing from the parser's list does not
                // invalidate the enumerator.
                foreach (var supply in new List<Supply>(privateMibInfoMantenance.SuppliesList))
                {
                    // Entries described as a unit or typed as ink are dropped. Every other entry
                    // copies its StatusRemain onto the first PrintCartridge whose colorant matches
                    // case-insensitively; entries with no such cartridge change nothing. The
                    // parsed list itself is not stored on the device.
                    if (supply.Description.ToLower().Contains("unit") || supply.Type == SupplyType.Ink)
                    {
                        privateMibInfoMantenance.SuppliesList.Remove(supply);
                    }
                    else
                    {
                        var supplyToUpdate = _printerDevice.SuppliesList.Find(x => x.Type == SupplyType.PrintCartridge && x.ColorantValue.ToLower() == supply.ColorantValue.ToLower());

                        if (supplyToUpdate != null)
                        {
                            supplyToUpdate.StatusRemain = supply.StatusRemain;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The new exception carries the raw maintenance text, the original message and the
                // stack trace, but not the original exception type.
                throw new Exception("brInfoMaintenance = " + brInfoMaintenance + "\r\nFalha ao realizar parser do info maintenance: " + exc.Message + " Stack trace: " + exc.StackTrace);
            }

            // Only the first OtherSupplies entry is retyped as TransferUnit, because the return
            // ends the method; later OtherSupplies entries keep their type.
            foreach (var supplie in _printerDevice.SuppliesList)
            {
                if (supplie.Type == SupplyType.OtherSupplies)
                {
                    supplie.Type = SupplyType.TransferUnit;
                    return;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Base counters are loaded first and then pruned. PrintPages keeps only its total, and
            // the four listed types are removed so that the versions added below take their place.
            // PrintedColorPages is not added back.
            base.LoadCountersList();
            // The loop iterates a copy because it removes entries from CountersList.
            foreach (Counter counter in new List<Counter>(_printerDevice.CountersList))
            {
                if (counter.Type == CounterType.PrintPages)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
                else if (counter.Type == CounterType.ReadedMonochromePages || counter.Type == CounterType.Duplex || counter.Type == CounterType.PrintedMonochromePages || counter.Type == CounterType.PrintedColorPages)
                {
                    _printerDevice.CountersList.Remove(counter);
                }
            }

            Counter printPageCounter = new Counter(CounterType.PrintedMonochromePages);
            printPageCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _printerDevice);
            printPageCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice);
            printPageCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, printPageCounter);

            Counter readingPageCounter = new Counter(CounterType.ReadedMonochromePages);
            readingPageCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", _printerDevice);
            readingPageCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", _printerDevice);
            readingPageCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", _printerDevice);
            Statistic.AddCounter(_printerDevice, readingPageCounter);

            Counter printedScanCounter = new Counter(CounterType.PrintedScan);
            // Each of the three OIDs under this branch gets its own counter type instead of one
            // summed total.
            printedScanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, printedScanCounter);

            Counter printScanProcolor = new Counter(CounterType.PrintScanProcolor);
            printScanProcolor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, printScanProcolor);

            Counter printScanProtasks = new Counter(CounterType.PrintScanProtasks);
            printScanProtasks.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, printScanProtasks);

            // The text response only decides whether decoding runs; the values come from the
            // byte-array read below. A response of just "0x" becomes empty after stripping, so
            // decoding is skipped.
            string duplexCounterTimes = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _printerDevice).ToString();
            if (duplexCounterTimes.Contains("0x"))
            {
                duplexCounterTimes = duplexCounterTimes.Remove(0, 2);
            }

            string btList = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _printerDevice) as byte[]).Trim();
                        
            Counter counterPrintedDuplex = new Counter(CounterType.Duplex);
            if (!string.IsNullOrEmpty(duplexCounterTimes))
            {
                // Tries a space separator first, then the dash that BitConverter produces when
                // fewer than two entries come back.
                List<BrotherHexInfo> brDuplexHexInfoList = BrotherHexInfo.Split(btList, ' ', 7);

                if (brDuplexHexInfoList.Count < 2)
                {
                    brDuplexHexInfoList = BrotherHexInfo.Split(btList, '-', 7);
                }

                // Entries with any other Id are ignored; if an Id repeats, the last value wins.
                foreach (BrotherHexInfo brInfo in brDuplexHexInfoList)
                {
                    if (brInfo.Id == Enums.BrotherHexId.TotalDuplexPrint)
                    {
                        counterPrintedDuplex.Total = brInfo.Value;
                    }
                    else if (brInfo.Id == Enums.BrotherHexId.TotalDuplexPrintMono)
                    {
                        counterPrintedDuplex.Mono = brInfo.Value;
                    }
                    else if (brInfo.Id == Enums.BrotherHexId.TotalDuplexPrintColor)
                    {
                        counterPrintedDuplex.Color = brInfo.Value;
                    }
                }
            }

            // The counter is added whether or not decoding ran; when decoding was skipped, none of
            // its fields were set here.
            Statistic.AddCounter(_printerDevice, counterPrintedDuplex);
        }

        /// <summary>
        /// Takes the text starting two characters past the first '=', turns double quotes into
        /// spaces and trims; for example, 'x = "1.05"' yields 1.05. With no '=', IndexOf returns
        /// -1, so only the first character is dropped.
        /// </summary>
        private string GetFirmware(string firmware)
        {
            return firmware.Substring(firmware.IndexOf('=') + 2).Replace('"', ' ').Trim();
        }
    }
}
