/*
 * Walks the device's supplies table over SNMP, builds one Supply per entry and normalises its
 * level, then rewrites each supply's description into a part number or serial number. A first loop
 * steps through the description column with GetNext, uses the last OID component as the row index
 * for the sibling columns, and passes each finished supply to Statistic.AddSupply. A second loop
 * then reads printerDevice.SuppliesList to parse descriptions, fill capacities from a fixed
 * part-number table and settle StatusRemain. The counter override keeps the inherited counters but
 * blanks or retypes two of them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Supplies and counters for this model, with the device set in the constructor before either
    /// loader runs.
    /// </summary>
    public class XeroxPhaser7800DN : XeroxStatistics
    {
        public XeroxPhaser7800DN(PrinterDevice printerDevice) : base()
        {
            base.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");

        }


        /// <summary>
        /// The loop stops when GetNext leaves the walked prefix, when any SNMP call in the main
        /// block throws, or when a description comes back empty; entries read before that stay
        /// added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // GetNext starting point, which is also the prefix that later marks the end of the
            // walk; it is advanced in place on every pass.
            string lexOid = ".1.3.6.1.2.1.43.11.1.1.6.1";
            var lexSupply = new Supply();

            // Column prefixes that end in ".1." so that the row index j, or the colorant index,
            // can be appended to address one cell.
            string Total_OID,
                PCU_OID,
                LvlQ_OID,
                DetailsColor_OID1,
                DetailsColor_OID2,
                DetailsColor_OID3;

            Total_OID = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            PCU_OID = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            LvlQ_OID = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            DetailsColor_OID1 = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            DetailsColor_OID2 = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            DetailsColor_OID3 = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            while (true)
            {
                // A fresh Supply for each row, so a row abandoned by break never mixes with the
                // previous one.
                lexSupply = new Supply();

                try
                {
                    // GetNextResponse takes lexOid by ref and leaves it at the OID that answered,
                    // which is where the row index comes from.
                    lexSupply.Description = SnmpHelper.GetNextResponse(ref lexOid, this.printerDevice).ToString();

                    // The first OID outside the description column ends the walk, so nothing from
                    // the next column is taken as a supply.
                    if (!lexOid.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }

                    if (lexSupply.Description != null)
                    {
                        //For some specific Xerox printers alphanumeric configurations
                        lexSupply.Description = lexSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                        // Row index from the last OID component, for example
                        // ".1.3.6.1.2.1.43.11.1.1.6.1.3" gives j = 3, so every following read
                        // addresses row 3.
                        int j = Convert.ToInt32(lexOid.Substring(lexOid.LastIndexOf(".") + 1));
                        lexSupply.ClientControlID = j.ToString();

                        lexSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(LvlQ_OID + j.ToString(), this.printerDevice);

                        //Get Index Color and color value
                        lexSupply.ColorantIndex = SnmpHelper.GetResponseInt32(DetailsColor_OID2 + j.ToString(), this.printerDevice);
                        // Two steps: the row's colorant index is read first, then the
                        // colorant-table entry at that index is read and reduced to a colour name
                        // by GetColorantValue.
                        lexSupply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(DetailsColor_OID3 + lexSupply.ColorantIndex.ToString(), this.printerDevice).ToString());

                        lexSupply.Level = SnmpHelper.GetResponseInt32(PCU_OID + j.ToString(), this.printerDevice);
                        lexSupply.Unit = SnmpHelper.GetResponseInt32(DetailsColor_OID1 + j.ToString(), this.printerDevice);
                        lexSupply.MaxCapacity = SnmpHelper.GetResponseInt32(Total_OID + j.ToString(), this.printerDevice);

                        // Failures in this inner block set Level to -999 but still let the supply
                        // be added.
                        try
                        {
                            // A negative level other than -3 is replaced by a single value read
                            // from a fixed device OID, and StatusRemain copies it.
                            if ((lexSupply.Level < 0) && (lexSupply.Level != -3))
                            {
                                lexSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", this.printerDevice);
                                lexSupply.StatusRemain = lexSupply.Level;
                            }

                            // A reading above 100 with no capacity cannot be a percentage, so both
                            // fields are set to -3.
                            if ((lexSupply.Level > 100) && (lexSupply.MaxCapacity <= 0))
                            {
                                lexSupply.Level = -3;
                                lexSupply.StatusRemain = -3;
                            }

                            // With a usable capacity, the raw level becomes a percentage: Level
                            // 2500 with MaxCapacity 5000 gives 2500 / 5000 × 100 = 50.
                            if ((lexSupply.Level > 100) && (lexSupply.MaxCapacity > 100))
                            {
                                lexSupply.StatusRemain = Convert.ToInt32(((double)lexSupply.Level / (double)lexSupply.MaxCapacity) * 100);
                            }


                            // For unit 19, MaxCapacity is set to -2; the second pass skips its
                            // capacity calculation for that unit.
                            if (lexSupply.Unit == 19)
                            {
                                lexSupply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            lexSupply.Level = -999;
                        }

                    }
                }
                catch
                {
                    // Any SNMP or conversion failure in the outer block ends the whole walk, not
                    // just this row.
                    break;
                }

                if (lexSupply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(this.printerDevice, lexSupply);
            }

            // Second pass over the device's full list: description parsing, capacity lookup and
            // status settling, in that order, for every supply.
            foreach (Supply sup in this.printerDevice.SuppliesList)
            {
                // Any exception while parsing clears PartNumber; processing of that supply
                // continues below the catch.
                try
                {
                    // "p/n" descriptions take the last space-separated token as the part number
                    // and shorten the description to the text before the first comma. Without a "("
                    // a description with no comma is kept as it was.
                    if (sup.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        int lexPosicaoInicial = sup.Description.LastIndexOf(" ");
                        int lexTamanhoString = sup.Description.Length;

                        // Without "(", the part number runs from the last space to the end: "Black
                        // Toner, P/N 106R01294" gives "106R01294" and the description "Black Toner
                        // (106R01294)".
                        if (sup.Description.IndexOf("(") == -1)
                        {
                            lexTamanhoString = sup.Description.Length - lexPosicaoInicial;
                            string lexPartNumber = sup.Description.Substring(lexPosicaoInicial, lexTamanhoString).Trim();
                            sup.PartNumber = lexPartNumber;
                            if (sup.Description.IndexOf(",") > -1)
                                sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + " (" + sup.PartNumber + ")";
                        }
                        else
                        {
                            if (sup.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // The "110 V" form starts 14 characters before the last space and
                                // ends at the last "("; it then skips the capacity table and
                                // status code below through continue.
                                lexPosicaoInicial -= 14;
                                lexTamanhoString = sup.Description.LastIndexOf("(");
                                sup.PartNumber = sup.Description.Substring(lexPosicaoInicial, lexTamanhoString - lexPosicaoInicial).Trim();
                                sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + " (" + sup.PartNumber + ")";
                                continue;
                            }
                            else
                            {
                                // Other "(" descriptions take a length from the last space up to
                                // the first "("; the slice is taken below once PartNumber is found
                                // empty.
                                lexTamanhoString = (sup.Description.IndexOf("(")) - lexPosicaoInicial;
                            }
                        }

                        // Uses the start and length left by the branches above and also rebuilds
                        // the description around the text before the first comma.
                        if (sup.PartNumber.Length == 0)
                        {
                            string lexPartNumber = sup.Description.Substring(lexPosicaoInicial, lexTamanhoString).Trim();
                            sup.PartNumber = lexPartNumber;
                            sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + " (" + sup.PartNumber + ")";

                            // For "genuine xerox" descriptions outside the listed part numbers,
                            // the description is cut to the text after that phrase, which already
                            // ends with the part number in parentheses.
                            if ((sup.Description.ToLower().IndexOf("108r00723") == -1) &&
                                (sup.Description.ToLower().IndexOf("108r00724") == -1) &&
                                (sup.Description.ToLower().IndexOf("108r00725") == -1) &&
                                (sup.Description.ToLower().IndexOf("108r00727") == -1) &&
                                (sup.Description.ToLower().IndexOf("108r00676") == -1) &&
                                (sup.Description.ToLower().IndexOf("109r00754") == -1) &&
                                (sup.Description.ToLower().IndexOf("genuine xerox") > -1))
                            {
                                // The +1 skips the space after the phrase, so the kept text begins
                                // at the next word.
                                lexPosicaoInicial = sup.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                lexTamanhoString = sup.Description.Length - lexPosicaoInicial;

                                sup.Description = sup.Description.Substring(lexPosicaoInicial, lexTamanhoString).Trim();
                            }
                        }
                    }
                    else
                        if (sup.Description.ToLower().IndexOf("sn") > -1)
                        {
                            int lexSerialNumber = sup.Description.ToLower().IndexOf("sn");

                            sup.SerialNumber = sup.Description.Substring(lexSerialNumber + 2);
                            sup.Description = sup.Description.Substring(0, lexSerialNumber);
                            // Semicolons in the remaining name become spaces.
                            sup.Description = sup.Description.Replace(";", " ");
                        }
                        else
                            if (sup.Description.ToLower().IndexOf("s/n:crum") > -1)
                            {
                                int lexSerialNumber = sup.Description.ToLower().IndexOf("s/n:crum");

                                // Skips the 8 characters of "s/n:crum" plus one more before the
                                // serial number starts.
                                sup.SerialNumber = sup.Description.Substring(lexSerialNumber + 9);
                                sup.Description = sup.Description.Substring(0, lexSerialNumber);
                            }
                            else
                                if (sup.Description.ToLower().IndexOf("s/n") > -1)
                                {
                                    int lexSerialNumber = sup.Description.ToLower().IndexOf("s/n");

                                    // Here the serial number keeps its leading "s/n".
                                    sup.SerialNumber = sup.Description.Substring(lexSerialNumber);
                                    sup.Description = sup.Description.Substring(0, lexSerialNumber);
                                }
                                else
                                    if (sup.Description.ToLower().IndexOf(", pn") > -1)
                                    {
                                        // On the "(" path without "110 V" the part number runs
                                        // from the last space to the "(".
                                        int lexPosicaoInicial = sup.Description.LastIndexOf(" ");
                                        int lexTamanhoString = sup.Description.Length;

                                        // Same no-"(" split as the "p/n" branch, except that the
                                        // description is always cut at the first comma.
                                        if (sup.Description.IndexOf("(") == -1)
                                        {
                                            lexTamanhoString = sup.Description.Length - lexPosicaoInicial;
                                            string lexPartNumber = sup.Description.Substring(lexPosicaoInicial, lexTamanhoString).Trim();
                                            sup.PartNumber = lexPartNumber;
                                            sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + " (" + sup.PartNumber + ")";
                                        }
                                        else
                                        {
                                            if (sup.Description.ToLower().IndexOf("110 v") > -1)
                                            {
                                                // Same 14-character offset and last "(" end as in
                                                // the "p/n" branch, again followed by continue.
                                                lexPosicaoInicial -= 14;
                                                lexTamanhoString = sup.Description.LastIndexOf("(");
                                                sup.PartNumber = sup.Description.Substring(lexPosicaoInicial, lexTamanhoString - lexPosicaoInicial).Trim();
                                                sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + " (" + sup.PartNumber + ")";
                                                continue;
                                            }
                                            else
                                            {
                                                lexTamanhoString = (sup.Description.IndexOf("(")) - lexPosicaoInicial;
                                                sup.PartNumber = sup.Description.Substring(lexPosicaoInicial, lexTamanhoString).Trim();
                                                sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + " (" + sup.PartNumber + ")";
                                            }
                                        }
                                    }
                                    else
                                        if ((sup.Description.ToLower().IndexOf("reorder number") > -1) && (sup.Description.ToLower().IndexOf("reorder numbers") == -1))
                                        {
                                            // Last space-separated token becomes the part number;
                                            // the rebuilt description puts it in parentheses with
                                            // no space before "(".
                                            sup.PartNumber = sup.Description.Substring(sup.Description.LastIndexOf(" ")).Trim();
                                            sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + "(" + sup.PartNumber + ")";
                                        }
                                        else
                                            if (sup.Description.ToLower().IndexOf("reorder numbers") > -1)
                                            {
                                                if (sup.Description.ToLower().IndexOf("(standard capacity)") > -1)
                                                {
                                                    // For the standard-capacity form, the part number is
                                                    // the text between the last space and the last
                                                    // comma.
                                                    sup.PartNumber = sup.Description.Substring(sup.Description.LastIndexOf(" "), sup.Description.LastIndexOf(",") - sup.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                                                }
                                                else
                                                {
                                                    // Otherwise it is the text from the last comma with
                                                    // ", Reorder Numbers " removed; black toner instead
                                                    // takes the text after the last "Numbers".
                                                    sup.PartNumber = sup.Description.Substring(sup.Description.LastIndexOf(",")).Replace(", Reorder Numbers ", "");

                                                    if (sup.Type == SupplyType.Toner && sup.ColorantValue == "Black")
                                                        sup.PartNumber = sup.Description.Substring(sup.Description.LastIndexOf("Numbers")).Replace("Numbers ", "");
                                                }

                                                sup.PartNumber = sup.PartNumber.Replace(",", "").Replace(";", "");
                                                sup.Description = sup.Description.Substring(0, sup.Description.IndexOf(",")) + "(" + sup.PartNumber + ")";
                                            }
                }
                catch
                {
                    sup.PartNumber = string.Empty;

                }

                // Runs after the catch as well, so every path ends with a part number stripped of
                // commas and semicolons.
                sup.PartNumber = sup.PartNumber.Replace(",", "").Replace(";", "");
                if (sup.PartNumber.Length > 0)
                {
                    // The capacity table applies only to supplies that are not toner, and never on
                    // the model named here; unknown part numbers leave MaxCapacity as read.
                    if (this.printerDevice.Model.ToLower() != "workcentre 6400x" && sup.Type != SupplyType.Toner) {
                        switch (sup.PartNumber.ToLower())
                        {
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671": { sup.MaxCapacity = 3000; break; }
                            case "108r00672": { sup.MaxCapacity = 6000; break; }
                            case "108r00688": { sup.MaxCapacity = 1000; break; }
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727": { sup.MaxCapacity = 3400; break; }
                            case "113r00711":
                            case "108r00796":
                            case "108r00675": { sup.MaxCapacity = 10000; break; }
                            case "113r00712": { sup.MaxCapacity = 19000; break; }
                            case "108r00717":
                            case "108r00718": { sup.MaxCapacity = 200000; break; }
                            case "006r01275": { sup.MaxCapacity = 20000; break; }
                            case "106r01294": { sup.MaxCapacity = 35000; break; }
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                            case "106r01317":
                            case "106r01318":
                            case "106r01319": { sup.MaxCapacity = 14000; break; }
                            case "113r00736":
                            case "108r00676":
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777": { sup.MaxCapacity = 30000; break; }
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                            case "106r01316": { sup.MaxCapacity = 12000; break; }
                            case "106r01221": { sup.MaxCapacity = 18000; break; }
                            case "115r00055":
                            case "115r00056": { sup.MaxCapacity = 100000; break; }
                            case "115r00059": { sup.MaxCapacity = 150000; break; }
                            case "106r01368": { sup.MaxCapacity = 22000; break; }
                            case "108r00815":
                            case "108r00816": { sup.MaxCapacity = 120000; break; }
                            case "604k62200":
                            case "604k62210": { sup.MaxCapacity = 600000; break; }
                            default: break;
                        }
                    }
                }
                else if (this.printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if( sup.Description.ToLower().Contains("toner") )
                    {
                        sup.MaxCapacity = 12000;
                    }
                    else if( sup.Description.ToLower().Contains("drum") )
                    {
                        sup.MaxCapacity = 22000;
                    }
                }

                //Xerox printer, look deeper
                if (sup.Unit != 19 && sup.MaxCapacity > 0)
                {
                    sup.CalcStatusSupply();
                    if (sup.Type == SupplyType.Toner)
                        sup.MaxCapacity = -2;
                }
                else
                {
                    //performing calculations for refills and stapler
                    if ((sup.MaxCapacity == 0) && (sup.Level > 100) && (sup.Unit == 7))
                    {
                        sup.StatusRemain = -3;
                        sup.Level = -3;
                    }
                    else
                    {
                        // Otherwise a missing or non-positive StatusRemain falls back to the raw
                        // Level.
                        if (sup.StatusRemain <= 0)
                            sup.StatusRemain = sup.Level;
                    }
                }
            }
        }


        /// <summary>
        /// Maps a colorant name to a fixed colour label by case-insensitive substring tests in a
        /// set order, returning the first hit and "NoApply" when none matches; a name containing
        /// both "black" and "blue" yields "Black".
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if (lexColorValue.ToLower().IndexOf("black") > -1 ||
                lexColorValue.ToLower().Contains("negro") ||
                lexColorValue.ToLower().Contains("preto"))
            {
                return "Black";
            }

            if (lexColorValue.ToLower().IndexOf("cyan") > -1 ||
                lexColorValue.ToLower().Contains("ciano"))
            {
                return "Cyan";
            }

            if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            {
                return "Magenta";
            }

            if (lexColorValue.ToLower().IndexOf("yellow") > -1 ||
                lexColorValue.ToLower().Contains("amarillo") ||
                lexColorValue.ToLower().Contains("amarelo"))
            {
                return "Yellow";
            }

            if (lexColorValue.ToLower().IndexOf("white") > -1)
            {
                return "White";
            }

            if (lexColorValue.ToLower().IndexOf("red") > -1)
            {
                return "Red";
            }

            if (lexColorValue.ToLower().IndexOf("green") > -1)
            {
                return "Green";
            }

            if (lexColorValue.ToLower().IndexOf("blue") > -1)
            {
                return "Blue";
            }

            return "NoApply";
        }

        /// <summary>
        /// Keeps the inherited counters but zeroes Mono and Color on the PrintJobsOnEquipment130
        /// counter, leaving its Total, and retypes RectoVersoPages as PaperType_StapledOrigin.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (dalvaLin.Monitor.Business.Counters.Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.PrintJobsOnEquipment130)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
                if (counter.Type == CounterType.RectoVersoPages)
                {
                    counter.Type = CounterType.PaperType_StapledOrigin;
                }
            }
        }
    }
}
