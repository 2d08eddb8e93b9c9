/*
 * Collects page counters and supply levels for one printer over SNMP and stores them through
 * Statistic and on the device. Fixed OIDs give the total, black, colour and paper-size counters.
 * The remaining counters are discovered by walking an indexed table: indexes in the type column
 * are probed until one answers empty, then each row's type code is mapped to a CounterType, and
 * its value is read from the value column at the same index. Supplies are parsed from a
 * maintenance byte blob, and the resulting list is pruned before it replaces the device's
 * SuppliesList.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLL6300DW : BrotherStatistics
    {
        public HLL6300DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Total Printed Pages:
            Counter total = new Counter(CounterType.TotalPrinted);
            // OidGeneral comes from BrotherStatistics and supplies the overall page total.
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

            Statistic.AddCounter(this.printerDevice, total);

            //TOTAL A4
            Counter mono = new Counter(CounterType.PaperSize_A4);
            mono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.printerDevice);
            mono.Mono = mono.Total;

            Statistic.AddCounter(this.printerDevice, mono);

            //Total Printed Color
            Counter color = new Counter(CounterType.ColorTotal);
            // The colour total is the sum of three readings; for example, 10, 20 and 5 give 35. No
            // Mono value is set on this counter.
            color.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.printerDevice);
            color.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.printerDevice);
            color.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, color);

            //TOTAL BLACK
            Counter black = new Counter(CounterType.MonoTotal);
            black.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", this.printerDevice);
            black.Mono = black.Total;

            Statistic.AddCounter(this.printerDevice, black);

            //TOTAL OTHERS
            Counter totalA4 = new Counter(CounterType.PaperSize_Others);
            // Two readings are summed and copied into Mono, so this counter counts as black-only.
            totalA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", this.printerDevice);
            totalA4.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.printerDevice);
            totalA4.Mono = totalA4.Total;

            Statistic.AddCounter(this.printerDevice, totalA4);

            // The probe starts at index 1 and stops at the first index whose type column answers
            // empty, leaving _sequenceCopy one past the last filled row. With rows 1 to 4 present,
            // index 5 ends the loop at 5 and rows 1 to 4 are read. If index 1 is empty, the value
            // stays 1 and the for loop below never runs.
            int _sequenceCopy = 0;
            do
            {
                _sequenceCopy++;
            } while (!String.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + _sequenceCopy.ToString(), this.printerDevice).ToString()));

            int _outputTypeResult = 0;

            // Each row's type is queried a second time here, after the probe. A response that is
            // not an integer skips the row without recording a counter.
            for (int _sequenceCounterBase = 1; _sequenceCounterBase < _sequenceCopy; _sequenceCounterBase++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + _sequenceCounterBase.ToString(), this.printerDevice).ToString(), out _outputTypeResult))
                {
                    // The integer type code chooses the CounterType. Several codes share one case
                    // and so produce the same counter type. Any code not listed falls to default,
                    // and nothing is recorded for it.
                    switch (_outputTypeResult)
                    {
                        case 999: 
                            Counter totalCopyType26 = new Counter(CounterType.CopyTray1);
                            // The value is read from the .3. column at the same index as the type
                            // just read from the .2. column; pairing the two columns by index is
                            // what ties each value to its type.
                            totalCopyType26.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            // Mono is filled only for a device that is not colour; on a colour
                            // device it keeps the Counter's default. Every case below applies this
                            // same rule.
                            if (!this.printerDevice.IsColor)
                            {
                                totalCopyType26.Mono = totalCopyType26.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, totalCopyType26);
                            break;
                        case 26:
                        case 893:
                        case 894:
                            Counter Printer893 = new Counter(CounterType.TotalPrinter);
                            Printer893.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                Printer893.Mono = Printer893.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, Printer893);
                            break;
                        case 898:
                            Counter faxTx = new Counter(CounterType.TotalCopy);
                            faxTx.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                faxTx.Mono = faxTx.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, faxTx);
                            break;
                        case 27:
                            Counter totalCopyType27 = new Counter(CounterType.PaperTray2);
                            totalCopyType27.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                totalCopyType27.Mono = totalCopyType27.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, totalCopyType27);
                            break;
                        case 25:
                        case 910:
                            Counter Fax910 = new Counter(CounterType.TotalCopyBook);
                            Fax910.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                Fax910.Mono = Fax910.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, Fax910);
                            break;
                        case 46:
                            Counter totalCopyType46 = new Counter(CounterType.PaperTray3);
                            totalCopyType46.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                totalCopyType46.Mono = totalCopyType46.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, totalCopyType46);
                            break;
                        case 45:
                        case 100:
                        case 899:
                            Counter faxRx = new Counter(CounterType.TotalFax);
                            faxRx.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                faxRx.Mono = faxRx.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, faxRx);
                            break;
                        case 890:
                            Counter totalCopy890 = new Counter(CounterType.CopyPaperTray1);
                            // The value is added to the Total of a freshly created counter, so the
                            // result starts from whatever Counter's constructor sets.
                            totalCopy890.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                totalCopy890.Mono = totalCopy890.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, totalCopy890);
                            break;
                        case 891:
                            Counter copyDuplex = new Counter(CounterType.Duplex);
                            copyDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                copyDuplex.Mono = copyDuplex.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, copyDuplex);
                            break;
                        case 2:
                        case 892:
                            Counter TotalCopyType892 = new Counter(CounterType.TotalOverwrite);

                            // Codes 2 and 892 both produce a TotalOverwrite counter. If both
                            // appear in the table, two counters of that type are added.
                            TotalCopyType892.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                TotalCopyType892.Mono = TotalCopyType892.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, TotalCopyType892);
                            break;
                        case 3:
                        case 909:
                            Counter FaxType909 = new Counter(CounterType.TotalPrintFax);
                            FaxType909.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                FaxType909.Mono = FaxType909.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, FaxType909);
                            break;
                        case 1:
                        case 895:
                            Counter TotalCopyType895 = new Counter(CounterType.CopyTotal);
                            TotalCopyType895.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                TotalCopyType895.Mono = TotalCopyType895.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, TotalCopyType895);
                            break;
                        case 903:
                            Counter TotalCopyType903 = new Counter(CounterType.IDCardCopy);
                            TotalCopyType903.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + _sequenceCounterBase.ToString(), this.printerDevice);

                            if (!this.printerDevice.IsColor)
                            {
                                TotalCopyType903.Mono = TotalCopyType903.Total;
                            }

                            Statistic.AddCounter(this.printerDevice, TotalCopyType903);
                            break;
                        default: break;
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // This is the same blob that is re-read below as a byte array; here only its text form
            // is checked for blankness and for the "ff" marker.
            string _supplyInfoResult = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice).ToString();

            if (_supplyInfoResult.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] _arrayResultToPassParameter = null;

                if (!_supplyInfoResult.ToLower().Contains(" ff") && !_supplyInfoResult.ToLower().Contains("-ff"))
                {
                    // When no "ff" token is found, the raw bytes are reformatted as dash-separated
                    // hex, and the runs after the 01-04, 01-03 and 01-02 prefixes are rewritten
                    // longest first. That order keeps a shorter pattern from breaking up a longer
                    // run before the longer pattern is tried.
                    _supplyInfoResult = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", this.printerDevice) as byte[]).Trim();
                    _supplyInfoResult = _supplyInfoResult.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    _supplyInfoResult = _supplyInfoResult.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    _supplyInfoResult = _supplyInfoResult.Replace("01-02-20", "01-02-00");
                }

                _arrayResultToPassParameter = _supplyInfoResult.Trim().Split('-');

                if (_arrayResultToPassParameter.Length == 1)
                {
                    // No dash means the blob is space-separated text, so it is split on spaces
                    // instead.
                    _arrayResultToPassParameter = _supplyInfoResult.Trim().Split(' ');
                }

                List<byte> _arrayResult = new List<byte>();

                foreach (string _str in _arrayResultToPassParameter)
                {
                    // Any token that is not valid hex, or is too large for a byte, throws, and the
                    // exception leaves the method.
                    _arrayResult.Add(byte.Parse(_str, NumberStyles.HexNumber));
                }

                PrivateMibInfoMaintenance _privateMibInfoMaintenance = new PrivateMibInfoMaintenance(_arrayResult);

                _privateMibInfoMaintenance.DoParser();

                // A copy of the parsed list is put on the device. The loops below enumerate this
                // copy while removing from the parser's own list, so removal never modifies the
                // collection being enumerated.
                this.printerDevice.SuppliesList = new List<Supply>(_privateMibInfoMaintenance.SuppliesList);

                foreach (Supply _supply in this.printerDevice.SuppliesList)
                {
                    // Only the first supply whose lower-cased description contains "fuser unit" is
                    // removed; the break stops after one match.
                    if (_supply.Description.ToLower().IndexOf("fuser unit") > -1)
                    {
                        _privateMibInfoMaintenance.SuppliesList.Remove(_supply);
                        break;
                    }
                }

                foreach (Supply _supply in this.printerDevice.SuppliesList)
                {
                    // Only the first match is removed, in the same way as the fuser unit above.
                    if (_supply.Description.ToLower().IndexOf("laser unit") > -1)
                    {
                        _privateMibInfoMaintenance.SuppliesList.Remove(_supply);
                        break;
                    }
                }

                foreach (Supply _supply in this.printerDevice.SuppliesList)
                {
                    // There is no break here, so every supply whose description contains the
                    // substring "ink" is removed, wherever it appears in the text.
                    if (_supply.Description.ToLower().IndexOf("ink") > -1)
                    {
                        _privateMibInfoMaintenance.SuppliesList.Remove(_supply);
                    }
                }

                // The device list is replaced by the pruned parser list, so the temporary copy is
                // discarded. For example, parsed Toner, Drum, Fuser Unit and Laser Unit leave
                // Toner and Drum. Unlike the counters, supplies are not passed to Statistic here.
                this.printerDevice.SuppliesList = _privateMibInfoMaintenance.SuppliesList;
            }
            catch
            {
                throw;
            }
        }
    }
}
