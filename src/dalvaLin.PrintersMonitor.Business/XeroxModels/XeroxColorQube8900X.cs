/*
 * Reads firmware, supply and counter data over SNMP for one Xerox device. LoadCountersList first
 * calls GetSubUnit, which walks hrDeviceDescr and sorts device indexes by keyword into copy, fax,
 * internet-fax and scanner slots. It then splices those indexes into Xerox enterprise OIDs shaped
 * .1.3.6.1.4.1.253.8.53.13.2.1.6.U.20.N, where U is a unit index and N a counter number, and
 * registers each counter through Statistic.AddCounter. Counters tied to a discovered unit are
 * added only when that unit is found, while units 1 and 12 are read unconditionally.
 * GetFirmwareVersion and LoadSuppliesList read software and supply descriptions from the standard
 * MIBs.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorQube8900X : XeroxStatistics
    {
        /// <summary>
        /// Every SNMP read in this class targets the device stored here.
        /// </summary>
        public XeroxColorQube8900X(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Joins hrSWInstalledName entries 2, 6, 13, 10, 11, 4, 9, 12, 8, 5 and 3, in that
            // order, with '¬' and no labels. Every ';' in each part becomes ':', so a reading
            // "a;b" appears as "a:b".
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.6", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.13", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.10", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.11", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.4", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.9", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.12", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.8", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.5", this.printerDevice).ToString().Replace(";", ":") +
                   "¬" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", this.printerDevice).ToString().Replace(";", ":");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in printerDevice.SuppliesList)
            {
                // The six checks are separate ifs, and each tests the Description as it stands
                // after the earlier branches. A replacement text that contains a later keyword is
                // therefore rewritten again by that branch.
                if (item.Description.ToLower().Contains("black"))
                {
                    // Replaces the description with prtMarkerSuppliesDescription for supply index
                    // 1 and sets the colorant name. The branches below do the same for indexes 2
                    // to 6.
                    item.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                    item.ColorantValue = "Black";
                }
                if (item.Description.ToLower().Contains("cyan"))
                {
                    item.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
                    item.ColorantValue = "Cyan";

                }
                if (item.Description.ToLower().Contains("magenta"))
                {
                    item.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.printerDevice).ToString();
                    item.ColorantValue = "Magenta";
                }
                if (item.Description.ToLower().Contains("yellow"))
                {
                    item.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.printerDevice).ToString();
                    item.ColorantValue = "Yellow";
                }
                if (item.Description.ToLower().Contains("wastetray"))
                {
                    item.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", this.printerDevice).ToString();
                    // The waste tray and cleaning unit carry no colorant, so both get NoApply.
                    item.ColorantValue = "NoApply";
                }
                if (item.Description.ToLower().Contains("cleaning"))
                {
                    item.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", this.printerDevice).ToString();
                    item.ColorantValue = "NoApply";
                }
            }
        }

        // Obter o total de contagem
        public override void LoadCountersList()
        {
            // Subunidades da impressora
            string[] result = new string[6];

            // Especificação do padrão
            string _CounterType_UnidadesA4 = "1";

            // Variáveis
            string _CounterType_CopyA4 = string.Empty;
            string _CounterType_ClearFaxA4 = string.Empty;
            string _CounterType_InternetFaxA4 = string.Empty;
            string _CounterType_ScanMailboxA4 = string.Empty;
            string _CounterType_UnidadesA3 = string.Empty;

            // 1.3.6.1.2.1.25.3.2
            string _HRdevice = "1.3.6.1.2.1.25.3.2.1.3";

            // GetSubUnit fills only slots 0-4. A slot with no matching device is empty, so its
            // Length > 0 check below fails and the variable stays empty.
            result = GetSubUnit(_HRdevice);

            if (result[0] != null && result[0].Length > 0)
            {
                // Slot 0 is the device whose description contains "copy". If that index is 138,
                // the reads below use .1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.5 and .20.27.
                _CounterType_CopyA4 = result[0]; //1.3.6.1.4.1.253.8.53.13.2.1.6.138.20
            }

            if (result[1] != null && result[1].Length > 0)
            {
                _CounterType_ClearFaxA4 = result[1]; //1.3.6.1.4.1.253.8.53.13.2.1.6.104.20
            }

            if (result[2] != null && result[2].Length > 0)
            {
                _CounterType_InternetFaxA4 = result[2]; //1.3.6.1.4.1.253.8.53.13.2.1.6.139.20
            }

            if (result[3] != null && result[3].Length > 0)
            {
                _CounterType_ScanMailboxA4 = result[3]; //1.3.6.1.4.1.253.8.53.13.2.1.6.135.20
            }

            if (result[4] != null && result[4].Length > 0)
            {
                _CounterType_UnidadesA3 = result[4];
            }

            Counter ColorfulImpressionsColor = new Counter(CounterType.ColorfulImpressionsColor);
            // The total comes from the inherited OidGeneral OID, and no mono or colour split is
            // read.
            ColorfulImpressionsColor.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, ColorfulImpressionsColor);

            Counter totalImpressions = new Counter(CounterType.Impressions);
            totalImpressions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.8", printerDevice);
            totalImpressions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.30", printerDevice);
            // The total is summed here rather than read, e.g. Mono 3000 from .20.8 plus Color 1200
            // from .20.30 gives 4200.
            totalImpressions.Total = totalImpressions.Mono + totalImpressions.Color;
            Statistic.AddCounter(printerDevice, totalImpressions);

            Counter copyImpressions = new Counter(CounterType.CopyImpressions);
            copyImpressions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.4", printerDevice);
            copyImpressions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.26", printerDevice);
            copyImpressions.Total = copyImpressions.Mono + copyImpressions.Color;
            Statistic.AddCounter(printerDevice, copyImpressions);

            Counter copyImpressionsA4 = new Counter(CounterType.CopyImpressionsA4);

            // The copy unit's readings are stored first and unit 1's are then added with +=. If
            // the copy unit gives Mono 500 and unit 1 gives 200, the A4 copy Mono is 700.
            if (_CounterType_CopyA4.Length > 0)
            {
                copyImpressionsA4.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_CopyA4}.20.5", printerDevice);
                copyImpressionsA4.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_CopyA4}.20.27", printerDevice);
            }

            // _CounterType_UnidadesA4 is fixed at "1", so these reads go to .6.1.20.9 and
            // .6.1.20.31 whether or not a copy unit was found.
            copyImpressionsA4.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_UnidadesA4}.20.9", printerDevice);
            copyImpressionsA4.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_UnidadesA4}.20.31", printerDevice);
            copyImpressionsA4.Total = copyImpressionsA4.Mono + copyImpressionsA4.Color;
            Statistic.AddCounter(printerDevice, copyImpressionsA4);

            Counter scanMailboxA4 = new Counter(CounterType.ScanMailboxA4);
            scanMailboxA4.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_UnidadesA4}.20.44", printerDevice);
            scanMailboxA4.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_UnidadesA4}.20.43", printerDevice);
            scanMailboxA4.Total = scanMailboxA4.Mono + scanMailboxA4.Color;
            Statistic.AddCounter(printerDevice, scanMailboxA4);

            // The A3 scanning counter exists only when a copy unit was discovered, and it reads
            // that unit's .20.6 and .20.28.
            if (_CounterType_CopyA4.Length > 0)
            {
                Counter unidadesA3Scanning = new Counter(CounterType.UnidadesA3Scanning);
                unidadesA3Scanning.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_CopyA4}.20.6", printerDevice);
                unidadesA3Scanning.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_CopyA4}.20.28", printerDevice);
                unidadesA3Scanning.Total = unidadesA3Scanning.Mono + unidadesA3Scanning.Color;
                Statistic.AddCounter(printerDevice, unidadesA3Scanning);
            }

            Counter unidadesA4Scanning = new Counter(CounterType.UnidadesA4Scanning);
            unidadesA4Scanning.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_UnidadesA4}.20.10", printerDevice);
            unidadesA4Scanning.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_UnidadesA4}.20.32", printerDevice);
            unidadesA4Scanning.Total = unidadesA4Scanning.Mono + unidadesA4Scanning.Color;
            Statistic.AddCounter(printerDevice, unidadesA4Scanning);

            Counter unidadesAnomalia = new Counter(CounterType.UnidadesAnomalia);
            // Unit 12 is fixed here and is not taken from discovery.
            unidadesAnomalia.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.19", printerDevice);
            Statistic.AddCounter(printerDevice, unidadesAnomalia);

            // Added only when an internet-fax unit was found, and it reads that unit's .20.17.
            if (_CounterType_InternetFaxA4.Length > 0)
            {
                Counter unitsFaxReceived = new Counter(CounterType.UnitsFaxReceived);
                unitsFaxReceived.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_InternetFaxA4}.20.17", printerDevice);
                Statistic.AddCounter(printerDevice, unitsFaxReceived);
            }

            // The whole counter is skipped when neither fax unit was discovered, so the fixed
            // units 138, 139 and 104 are not read in that case either.
            if (_CounterType_ClearFaxA4.Length > 0 || _CounterType_InternetFaxA4.Length > 0)
            {
                // This sums .20.13 from the discovered fax units and also from the fixed units
                // 138, 139 and 104. A fixed unit already found by discovery is not read again.
                Counter unidadesDigitalização = new Counter(CounterType.UnidadesDigitalização);
                if (_CounterType_ClearFaxA4.Length > 0)
                    unidadesDigitalização.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_ClearFaxA4}.20.13", printerDevice);
                if (_CounterType_InternetFaxA4.Length > 0)
                    unidadesDigitalização.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_InternetFaxA4}.20.13", printerDevice);
                // Example: a clear fax at 104 and an internet fax at 139 are read through
                // discovery. This line then adds 138, while the next two tests skip 139 and 104,
                // so each of the three units counts once.
                if (_CounterType_ClearFaxA4 != "138" && _CounterType_InternetFaxA4 != "138")
                    unidadesDigitalização.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13", printerDevice);
                if (_CounterType_ClearFaxA4 != "139" && _CounterType_InternetFaxA4 != "139")
                    unidadesDigitalização.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13", printerDevice);
                if (_CounterType_ClearFaxA4 != "104" && _CounterType_InternetFaxA4 != "104")
                    unidadesDigitalização.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);
                Statistic.AddCounter(printerDevice, unidadesDigitalização);
            }

            // Both counters below exist only when a scanner unit was found. This one sums that
            // unit's .20.11, .20.12 and .20.21, e.g. 10 + 5 + 2 = 17.
            if (_CounterType_ScanMailboxA4.Length > 0)
            {
                Counter unidadesA3FaxReceived = new Counter(CounterType.UnidadesA3FaxReceived);
                unidadesA3FaxReceived.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_ScanMailboxA4}.20.11", printerDevice);
                unidadesA3FaxReceived.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_ScanMailboxA4}.20.12", printerDevice);
                unidadesA3FaxReceived.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_ScanMailboxA4}.20.21", printerDevice);
                Statistic.AddCounter(printerDevice, unidadesA3FaxReceived);

                Counter unidadesTransmitidasLAN = new Counter(CounterType.UnidadesTransmitidasLAN);
                unidadesTransmitidasLAN.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{_CounterType_ScanMailboxA4}.20.66", printerDevice);
                Statistic.AddCounter(printerDevice, unidadesTransmitidasLAN);
            }

            // These three read unit 1's .80, .81 and .82 directly. Unlike XeroxColorQube8900S, the
            // A3 total here is the raw .80 value with no .34 subtraction.
            Counter colorModeTotalA3 = new Counter(CounterType.ColorModeTotalA3);
            colorModeTotalA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", printerDevice);
            Statistic.AddCounter(printerDevice, colorModeTotalA3);

            Counter colorModeTotalBW = new Counter(CounterType.ColorModeTotalBW);
            colorModeTotalBW.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.81", printerDevice);
            Statistic.AddCounter(printerDevice, colorModeTotalBW);

            Counter colorModeTotalColor = new Counter(CounterType.ColorModeTotalColor);
            colorModeTotalColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.82", printerDevice);
            Statistic.AddCounter(printerDevice, colorModeTotalColor);
        }

        #region Métodos Auxiliares

        /// <summary>
        /// This walks the hrDeviceDescr column with GET-NEXT, keyed by device index. It returns
        /// slots for copy, fax, internet fax, scanner, and another fax slot. Unmatched slots stay
        /// empty.
        /// </summary>
        private string[] GetSubUnit(string hrDesc)
        {
            // OID da Impressora
            string _file = hrDesc;

            // Variáveis auxiliares
            string _resultDescription = string.Empty;
            // All five slots start as empty strings, so a caller can test Length without meeting
            // null for an unmatched slot.
            string[] index = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
            int _length = 0;
            // Maps each device index, the last arc of a walked OID, to its description.
            Dictionary<int, string> result = new Dictionary<int, string>();

            // Pegar Descrições até não conseguir mais
            while (true)
            {

                try
                {
                    // hrDesc is passed by ref and read back as the OID the walk reached, which
                    // drives both the stop test and the index parse.
                    SnmpHelper.GetNextResponse(ref hrDesc, printerDevice);

                    // Caso seja um OID diferente, dar parada no laço
                    if (hrDesc.IndexOf(_file.Substring(0, _file.LastIndexOf("."))) == -1)
                    {
                        // The kept prefix is _file minus its last arc, "1.3.6.1.2.1.25.3.2.1", so
                        // the walk stops when it leaves that subtree rather than when it leaves
                        // the descr column alone.
                        break;
                    }

                    // Takes the text after the last dot as the device index:
                    // "1.3.6.1.2.1.25.3.2.1.3.138" becomes ".138", then "138", then 138. A
                    // non-numeric arc throws, and the catch ends the walk.
                    _length = Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));

                }
                catch
                {
                    break;
                }

                try
                {
                    if (_length != 0)
                        _resultDescription = SnmpHelper.GetResponse("." + hrDesc, printerDevice).ToString();

                }
                catch
                {
                    // A failed description read sets hrDesc to null, which keeps this index out of
                    // the dictionary.
                    hrDesc = null;
                }

                try
                {
                    if (hrDesc != null)
                        result.Add(_length, _resultDescription);

                }
                catch
                {
                    // Dictionary.Add throws on a repeated index, so the first index seen twice
                    // ends the loop here, as when the walk passes into a later column of the same
                    // table.
                    break;
                }
            }

            //Identificar a posição das subunidades
            foreach (KeyValuePair<int, string> kvp in result)
            {
                // Branch order decides the slot. A description with "copy" goes to slot 0 even if
                // it also holds "fax", and "scann" is tested before either fax branch. A later
                // match for the same slot overwrites an earlier one.
                if (kvp.Value.ToLower().IndexOf("copy") > -1)
                {
                    // Indexes are kept as text so they can be spliced straight into counter OIDs.
                    index[0] = kvp.Key.ToString();
                }
                else if (kvp.Value.ToLower().IndexOf("scann") > -1)
                {
                    index[3] = kvp.Key.ToString(); ;
                }
                else if (kvp.Value.ToLower().IndexOf("fax") > -1 && (kvp.Value.ToLower().IndexOf("internet") == -1))
                {
                    // Slot 1 takes fax descriptions without "internet", and slot 2 takes those
                    // with it.
                    index[1] = kvp.Key.ToString(); ;
                }
                else if (kvp.Value.ToLower().IndexOf("fax") > -1 && (kvp.Value.ToLower().IndexOf("internet") > -1))
                {
                    index[2] = kvp.Key.ToString(); ;
                }
                else if (kvp.Value.ToLower().IndexOf("fax") > -1)
                {
                    index[4] = kvp.Key.ToString();
                }
            }

            return index;
        }

        #endregion
    }
}
