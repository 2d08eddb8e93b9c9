/*
 * Reads page counters and supply levels for one printer over SNMP and records them through
 * Statistic. The constructor stores the device in the inherited printerDevice field, and every
 * later query targets it, so construction must come before LoadCountersList or LoadSuppliesList.
 * Counters come from fixed OIDs, one reading or a sum of two per counter. Supplies come from a
 * single maintenance blob: it is normalised into bytes, parsed by PrivateMibInfoMaintenance, and
 * filtered before being added. If the blob is blank, the inherited supply logic runs instead.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLL6250DN
        : BrotherStatistics
    {
        public HLL6250DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Total Printed Pages:
            Counter total = new Counter(CounterType.TotalPrinted);
            // OidGeneral is inherited from BrotherStatistics, so the total-pages counter uses the
            // base class's OID rather than a model-specific one.
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

            Statistic.AddCounter(this.printerDevice, total);

            //TOTAL BLACK
            Counter black = new Counter(CounterType.MonoTotal);
            black.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", this.printerDevice);
            // Mono is set to Total because this reading is treated as all-black output.
            black.Mono = black.Total;

            Statistic.AddCounter(this.printerDevice, black);

            //TOTAL A4
            Counter totalA4 = new Counter(CounterType.PaperSize_A4);
            totalA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.printerDevice);
            totalA4.Mono = totalA4.Total;

            Statistic.AddCounter(this.printerDevice, totalA4);

            //TOTAL OTHERS
            Counter totalOthers = new Counter(CounterType.PaperSize_Others);
            // Two separate readings are added into one counter; for example, 120 and 30 give a
            // Total of 150.
            totalOthers.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", this.printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, totalOthers);

            //Total Copy
            Counter totalCopy = new Counter(CounterType.TotalCopy);
            totalCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, totalCopy);

            //Total Print Faxes
            Counter totalFax = new Counter(CounterType.TotalPrintFax);
            totalFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, totalFax);

            //Total Faxes
            Counter totalFaxes = new Counter(CounterType.TotalFax);
            totalFaxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, totalFaxes);

            //Total Scan to PC
            Counter totalScanPC = new Counter(CounterType.TotalScanPC);
            totalScanPC.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, totalScanPC);

            //Total Copy Book
            Counter totalBook = new Counter(CounterType.TotalCopyBook);
            totalBook.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.5", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, totalBook);

            //Total Card ID
            Counter totalIDCopy = new Counter(CounterType.TotalIDCardCopy);
            totalIDCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.6", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, totalIDCopy);
        }

        public override void LoadSuppliesList()
        {
            // The string form is read first only to decide which path to take; a blank or
            // whitespace-only result means there is no maintenance data to parse.
            string _supplyInfoResult = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice).ToString();

            if (_supplyInfoResult.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] _arrayResultToPassParameter = null;

                // If the text has no "ff" token after a space or dash, it is not taken as a hex
                // dump. The value is then fetched again as raw bytes and formatted by
                // BitConverter.ToString into dash-joined uppercase pairs, e.g. bytes 1 and 4
                // become "01-04".
                if (!_supplyInfoResult.ToLower().Contains(" ff") && !_supplyInfoResult.ToLower().Contains("-ff"))
                {
                    _supplyInfoResult = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice) as byte[]).Trim();
                    // The longest pattern is replaced first so a whole run is rewritten. If
                    // "01-04-20" ran first, "01-04-20-20-20" would become "01-04-00-20-20", and
                    // the longer patterns would then no longer match.
                    _supplyInfoResult = _supplyInfoResult.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    _supplyInfoResult = _supplyInfoResult.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    _supplyInfoResult = _supplyInfoResult.Replace("01-02-20", "01-02-00");
                }

                // The blob is split on dashes. A single element means no dash was present, so the
                // text is taken to be space-separated and split again.
                _arrayResultToPassParameter = _supplyInfoResult.Trim().Split('-');

                if (_arrayResultToPassParameter.Length == 1)
                {
                    _arrayResultToPassParameter = _supplyInfoResult.Trim().Split(' ');
                }

                List<byte> _arrayResult = new List<byte>();

                foreach (string _str in _arrayResultToPassParameter)
                {
                    // Each token is parsed as hex. A token that is not valid hex, or that exceeds
                    // a byte, throws, and the exception reaches the caller.
                    _arrayResult.Add(byte.Parse(_str, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance _privateMibInfoMaintenance = new PrivateMibInfoMaintenance(_arrayResult);
                _privateMibInfoMaintenance.DoParser();

                foreach (Supply _supply in _privateMibInfoMaintenance.SuppliesList)
                {
                    // Only toner and toner-kit types are kept, plus descriptions equal to "fuser"
                    // or "laser" or containing "pf kit", compared in lower case. Every other
                    // parsed supply is dropped.
                    if (_supply.Type == SupplyType.TonerKit ||
                        _supply.Type == SupplyType.Toner || 
                        _supply.Description.ToLower().Equals("fuser") || 
                        _supply.Description.ToLower().Contains("pf kit") || 
                        _supply.Description.ToLower().Equals("laser"))
                    {
                        Statistic.AddSupply(this.printerDevice, _supply);
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
