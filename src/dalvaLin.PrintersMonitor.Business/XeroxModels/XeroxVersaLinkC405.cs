/*
 * Reads supply and capability data for one printer model over SNMP and writes it onto the
 * PrinterDevice that the constructor stores. LoadSuppliesList walks the description column of the
 * Printer MIB supplies table and reads the matching type, colorant, level, unit and capacity rows
 * for each index. It hands each supply to Statistic.AddSupply. A second pass over
 * printerDevice.SuppliesList then cuts part and serial numbers out of the descriptions, replaces
 * capacities for known part numbers with fixed figures and settles the remaining-status values.
 * Counters come from a separate engine, and the capability flags are fixed values rather than
 * device readings.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Every override reads or writes the printerDevice field that the constructor assigns, so the
    /// constructor must run before any of them.
    /// </summary>
    public class XeroxVersaLinkC405 : XeroxStatistics
    {
        /// <summary>
        /// Stores the device that every override works on and logs which device is being read;
        /// nothing is queried from the printer here.
        /// </summary>
        public XeroxVersaLinkC405(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The five capability getters set fixed values without any network read, so they report
        /// the same answer for every device given to this class.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Runs in two phases: an SNMP walk that builds the supplies, then a pass that rewrites
        /// descriptions, part numbers, capacities and status. The second phase and both type remaps
        /// work on everything in printerDevice.SuppliesList, not only on what this walk added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // oid is the walk cursor: it starts at the column prefix and is replaced on every
            // GetNextResponse call. The other prefixes end with a dot so the row index can be
            // appended, e.g. levelOid + "3" reads the level of supply 3.
            var oid = ".1.3.6.1.2.1.43.11.1.1.6.1";           // Supply Description
            var countOid = ".1.3.6.1.2.1.43.11.1.1.8.1.";     // Supply Max Capacity
            var levelOid = ".1.3.6.1.2.1.43.11.1.1.9.1.";     // Supply Level
            var typeOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";      // Supply Type
            var unitOid = ".1.3.6.1.2.1.43.11.1.1.7.1.";      // Supply Unit
            var numorderOid = ".1.3.6.1.2.1.43.12.1.1.4.1.";  // Supply Colour

            // Ends only through a break: when the walk leaves the description column, when any
            // read throws, or when a description comes back empty.
            while (true)
            {
                var supply = new Supply();
                try
                {
                    // GetNextResponse takes oid by ref, and the prefix test that follows relies on
                    // the updated value.
                    supply.Description = SnmpHelper.GetNextResponse(ref oid, printerDevice).ToString();
                    // Leaving the description column means the table has ended; the supply built
                    // in this pass is discarded.
                    if (!oid.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) break;
                    if (supply.Description != null)
                    {
                        // Swaps a few characters for accented letters before the text is stored or
                        // parsed further.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        // The row index is the last arc of the returned OID, e.g.
                        // .1.3.6.1.2.1.43.11.1.1.6.1.4 gives 4, and it is also kept as
                        // ClientControlID.
                        var number = Convert.ToInt32(oid.Substring(oid.LastIndexOf('.') + 1));
                        supply.ClientControlID = number.ToString();
                        // Every read below uses the same row index, so all fields describe the
                        // same supply; the colorant reading is a string that GetColorantValue
                        // turns into a colour name.
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32((typeOid + number.ToString()), printerDevice);
                        supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse((numorderOid + number.ToString()), printerDevice).ToString());
                        supply.Level = SnmpHelper.GetResponseInt32((levelOid + number.ToString()), printerDevice);
                        supply.Unit = SnmpHelper.GetResponseInt32((unitOid + number.ToString()), printerDevice);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32((countOid + number.ToString()), printerDevice);
                        
                        // The three checks run in order, so a level replaced by the first one can
                        // still be changed by the next two.
                        try
                        {
                            // A negative level other than -3 is replaced by one scalar read from a
                            // fixed device OID, the same for every supply, and copied into
                            // StatusRemain.
                            if ((supply.Level < 0) && (supply.Level != -3))
                            {
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice); //-->>gateway
                                supply.StatusRemain = supply.Level;
                            }
                            // A level above 100 with no usable capacity is set to -3 in both
                            // fields.
                            if ((supply.Level > 100) && (supply.MaxCapacity <= 0))
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }
                            // With both level and capacity above 100, the remaining share is a
                            // percentage, e.g. Level 1700 and MaxCapacity 3400 give 50, and Level
                            // stays as read. A capacity from 1 to 100 leaves StatusRemain
                            // untouched here.
                            if ((supply.Level > 100) && (supply.MaxCapacity > 100))
                            {
                                supply.StatusRemain = Convert.ToInt32((Convert.ToDouble(supply.Level) / Convert.ToDouble(supply.MaxCapacity)) * 100);
                            }
                        }
                        catch
                        {
                            // A failure in this block marks the level as -999, but the supply is
                            // still added.
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // A read failure ends the whole walk and drops the current supply, so rows
                    // after it are never read.
                    break;
                }
                // An empty description also ends the walk without adding the supply.
                if (supply.Description.Length == 0) break;
                Statistic.AddSupply(printerDevice, supply);

                // Remaps fixing units to maintenance kits across the whole list after each
                // addition; the remap gives the same result when rerun, so earlier entries stay as
                // they are.
                foreach (Supply item in printerDevice.SuppliesList)
                {
                    //Trata tipo kit do fusor
                    if (item.Type == SupplyType.FixingUnit) item.Type = SupplyType.MaintenanceKit;
                }
            }

            #region PN & SN Management

            // Each supply goes through three steps: cut the part or serial number out of the
            // description, take a fixed capacity for a known part number, then derive
            // StatusRemain. The first description marker that matches wins, checked in this order:
            // p/n, sn, s/n:crum, s/n, ", pn", reorder number, reorder numbers.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                try
                {
                    #region Part Number & Serial Number =========================

                    // A p/n marker means the part number sits at the end of the text: after the
                    // last space, or between the last space and the first "(".
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        int startIndex = supply.Description.LastIndexOf(" ");
                        int length = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            // Alguns cartuchos não tem as informações entre parenteses no final da descrição
                            //Ex.: SN3298? 5MB34431KB; 110 V AC - compr automático + energia suplementar
                            //Esses casos serão retirado as informações de S/N E 110V através dessa válidação
                            //O tamanho final será igual ao tamanho menos a posição do  último espaço
                            length = supply.Description.Length - startIndex;
                            // e.g. "Toner, P/N 106R01234" gives PartNumber "106R01234" and
                            // Description "Toner (106R01234)".
                            var partname = supply.Description.Substring(startIndex, length).Trim();
                            supply.PartNumber = partname;
                            // Keeps only the text before the first comma; a description without a
                            // comma keeps its text and the part number.
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            //Alguns KIT salvam essa string " 110 V auto seamless + auto suppl energy" que gerar bug na obtenção do PN
                            //Sendo necessário fazer um válidação para saber se o valor encontrado é o PN ou não
                            //No caso da validação falhar o valor retornado será "110 V AC - compr automático + energia suplementar" que será válido para descrição da peça
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // With a "110 v" suffix, the part number runs from 14 characters
                                // before the last space up to the last "(", then is trimmed; a
                                // negative start makes Substring throw, and the catch empties the
                                // part number.
                                startIndex = startIndex - 14;
                                length = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(startIndex, length - startIndex).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // Moves on to the next supply, so the capacity and status steps
                                // are skipped for this one.
                                continue;
                            }
                            // Otherwise the part number lies between the last space and the first
                            // "("; a first "(" before the last space gives a negative length,
                            // Substring throws and PartNumber ends up empty.
                            length = supply.Description.IndexOf("(") - startIndex;
                        }
                        // When the part number is still empty, as on the parenthesis path, it is
                        // cut between the last space and the first "(", e.g. "Kit, P/N
                        // 115R00115(220V)" gives "115R00115" and "Kit (115R00115)".
                        if (supply.PartNumber.Length == 0)
                        {
                            var partname = supply.Description.Substring(startIndex, length).Trim();
                            supply.PartNumber = partname;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            
                            // For part numbers outside this list, the text up to "genuine xerox"
                            // is dropped. The search ignores case.
                            if ((supply.Description.ToLower().IndexOf("108r00723") == -1) && (supply.Description.ToLower().IndexOf("108r00724") == -1) && (supply.Description.ToLower().IndexOf("108r00725") == -1) && (supply.Description.ToLower().IndexOf("108r00727") == -1) && (supply.Description.ToLower().IndexOf("108r00676") == -1) &&
                                (supply.Description.ToLower().IndexOf("109r00754") == -1) && (supply.Description.ToLower().IndexOf("genuine xerox") > -1))
                            {
                                // Skips the brand marker and one more character, so the
                                // description keeps only what follows it, trimmed.
                                startIndex = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                length = supply.Description.Length - startIndex;
                                supply.Description = supply.Description.Substring(startIndex, length).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // After "sn" the serial is everything past those two letters, leading
                        // spaces included. The description keeps only the text before the marker,
                        // with semicolons turned into spaces. Any description without p/n that
                        // contains the letters "sn" anywhere lands here, since this check comes
                        // before the s/n ones.
                        var startIndx = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(startIndx + 2);
                        supply.Description = supply.Description.Substring(0, startIndx);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        var startIndx = supply.Description.ToLower().IndexOf("s/n:crum");
                        // Skips nine characters: the eight-character "s/n:crum" marker plus the
                        // one after it.
                        supply.SerialNumber = supply.Description.Substring(startIndx + 9);
                        supply.Description = supply.Description.Substring(0, startIndx);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        var startIndx = supply.Description.ToLower().IndexOf("s/n");
                        // Here the serial number keeps the "s/n" marker itself.
                        supply.SerialNumber = supply.Description.Substring(startIndx);
                        supply.Description = supply.Description.Substring(0, startIndx);
                    }

                    #endregion Part Number & Serial Number ======================

                    #region Part Number =========================================

                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // Same cut as the p/n branch, except that the parenthesis path always sets
                        // the part number and no brand-text trimming follows.
                        int startIndex = supply.Description.LastIndexOf(" ");
                        int length = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            // Alguns cartuchos não tem as informações entre parenteses no final da descrição
                            //Ex.: SN3298? 5MB34431KB; 110 V AC - compr automático + energia suplementar
                            //Esses casos serão retirado as informações de S/N E 110V através dessa válidação
                            //O tamanho final será igual ao tamanho menos a posição do  último espaço
                            length = supply.Description.Length - startIndex;
                            var partname = supply.Description.Substring(startIndex, length).Trim();
                            supply.PartNumber = partname;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            //Alguns KIT salvam essa string " 110 V auto seamless + auto suppl energy" que gerar bug na obtenção do PN
                            //Sendo necessário fazer um válidação para saber se o valor encontrado é o PN ou não
                            //No caso da validação falhar o valor retornado será "110 V AC - compr automático + energia suplementar" que será válido para descrição da peça
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                startIndex = startIndex - 14;
                                length = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(startIndex, length - startIndex).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // As in the p/n branch, this moves on to the next supply, so the
                                // capacity and status steps are skipped for this one.
                                continue;
                            }
                            length = supply.Description.IndexOf("(") - startIndex;
                            supply.PartNumber = supply.Description.Substring(startIndex, length).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // Monta o part number
                        // Reorder number 113R00779 Genuine Xerox Metered Replaceable Maintenance Kit, 220 V,
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        // Takes the last word as the part number and keeps the description up to
                        // the first comma, joined to the part number without a space.
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // With "(standard capacity)" the part number is the text between the last
                        // space and the last comma, e.g. a description ending " X2," gives "X2";
                        // otherwise it is the text after the last comma, e.g. "Toner, reorder
                        // numbers X1, X2" gives "X2".
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        else
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();

                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }

                    #endregion Part Number ======================================
                }
                catch
                {
                    // A parsing failure leaves an empty part number, so the supply skips the
                    // capacity table and goes on to the model check and the status step.
                    supply.PartNumber = string.Empty;
                }

                // Strips leftover commas and semicolons before the lowercase table lookup.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                #region Part Numbers and Capacities =========================
                // A known part number replaces the MaxCapacity read from the device with a fixed
                // figure; a part number missing from the table keeps the device value.
                if (supply.PartNumber.Length > 0)
                {
                    // Lowercased so that part numbers in either case match the table keys.
                    switch (supply.PartNumber.ToLower())
                    {
                        #region CMYK (436 Monitor, 3000 Monitor, 3475 Monitor, B410 Monitor MFP, 2100 Monitor, B415 Monitor MFP)

                        case "108r00668":
                        case "108r00669":
                        case "108r00670":
                        case "108r00671":
                            supply.MaxCapacity = 3000;
                            break;

                        #endregion CMYK (436 Monitor, 3000 Monitor, 3475 Monitor, B410 Monitor MFP, 2100 Monitor, B415 Monitor MFP)

                        #region Black (436 Monitor, 3000 Monitor, 3475 Monitor, B410 Monitor MFP, 2100 Monitor, B415 Monitor MFP)

                        case "108r00672":
                            supply.MaxCapacity = 6000;
                            break;

                        #endregion Black (436 Monitor, 3000 Monitor, 3475 Monitor, B410 Monitor MFP, 2100 Monitor, B415 Monitor MFP)

                        #region Bandeja de Saída (436 Monitor, 3000 Monitor, 3475 Monitor, B410 Monitor MFP, 2100 Monitor, B415 Monitor MFP)

                        case "108r00688":
                            supply.MaxCapacity = 1000;
                            break;

                        #endregion Bandeja de Saída (436 Monitor, 3000 Monitor, 3475 Monitor, B410 Monitor MFP, 2100 Monitor, B415 Monitor MFP)

                        #region CMYK (C405 Monitor) [MONO 108R00723, 108R00724, 108R00725, 108R00727]

                        case "108r00723":
                        case "108r00724":
                        case "108r00725":
                        case "108r00727":
                            supply.MaxCapacity = 3400;
                            break;

                        #endregion CMYK (C405 Monitor) [MONO 108R00723, 108R00724, 108R00725, 108R00727]

                        #region Black [MONO 108R00764, 108R00765, 108R00731, 108R00676]

                        case "113r00711":
                        case "108r00796":
                        case "108r00675":
                            supply.MaxCapacity = 10000;
                            break;

                        #endregion Black [MONO 108R00764, 108R00765, 108R00731, 108R00676]

                        #region Black (C405 Monitor) [MONO 501P44527]

                        case "113r00712":
                            supply.MaxCapacity = 19000;
                            break;

                        #endregion Black (C405 Monitor) [MONO 501P44527]

                        #region Fusor (WC3655 Monitor, 4500, 4150, 4700 e 3210, C400 Monitor, 3655 Monitor, C405 Monitor)

                        case "108r00717":
                        case "108r00718":
                            supply.MaxCapacity = 200000;
                            break;

                        #endregion Fusor (WC3655 Monitor, 4500, 4150, 4700 e 3210, C400 Monitor, 3655 Monitor, C405 Monitor)

                        #region Drum Black (C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor)

                        case "006r01275":
                            supply.MaxCapacity = 20000;
                            break;

                        #endregion Drum Black (C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor)

                        #region Waste Toner (C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor)

                        case "106r01294":
                            supply.MaxCapacity = 35000;
                            break;

                        #endregion Waste Toner (C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor)

                        #region CMYK (C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor) [MONO 106R01315, 106R01316]

                        case "108r00746":
                        case "108r00747":
                        case "108r00748":
                        case "108r00749":
                        case "106r01317":
                        case "106r01318":
                        case "106r01319":
                            supply.MaxCapacity = 14000;
                            break;

                        #endregion CMYK (C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor) [MONO 106R01315, 106R01316]

                        #region Transfer Module (WC3655 Monitor, 4500, 4150, 4700 e 3210, /WC 4265, C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor)

                        case "113r00736":
                        // This part number, also exempt from the brand-text trimming above, gets
                        // the transfer-module figure.
                        case "108r00676":
                        case "108r00774":
                        case "108r00775":
                        case "108r00776":
                        case "108r00777":
                            supply.MaxCapacity = 30000;
                            break;

                        #endregion Transfer Module (WC3655 Monitor, 4500, 4150, 4700 e 3210, /WC 4265, C400 Monitor, 3655 Monitor, C405 Monitor, V_C7000 Monitor)

                        #region CMYK (WC3655 Monitor, 4500, 4150, 4700 e 3210) Major Capacity - [MONO 106r01219]

                        case "106r01218":
                        case "106r01219":
                        case "106r01220":
                        case "106r01316":
                            supply.MaxCapacity = 12000;
                            break;

                        case "106r01221":
                            supply.MaxCapacity = 18000;
                            break;

                        #endregion CMYK (WC3655 Monitor, 4500, 4150, 4700 e 3210) Major Capacity - [MONO 106r01219]

                        #region Registration Roll (95 Monitor)

                        case "115r00055":
                        case "115r00056":
                            supply.MaxCapacity = 100000;
                            break;

                        #endregion Registration Roll (95 Monitor)

                        #region Transfer Roll (95 Monitor)

                        case "115r00059":
                            supply.MaxCapacity = 150000;
                            break;

                        #endregion Transfer Roll (95 Monitor)

                        #region Cartucho de Toner Alta Capacidade, Black (9200 Monitor)

                        case "106r01368":
                            supply.MaxCapacity = 22000;
                            break;

                        #endregion Cartucho de Toner Alta Capacidade, Black (9200 Monitor)

                        #region CMYK (WC3655 Monitor, 4500, 4150, 4700 e 3210) High Capacity

                        case "108r00815":
                        case "108r00816":
                            supply.MaxCapacity = 120000;
                            break;

                        #endregion CMYK (WC3655 Monitor, 4500, 4150, 4700 e 3210) High Capacity

                        #region Fuser (C3320 Monitor)

                        case "604k62200":
                        case "604k62210":
                            supply.MaxCapacity = 600000;
                            break;
                            #endregion Fuser (C3320 Monitor) 
                    }
                }
                else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if (supply.Description.ToLower().Contains("toner"))
                    {
                        supply.MaxCapacity = 12000;
                    }
                    else if (supply.Description.ToLower().Contains("drum"))
                    {
                        supply.MaxCapacity = 22000;
                    }
                }
                #endregion

                // A unit other than 19 with a positive capacity lets CalcStatusSupply compute the
                // status. Otherwise, a zero capacity with a level above 100 in unit 7 becomes -3.
                // In every other case, a StatusRemain at or below zero falls back to the raw
                // level.
                if ((supply.Unit != 19) && (supply.MaxCapacity > 0))
                {
                    supply.CalcStatusSupply();
                }
                else if ((supply.MaxCapacity == 0) && (supply.Level > 100) && (supply.Unit == 7))
                {
                    supply.StatusRemain = -3;
                    supply.Level = -3;
                }
                else
                {
                    if (supply.StatusRemain <= 0)
                    {
                        supply.StatusRemain = supply.Level;
                    }
                }
            }
            #endregion

            // Remaps transfer units to OPC kits as the last step, after all parsing and status
            // work on the list.
            foreach (Supply item in printerDevice.SuppliesList)
            {
                if (item.Type == SupplyType.TransferUnit) item.Type = SupplyType.OPCKit;
            }
        }

        /// <summary>
        /// Builds a new engine over the same device on each call and lets it fill the counters.
        /// </summary>
        public override void LoadCountersList()
        {
            var temp = new XeroxVersaLinkEngine(printerDevice);
            temp.LoadCountersList();
        }
        public override string GetFirmwareVersion()
        {
            // Takes the second comma-separated field of the system description and turns its
            // spaces into colons, e.g. "Model, 1.2 3.4, x" gives "1.2:3.4". With no comma the
            // index throws to the caller, since nothing here catches it.
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Split(',')[1].Trim().Replace(" ", ":");
        }

        /// <summary>
        /// Returns the first colour whose word appears in the lowercased value, in the order
        /// written, so a value naming two colours gets the earlier one; e.g. "Black Toner" gives
        /// "Black", and text with no listed word gives "NoApply".
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto")) return "Black";
            if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano")) return "Cyan";
            if (lexColorValue.ToLower().IndexOf("magenta") > -1) return "Magenta";
            if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo")) return "Yellow";
            if (lexColorValue.ToLower().IndexOf("white") > -1) return "White";
            if (lexColorValue.ToLower().IndexOf("red") > -1) return "Red";
            if (lexColorValue.ToLower().IndexOf("green") > -1) return "Green";
            if (lexColorValue.ToLower().IndexOf("blue") > -1) return "Blue";
            return "NoApply";
        }
    }
}
