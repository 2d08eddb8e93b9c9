/*
 * Chooses a statistics class for a printer from its model name and reads device data over SNMP:
 * duplex, fax, scan and copier flags, firmware, serial number, page counters and supply levels.
 * GetOkidataInstance first settles printerDevice.Model, then maps it to a model class, and the
 * methods below are the readers those classes inherit. Each reader queries through SnmpHelper with
 * the same _printerDevice and writes results back onto it, either as flags or through AddCounter
 * and AddSupply. LoadCountersList calls LoadOidList to learn tray indexes before reading tray
 * counters. LoadSuppliesList builds SuppliesList first, then makes three more passes over it that
 * depend on that order.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Base for every model class created in GetOkidataInstance, since each switch branch assigns
    /// its new object to an OkidataStatistics variable; those classes receive the readers defined
    /// here.
    /// </summary>
    public abstract class OkidataStatistics : Statistic
    {
        #region Get

        /// <summary>
        /// Returns a new statistics object for the device, picking the class from the lower-cased
        /// model name; a name that matches no case gets OkidataDefaultModel, so the result is never
        /// null.
        /// </summary>
        internal static OkidataStatistics GetOkidataInstance(PrinterDevice printerDevice)
        {
            // Model is lower-cased right after this call, so LoadModelName must leave it non-null;
            // the ref lets it replace the device reference as well as its fields.
            LoadModelName(ref printerDevice);

            // For these three short names the model is read again from OidModel and overwritten
            // before the switch, so the switch sees the device's reply rather than the short name;
            // the switch has separate "es7170 mfp" and "es7470 mfp" entries that such a reply can
            // match.
            if (printerDevice.Model.ToLower() == "cx3535")
                printerDevice.Model = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();

            if (printerDevice.Model.ToLower() == "es7170")            
                printerDevice.Model = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
            
            if(printerDevice.Model.ToLower() == "es7470")            
                printerDevice.Model = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
            

            OkidataStatistics NewOkidataStatistics;
            // Matching is exact after ToLower, so spacing counts: "ml 1032ps" and "ml1032ps" are
            // both listed, and "data corp b6200" must match with its spaces. Several names share
            // one class, for example c7400 through b4200 all create Z001.
            switch (printerDevice.Model.ToLower())
            {
                case "es8460":
                case "es8461":
                case "es8451":
                    NewOkidataStatistics = new Z015(printerDevice);
                    break;
                case "b420":
                    NewOkidataStatistics = new B420(printerDevice);
                    break;
                case "b410":
                case "b440":
                    NewOkidataStatistics = new Z016(printerDevice);
                    break;
                case "b431":
                    NewOkidataStatistics = new B431(printerDevice);
                    break;
                case "b430":
                    NewOkidataStatistics = new B430(printerDevice);
                    break;
                case "c7400":
                case "c7200":
                case "c9400":
                case "c9200":
                case "ml 1032ps":
                case "ml1032ps":
                case "c7500":
                case "c7550":
                case "c7300":
                case "c7363":
                case "c9500":
                case "c9300":
                case "b4300":
                case "b4200":
                    NewOkidataStatistics = new Z001(printerDevice);
                    break;
                case "es4140":
                case "es9410":
                case "c9655":
                case "c810":
                case "c330":
                case "c310":
                case "b840":
                case "mb470":
                case "mc561":
                case "b720n":
                case "c9800":
                    NewOkidataStatistics = new Z013(printerDevice);
                    break;
                case "c610":
                case "c530":
                case "es6405":
                    NewOkidataStatistics = new C610(printerDevice);
                    break;
                case "c711":
                    NewOkidataStatistics = new OkidataC711(printerDevice);
                    break;
                case "mb491":
                    NewOkidataStatistics = new Mb491(printerDevice);
                    break;
                case "c911":
                    NewOkidataStatistics = new C911(printerDevice);
                    break;
                case "c5100":
                case "c5300":
                case "c5200":
                case "c5150":
                case "c3200":
                case "c5510":
                case "c5250":
                case "c3100":
                case "c5400":
                case "c5540":
                case "c5450":
                case "c5600":
                    NewOkidataStatistics = new Z005(printerDevice);
                    break;
                case "mb780":
                    NewOkidataStatistics = new OKIMB780(printerDevice);
                    break;
                case "mb480":
                    NewOkidataStatistics = new Mb480(printerDevice);
                    break;
                case "c5950":
                    NewOkidataStatistics = new Z002(printerDevice);
                    break;
                case "es5460":
                    NewOkidataStatistics = new Es5460(printerDevice);
                    break;
                case "b4350":
                case "b4250":
                    NewOkidataStatistics = new B4350(printerDevice);
                    break;
                case "data corp b6200":
                case "data corp b6300":
                    NewOkidataStatistics = new B6200(printerDevice);
                    break;
                case "b4600":
                    NewOkidataStatistics = new B4350(printerDevice);
                    break;
                case "es5461":
                case "es5451":
                    NewOkidataStatistics = new Es2032(printerDevice);
                    break;
                case "b930":
                    NewOkidataStatistics = new B930(printerDevice);
                    break;
                case "es2032":
                    NewOkidataStatistics = new Es5460(printerDevice);
                    break;
                case "es6150":
                    NewOkidataStatistics = new Es6150(printerDevice);
                    break;
                case "b730n":
                    NewOkidataStatistics = new B730n(printerDevice);
                    break;
                case "mc860":
                    NewOkidataStatistics = new OkidataMC860(printerDevice);
                    break;
                case "c710":
                    NewOkidataStatistics = new C710(printerDevice);
                    break;
                case "c831":
                    NewOkidataStatistics = new C831(printerDevice);
                    break;
                case "c830":
                    NewOkidataStatistics = new C830(printerDevice);
                    break;
                case "mps5501b":
                    NewOkidataStatistics = new MPS5501b(printerDevice);
                    break;
                case "c6150":
                case "c6100":
                case "mc560":
                    NewOkidataStatistics = new C6150(printerDevice);
                    break;
                case "mps5502mb":
                    NewOkidataStatistics = new MPS5502mb(printerDevice);
                    break;
                case "c910":
                    NewOkidataStatistics = new C910(printerDevice);
                    break;
                case "b6500":
                    NewOkidataStatistics = new B6500(printerDevice);
                    break;
                case "mc362":
                case "mc361":
                    NewOkidataStatistics = new MC362(printerDevice);
                    break;
                case "mc780":
                    NewOkidataStatistics = new MC780(printerDevice);
                    break;
                case "c9650":
                    NewOkidataStatistics = new C9650(printerDevice);
                    break;
                case "c941":
                    NewOkidataStatistics = new C941(printerDevice);
                    break;
                case "es4172lp":
                    NewOkidataStatistics = new ES4172LP(printerDevice);
                    break;
                case "es5162":
                    NewOkidataStatistics = new ES5162(printerDevice);
                    break;
                case "es7170 mfp":
                    NewOkidataStatistics = new ES7170MFP(printerDevice);
                    break;
                case "es7411":
                    NewOkidataStatistics = new ES7411(printerDevice);
                    break;
                case "es9541":
                    NewOkidataStatistics = new ES9541(printerDevice);
                    break;
                case "pro9542":
                    NewOkidataStatistics = new Pro9542(printerDevice);
                    break;
                case "pro9541":
                    NewOkidataStatistics = new Pro9541(printerDevice);
                    break;
                case "c711wt":
                    NewOkidataStatistics = new C711WT(printerDevice);
                    break;
                case "c931":
                    NewOkidataStatistics = new C931(printerDevice);
                    break;
                case "es5162lp":
                    NewOkidataStatistics = new ES5162LP(printerDevice);
                    break;
                case "es7470 mfp":
                    NewOkidataStatistics = new ES7470MFP(printerDevice);
                    break;
                case "es5112":
                    NewOkidataStatistics = new ES5112(printerDevice);
                    break;
                case "es8473":
                    NewOkidataStatistics = new ES8473(printerDevice);
                    break;
                case "es6405ps":
                    NewOkidataStatistics = new ES6405PS(printerDevice);
                    break;
                default:
                    NewOkidataStatistics = new OkidataDefaultModel(printerDevice);
                    break;
            }

            return NewOkidataStatistics;
        }

        #endregion

        #region Specific Methods

        /// <summary>
        /// OID prefixes that end in a dot so a 1-based supply or colorant index can be appended,
        /// for example OID_LEVEL + "2". Capacity and level come from a vendor subtree; type,
        /// colorant index and colorant value come from the standard Printer MIB tables.
        /// </summary>
        private const string OID_CAPACITY = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.", OID_LEVEL = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.", OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.", OID_COLORANT_INDEX = ".1.3.6.1.2.1.43.11.1.1.3.1.", OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        /// <summary>
        /// Sets IsDuplex to true when either vendor OID answers "on" in any letter case; the second
        /// OID is read only when the first does not match, and the base check runs only when both
        /// fail.
        /// </summary>
        public override void GetIsDuplex()
        {
            if (SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.1.230.0", _printerDevice).ToString().ToLower() == "on")
            {
                _printerDevice.IsDuplex = true;
            }
            else
            {
                // A second vendor OID is tried before the base check, so a device that reports
                // "on" in either place counts as duplex.
                if (SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.3.4.10.2.0", _printerDevice).ToString().ToLower() == "on")
                    _printerDevice.IsDuplex = true;
                else
                    base.GetIsDuplex();
            }
        }

        public override void GetIsFax()
        {
            // Any mb480 is treated as a fax device even when the OID does not answer "true"; for
            // other models a non-"true" answer falls back to the base check.
            if (SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.300.0", _printerDevice).ToString().ToLower() == "true" || _printerDevice.Model.ToLower().Equals("mb480"))            
                _printerDevice.IsFax = true;            
            else            
                base.GetIsFax();            
        }

        public override void GetIsScan()
        {
            // Only the exact text "true", compared case-insensitively, counts as scan support;
            // anything else defers to the base check.
            if (SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.320.0", _printerDevice).ToString().ToLower() == "true")            
                _printerDevice.IsScan = true;            
            else            
                base.GetIsScan();            
        }

        /// <summary>
        /// Derives copier support from fax support alone. Calling this also runs GetIsFax, so it
        /// sets IsFax as a side effect; when the device is not a fax, IsCopier is left as it was.
        /// </summary>
        public override void GetIsCopier()
        {
            GetIsFax();
            if (_printerDevice.IsFax)
                _printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Returns the vendor firmware string as the device gives it, without trimming or checks.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.56.0", _printerDevice).ToString();
        }

        /// <summary>
        /// Reads the vendor page counters, clamping each negative reply to 0, adds one Counter per
        /// type, then adds tray counters and three summary counters built from running sums. The
        /// summary values come from colorPrint, monoCopy, monoPrint and total, which collect
        /// weighted parts of the per-type reads as they go.
        /// </summary>
        public override void LoadCountersList()
        {
            // colorCount is never assigned after this, so the Mono field of the CounterType.Mono
            // counter below is always 0.
            var colorCount = 0;
            var colorPrint = 0;
            var monoCopy = 0;
            var monoPrint = 0;
            var total = 0;

            var totalCounter = new Counter(CounterType.Printed)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice)
            };

            // This copies Total into Mono, but the read at the .130.0 OID below replaces it, so
            // the copy only matters if that later read does not run.
            totalCounter.Mono = totalCounter.Total;

            // Color and Mono of the Printed counter come from separate vendor OIDs and do not have
            // to add up to Total, which is read from OidGeneral.
            totalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", _printerDevice);
            if (totalCounter.Color < 0)
                totalCounter.Color = 0;
            totalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", _printerDevice);
            if (totalCounter.Mono < 0)
                totalCounter.Mono = 0;
            AddCounter(_printerDevice, totalCounter);

            var countColor = new Counter(CounterType.Printer_Color)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", _printerDevice)
            };

            if (countColor.Color < 0)
                countColor.Color = 0;

            // First of two parts of colorPrint; with a Printer_Color.Color of 10 and a
            // Printer_Mono.Color of 4, colorPrint ends as 10 * 2 + 4 = 24.
            colorPrint = countColor.Color * 2;

            countColor.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1", _printerDevice);
            if (countColor.Mono < 0)
                countColor.Mono = 0;
            // Total for each per-type counter is the sum of its two clamped fields, so it is never
            // negative.
            countColor.Total = countColor.Mono + countColor.Color;
            AddCounter(_printerDevice, countColor);

            var countMono = new Counter(CounterType.Printer_Mono)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", _printerDevice)
            };

            if (countMono.Color < 0)
                countMono.Color = 0;

            colorPrint += countMono.Color;

            countMono.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", _printerDevice);
            if (countMono.Mono < 0)
                countMono.Mono = 0;

            countMono.Total = countMono.Mono + countMono.Color;
            AddCounter(_printerDevice, countMono);

            var countMonoA3 = new Counter(CounterType.PrintedMonoA3)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", _printerDevice)
            };

            if (countMonoA3.Color < 0)
                countMonoA3.Color = 0;

            // monoCopy collects the Color fields of the two A3 counters, the first weighted by 2:
            // with 3 and 5 it becomes 3 * 2 + 5 = 11 and becomes the Color of the Total counter.
            monoCopy = countMonoA3.Color * 2;

            countMonoA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1", _printerDevice);
            if (countMonoA3.Mono < 0)
                countMonoA3.Mono = 0;

            // monoPrint does the same with the Mono fields: PrintedMonoA3.Mono counts double and
            // PrintedColorA3.Mono is added once, giving the Mono of the Total counter.
            monoPrint = countMonoA3.Mono * 2;
            countMonoA3.Total = countMonoA3.Mono + countMonoA3.Color;
            AddCounter(_printerDevice, countMonoA3);

            var countColorA3 = new Counter(CounterType.PrintedColorA3)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", _printerDevice)
            };

            if (countColorA3.Color < 0)
                countColorA3.Color = 0;

            monoCopy += countColorA3.Color;


            countColorA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", _printerDevice);
            if (countColorA3.Mono < 0)
                countColorA3.Mono = 0;

            monoPrint += countColorA3.Mono;
            countColorA3.Total = countColorA3.Mono + countColorA3.Color;
            AddCounter(_printerDevice, countColorA3);

            var countA3 = new Counter(CounterType.PrintedA3)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", _printerDevice)
            };
            if (countA3.Total < 0)
                countA3.Total = 0;
            // total starts from the PrintedA3 count and gains twice the Copy_A3 count below: 100
            // printed and 20 copied give 100 + 20 * 2 = 140 for the A3 counter.
            total = countA3.Total;
            countA3.Mono = countA3.Total;
            AddCounter(_printerDevice, countA3);

            var countA3Copy = new Counter(CounterType.Copy_A3);
            countA3Copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", _printerDevice);
            if (countA3Copy.Total < 0)
                countA3Copy.Total = 0;
            countA3Copy.Mono = countA3Copy.Total;
            total += countA3Copy.Total * 2;
            AddCounter(_printerDevice, countA3Copy);

            // The PrintedFax total is not clamped like the others, so a negative reply is stored
            // as it is.
            var countA4 = new Counter(CounterType.PrintedFax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0", _printerDevice)
            };
            AddCounter(_printerDevice, countA4);

            // One tray counter is added for each known description found by the walk; the
            // description's row index is appended to the vendor tray-count OID. Keys are compared
            // upper-cased, and descriptions outside the listed names are skipped.
            foreach (var item in LoadOidList())
            {
                switch (item.Key.ToUpper())
                {
                    case "TRAY1":
                        var counter = new Counter(CounterType.Tray1)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + item.Value.ToString(), _printerDevice)
                        };
                        AddCounter(_printerDevice, counter);
                        break;
                    case "TRAY2":
                        var counter2 = new Counter(CounterType.Tray2)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + item.Value.ToString(), _printerDevice)
                        };
                        AddCounter(_printerDevice, counter2);
                        break;
                    case "TRAY3":
                        var counter3 = new Counter(CounterType.Tray3)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + item.Value.ToString(), _printerDevice)
                        };
                        AddCounter(_printerDevice, counter3);
                        break;
                    case "TRAY4":
                        var counter4 = new Counter(CounterType.Tray4)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + item.Value.ToString(), _printerDevice)
                        };
                        AddCounter(_printerDevice, counter4);
                        break;
                    case "TRAY5":
                        var counter5 = new Counter(CounterType.Tray5)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + item.Value.ToString(), _printerDevice)
                        };
                        AddCounter(_printerDevice, counter5);
                        break;
                    case "ENVELOPEFEEDER":
                        var counter6 = new Counter(CounterType.EnvelopeFeeder)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + item.Value.ToString(), _printerDevice)
                        };
                        AddCounter(_printerDevice, counter6);
                        break;
                    case "MPTRAY":
                        var counter7 = new Counter(CounterType.MultiPurposeTray)
                        {
                            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7." + item.Value.ToString(), _printerDevice)
                        };
                        AddCounter(_printerDevice, counter7);
                        break;
                }
            }

            // The summary counters are built only from the sums gathered above, not from further
            // SNMP reads.
            var totalall = new Counter(CounterType.Total)
            {
                Color = monoCopy,
                Mono = monoPrint
            };
            totalall.Total = totalall.Mono + totalall.Color;
            AddCounter(_printerDevice, totalall);

            // The counter of type Mono takes colorPrint as its Color field and colorCount as its
            // Mono field.
            var mono = new Counter(CounterType.Mono)
            {
                Color = colorPrint,
                Mono = colorCount
            };
            mono.Total = mono.Color + mono.Mono;
            AddCounter(_printerDevice, mono);

            // The A3 summary carries the same value in Total and Mono and leaves Color unset.
            var a3 = new Counter(CounterType.A3);
            a3.Total = total;
            a3.Mono = a3.Total;
            AddCounter(_printerDevice, a3);
        }

        /// <summary>
        /// Walks the vendor description column with GET-NEXT and maps each description text to the
        /// last number of its OID, so ".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.2.3" gives index 3.
        /// </summary>
        private Dictionary<string, int> LoadOidList()
        {
            var list = new Dictionary<string, int>();

            var OidDescriptions = ".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.2";

            // GetNextResponse takes the OID by ref and puts the returned OID into it, which is how
            // the loop advances and how it sees the walk leave the column.
            var descriptionAtual = SnmpHelper.GetNextResponse(ref OidDescriptions, _printerDevice);

            // The walk stops once the returned OID no longer holds the column prefix or the reply
            // is null.
            while (OidDescriptions.Contains("1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.2"))
            {
                if (descriptionAtual == null)
                    break;
                var index = Convert.ToInt32(OidDescriptions.Substring(OidDescriptions.LastIndexOf(".") + 1));
                // When two rows carry the same description, the first index found is kept and
                // later ones are ignored.
                if (!list.ContainsKey(descriptionAtual.ToString()))
                    list.Add(descriptionAtual.ToString(), index);

                descriptionAtual = SnmpHelper.GetNextResponse(ref OidDescriptions, _printerDevice);
            }

            return list;
        }

        /// <summary>
        /// Reads supply descriptions at index 1, 2, 3 and so on until a read throws or a
        /// description is empty, adding each one found. Three passes then fill colorant index,
        /// colorant value, capacity, type and level for each supply by its 1-based position.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var index = 1;
            var isNotEmpty = true;
            while (isNotEmpty)
            {
                var supply = new Supply();
                try
                {
                    // The reply may come back as a plain string or as an OctetString, and each
                    // kind is turned into text in its own way below.
                    var descricao = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), _printerDevice);
                    if (descricao is String)
                    {
                        supply.Description = descricao.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (descricao is OctetString)
                    {
                        // An OctetString reply is turned into text by HexToString before the same
                        // character replacements are made.
                        if ((descricao as OctetString) != null)
                        {
                            supply.Description = HexToString(descricao);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Any failure while reading or converting the description ends the walk, and
                    // the current supply is not added.
                    isNotEmpty = false;
                    break;
                }

                // An empty description marks the end of the list: it is not added and the loop
                // stops after this pass.
                if (supply.Description.Length == 0)
                    isNotEmpty = false;

                if (isNotEmpty == true)
                    AddSupply(_printerDevice, supply);

                index++;
            }

            // Supplies are matched to table rows by list position plus one, which holds because
            // they were added in index order starting at 1.
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                var supply = _printerDevice.SuppliesList[i];
                try
                {
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(OID_COLORANT_INDEX + Convert.ToString(i + 1), _printerDevice);
                    // ClientControlID is set only when the colorant read succeeds, since a throw
                    // on the line before skips it.
                    supply.ClientControlID = OidDescriptionInitial + Convert.ToString(i + 1);
                }
                catch
                {
                    // A failed read leaves ColorantIndex at 0, which the next pass turns into
                    // "NoApply".
                    supply.ColorantIndex = 0;
                }
            }

            // This pass needs the colorant indexes from the previous one: index 0 gives "NoApply",
            // any other index is looked up in the standard colorant value table.
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                var supply = _printerDevice.SuppliesList[i];
                try
                {
                    if (supply.ColorantIndex == 0)
                        supply.ColorantValue = "NoApply";
                    else
                        supply.ColorantValue = SnmpHelper.GetResponse(OID_COLORANT_VALUE + supply.ColorantIndex.ToString(), _printerDevice).ToString();
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }

            // Fills capacity, type and level, then picks how the remaining amount is computed from
            // the Unit value the level path leaves.
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                var supply = _printerDevice.SuppliesList[i];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OID_CAPACITY + Convert.ToString(i + 1), _printerDevice);
                supply.Unit = 7;
                // A vendor capacity of 0 or below falls back to the standard Printer MIB
                // max-capacity column.
                if (supply.MaxCapacity <= 0)
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + Convert.ToString(i + 1), _printerDevice);
                    supply.Unit = 19;
                }

                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OID_TYPE + Convert.ToString(i + 1), _printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(OID_LEVEL + Convert.ToString(i + 1), _printerDevice);
                // Vendor levels below -3 are stored as -2, except -100, which is kept; -3 is
                // stored as -100. For example, -7 becomes -2 and -3 becomes -100.
                if (supply.Level < -3 && supply.Level != -100)
                {
                    supply.Level = -2;
                }
                else
                if (supply.Level == -3)
                    supply.Level = -100;
                // Unit is reset to 19 here whatever the capacity branch set, so from this point it
                // depends only on the level path.
                supply.Unit = 19;
                // A level of 0 or below, including the -2 and -100 set above, is read again from
                // the standard supplies level column; when that read gives 0 or more, Unit becomes
                // 7.
                if (supply.Level <= 0)
                {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + Convert.ToString(i + 1), _printerDevice);
                    if (supply.Level == -3)
                        supply.Level = -100;
                    if (supply.Level >= 0)
                        supply.Unit = 7;
                }

                // Unit 7 has CalcStatusSupply work out the status, while Unit 19 copies Level into
                // StatusRemain. A vendor level of 40 ends with StatusRemain 40; a vendor level of
                // -3 followed by a standard level of 60 goes through CalcStatusSupply.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    supply.StatusRemain = supply.Level;
                }
            }
        }

        /// <summary>
        /// Reads the vendor serial number and uses model-specific OIDs only when that reply is
        /// empty after trimming; whichever value is kept then goes through ClearSerialNumber.
        /// </summary>
        public override string GetSerialNumber()
        {
            string serialNumber;


            serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.45.0", _printerDevice).ToString().Trim();

            if (string.IsNullOrEmpty(serialNumber))
            {
                // mb780 is matched anywhere in the model name, while cx3535 must match the whole
                // name; when neither applies the empty value is passed on.
                if (_printerDevice.Model.ToLower().IndexOf("mb780") > -1)
                {
                    serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.2.1.2.1.6.1", _printerDevice).ToString();
                }

                if (_printerDevice.Model.ToLower() == "cx3535")
                {
                    serialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();
                }
            }

            serialNumber = ClearSerialNumber(serialNumber);

            return serialNumber;
        }


        #endregion
    }
}
