/*
 * Reads page, copy, scan and fax counters and the supplies of this Brother model over SNMP,
 * replacing the base BrotherStatistics behaviour for both. LoadCountersList builds one Counter per
 * reading, fills Total and, where it can, a mono/colour split, and passes each to
 * Statistic.AddCounter. It ends by walking a table of rows whose type codes choose the counter
 * type. LoadSuppliesList reads a private byte block, parses it as hex bytes for
 * PrivateMibInfoMaintenance, and falls back to the base implementation when the device returns
 * nothing. Both methods query the device held in _printerDevice, which the constructor must set
 * first.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL3040CN : BrotherStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP call is made against; nothing is queried here
        /// apart from the debug log line.
        /// </summary>
        public HL3040CN(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are added in a fixed order: Imprps, Copias, Escaneos, Faxes, Total, then one
        /// for each recognised row of the counter table.
        /// </summary>
        public override void LoadCountersList()
        {
            var general = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Imprps);
            // Imprps gets only a Total from OidGeneral, with no mono/colour split; the same OID is
            // read again further down for the Total counter.
            general.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, general);

            var colors = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Copias);
            colors.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice); //total y no clasifica
            // Mono starts equal to Total, so a device reporting no colour count is treated as all
            // mono.
            colors.Mono = colors.Total;
            colors.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", _printerDevice);//cara colores
            // The split applies only when the colour reading is positive. With Total 500 and Color
            // 120, Mono becomes 380; with Color 0 or a negative reading, Mono stays 500.
            if (colors.Color > 0)
            {
                colors.Mono = colors.Total - colors.Color;
            }
            Statistic.AddCounter(_printerDevice, colors);

            var scans = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Escaneos);
            // Scans are the sum of three readings at indexes 1, 2 and 3 on the same branch, and
            // each is added even when it is zero.
            scans.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _printerDevice);
            scans.Total+= dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _printerDevice);
            scans.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, scans);

            var faxs = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Faxes);
            // The fax count sits on the same branch as the copy readings above, at index 3.
            faxs.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, faxs);

            var pages = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Total);

            // BitConverter.ToString turns the raw block into hex pairs joined by dashes, so bytes
            // 0x0A,0xFF become "0A-FF". The labelled mono/colour totals are taken from that text
            // below.
            var counterPageCountBytes = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _printerDevice);
            var counterPageCountHex = System.BitConverter.ToString(counterPageCountBytes as byte[]);
            pages.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            // When OidGeneral gives zero or less, a second OID is used for Total, before the
            // mono/colour split is made against it.
            if (pages.Total <= 0)
            {
                pages.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.31.1.3.1", _printerDevice);
            }
            if (!string.IsNullOrEmpty(counterPageCountBytes.ToString()))
            {
                // BrotherHexInfo.Split is tried first with a space separator and, if that gives
                // fewer than two labels, again with a dash. A null result becomes an empty list,
                // so the loop then does nothing.
                var labels = dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers.BrotherHexInfo.Split(counterPageCountHex, ' ', 7) ?? [];
                if (labels.Count < 2)
                {
                    labels = dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers.BrotherHexInfo.Split(counterPageCountHex, '-', 7) ?? [];
                }
                // A label overrides the split worked out from Total. TotalColor sets Color and
                // derives Mono; TotalMono sets Mono and derives Color. With Total 1000 and a
                // TotalColor value of 300, Color is 300 and Mono 700. If both kinds appear, the
                // one later in the list sets both fields.
                foreach (var label in labels)
                {
                    if (label.Id == dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums.BrotherHexId.TotalColor)
                    {
                        pages.Color = label.Value;
                        pages.Mono = pages.Total - pages.Color;
                    }
                    else if (label.Id == dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums.BrotherHexId.TotalMono)
                    {
                        pages.Mono = label.Value;
                        pages.Color = pages.Total - pages.Mono;
                    }
                }
            }
            // For a device not flagged as colour, Mono is forced to Total whatever the labels
            // said, while Color keeps the value the labels gave it.
            if (!_printerDevice.IsColor)
            {
                pages.Mono = pages.Total;
            }
            Statistic.AddCounter(_printerDevice, pages);

            // onRows ends one past the last consecutive row whose type reading is non-empty;
            // counting stops at the first empty index.
            var onRows = 0;
            var rowTypePrintCounters = 0;
            // Example: rows 1 to 3 answer and row 4 is empty, so onRows ends at 4 and the loop
            // below visits 1..3. If row 1 is already empty, onRows is 1 and no rows are processed.
            do
            {
                onRows++;
            } while (!string.IsNullOrEmpty(dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + onRows, _printerDevice).ToString()));
            
            // Each row's type is read again here. A row whose type is not an integer, or whose
            // code is not in the switch, adds no counter.
            for (int i = 1; i < onRows; i++)
            {
                if (int.TryParse(dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i, _printerDevice).ToString(), out rowTypePrintCounters))
                {
                    // Type codes map onto counter types, and several codes share one type (26, 893
                    // and 894 all become Impresiones), so the same counter type can be added more
                    // than once. Every case reads its value from the same row index in the .3
                    // column and sets Mono to Total only for devices not flagged as colour; colour
                    // devices get Total alone.
                    switch (rowTypePrintCounters)
                    {
                        case 999:
                            dalvaLin.Monitor.Business.Counters.Counter counterImgpm = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.AlimentadorImpresiones);
                            counterImgpm.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterImgpm.Mono = counterImgpm.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterImgpm);
                            break;
                        case 26:
                        case 893:
                        case 894:
                            dalvaLin.Monitor.Business.Counters.Counter counterPrins = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Impresiones);
                            counterPrins.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterPrins.Mono = counterPrins.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterPrins);
                            break;
                        // Code 898 is kept apart from the other print codes and goes to its own
                        // Impresiones_2 counter.
                        case 898:
                            dalvaLin.Monitor.Business.Counters.Counter counterPrint = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Impresiones_2);
                            counterPrint.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterPrint.Mono = counterPrint.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterPrint);
                            break;
                        case 27:
                            dalvaLin.Monitor.Business.Counters.Counter counterEsc = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Escaneos);
                            counterEsc.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterEsc.Mono = counterEsc.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterEsc);
                            break;
                        case 25:
                        case 910:
                            dalvaLin.Monitor.Business.Counters.Counter counterCopi = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Copias);
                            counterCopi.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterCopi.Mono = counterCopi.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterCopi);
                            break;
                        case 46:
                            dalvaLin.Monitor.Business.Counters.Counter counterImPC = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesLargas);
                            counterImPC.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterImPC.Mono = counterImPC.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterImPC);
                            break;
                        case 45:
                        case 100:
                        case 899:
                            dalvaLin.Monitor.Business.Counters.Counter counterImPG = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesGrandes);
                            counterImPG.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterImPG.Mono = counterImPG.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterImPG);
                            break;
                        case 890:
                            dalvaLin.Monitor.Business.Counters.Counter counterAtS = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.AtascosSimplex);
                            counterAtS.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterAtS.Mono = counterAtS.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterAtS);
                            break;
                        case 891:
                            dalvaLin.Monitor.Business.Counters.Counter counterAtD = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.AtascosDuplex);
                            counterAtD.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterAtD.Mono = counterAtD.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterAtD);
                            break;
                        // Codes 2/892 and 3/909 separate simplex from duplex prints, and 1/895
                        // below go to Multiple.
                        case 2:
                        case 892:
                            dalvaLin.Monitor.Business.Counters.Counter counterInS = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesSimplex);
                            counterInS.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterInS.Mono = counterInS.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterInS);
                            break;
                        case 3:
                        case 909:
                            dalvaLin.Monitor.Business.Counters.Counter counterInD = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesDuplex);
                            counterInD.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterInD.Mono = counterInD.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterInD);
                            break;
                        case 1:
                        case 895:
                            dalvaLin.Monitor.Business.Counters.Counter counterInM = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Multiple);
                            counterInM.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterInM.Mono = counterInM.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterInM);
                            break;
                        case 903:
                            dalvaLin.Monitor.Business.Counters.Counter counterImGSNPC = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpGrandesSinPagColor);
                            counterImGSNPC.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            if (!_printerDevice.IsColor)
                            {
                                counterImGSNPC.Mono = counterImGSNPC.Total;
                            }
                            Statistic.AddCounter(_printerDevice, counterImGSNPC);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The private block decoded by PrivateMibInfoMaintenance replaces
        /// _printerDevice.SuppliesList. Every entry whose description contains "unit" is then
        /// dropped.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // This text read serves only to check that the device answers and to quote the raw
            // reply in the error message.
            var counterBytesLength = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice).ToString();
            // A blank or whitespace-only reply hands the job to the base class and skips the
            // private parser entirely.
            if (counterBytesLength.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] suppliesBytes = null;
                // The same OID is read again as raw bytes and turned into dashed hex. Splitting on
                // '-' gives one token per byte, and the space split covers text that has no
                // dashes.
                string newBytes = System.BitConverter.ToString(dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice) as byte[]).Trim();
                suppliesBytes = newBytes.Trim().Split('-');
                if (suppliesBytes.Length == 1)
                {
                    suppliesBytes = newBytes.Trim().Split(' ');
                }

                System.Collections.Generic.List<byte> values = new System.Collections.Generic.List<byte>();
                // Each token is parsed as a hex byte. A token that is not hex, or is above FF,
                // makes byte.Parse throw, which ends in the catch below.
                foreach (var s in suppliesBytes)
                {
                    values.Add(byte.Parse(s, System.Globalization.NumberStyles.HexNumber));
                }
                dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance engine = new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance(values);
                engine.DoParser();
                _printerDevice.SuppliesList = engine.SuppliesList;
            }
            catch (System.Exception ex)
            {
                // Any failure while splitting, parsing or decoding is thrown again as a plain
                // Exception carrying the model, the resolved IP, the original message and the
                // first text reply.
                throw new System.Exception($"An error occurred while trying to parse the bytes for printer supplies capture => {_printerDevice.Model}({_printerDevice.IpAddressResolved}), Exception: {ex.Message}\r\n {counterBytesLength}");
            }

            // The loop walks the original list while removing from a copy, because removing from a
            // List during its own enumeration would throw. The match ignores case, so "Drum Unit"
            // is removed and "Black Toner" stays.
            var tempSupplies = new System.Collections.Generic.List<dalvaLin.Monitor.Business.Supplies.Supply>(_printerDevice.SuppliesList);
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("unit") > -1)
                {
                    tempSupplies.Remove(supply);
                }
            }
            // The filtered copy becomes the device's list, so the engine's list object is replaced
            // rather than edited.
            _printerDevice.SuppliesList = tempSupplies;
        }
    }
}
