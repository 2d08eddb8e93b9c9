/*
 * Collects page counters and supply data for one printer over SNMP and hands each result to
 * Statistic.AddCounter or Statistic.AddSupply. LoadCountersList reads fixed counter OIDs into
 * Counter objects. LoadSuppliesList first discovers supplies by reading descriptions at increasing
 * row numbers until a read fails or comes back empty. It then makes further passes over
 * Device.SuppliesList that fill colorant, capacity, unit, type and level, split part or serial
 * numbers out of the description text, and apply per-part adjustments. Those passes read table row
 * i + 1 for the supply at position i of Device.SuppliesList.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Device, Statistic, OidGeneral, OidDescriptionInitial and HexToString come from the
    /// XeroxStatistics base class; this class adds the OIDs and the parsing rules.
    /// </summary>
    public class XeroxPhaser5550DN : XeroxStatistics
    {
        /// <summary>
        /// Device must be assigned before logging, because the debug message reads Manufacturer,
        /// Model and IpAddressResolved from it.
        /// </summary>
        public XeroxPhaser5550DN(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.Device.Manufacturer, this.Device.Model, this.Device.IpAddressResolved));
        }

        /// <summary>
        /// Builds four counters, each from one or two integer SNMP reads, and registers each one
        /// right after it is filled.
        /// </summary>
        public override void LoadCountersList()
        {
            var temp = 0;

            Counter counter;

            // Copy1 carries only a Total, taken from the base class's general OID.
            counter = new Counter(CounterType.Copy1);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, counter);

            var Counter_A = new Counter(CounterType.Copy_Black);
            temp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", Device);
            // The value read lands in both Mono and Total, and the next line recomputes Total as
            // Mono + Color, so whatever Color holds on a new Counter is included in the total.
            Counter_A.Mono = Counter_A.Total = temp;
            Counter_A.Total = Counter_A.Mono + Counter_A.Color;
            Statistic.AddCounter(Device, Counter_A);

            // Same pattern as the counter above, read from the same column with last arc .44 and
            // recorded as an A4 black-and-white print count.
            var Counter_AP = new Counter(CounterType.Print_A4_BW);
            temp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", Device);
            Counter_AP.Mono = Counter_AP.Total = temp;
            Counter_AP.Total = Counter_AP.Mono + Counter_AP.Color;
            Statistic.AddCounter(Device, Counter_AP);

            // Two reads: the .31 value goes to Color and the .9 value to Mono, so Total ends as
            // their sum, e.g. Color 1200 and Mono 3400 give 4600.
            var Counter_D3 = new Counter(CounterType.Copy_Color);
            temp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", Device);
            Counter_D3.Color = temp;
            temp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", Device);
            Counter_D3.Mono = Counter_D3.Total = temp;
            Counter_D3.Total = Counter_D3.Mono + Counter_D3.Color;
            Statistic.AddCounter(Device, Counter_D3);
        }

        /// <summary>
        /// Runs five passes in a fixed order: discovery, colorant, capacity and level, description
        /// parsing, then overrides. Later passes read fields set by earlier ones (Description,
        /// ColorantIndex, Unit, MaxCapacity, PartNumber), so the passes can't be reordered freely.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var strOidSupplyDescription_Initial = OidDescriptionInitial;
            // Rows are numbered from 1, and each loop iteration tries the next row.
            int intCounter = 1;
            while (true)
            {
                var supply = new Supply();
                // Any exception from the read ends discovery, so a failing row number marks the
                // end of the list just as an empty description does.
                try
                {
                    var descriptionResponse = SnmpHelper.GetResponse(strOidSupplyDescription_Initial + intCounter.ToString(), Device);
                    // Both response kinds get the same substitutions, each '?' and '‡' becoming
                    // 'ç' and each 'Æ' becoming 'ã'; an OctetString is first turned into text
                    // through HexToString.
                    if (descriptionResponse is string)
                    {
                        supply.Description = descriptionResponse.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (descriptionResponse is OctetString)
                    {
                        var octet = descriptionResponse as OctetString;
                        if (octet != null)
                        {
                            supply.Description = HexToString(descriptionResponse);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // An empty description is the other stop condition, and the supply built for it is
                // not registered.
                if (supply.Description.Length == 0)
                    break;

                Statistic.AddSupply(Device, supply);

                intCounter = intCounter + 1;
            }

            // Pass two reads a colorant index for each supply; on failure the index is set to 0,
            // which the next pass treats as having no colorant row.
            var strOidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < Device.SuppliesList.Count; i++)
            {
                Supply thisSupply = Device.SuppliesList[i];
                try
                {
                    thisSupply.ColorantIndex = SnmpHelper.GetResponseInt32(strOidColorantIndex + Convert.ToString(i + 1), Device);
                    // ClientControlID records the description OID of the row, but only when the
                    // colorant read succeeded, because it follows that read inside the try.
                    thisSupply.ClientControlID = strOidSupplyDescription_Initial + Convert.ToString(i + 1);
                }
                catch
                {
                    thisSupply.ColorantIndex = 0;
                }
            }

            var strOidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < Device.SuppliesList.Count; i++)
            {
                Supply thisSupply = Device.SuppliesList[i];
                try
                {
                    // Index 0 means no usable colorant row, so the colour is guessed from keywords
                    // in the description, checked in the order black, cyan, magenta, yellow; e.g.
                    // 'Cyan Toner Cartridge' gives 'cyan', and a description matching none gives
                    // 'NoApply'.
                    if (thisSupply.ColorantIndex == 0)
                    {
                        if (thisSupply.Description.ToLower().IndexOf("black") > -1)
                        {
                            thisSupply.ColorantValue = "black";
                        }
                        else if (thisSupply.Description.ToLower().IndexOf("cyan") > -1)
                        {
                            thisSupply.ColorantValue = "cyan";
                        }
                        else if (thisSupply.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            thisSupply.ColorantValue = "magenta";
                        }
                        else if (thisSupply.Description.ToLower().IndexOf("yellow") > -1)
                        {
                            thisSupply.ColorantValue = "yellow";
                        }
                        else
                        {
                            thisSupply.ColorantValue = "NoApply";
                        }
                    }
                    else
                    {
                        // Otherwise the colorant table is read at the index the printer reported,
                        // not at the supply's own row number.
                        thisSupply.ColorantValue = SnmpHelper.GetResponse(strOidColorantValue + thisSupply.ColorantIndex.ToString(), Device).ToString();
                    }
                }
                catch
                {
                    // A failed read leaves the same 'NoApply' marker as an unrecognised
                    // description.
                    thisSupply.ColorantValue = "NoApply";
                }
            }

            var strOidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var strOidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var strOidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var strOidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            // Pass three: capacity, unit and type are read outside any try, so a failure there
            // propagates out of LoadSuppliesList; only the level steps are guarded.
            for (int i = 0; i < Device.SuppliesList.Count; i++)
            {
                Supply thisSupply = Device.SuppliesList[i];
                thisSupply.MaxCapacity = SnmpHelper.GetResponseInt32(strOidMaxCapacity + Convert.ToString(i + 1), Device);
                thisSupply.Unit = SnmpHelper.GetResponseInt32(strOidUnit + Convert.ToString(i + 1), Device);
                // For unit 19 the capacity is replaced by -2, which also keeps such supplies out
                // of the CalcStatusSupply branch further down.
                if (thisSupply.Unit == 19)
                {
                    thisSupply.MaxCapacity = -2;
                }
                thisSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(strOidType + Convert.ToString(i + 1), Device);
                try
                {
                    thisSupply.Level = SnmpHelper.GetResponseInt32(strOidLevel + Convert.ToString(i + 1), Device);

                    // For unit 13, a level from 0 to 100 is scaled by 3.09 and rounded, e.g. 10
                    // becomes 31; if that conversion throws, the level is tripled instead.
                    if (thisSupply.Unit == 13)
                    {
                        if (thisSupply.Level >= 0 && thisSupply.Level <= 100)
                        {
                            try
                            {
                                double msi = Convert.ToDouble(thisSupply.Level) * 3.09;
                                thisSupply.Level = Convert.ToInt32(Math.Round(Convert.ToDecimal(msi), 0));
                            }
                            catch
                            {
                                thisSupply.Level = thisSupply.Level * 3;
                            };
                        };
                    }

                    // A negative level other than -3 is replaced by a value from a fixed vendor
                    // OID, and that value is also taken as StatusRemain.
                    if (thisSupply.Level < 0 && thisSupply.Level != -3)
                    {
                        thisSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", Device);
                        thisSupply.StatusRemain = thisSupply.Level;
                    }

                    // A level above 100 with no positive capacity is set to -3 in both Level and
                    // StatusRemain.
                    if ((thisSupply.Level > 100) && (thisSupply.MaxCapacity <= 0))
                    {
                        thisSupply.Level = -3;
                        thisSupply.StatusRemain = -3;
                    }

                    // A level above 100 with a capacity above 100 is turned into a percentage,
                    // e.g. level 1500 of capacity 6000 gives StatusRemain 25.
                    if ((thisSupply.Level > 100) && (thisSupply.MaxCapacity > 100))
                    {
                        thisSupply.StatusRemain = Convert.ToInt32(((double)thisSupply.Level / (double)thisSupply.MaxCapacity) * 100);
                    }
                }
                catch
                {
                    // Any failure in these level steps leaves -999 as the level; StatusRemain is
                    // then settled by the branch that follows.
                    thisSupply.Level = -999;
                }

                // Final StatusRemain choice: CalcStatusSupply when the capacity is positive and
                // the unit is not 19, -3 for an over-100 level with zero capacity in unit 7, and
                // otherwise a copy of the level, e.g. a unit-19 supply at level 80 gets
                // StatusRemain 80.
                if ((thisSupply.Unit != 19) && (thisSupply.MaxCapacity > 0))
                {
                    thisSupply.CalcStatusSupply();
                }
                else if ((thisSupply.MaxCapacity == 0) && (thisSupply.Level > 100) && (thisSupply.Unit == 7))
                {
                    thisSupply.StatusRemain = -3;
                    thisSupply.Level = -3;
                }
                else
                {
                    thisSupply.StatusRemain = thisSupply.Level;
                }
            }

            // Pass four splits part or serial numbers out of the description. The branches are
            // tried in order, so a description containing 'p/n' never reaches the serial or
            // reorder rules.
            foreach (var supply in Device.SuppliesList)
            {
                //part number
                try
                {
                    // The part number is taken from the last space onward. Example: 'Black Toner,
                    // P/N 106R01294' has no '(', so PartNumber becomes '106R01294' and, since it
                    // has a comma, the description becomes 'Black Toner (106R01294)'.
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        int indexStart = supply.Description.LastIndexOf(" ");
                        int sizeString = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            sizeString = supply.Description.Length - indexStart;
                            var pn = supply.Description.Substring(indexStart, sizeString).Trim();
                            supply.PartNumber = pn;
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            // With '110 v' present, the part number runs from 14 characters before
                            // the last space up to the last '('; the continue skips the comma and
                            // semicolon stripping at the end of the loop body.
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                indexStart = indexStart - 14;
                                sizeString = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(indexStart, sizeString - indexStart).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }
                            // Otherwise the part number spans from the last space up to the first
                            // '(' and is extracted in the block that follows.
                            sizeString = supply.Description.IndexOf("(") - indexStart;
                        }

                        // Skipped when the no-'(' case above already found a non-empty part
                        // number.
                        if (supply.PartNumber.Length == 0)
                        {
                            var pn = supply.Description.Substring(indexStart, sizeString).Trim();
                            supply.PartNumber = pn;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            // For "genuine xerox" descriptions not in this part list, the text
                            // before that phrase is dropped.
                            if ((supply.Description.ToLower().IndexOf("108r00723") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00724") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00725") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00727") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00676") == -1) &&
                                (supply.Description.ToLower().IndexOf("109r00754") == -1) &&
                                (supply.Description.ToLower().IndexOf("genuine xerox") > -1))
                            {
                                indexStart = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                sizeString = supply.Description.Length - indexStart;
                                supply.Description = supply.Description.Substring(indexStart, sizeString).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        // 's/n:crum' is 8 characters long, so the +9 offset also drops the one
                        // character after the marker; the description keeps only the text before
                        // the marker.
                        int indexStart = supply.Description.ToLower().IndexOf("s/n:crum");
                        supply.SerialNumber = supply.Description.Substring(indexStart + 9);
                        supply.Description = supply.Description.Substring(0, indexStart);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        // Here the serial number keeps the 's/n' marker itself, because the
                        // substring starts at the marker.
                        int indexStart = supply.Description.ToLower().IndexOf("s/n");
                        supply.SerialNumber = supply.Description.Substring(indexStart);
                        supply.Description = supply.Description.Substring(0, indexStart);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // For ', pn' descriptions the same last-space and '(' rules as the 'p/n'
                        // case apply, but the description is always rewritten as the text before
                        // the first comma plus the part number in parentheses.
                        int indexStart = supply.Description.LastIndexOf(" ");
                        int sizeString = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            sizeString = supply.Description.Length - indexStart;
                            var pn = supply.Description.Substring(indexStart, sizeString).Trim();
                            supply.PartNumber = pn;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                indexStart = indexStart - 14;
                                sizeString = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(indexStart, sizeString - indexStart).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }
                            sizeString = supply.Description.IndexOf("(") - indexStart;
                            supply.PartNumber = supply.Description.Substring(indexStart, sizeString).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // Singular 'reorder number': the last word is the part number, and the
                        // rewritten description has no space before '('.
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // Plural 'reorder numbers': with '(standard capacity)' the part number is
                        // the text between the last space and the last comma, otherwise everything
                        // after the last comma.
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();
                        }
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                }
                catch
                {
                    // Any exception while parsing, e.g. Substring given a length of -1 when there
                    // is no comma, clears the part number; description changes made before the
                    // throw remain.
                    supply.PartNumber = string.Empty;
                }
                // Commas and semicolons are stripped from every part number that reaches this
                // line; the two '110 v' branches skip it through continue.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");
            }

            // Pass five runs after the level pass, so the fixed capacity set here does not feed
            // into the StatusRemain already computed.
            foreach(var supply in Device.SuppliesList)
            { 
                if (supply.PartNumber == "106R01294")
                {
                    supply.MaxCapacity = 35000;
                }
                    
                // Collector supplies are reported as waste boxes with a fixed 'Black' colorant,
                // replacing whatever the colorant pass chose.
                if (supply.Type == SupplyType.COLLECTOR)
                {
                    supply.Type = SupplyType.WASTEBOX;
                    supply.ColorantValue = "Black";
                }
            }
        }
    }
}
