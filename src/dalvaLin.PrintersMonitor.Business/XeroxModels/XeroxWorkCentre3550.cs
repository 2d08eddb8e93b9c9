/*
 * Reads a Xerox WorkCentre 3550's supplies over SNMP and normalises them before they are kept on
 * the printer device. LoadSuppliesList first walks the Printer MIB supply-description column with
 * GetNextResponse. For each index it finds, it reads type, colorant, level, unit and capacity and
 * hands the supply to Statistic.AddSupply. A second pass over the device's supply list then parses
 * part and serial numbers out of the free-text descriptions, fills in capacities from a fixed
 * part-number table and sets the remaining status. LoadCountersList reuses the base counters and
 * blanks mono and colour values on colorant counters, and GetColorantValue maps colorant text to a
 * colour name.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Model-specific statistics reader; it works through the inherited printerDevice field, which
    /// the constructor sets and every method reads.
    /// </summary>
    public class XeroxWorkCentre3550 : XeroxStatistics
    {
        #region "Public Methods"

        /// <summary>
        /// Stores the device so the load methods can query it, then writes a debug line with its
        /// manufacturer, model and resolved address.
        /// </summary>
        public XeroxWorkCentre3550(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Lets the base class build the counter list first, then zeroes Mono and Color on every
        /// counter of type prtMarkerColorantCounter; other counters, and the Total of these ones,
        /// stay as the base set them.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.prtMarkerColorantCounter)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            string strOID = ".1.3.6.1.2.1.43.11.1.1.6.1";
            string strTotalSup = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string strNivelSup = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string strTipoSup = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string strUnitSup = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string strColorValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            //Buscar Suprimentos com o padroes de MIB: prtMarkerSuppliesDescription
            while (true)
            {
                // One pass per supply row. The loop ends when the walked OID leaves the
                // description column, when any SNMP read in the outer try throws, or when a
                // description comes back empty. A fresh Supply is built each pass and is added
                // only if none of those exits fire.
                Supply suply = new();
                try
                {
                    // GetNextResponse returns the value after strOID and rewrites strOID to that
                    // value's OID, so repeated calls step through indexes 1, 2, 3 and on without
                    // knowing them in advance.
                    suply.Description = SnmpHelper.GetNextResponse(ref strOID, printerDevice).ToString();

                    // Once the walk steps past the last description, the returned OID belongs to
                    // another column or table, so this prefix check stops the loop before that
                    // value is treated as a supply.
                    if (!strOID.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                        break;

                    if (suply.Description != null)
                    {
                        // Swaps a few characters for ç and ã before the text is stored and parsed;
                        // any literal question mark in a description also becomes ç.
                        suply.Description = suply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                        //Pegar oid final ex: de: .1.3.6.1.2.1.43.11.1.1.6.1.5 o oid mais a direita do ultimo ponto ele colcoa em uma variavel.
                        int lastoid = Convert.ToInt32(strOID[(strOID.LastIndexOf(".") + 1)..]);
                        // The row index serves as the client control id and as the suffix for
                        // every per-supply read below. For example, a walked OID ending in .6.1.5
                        // gives index 5, and the level is then read from .9.1.5.
                        suply.ClientControlID = lastoid.ToString();

                        //Recuperar o Type
                        suply.Type = (SupplyType)SnmpHelper.GetResponseInt32(strTipoSup + lastoid.ToString(), printerDevice);

                        //Recuperar o Color
                        suply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(strColorValue + lastoid.ToString(), printerDevice).ToString());

                        // These reads, and the type and colorant reads above, sit in the outer
                        // try, so a failure in any of them breaks out of the whole walk and this
                        // supply is not added.
                        suply.Level = SnmpHelper.GetResponseInt32(strNivelSup + lastoid.ToString(), printerDevice);
                        suply.Unit = SnmpHelper.GetResponseInt32(strUnitSup + lastoid.ToString(), printerDevice);
                        suply.MaxCapacity = SnmpHelper.GetResponseInt32(strTotalSup + lastoid.ToString(), printerDevice);
                        // Unit 19 forces MaxCapacity to -2. That keeps the supply out of
                        // CalcStatusSupply at the end and sends a level above 100 into the -3 rule
                        // below.
                        if (suply.Unit == 19)
                            suply.MaxCapacity = -2;

                        try
                        {
                            // A negative level other than -3 is replaced by one scalar value from
                            // a vendor OID, which is also copied to StatusRemain; the OID has no
                            // supply index, so every such supply gets the same number.
                            if (suply.Level < 0 && suply.Level != -3)
                            {
                                suply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                                suply.StatusRemain = suply.Level;
                            }

                            // Without a usable capacity, a level above 100 cannot be turned into a
                            // percentage, so level and remaining status are both set to -3.
                            if (suply.Level > 100 && suply.MaxCapacity <= 0)
                            {
                                suply.Level = -3;
                                suply.StatusRemain = -3;
                            }

                            // When both level and capacity exceed 100, the level is treated as a
                            // raw amount and converted to a percentage. For example, level 1500 of
                            // capacity 3000 gives StatusRemain 50, while Level keeps 1500.
                            if (suply.Level > 100 && suply.MaxCapacity > 100) //GARANTIR QUE O INK RETORNE LEITURA DENTRO DE 100 PORCENTO
                                suply.StatusRemain = Convert.ToInt32((suply.Level / (double)suply.MaxCapacity) * 100);
                        }
                        catch
                        {
                            // An exception in the level adjustments marks the level as -999 but
                            // still lets the supply be added.
                            suply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // Any failure in the walk or the per-supply reads ends the loop; supplies
                    // already added are kept.
                    break;
                }

                // An empty description is taken as the end of the table, so the walk stops without
                // adding this supply.
                if (suply.Description.Length == 0)
                    break;


                Statistic.AddSupply(printerDevice, suply);
            }


            // Second pass: for each supply, parse part and serial numbers out of the description,
            // strip separators, assign a capacity from the part-number table, then set the
            // remaining status. A parsing exception for one supply only clears its part number,
            // and the loop moves on to the next supply.
            foreach (Supply suply in printerDevice.SuppliesList)
            {
                try
                {
                    string strPartNumber;
                    // Descriptions containing p/n in any case are parsed here. The else-if chain
                    // below sees only the rest, so a description with both p/n and sn always takes
                    // this branch.
                    if (suply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // start is the last space, so by default the part number is the
                        // description's final word.
                        int start = suply.Description.LastIndexOf(" ");
                        int lenght = suply.Description.Length;

                        // Without a parenthesis, the part number is either the final word or, when
                        // sn also appears, the text between P/N and SN.
                        if (suply.Description.IndexOf("(") == -1)
                        {
                            if (suply.Description.ToLower().IndexOf("sn") <= -1)
                            {
                                // Example: "Fuser, P/N 115R00059" puts start at the space before
                                // 115R00059, so the part number is 115R00059, and because there is
                                // a comma the description becomes "Fuser (115R00059)".
                                lenght = suply.Description.Length - start;
                                strPartNumber = suply.Description.Substring(start, lenght).Trim();
                                suply.PartNumber = strPartNumber;
                                if (suply.Description.IndexOf(",") > -1)
                                    suply.Description = suply.Description[..suply.Description.IndexOf(",")] + " (" + suply.PartNumber + ")";
                            }
                            else
                            {
                                // Takes the text from P/N up to the first sn, then removes the P/N
                                // label and any semicolons.
                                start = suply.Description.ToLower().IndexOf("p/n");
                                lenght = suply.Description.ToLower().IndexOf("sn");
                                strPartNumber = suply.Description.Substring(start, lenght - start).Trim().Replace("P/N", "").Replace(";", "");
                                suply.PartNumber = strPartNumber;
                                //Pode existir descrição com o padrão abaixo
                                //Sensor P/N 7202599S038 SN 211DH00352, Contract Reserve
                                //Sensor, P/N 7202599S038, SN 211DH00352, Contract Reserve
                                start = suply.Description.ToLower().IndexOf("sn");
                                // The serial number is everything from the first sn onward, with
                                // the SN label removed.
                                suply.SerialNumber = suply.Description.Substring(start).Trim().Replace("SN", "");
                                // The description is cut at its first comma, so "Sensor, P/N ...,
                                // SN ..." becomes "Sensor".
                                suply.Description = suply.Description[..suply.Description.IndexOf(",")];
                            }
                        }
                        else
                        {
                            // With a parenthesis, descriptions mentioning 110 v take their part
                            // number from a window ending at the last '('. Other descriptions fall
                            // through to the generic extraction at the PartNumber.Length check.
                            if (suply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                //Toner Cartridge, P/N 006R01685, 110 volt PN 006R01685, 100 volt PN 006R01686, 230 volt PN 006R01687 Contract Cartridge
                                start -= 14; // tamanho de palavra 006R01685
                                lenght = suply.Description.LastIndexOf("(");
                                // The window runs from 14 characters before the last space up to
                                // the last '(', trimmed. The description is then rebuilt as the
                                // text before the first comma plus the part number in parentheses.
                                strPartNumber = suply.Description.Substring(start, lenght - start).Trim();
                                suply.PartNumber = strPartNumber;
                                suply.Description = suply.Description[..suply.Description.IndexOf(",")] + " (" + suply.PartNumber + ")";
                                // continue ends this supply's iteration here, so its separators
                                // are not stripped, the capacity table is not consulted and no
                                // status is computed.
                                continue;
                            }

                            // The part number here is the text between the last space and the
                            // first '(', taken by the block below.
                            lenght = suply.Description.IndexOf("(") - start;
                        }

                        // Reuses start and lenght as set above to take the part number and rewrite
                        // the description as "prefix (part)".
                        if (suply.PartNumber.Length == 0)
                        {
                            //Toner Cartridge, P/N 006R01685, 110 volt PN 006R01685 Contract Cartridge
                            strPartNumber = suply.Description.Substring(start, lenght).Trim();
                            suply.PartNumber = strPartNumber;
                            suply.Description = suply.Description[..suply.Description.IndexOf(",")] + " (" + suply.PartNumber + ")";

                            // Unless the rebuilt description names one of the listed part numbers,
                            // a description containing genuine xerox is reduced to everything
                            // after that phrase plus one more character, trimmed.
                            if (!suply.Description.ToLower().Contains("108r00723")
                                && !suply.Description.ToLower().Contains("108r00724")
                                && !suply.Description.ToLower().Contains("108r00725")
                                && !suply.Description.ToLower().Contains("108r00727")
                                && !suply.Description.ToLower().Contains("108r00676")
                                && !suply.Description.ToLower().Contains("109r00754")
                                && suply.Description.ToLower().Contains("genuine xerox"))
                            {
                                //Usando imagem genuine xerox
                                start = suply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                lenght = suply.Description.Length - start;
                                suply.Description = suply.Description[start..].Trim();
                            }
                        }
                    }
                    else if (suply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // sn marks a serial number: the text after those two letters becomes
                        // SerialNumber, and the text before it stays as the description, with
                        // semicolons turned into spaces.
                        int start = suply.Description.ToLower().IndexOf("sn");
                        suply.SerialNumber = suply.Description[(start + 2)..];
                        suply.Description = suply.Description[..start];
                        suply.Description = suply.Description.Replace(";", " ");
                    }
                    else if (suply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        // This must run before the plain s/n check, which would also match. The
                        // serial starts 9 characters after the marker, one past the 8-character
                        // s/n:crum text, and the description keeps what precedes it.
                        int start = suply.Description.ToLower().IndexOf("s/n:crum");
                        suply.SerialNumber = suply.Description[(start + 9)..];
                        suply.Description = suply.Description[..start];
                    }
                    else if (suply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int start = suply.Description.ToLower().IndexOf("s/n");
                        // Unlike the branches above, this serial keeps the s/n marker itself,
                        // because the slice starts at the marker.
                        suply.SerialNumber = suply.Description[start..];
                        suply.Description = suply.Description[..start];
                    }
                    else if (suply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        //Fuser, P/N 115R00059 Contract Cartridge
                        int start = suply.Description.LastIndexOf(" ");
                        // Reached only without p/n, sn or s/n, so this handles a PN label after a
                        // comma. It mirrors the p/n branch without SN splitting: "Fuser, PN
                        // 115R00059" gives part 115R00059 and description "Fuser (115R00059)".
                        int lenght = suply.Description.Length;

                        if (suply.Description.IndexOf("(") == -1)
                        {
                            lenght = suply.Description.Length - start;
                            strPartNumber = suply.Description.Substring(start, lenght).Trim();
                            suply.PartNumber = strPartNumber;
                            suply.Description = suply.Description[..suply.Description.IndexOf(",")] + " (" + suply.PartNumber + ")";
                        }
                        else
                        {
                            if (suply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                //Toner Cartridge, P/N 006R01685, 110 volt PN 006R01685, 100 volt PN 006R01686, 230 volt PN 006R01687 Contract Cartridge
                                start -= 14; // tamanho de palavra 006R01685
                                lenght = suply.Description.LastIndexOf("(");
                                strPartNumber = suply.Description.Substring(start, lenght - start).Trim();
                                suply.PartNumber = strPartNumber;
                                suply.Description = suply.Description[..suply.Description.IndexOf(",")] + " (" + suply.PartNumber + ")";
                                // As in the p/n branch, continue leaves this supply's separators,
                                // capacity and status untouched.
                                continue;
                            }

                            lenght = suply.Description.IndexOf("(") - start;
                            suply.PartNumber = suply.Description.Substring(start, lenght).Trim();
                            suply.Description = suply.Description[..suply.Description.IndexOf(",")] + " (" + suply.PartNumber + ")";
                        }

                    }
                    else if (suply.Description.ToLower().IndexOf("reorder number") > -1
                        && suply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // A single reorder number is the final word. The description becomes the
                        // text before the first comma with the number appended in parentheses and
                        // no space, so "Drum,Reorder Number X" becomes "Drum(X)".
                        suply.PartNumber = suply.Description[suply.Description.LastIndexOf(" ")..].Trim();
                        suply.Description = suply.Description[..suply.Description.IndexOf(",")] + "(" + suply.PartNumber + ")";
                    }
                    else if (suply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        if (suply.Description.ToLower().IndexOf("standard capacity") > -1)
                        {
                            //400 HC Blk Imaging Unit,Reorder NumbersMetered 114R00720; Unmetered 114R00721,Standard Capacity
                            int lastComma = suply.Description.LastIndexOf(",");
                            // For the example above, lastComma is the comma before Standard
                            // Capacity and lastSpace is the space before 114R00721. The part
                            // number is therefore 114R00721, and the description becomes "400 HC
                            // Blk Imaging Unit(114R00721)".
                            int lastSpace = suply.Description.LastIndexOf(" ", lastComma);
                            suply.PartNumber = suply.Description.Substring(lastSpace,
                                lastComma - lastSpace).Trim().Replace(",", "");
                        }
                        else
                        {
                            // Keeps the trimmed text after the last comma.
                            suply.PartNumber = suply.Description[(suply.Description.LastIndexOf(",") + 1)..].Trim();
                        }

                        suply.Description = suply.Description[..suply.Description.IndexOf(",")] + "(" + suply.PartNumber + ")";
                    }
                }
                catch
                {
                    // A parsing failure keeps any description changes made so far but clears the
                    // part number, which also skips the capacity table below.
                    suply.PartNumber = string.Empty;
                }

                // Separators are removed before the lowercase lookup, so "108R00668," still
                // matches its case.
                suply.PartNumber = suply.PartNumber.Replace(",", "").Replace(";", "");

                if (suply.PartNumber.Length > 0)
                {
                    // Table capacities apply only to non-toner supplies on models other than
                    // exactly workcentre 6400x, compared case-insensitively. A matched part number
                    // overrides the capacity read over SNMP, including the -2 set for unit 19;
                    // unmatched numbers leave it as read.
                    if (printerDevice.Model.ToLower() != "workcentre 6400x" && suply.Type != SupplyType.Toner)
                    {
                        switch (suply.PartNumber.ToLower())
                        {
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                suply.MaxCapacity = 3000;
                                break;
                            case "108r00672":
                                suply.MaxCapacity = 6000;
                                break;
                            case "108r00688":
                                suply.MaxCapacity = 1000;
                                break;
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                suply.MaxCapacity = 3400;
                                break;
                            case "108r00676":
                                suply.MaxCapacity = 30000;
                                break;
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                suply.MaxCapacity = 10000;
                                break;
                            case "113r00712":
                                suply.MaxCapacity = 19000;
                                break;
                            case "108r00717":
                            case "108r00718":
                                suply.MaxCapacity = 200000;
                                break;
                            case "006r01275":
                                suply.MaxCapacity = 20000;
                                break;
                            case "106r01294":
                                suply.MaxCapacity = 35000;
                                break;
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                                suply.MaxCapacity = 14000;
                                break;
                            case "113r00736":
                                suply.MaxCapacity = 30000;
                                break;
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                                suply.MaxCapacity = 12000;
                                break;
                            case "106r01221":
                                suply.MaxCapacity = 18000;
                                break;
                            case "115r00055":
                            case "115r00056":
                                suply.MaxCapacity = 100000;
                                break;
                            case "106r01316":
                                suply.MaxCapacity = 12000;
                                break;
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                suply.MaxCapacity = 14000;
                                break;
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                suply.MaxCapacity = 30000;
                                break;
                            case "115r00059":
                                suply.MaxCapacity = 150000;
                                break;
                            case "106r01368":
                                suply.MaxCapacity = 22000;
                                break;
                            case "108r00815":
                            case "108r00816":
                                suply.MaxCapacity = 120000;
                                break;
                            case "604k62200":
                            case "604k62210":
                                suply.MaxCapacity = 600000;
                                break;
                        }
                    }
                }
                else
                {
                    // Without a part number, a model whose name contains workcentre 5020 gets a
                    // fixed capacity chosen by description. Toner is tested first and gets 12000;
                    // drum gets 22000.
                    if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
                    {
                        if (suply.Description.ToLower().Contains("toner"))
                            suply.MaxCapacity = 12000;
                        else if (suply.Description.ToLower().Contains("drum"))
                            suply.MaxCapacity = 22000;
                    }

                }

                //Verificar se o supply for de maintenance kit ou MaxCappacity for maior que 0
                if (suply.Unit != 19 && suply.MaxCapacity > 0)
                    suply.CalcStatusSupply();
                else if (suply.MaxCapacity == 0 && suply.Level > 100 && suply.Unit == 7)
                {
                    // Supplies with a positive capacity and a unit other than 19 go through
                    // CalcStatusSupply. A unit-7 supply with zero capacity and a level above 100
                    // gets -3 for both values. Otherwise a StatusRemain of zero or less is
                    // replaced by Level.
                    suply.StatusRemain = -3;
                    suply.Level = -3;
                }
                else if (suply.StatusRemain <= 0)
                    suply.StatusRemain = suply.Level;
            }
        }


        #region "Private"

        /// <summary>
        /// Matches case-insensitively in a fixed order and returns the first colour found, so text
        /// containing both black and cyan yields Black. Some Spanish and Portuguese spellings are
        /// also recognised for black, cyan and yellow, and text matching none returns NoApply.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if ((lexColorValue.ToLower().IndexOf("black") > -1)|| lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
                return "Black";
            else if ((lexColorValue.ToLower().IndexOf("cyan") > -1) || lexColorValue.ToLower().Contains("ciano"))
                return "Cyan";
            else if ((lexColorValue.ToLower().IndexOf("magenta") > -1))
                return "Magenta";
            else if ((lexColorValue.ToLower().IndexOf("yellow") > -1) || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
                return "Yellow";
            else if ((lexColorValue.ToLower().IndexOf("white") > -1))
                return "White";
            else if ((lexColorValue.ToLower().IndexOf("red") > -1))
                return "Red";
            else if ((lexColorValue.ToLower().IndexOf("green") > -1))
                return "Green";
            else if ((lexColorValue.ToLower().IndexOf("blue") > -1))
                return "Blue";
            else
                return "NoApply";
        }
        #endregion

        #endregion
    }
}
