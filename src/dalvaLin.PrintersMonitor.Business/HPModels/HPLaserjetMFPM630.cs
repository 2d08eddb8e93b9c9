/*
 * Builds the supply list for one monochrome MFP model over SNMP, and also supplies its counters
 * and fixed feature flags. LoadSuppliesList first walks the supply description column with
 * GetNext, adding one Supply per row. It then makes several passes over
 * printerDevice.SuppliesList, each reading a column by row number: colorant, capacity, type, level
 * and unit first, then unit conversion, part numbers, fixed yields and status, then serial
 * numbers, then drum, fuser and kit remapping. The passes must stay in this order because later
 * ones depend on fields set earlier. Counters are delegated to the FutureSmart engine.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Walks the printer supplies table with SNMP itself instead of calling the base loader, then
    /// converts units, part numbers and kit types for this model.
    /// </summary>
    public class HPLaserjetMFPM630 : HPStatistics
    {
        /// <summary>
        /// Only stores the device and logs it; all SNMP reads happen later, in the load methods.
        /// </summary>
        public HPLaserjetMFPM630(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Does not call base.LoadSuppliesList; the list is built here from the raw supplies table,
        /// and every later pass indexes printerDevice.SuppliesList by position.
        /// </summary>
        public override void LoadSuppliesList()
        {
            int currentDefaultSuppliesIndex = 1;
            // The walk starts at the column root, so the first GetNext returns row 1, for example
            // ".1.3.6.1.2.1.43.11.1.1.6.1.1".
            string currentOidSupply = ".1.3.6.1.2.1.43.11.1.1.6.1";
            while (true)
            {
                // A fresh Supply each round, added only when it receives a non-empty description.
                Supply supply = new Supply();
                try
                {
                    // GetNext advances currentOidSupply; leaving the description subtree ends the
                    // walk.
                    object response = SnmpHelper.GetNextResponse(ref currentOidSupply, printerDevice).ToString();
                    // Once the walk moves past the last description row into the next column, the
                    // returned OID no longer contains this prefix, so the loop stops.
                    if (!currentOidSupply.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                        break;

                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        // Swaps characters that arrive mis-encoded in localized descriptions for
                        // the intended Portuguese letters.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if ((response as OctetString) != null)
                        {
                            supply.Description = HexToString(response);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Any SNMP or conversion error ends the walk, but supplies added in earlier
                    // rounds stay in the list.
                    break;
                }

                // An empty description also ends the walk.
                if (supply.Description.Length == 0)
                    break;


                Statistic.AddSupply(printerDevice, supply);

                currentDefaultSuppliesIndex++;
            }

            // Column holding each supply's colorant index; the row number is appended per supply.
            string oidSuppliesColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Table rows are assumed to be numbered 1..n in list order, so the list index + 1 is
            // used as the SNMP row index.
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidSuppliesColorantIndex + Convert.ToString(i + 1), printerDevice);
                // Stores the description OID of the row without a leading dot; row 3 gives
                // "1.3.6.1.2.1.43.11.1.1.6.1.3".
                supply.ClientControlID = ($"1.3.6.1.2.1.43.11.1.1.6.1.{(i + 1).ToString()}");
            }

            // This table is indexed by colorant index, not by supply row, so the index read above
            // picks the row.
            string oidSuppliesValueColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                // Without a colorant index the colour is guessed from English, Spanish or
                // Portuguese words in the description.
                if (supply.ColorantIndex == 0)
                {
                    // Checks run in this order, so a description mentioning both black and cyan is
                    // set to black.
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                        supply.ColorantValue = "black";
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                        supply.ColorantValue = "cyan";
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        supply.ColorantValue = "magenta";
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                        supply.ColorantValue = "yellow";
                    else
                        supply.ColorantValue = "NoApply";
                }
                else
                {
                    // For colorant index 2 this reads ".1.3.6.1.2.1.43.12.1.1.4.1.2" and stores
                    // the reply text as the colour.
                    supply.ColorantValue = SnmpHelper.GetResponse(oidSuppliesValueColorant + supply.ColorantIndex.ToString(), printerDevice).ToString();
                }
            }

            // Capacity, level, type and unit columns of the supplies table, each completed with
            // the 1-based row number.
            string oidSuppliesCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidSuppliesLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidSuppliesType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidSuppliesUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidSuppliesCapacity + Convert.ToString(i + 1), printerDevice);

                // The raw integer is cast straight to SupplyType, so the enum values must match
                // the table's codes.
                SupplyType type = (SupplyType)SnmpHelper.GetResponseInt32(oidSuppliesType + Convert.ToString(i + 1), printerDevice);
                // Type code Other keeps whatever type the supply already had.
                if (type != SupplyType.Other)
                    supply.Type = type;

                supply.Level = SnmpHelper.GetResponseInt32(oidSuppliesLevel + Convert.ToString(i + 1), printerDevice);
                // The unit code read here selects the scaling branch in the next loop.
                supply.Unit = SnmpHelper.GetResponseInt32(oidSuppliesUnit + Convert.ToString(i + 1), printerDevice);
            }

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Unit 13 values are scaled by 2.5, for example 400 becomes 1000; a failed
                // conversion stores -2.
                if (supply.Unit == 13)
                {
                    try
                    {
                        // Convert.ToInt32 rounds to the nearest even integer on a tie, so a
                        // capacity of 3 gives 7.5 and becomes 8, while 5 gives 12.5 and becomes
                        // 12. The catch covers overflow.
                        double value = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(value);
                    }
                    catch
                    {
                        supply.MaxCapacity = -2;
                    }
                    try
                    {
                        double value = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(value);

                    }
                    catch
                    {
                        supply.Level = -2;
                    }
                }
                else if (supply.Unit == 15 && supply.MaxCapacity > 0)
                {

                    // Capacity is multiplied first, and the level is then treated as a percentage
                    // of the new capacity, with integer division. For example, black 1500 becomes
                    // 6000, and level 40 becomes 40 * 6000 / 100 = 2400. Descriptions without
                    // these colour words keep their values.
                    if (supply.Description.ToLower().IndexOf("black") > -1)
                    {
                        supply.MaxCapacity = supply.MaxCapacity * 4;
                        supply.Level = supply.Level * supply.MaxCapacity / 100;
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1)
                    {
                        supply.MaxCapacity = supply.MaxCapacity * 7;
                        supply.Level = supply.Level * supply.MaxCapacity / 100;
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1)
                    {
                        supply.MaxCapacity = supply.MaxCapacity * 7;
                        supply.Level = supply.Level * supply.MaxCapacity / 100;
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.MaxCapacity = supply.MaxCapacity * 7;
                        supply.Level = supply.Level * supply.MaxCapacity / 100;
                    }
                }
                else if (supply.Unit == 18)
                {
                    // Unit 18 values are divided by 2612.464, for example 26124.64 becomes 10.
                    double value = Convert.ToDouble(supply.MaxCapacity) / 2612.464;
                    // Rounds rather than truncates; 3918.696 / 2612.464 = 1.5, which becomes 2.
                    supply.MaxCapacity = Convert.ToInt32(value);
                    value = Convert.ToDouble(supply.Level) / 2612.464;
                    supply.Level = Convert.ToInt32(value);

                }
                else if (supply.Unit == 19)
                {
                    // Unit 19 gets no capacity; its status is taken straight from the level
                    // further down.
                    supply.MaxCapacity = -2;
                }
                try
                {
                    // A description with no space gives index -1, so Substring(-1, ...) throws and
                    // the catch clears the part number.
                    int indexLastSpace = supply.Description.LastIndexOf(" ");
                    int lengthString = supply.Description.Length - indexLastSpace;
                    string partNumber = supply.Description.Substring(indexLastSpace, lengthString).Trim();
                    // The pattern is not anchored, so the length check is what forces the whole
                    // token to be two non-space characters, three digits and one non-space
                    // character.
                    Regex regex = new Regex(@"\S\S\d\d\d\S");
                    // Keeps only a 6-character last word such as "ce255x"; anything else clears
                    // the part number.
                    if (regex.IsMatch(partNumber) && partNumber.Length == 6)
                    {
                        supply.PartNumber = partNumber;
                    }
                    else
                    {
                        supply.PartNumber = "";
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                // Known part numbers override the capacity with a fixed page yield, replacing any
                // unit-based value above.
                if (supply.PartNumber.Length > 0)
                {
                    // The switch is case-insensitive through ToLower; part numbers not listed keep
                    // the capacity derived above.
                    switch (supply.PartNumber.ToLower())
                    {
                        case "c4127x": supply.MaxCapacity = 10000; break;
                        case "q1338a": supply.MaxCapacity = 12000; break;
                        case "c8061x": supply.MaxCapacity = 10000; break;
                        case "c8061a": supply.MaxCapacity = 6000; break;
                        case "c7115a": supply.MaxCapacity = 2500; break;
                        case "q2612a": supply.MaxCapacity = 2000; break;
                        case "c4092a": supply.MaxCapacity = 2500; break;
                        case "q2624a": supply.MaxCapacity = 2500; break;
                        case "q5949a": supply.MaxCapacity = 2500; break;
                        case "c7115x": supply.MaxCapacity = 3500; break;
                        case "q2613a": supply.MaxCapacity = 2500; break;
                        case "q2613x": supply.MaxCapacity = 4000; break;
                        case "q5949x": supply.MaxCapacity = 6000; break;
                        case "q7553a": supply.MaxCapacity = 3000; break;
                        case "q7553x": supply.MaxCapacity = 7000; break;
                        case "c4096a": supply.MaxCapacity = 5000; break;
                        case "q2610a": supply.MaxCapacity = 6000; break;
                        case "q6511a": supply.MaxCapacity = 6000; break;
                        case "q6511x": supply.MaxCapacity = 12000; break;
                        case "q7551a": supply.MaxCapacity = 6500; break;
                        case "q7551x": supply.MaxCapacity = 13000; break;
                        case "c3906a": supply.MaxCapacity = 2500; break;
                        case "ce255a": supply.MaxCapacity = 6000; break;
                        case "ce255x": supply.MaxCapacity = 12000; break;
                        case "cc530a": supply.MaxCapacity = 3500; break;
                        case "cc531a": supply.MaxCapacity = 2800; break;
                        case "cc532a": supply.MaxCapacity = 2800; break;
                        case "cc533a": supply.MaxCapacity = 2800; break;
                        case "ce505a": supply.MaxCapacity = 2300; break;
                        case "ce505x": supply.MaxCapacity = 6500; break;
                    }
                }

                if (supply.Unit == 19)
                {
                    // For other units the status comes from CalcStatusSupply, which runs only
                    // after capacity and level have their final values.
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.CalcStatusSupply();
                }
            }

            // Serial lookup stops at the first supply that returns none, so later supplies keep
            // their old serial number.
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                // Supply IDs are the 1-based list positions, matching the row numbers used in the
                // passes above.
                printerDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
                if (printerDevice.SuppliesList[i].SerialNumber.Length == 0)
                    break;
            }
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.UsagePage)
                {
                    supply.Type = SupplyType.DrumUnit;
                }
                // The drum's part number and remaining level are always read from row 1, and the
                // fuser's level from row 2, whatever their place in the list.
                if (supply.Type == SupplyType.DrumUnit)
                {
                    // Split(' ') always yields at least one element, so the last token is kept as
                    // it is, including any punctuation attached to it.
                    var observation = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();

                    string[] partNumber = observation.Split(' ');
                    if (partNumber.Length > 0)
                    {
                        supply.PartNumber = partNumber[partNumber.Length - 1];
                    }
                    // The drum's status is the raw row 1 level, not a percentage computed from
                    // capacity.
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                }
                if (supply.Type == SupplyType.FuserUnit)
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
                    // Retyping after the status read means the kit check below never matches a
                    // fuser.
                    supply.Type = SupplyType.FuserUnit120V;
                }
                // Each branch reads the same level OID twice, so StatusRemain and Level end up
                // equal.
                if (supply.Type == SupplyType.MaintenanceKit || supply.Type == SupplyType.CleaningKit)
                {
                    // Kit rows are fixed as well: descriptions containing "kit" read row 8, all
                    // others row 9; both become waste collectors with no capacity.
                    if (supply.Description.ToLower().Contains("kit"))
                    {
                        var observation = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", printerDevice).ToString();

                        string[] partNumber = observation.Split(' ');
                        if (partNumber.Length > 0)
                        {
                            supply.PartNumber = partNumber[partNumber.Length - 1];
                        }
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", printerDevice);
                        supply.MaxCapacity = -2;
                        supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", printerDevice);
                        supply.Type = SupplyType.WasteCollector;
                    }
                    else
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", printerDevice);
                        supply.MaxCapacity = -2;
                        supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", printerDevice);
                        supply.Type = SupplyType.WasteCollector;
                    }
                }
            }
            // Fewer than four supplies counts as a failed read and throws after the list has
            // already been filled.
            if (printerDevice.SuppliesList.Count < 4)
            {
                throw new Exception("Number of supplies invalid");
            }
        }

        /// <summary>
        /// Places the supply ID before the trailing ".0"; ID 2 gives "...1.1.3.2.0".
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            string value;

            try
            {
                // Supply IDs are 1-based; the first two characters of the reply are dropped, and
                // any failure returns an empty string, which ends the serial loop.
                value = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice).ToString().Substring(2);

                return value;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Counters come entirely from the FutureSmart engine; this model adds none of its own.
        /// </summary>
        public override void LoadCountersList()
        {
            var engine = new HPFutureSmartDefault(printerDevice);
            engine.LoadCountersList();
        }

        /// <summary>
        /// The feature flags are constants and are not queried: colour is false, while copier,
        /// duplex, fax and scan are true.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

    }
}
