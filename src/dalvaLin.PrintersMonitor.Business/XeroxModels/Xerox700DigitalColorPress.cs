/*
 * Reads supplies and counters for a colour press. LoadSuppliesList walks one supply table row by
 * row with GetNext, reads the other columns for each row index, and fills in the levels. It then
 * rewrites every supply in the device's SuppliesList: it pulls part or serial numbers out of
 * several description formats, sets capacities for known part numbers, works out the remaining
 * status and retypes drums as waste. GetColorantValue turns a colorant name into a fixed colour
 * word. LoadCountersList runs the base load, adds a printed counter, zeroes two counter types and
 * removes feeder counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using System;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class Xerox700DigitalColorPress : XeroxStatistics
    {
        public Xerox700DigitalColorPress(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // This OID has no trailing dot because GetNext moves it by ref to the next row's full
            // OID. The other prefixes end in a dot so that a row index can be appended.
            string nextOidDescription = ".1.3.6.1.2.1.43.11.1.1.6.1";
            string nextOidValue = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            while (true)
            {
                Supply supply = new Supply();

                try
                {
                    supply.Description = SnmpHelper.GetNextResponse(ref nextOidDescription, this.PrinterDevice).ToString();
                    // The walk stops as soon as GetNext returns an OID outside the description
                    // column, that is, after the last row.
                    if (!nextOidDescription.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }
                    else if (supply.Description != null)
                    {
                        // Some characters in the description are replaced with 'ç' or 'ã'. Any '?'
                        // in the text becomes 'ç' as well.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                        // The row index is the last OID component: "…11.1.1.6.1.3" gives 3. That
                        // index picks the row in every other column.
                        int id = Convert.ToInt32(nextOidDescription.Substring(nextOidDescription.LastIndexOf(".") + 1));
                        supply.ClientControlID = id.ToString();
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32($"{oidSupplyType}{id.ToString()}", this.PrinterDevice);
                        supply.ColorantIndex = SnmpHelper.GetResponseInt32($"{oidColorantIndex}{id.ToString()}", this.PrinterDevice);
                        // The colorant name comes from a second table. Its row is chosen by
                        // ColorantIndex, not by the supply's row.
                        supply.ColorantValue = this.GetColorantValue(SnmpHelper.GetResponse($"{oidColorantValue}{supply.ColorantIndex.ToString()}", this.PrinterDevice).ToString());
                        supply.Level = SnmpHelper.GetResponseInt32($"{oidSupplyLevel}{id.ToString()}", this.PrinterDevice);
                        supply.Unit = SnmpHelper.GetResponseInt32($"{oidUnit}{id.ToString()}", this.PrinterDevice);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32($"{nextOidValue}{id.ToString()}", this.PrinterDevice);

                        try
                        {
                            // A Level of -3 is kept. Any other negative level is replaced by one
                            // reading from a fixed OID, which also becomes StatusRemain, so every
                            // such supply gets the same value.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", this.PrinterDevice);
                                supply.StatusRemain = supply.Level;
                            }

                            // A level above 100 cannot be turned into a percentage without a
                            // capacity, so the supply is marked -3.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }

                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                // Example: Level 1500 and MaxCapacity 3000 give StatusRemain 50.
                                // Both values must be above 100, so levels from 1 to 100 are left
                                // as they are.
                                supply.StatusRemain = System.Convert.ToInt32(((double)supply.Level / (double)supply.MaxCapacity) * 100);
                            }

                            if (supply.Type == SupplyType.Toner)
                            {
                                // This is set after the percentage step. Toner then fails the
                                // MaxCapacity > 0 test further down, and the part-number table
                                // also skips toner.
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // If any of these steps throws, the level becomes -999 and the supply
                            // is still added.
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // Any exception while reading the row ends the walk, and that row is not
                    // added.
                    break;
                }

                // A row with an empty description also ends the walk.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                // A supply is added only after all of its columns have been read.
                Statistic.AddSupply(this.PrinterDevice, supply);
            }

            // The post-processing runs over every supply in the list. The else-if order decides
            // which format wins: "p/n" first, and "s/n:crum" before the plain "s/n".
            foreach (Supply s in this.PrinterDevice.SuppliesList)
            {
                try
                {
                    if (s.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // The part number is taken to be the last space-separated word. For "Drum
                        // Cartridge, P/N 113R00711", the start is the last space, so the number is
                        // "113R00711".
                        int initialPartNumber = s.Description.LastIndexOf(" ");
                        int lengthPartNumber = s.Description.Length;
                        if (s.Description.IndexOf("(") == -1)
                        {
                            lengthPartNumber = s.Description.Length - initialPartNumber;
                            string partNumber = s.Description.Substring(initialPartNumber, lengthPartNumber).Trim();
                            s.PartNumber = partNumber;
                            // The description is cut at its first comma and the part number is
                            // appended in parentheses. If there is no comma, the description is
                            // kept as it was.
                            if (s.Description.IndexOf(",") > -1)
                                s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                        }
                        else
                        {
                            // For a "110 v" description the part number starts 14 characters
                            // before the last space and ends at the last "(". The continue then
                            // skips every later step for this supply, including the capacity and
                            // status work.
                            if (s.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                initialPartNumber = initialPartNumber - 14;
                                lengthPartNumber = s.Description.LastIndexOf("(");
                                s.PartNumber = s.Description.Substring(initialPartNumber, lengthPartNumber - initialPartNumber).Trim();
                                s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                                continue;
                            }
                            else
                            {
                                // With a "(" present, the part number runs from the last space up
                                // to the first "(". It is only taken below if no part number is
                                // set yet.
                                lengthPartNumber = s.Description.IndexOf("(") - initialPartNumber;
                            }
                        }

                        // In the branch without "(", a part number is already set, so this block
                        // runs only if that text came out empty.
                        if (s.PartNumber.Length == 0)
                        {
                            string partNumber = s.Description.Substring(initialPartNumber, lengthPartNumber).Trim();
                            s.PartNumber = partNumber;
                            // If there is no comma, Substring(0, -1) throws and the catch clears
                            // PartNumber.
                            s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";

                            // For the listed part numbers the "genuine xerox" text is left as it
                            // is. For any other part it is stripped from the front; the phrase is
                            // found in the lower-cased description, as in the test below.
                            if (s.Description.ToLower().IndexOf("108r00723") == -1 && s.Description.ToLower().IndexOf("108r00724") == -1 &&
                                s.Description.ToLower().IndexOf("108r00725") == -1 && s.Description.ToLower().IndexOf("108r00727") == -1 &&
                                s.Description.ToLower().IndexOf("108r00676") == -1 && s.Description.ToLower().IndexOf("109r00754") == -1 &&
                                s.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                // The +1 skips the space after the phrase, so the description
                                // keeps only the text that follows it.
                                initialPartNumber = s.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                lengthPartNumber = s.Description.Length - initialPartNumber;
                                s.Description = s.Description.Substring(initialPartNumber, lengthPartNumber).Trim();
                            }
                        }
                    }
                    else if (s.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // Everything after "sn" becomes the serial number and everything before it
                        // becomes the description. Semicolons in the description are then replaced
                        // with spaces.
                        int positionPartNumber = s.Description.ToLower().IndexOf("sn");
                        s.SerialNumber = s.Description.Substring(positionPartNumber + 2);
                        s.Description = s.Description.Substring(0, positionPartNumber);
                        s.Description = s.Description.Replace(";", " ");
                    }
                    else if (s.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int positionPartNumber = s.Description.ToLower().IndexOf("s/n:crum");
                        // The +9 skips the 8 characters of "s/n:crum" and one more character.
                        s.SerialNumber = s.Description.Substring(positionPartNumber + 9);
                        s.Description = s.Description.Substring(0, positionPartNumber);
                    }
                    else if (s.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int positionSerialNumber = s.Description.ToLower().IndexOf("s/n");
                        // Unlike the branches above, the serial number here keeps its "s/n"
                        // prefix, because the substring starts at the match.
                        s.SerialNumber = s.Description.Substring(positionSerialNumber);
                        s.Description = s.Description.Substring(0, positionSerialNumber);
                    }
                    else if (s.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // This works like the "p/n" branch, except that a number found before "("
                        // is stored at once, not only when none is set yet.
                        int initialPartNumber = s.Description.LastIndexOf(" ");
                        int lengthPartNumber = s.Description.Length;
                        if (s.Description.IndexOf("(") == -1)
                        {
                            lengthPartNumber = s.Description.Length - initialPartNumber;
                            string partNumber = s.Description.Substring(initialPartNumber, lengthPartNumber).Trim();
                            s.PartNumber = partNumber;
                            s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                        }
                        else
                        {
                            if (s.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                initialPartNumber = initialPartNumber - 14;
                                lengthPartNumber = s.Description.LastIndexOf("(");
                                s.PartNumber = s.Description.Substring(initialPartNumber, lengthPartNumber - initialPartNumber).Trim();
                                s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                                continue;
                            }
                            else
                            {
                                lengthPartNumber = s.Description.IndexOf("(") - initialPartNumber;
                                s.PartNumber = s.Description.Substring(initialPartNumber, lengthPartNumber).Trim();
                                s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + " (" + s.PartNumber + ")";
                            }
                        }
                    }
                    else if ((s.Description.ToLower().IndexOf("reorder number") > -1) && (s.Description.ToLower().IndexOf("reorder numbers") == -1))
                    {
                        // The last word is the part number. Here the "(" is appended with no space
                        // before it.
                        s.PartNumber = s.Description.Substring(s.Description.LastIndexOf(" ")).Trim();
                        s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + "(" + s.PartNumber + ")";
                    }
                    else if (s.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // This branch handles the plural "reorder numbers", where several numbers
                        // may follow.
                        if (s.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // Standard-capacity parts take the word between the last space and the
                            // last comma. Otherwise the trimmed text after the last comma is used.
                            s.PartNumber = s.Description.Substring(s.Description.LastIndexOf(" "), s.Description.LastIndexOf(",") - s.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            s.PartNumber = s.Description.Substring(s.Description.LastIndexOf(",") + 1).Trim();
                        }
                        s.Description = s.Description.Substring(0, s.Description.IndexOf(",")) + "(" + s.PartNumber + ")";
                    }
                }
                catch
                {
                    // Any exception during parsing clears PartNumber. Description may already have
                    // been changed by then.
                    s.PartNumber = string.Empty;
                }

                // Commas and semicolons are removed so that the switch compares bare numbers.
                s.PartNumber = s.PartNumber.Replace(",", "").Replace(";", "");

                if (s.PartNumber.Length > 0)
                {
                    // The capacity table is skipped for toner and for the one model name compared
                    // here.
                    if (this.PrinterDevice.Model.ToLower() != "workcentre 6400x" && s.Type != SupplyType.Toner)
                    {
                        // Matching is case-insensitive. A listed part overwrites the capacity read
                        // from the device, and an unlisted part keeps that capacity.
                        switch (s.PartNumber.ToLower())
                        {
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                s.MaxCapacity = 3000;
                                break;
                            case "108r00672":
                                s.MaxCapacity = 6000;
                                break;
                            case "108r00688":
                                s.MaxCapacity = 1000;
                                break;
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                s.MaxCapacity = 3400;
                                break;
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                s.MaxCapacity = 10000;
                                break;
                            case "113r00712":
                                s.MaxCapacity = 19000;
                                break;
                            case "108r00717":
                            case "108r00718":
                                s.MaxCapacity = 200000;
                                break;
                            case "006r01275":
                                s.MaxCapacity = 20000;
                                break;
                            case "106r01294":
                                s.MaxCapacity = 35000;
                                break;
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                s.MaxCapacity = 14000;
                                break;
                            case "113r00736":
                            case "108r00676":
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                s.MaxCapacity = 30000;
                                break;
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                            case "106r01316":
                                s.MaxCapacity = 12000;
                                break;
                            case "106r01221":
                                s.MaxCapacity = 18000;
                                break;
                            case "115r00055":
                            case "115r00056":
                                s.MaxCapacity = 100000;
                                break;
                            case "115r00059":
                                s.MaxCapacity = 150000;
                                break;
                            case "106r01368":
                                s.MaxCapacity = 22000;
                                break;
                            case "108r00815":
                            case "108r00816":
                                s.MaxCapacity = 120000;
                                break;
                            case "604k62200":
                            case "604k62210":
                                s.MaxCapacity = 600000;
                                break;
                        }
                    }
                }
                else if (this.PrinterDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if (s.Description.ToLower().Contains("toner"))
                    {
                        s.MaxCapacity = 12000;
                    }
                    else if (s.Description.ToLower().Contains("drum"))
                    {
                        s.MaxCapacity = 22000;
                    }
                }

                // CalcStatusSupply runs only for supplies with a positive capacity and a Unit
                // other than 19.
                if (s.Unit != 19 && s.MaxCapacity > 0)
                {
                    s.CalcStatusSupply();
                }
                else if (s.MaxCapacity == 0 && s.Level > 100 && s.Unit == 7)
                {
                    s.StatusRemain = -3;
                    s.Level = -3;
                }
                else if (s.StatusRemain <= 0)
                {
                    // Otherwise a StatusRemain of zero or less falls back to the raw Level.
                    s.StatusRemain = s.Level;
                }

                // This inner loop retypes every drum in the whole list on each pass of the outer
                // loop. Only property values change, not the list itself, so the outer enumeration
                // carries on. After the first full pass no supply is a Drum any more.
                foreach (Supply supply in this.PrinterDevice.SuppliesList)
                {
                    if (supply.Type == SupplyType.Drum)
                    {
                        supply.Type = SupplyType.Waste;
                    }
                }
            }
        }

        /// <summary>
        /// The checks run in order and the first match wins, using English, Spanish and Portuguese
        /// words: "Cyan Toner" gives "Cyan". The "red", "green" and "blue" checks are substring
        /// tests and come last.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if ((lexColorValue.ToLower().IndexOf("black") > -1) || (lexColorValue.ToLower().Contains("negro")) || (lexColorValue.ToLower().Contains("preto")))
            {
                return "Black";
            }
            else if ((lexColorValue.ToLower().IndexOf("cyan") > -1) || (lexColorValue.ToLower().Contains("ciano")))
            {
                return "Cyan";
            }
            else if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            {
                return "Magenta";
            }
            else if ((lexColorValue.ToLower().IndexOf("yellow") > -1) || (lexColorValue.ToLower().Contains("amarillo")) || (lexColorValue.ToLower().Contains("amarelo")))
            {
                return "Yellow";
            }
            else if (lexColorValue.ToLower().IndexOf("white") > -1)
            {
                return "White";
            }
            else if (lexColorValue.ToLower().IndexOf("red") > -1)
            {
                return "Red";
            }
            else if (lexColorValue.ToLower().IndexOf("green") > -1)
            {
                return "Green";
            }
            else if (lexColorValue.ToLower().IndexOf("blue") > -1)
            {
                return "Blue";
            }
            // A name with no known colour word gives "NoApply", the same value used for supplies
            // that have no colour.
            return "NoApply";
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // This counter is added after the base counters are loaded. Its Total is the sum of
            // two vendor readings: 1200 mono and 300 colour give 1500.
            Counter c = new Counter(CounterType.Printed);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", this.PrinterDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", this.PrinterDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(this.PrinterDevice, c);

            foreach (Counter cTmp1 in this.PrinterDevice.CountersList)
            {
                // Cleaning and OthersPrinted counters have both mono and colour set to 0.
                if (cTmp1.Type == CounterType.Cleaning)
                {
                    cTmp1.Mono = 0;
                    cTmp1.Color = 0;
                }

                if (cTmp1.Type == CounterType.OthersPrinted)
                {
                    cTmp1.Mono = 0;
                    cTmp1.Color = 0;
                }
            }

            foreach (Counter cTmp2 in this.PrinterDevice.CountersList)
            {
                if (cTmp2.Type == CounterType.FeederMono)
                {
                    // The loop breaks right after Remove, so the enumerator never moves over the
                    // changed list. Only the first FeederMono counter is removed.
                    this.PrinterDevice.CountersList.Remove(cTmp2);
                    break;
                }
            }

            foreach (Counter cTmp3 in this.PrinterDevice.CountersList)
            {
                if (cTmp3.Type == CounterType.FeederColor)
                {
                    // As above, only the first FeederColor counter is removed, and the break stops
                    // the enumeration at once.
                    this.PrinterDevice.CountersList.Remove(cTmp3);
                    break;
                }
            }
        }
    }
}
