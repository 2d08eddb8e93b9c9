/*
 * Reads printer supply and page-counter data over SNMP and records it against the PrinterDevice
 * given to the constructor. The constructor stores that device, and every read in the class
 * queries it through SnmpHelper. LoadSuppliesList first walks an indexed description table until a
 * read fails or comes back empty, then fills in the collected supplies in later passes. Those
 * passes must run in order, because colorant index feeds colorant value and colorant value feeds
 * part-number cleanup. LoadCountersList reads fixed OIDs, fills Total and Color on each Counter,
 * derives Mono from them and passes each counter to Statistic.AddCounter.
 */
using System;
using System.Collections.Generic;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines
{
    /// <summary>
    /// Assigns printerDevice and calls OidGeneral, HexToString and ClearSerialNumber without
    /// declaring them, so all four come from the base class.
    /// </summary>
    public class EpsonDefaultEngineV2 : EpsonStatistics  
    {
        /// <summary>
        /// Each prefix ends with a dot so that a 1-based row index can be appended, e.g.
        /// OID_CAPACITY + "3" queries row 3.
        /// </summary>
        private const string OID_INITIAL = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";
        private const string OID_COLORANT_INDEX = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        private const string OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        private const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        private const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1."; 
        private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1."; 
        private const string OID_LEVEL = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.";
        /// <summary>
        /// Holds the same string as OID_INITIAL, so the part number is read from the same value as
        /// the description.
        /// </summary>
        private const string OID_PART_NUMBER = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";

        /// <summary>
        /// The device passed here becomes the target of every SNMP read in this class.
        /// </summary>
        public EpsonDefaultEngineV2(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Epson 2 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }       

        public override string GetFirmwareVersion()
        {
            // Joins two separate SNMP reads with a single space between them.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
        }

        public override string GetSerialNumber()
        {
            string serial;

            // The raw serial is passed through the base-class ClearSerialNumber before it is
            // returned.
            serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
            serial = ClearSerialNumber(serial);

            return serial;
        }

        /// <summary>
        /// Builds the supply list in stages, and each later stage reads data set by an earlier one.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // An existing list is kept, not replaced. The later passes use list position x for row
            // x+1, so they rely on the list order matching the walk below, which starts at row 1.
            if (printerDevice.SuppliesList == null)
            {
                printerDevice.SuppliesList = new List<Supply>();
            }

            // Load general supplies data
            int index = 1;

            // The walk has no fixed bound. It ends at the first row whose read throws or whose
            // description is empty. For example, if rows 1–4 answer and row 5 fails, four supplies
            // are added.
            while (true)
            {
                Supply supply = new Supply();

                try
                {
                    // The reply can be a plain string or an OctetString. Only those two types set
                    // Description.
                    var data = SnmpHelper.GetResponse(OID_INITIAL + index.ToString(), printerDevice);
                    if (data is string)
                    {
                        supply.Description = data.ToString();
                        // The same character substitution runs in both branches, so either reply
                        // type yields the same text.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (data is OctetString)
                    {
                        // An OctetString reply is decoded through the base-class HexToString
                        // before the substitution.
                        if ((data as OctetString) != (OctetString)null)
                            supply.Description = HexToString(data);
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch (Exception)
                {
                    // A failed read is taken as the end of the table. It is not logged, and the
                    // supplies gathered so far are kept.
                    break;
                }

                // An empty description also ends the walk, and that row is not added.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);
                index++;
            }
            // Load general supplies data

            // Load colorant index
            for (int x = 0; x < printerDevice.SuppliesList.Count; x++)
            {
                Supply supply = printerDevice.SuppliesList[x];

                // Row x+1 of the colorant-index column belongs to list position x. The value read
                // here decides below whether the colorant is looked up or guessed.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OID_COLORANT_INDEX + Convert.ToString(x + 1), printerDevice);
                // Stored without the leading dot that the constants carry.
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(x + 1);
            }
            // Load colorant index

            //Load colorant values
            for (int x = 0; x < printerDevice.SuppliesList.Count; x++)
            {
                Supply supply = printerDevice.SuppliesList[x];

                // An index of 0 means no colorant row to query, so the colour is guessed from
                // description keywords in English, Spanish or Portuguese.
                if (supply.ColorantIndex == 0)
                {
                    // Checks run in order and the first match wins. "Black and Cyan Pack" gives
                    // "black", and "Amarelo Ink" gives "yellow".
                    if (supply.Description.ToLower().IndexOf("black") > -1 ||
                        supply.Description.ToLower().Contains("negro") ||
                        supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 ||
                        supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 ||
                        supply.Description.ToLower().Contains("amarillo") ||
                        supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        // A description that matches no keyword gets the marker value "NoApply".
                        supply.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    try
                    {
                        // A non-zero ColorantIndex chooses the row in the colorant-value table, so
                        // index 2 reads OID_COLORANT_VALUE + "2".
                        supply.ColorantValue = SnmpHelper.GetResponse(OID_COLORANT_VALUE + supply.ColorantIndex.ToString(), printerDevice).ToString();
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and the loop carries on, so ColorantValue keeps
                        // whatever it held before.
                        AgentSDK.Log.Error("failed to load " + supply.Description + "'s colorant value into " + printerDevice.Identify());
                        AgentSDK.Log.Debug($"Exception: {ex}");
                    }

                }
            }
            //Load colorant values

            // Load unit, type, level and capacity
            for (int x = 0; x < printerDevice.SuppliesList.Count; x++)
            {
                Supply supply = printerDevice.SuppliesList[x];
                // Capacity, part number, unit, type and level all use row x+1 for list position x.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OID_CAPACITY + Convert.ToString(x + 1), printerDevice);
                supply.PartNumber = SnmpHelper.GetResponse(OID_PART_NUMBER + Convert.ToString(x + 1), printerDevice).ToString();

                supply.Unit = SnmpHelper.GetResponseInt32(OID_UNIT + Convert.ToString(x + 1), printerDevice);
                //Para o unit 19 não iremos mostrar o valor máximo da capacidade nem o percentual de vida
                if (supply.Unit == 19)
                {
                    supply.MaxCapacity = -2;
                }

                // The raw integer is cast directly to SupplyType, with no range check.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OID_TYPE + Convert.ToString(x + 1), printerDevice);

                // A description match takes priority over the type the device reports.
                if (supply.Description.ToLower().Contains("maintenance cartridge"))
                {
                    supply.Type = SupplyType.wasteink;
                }

                supply.Level = SnmpHelper.GetResponseInt32(OID_LEVEL + Convert.ToString(x + 1), printerDevice);
                // StatusRemain gets the same raw level value.
                supply.StatusRemain = supply.Level;
                // Whatever the capacity read and the unit check produced, MaxCapacity ends as -2
                // for every supply.
                supply.MaxCapacity = -2;
            }
            // Load unit, type, level and capacity

            //Remove this text information from supply description
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Because the part number holds the description text, this pass strips the
                // descriptive words and keeps the code. Descriptions containing "initial" get no
                // part number at all.
                if (supply.Description.ToLower().Contains("initial"))
                {
                    supply.PartNumber = string.Empty;
                }
                else
                {
                    if (supply.Description.ToLower().Contains("maintenance cartridge"))
                    {
                        // Only the phrase is removed and no Trim follows, so surrounding spaces
                        // stay. "Maintenance Cartridge T04D1" becomes " T04D1".
                        supply.PartNumber = supply.PartNumber.ToUpper().Replace("MAINTENANCE CARTRIDGE", string.Empty);
                    }
                    else if (supply.Description.ToLower().Contains("ink cartridge"))
                    {
                        // Needs ColorantValue from the earlier pass. "Black Ink Cartridge T123"
                        // with colorant "black" becomes " INK CARTRIDGE T123" and then, after the
                        // next line, "T123".
                        supply.PartNumber = supply.PartNumber.ToUpper().Replace(supply.ColorantValue.ToUpper(), string.Empty);
                        supply.PartNumber = supply.PartNumber.ToUpper().Replace("INK CARTRIDGE", string.Empty).Trim();
                    }
                    else
                    {
                        // Supplies that are neither maintenance nor ink cartridges end with an
                        // empty part number.
                        supply.PartNumber = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Each counter gets Total and Color from the device, and Mono is their difference, so
        /// Color &gt; Total produces a negative Mono.
        /// </summary>
        public override void LoadCountersList()
        {
            // Total pages                                
            var tp = new Counter(CounterType.totalPages);
            // OidGeneral comes from the base class.
            tp.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, tp);

            // Total Impressões | Total Cópia | Total Digitalização

            Counter pt = new Counter(CounterType.printedPages);

            //O counter considera apenas a Página A e a Página B.

            //Página A
            pt.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", printerDevice);
            // Adds the second page counter to the first. Totals 100 and 20 with colours 30 and 5
            // give Total 120, Color 35, Mono 85.
            pt.Total = pt.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", printerDevice); //Página B
            pt.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1", printerDevice);
            pt.Color = pt.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", printerDevice);//Página B
            pt.Mono = pt.Total - pt.Color;
            Statistic.AddCounter(printerDevice, pt);

            // Pages Fax
            Counter pf = new Counter(CounterType.faxPages);
            // Uses the row between the two rows summed for printedPages.
            pf.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2", printerDevice);
            pf.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2", printerDevice);
            pf.Mono = pf.Total - pf.Color;
            Statistic.AddCounter(printerDevice, pf);

            // Total Copias 
            Counter tct = new Counter(CounterType.copyTotalPages);

            // v sums rows 1–8 of the same total column that the per-type counters below read one
            // row at a time.
            var v = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", printerDevice);
            v += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", printerDevice);
            v += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", printerDevice);
            v += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", printerDevice);
            v += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", printerDevice);
            v += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", printerDevice);
            v += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", printerDevice);
            v += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice);

            // vv sums rows 1–8 of a separate column, which is subtracted from v to give the copy
            // total.
            var vv = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1", printerDevice);
            vv += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", printerDevice);
            vv += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", printerDevice);
            vv += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", printerDevice);
            vv += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5", printerDevice);
            vv += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", printerDevice);
            vv += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", printerDevice);
            vv += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8", printerDevice);
            // With v = 1000 and vv = 200, Total is 800.
            tct.Total = v - vv;

            // c sums rows 1–8 of the colour column used by the per-type counters below.
            var c = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", printerDevice);
            c += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", printerDevice);
            c += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", printerDevice);
            c += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", printerDevice);
            c += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", printerDevice);
            c += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", printerDevice);
            c += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", printerDevice);
            c += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8", printerDevice);

            // cc sums rows 1–8 of another column and is subtracted from c, mirroring how vv is
            // subtracted from v.
            var cc = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1", printerDevice);
            cc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", printerDevice);
            cc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", printerDevice);
            cc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", printerDevice);
            cc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5", printerDevice);
            cc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", printerDevice);
            cc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7", printerDevice);
            cc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8", printerDevice);
            // With c = 400 and cc = 50, Color is 350.
            tct.Color = c - cc;

            var bw = v - c;
            var bb = vv - cc;
            // (v − c) − (vv − cc) is algebraically Total − Color. Using the numbers above, 600 −
            // 150 = 450 = 800 − 350.
            tct.Mono = bw - bb;

            Statistic.AddCounter(printerDevice, tct);


            // edc
            Counter edc = new Counter(CounterType.copyTotalEDC);

            // Reuses the sums vv and cc, so with the example above, EDC holds Total 200, Color 50,
            // Mono 150.
            edc.Total = vv;
            edc.Color = cc;
            edc.Mono = edc.Total - edc.Color;

            Statistic.AddCounter(printerDevice, edc);


            // printsAll                
            Counter pla = new Counter(CounterType.allPrints);

            // From here on, each counter reads one row n from the total column (…4.1.n) and the
            // same row from the colour column (…5.1.n). Rows 1–8 are also part of the v and c sums
            // above.
            pla.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", printerDevice);
            pla.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", printerDevice);
            pla.Mono = pla.Total - pla.Color;
            Statistic.AddCounter(printerDevice, pla);

            // scansAll                
            Counter sa = new Counter(CounterType.allScans);

            sa.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", printerDevice);
            sa.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", printerDevice);
            sa.Mono = sa.Total - sa.Color;
            Statistic.AddCounter(printerDevice, sa);

            // printsMono               
            Counter pmo = new Counter(CounterType.monoPrints);
            pmo.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", printerDevice);
            pmo.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", printerDevice);
            pmo.Mono = pmo.Total - pmo.Color;
            Statistic.AddCounter(printerDevice, pmo);

            // printsColor              
            Counter pco = new Counter(CounterType._monoPrints);
            pco.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", printerDevice);
            pco.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", printerDevice);
            pco.Mono = pco.Total - pco.Color;
            Statistic.AddCounter(printerDevice, pco);
            
            Counter scco = new Counter(CounterType.scannedColoredPages);
            scco.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", printerDevice);
            scco.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", printerDevice);
            scco.Mono = scco.Total - scco.Color;
            Statistic.AddCounter(printerDevice, scco);

            Counter scmo = new Counter(CounterType.scannedMonoPages);
            scmo.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", printerDevice);
            scmo.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", printerDevice);
            scmo.Mono = scmo.Total - scmo.Color;
            Statistic.AddCounter(printerDevice, scmo);

            // scansImg                 
            Counter scimg = new Counter(CounterType.scannedPagesImage);
            scimg.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", printerDevice);
            scimg.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", printerDevice);
            scimg.Mono = scimg.Total - scimg.Color;
            Statistic.AddCounter(printerDevice, scimg);

            // scansOCR                 
            Counter scodc = new Counter(CounterType.scannedPagesOCRorODCA);
            // This row and those after it fall outside the 1–8 range summed for copies, so they
            // affect no other counter.
            scodc.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.10", printerDevice);
            scodc.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.10", printerDevice);
            scodc.Mono = scodc.Total - scodc.Color;
            Statistic.AddCounter(printerDevice, scodc);

            // printsLarge              
            Counter pgd = new Counter(CounterType.LargePrints);
            pgd.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.11", printerDevice);
            pgd.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.11", printerDevice);
            pgd.Mono = pgd.Total - pgd.Color;
            Statistic.AddCounter(printerDevice, pgd);

            // printsPhoto              
            Counter pp = new Counter(CounterType.photoPrints);
            pp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.12", printerDevice);
            pp.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.12", printerDevice);
            pp.Mono = pp.Total - pp.Color;
            Statistic.AddCounter(printerDevice, pp);

            // printsDuplex             
            Counter pdu = new Counter(CounterType.dualPrints);
            pdu.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.13", printerDevice);
            pdu.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.13", printerDevice);
            pdu.Mono = pdu.Total - pdu.Color;
            Statistic.AddCounter(printerDevice, pdu);

            // printsN-up               
            Counter pnup = new Counter(CounterType.printNup);
            pnup.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.14", printerDevice);
            pnup.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.14", printerDevice);
            pnup.Mono = pnup.Total - pnup.Color;
            Statistic.AddCounter(printerDevice, pnup);

            // printsLabel              
            Counter pl = new Counter(CounterType.printLabel);
            pl.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.15", printerDevice);
            pl.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.15", printerDevice);
            pl.Mono = pl.Total - pl.Color;
            Statistic.AddCounter(printerDevice, pl);

            // printsTransparency           
            Counter ptr = new Counter(CounterType.printTransPrints);
            ptr.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.16", printerDevice);
            ptr.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.16", printerDevice);
            ptr.Mono = ptr.Total - ptr.Color;
            Statistic.AddCounter(printerDevice, ptr);

            // printsPostcard           
            Counter ppos = new Counter(CounterType.printPostcard);
            ppos.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.18", printerDevice);
            ppos.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.18", printerDevice);
            ppos.Mono = ppos.Total - ppos.Color;
            Statistic.AddCounter(printerDevice, ppos);

            // printsEnvelope           
            Counter pen = new Counter(CounterType.printEnvelope);
            pen.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.21", printerDevice);
            pen.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.21", printerDevice);
            pen.Mono = pen.Total - pen.Color;
            Statistic.AddCounter(printerDevice, pen);

            // printsCardStock          
            Counter psc = new Counter(CounterType.printCardStock);
            psc.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.22", printerDevice);
            psc.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.22", printerDevice);
            psc.Mono = psc.Total - psc.Color;
            Statistic.AddCounter(printerDevice, psc);

            // printsThinPaper          
            Counter ptp = new Counter(CounterType.printThinPaper);
            ptp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.23", printerDevice);
            ptp.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.23", printerDevice);
            ptp.Mono = ptp.Total - ptp.Color;
            Statistic.AddCounter(printerDevice, ptp);

            // printsLettrhead          
            Counter plht = new Counter(CounterType.printLettrhead);
            plht.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.24", printerDevice);
            plht.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.24", printerDevice);
            plht.Mono = plht.Total - plht.Color;
            Statistic.AddCounter(printerDevice, plht);

            // printsColored            
            Counter pcol = new Counter(CounterType.printColoredF);
            pcol.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.25", printerDevice);
            pcol.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.25", printerDevice);
            pcol.Mono = pcol.Total - pcol.Color;
            Statistic.AddCounter(printerDevice, pcol);

            // printsRecycled           
            Counter prec = new Counter(CounterType.printedRecycledF);
            prec.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.26", printerDevice);
            prec.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.26", printerDevice);
            prec.Mono = prec.Total - prec.Color;
            Statistic.AddCounter(printerDevice, prec);

            // printsOther                
            Counter po = new Counter(CounterType.printOutros);
            // Row 27 is the highest row read. Like every counter here, a failed read is not caught
            // in this method.
            po.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.27", printerDevice);
            po.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.27", printerDevice);
            po.Mono = po.Total - po.Color;
            Statistic.AddCounter(printerDevice, po);
        }
    }
}
