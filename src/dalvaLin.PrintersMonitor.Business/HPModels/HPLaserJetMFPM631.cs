/*
 * Reads the supplies of one monochrome multifunction model over SNMP and passes counter reading to
 * HPFutureSmartDefault. The capability getters set fixed flags without asking the device.
 * LoadSuppliesList runs several passes over printerDevice.SuppliesList: a GET-NEXT walk adds one
 * Supply per description row; per-row reads fill colorant, capacity, level, type and unit; each
 * supply is then rescaled, given a part number and a status; and a serial number is read last.
 * Each pass after the walk addresses the device row as list position plus one, so it relies on the
 * walk adding supplies in row order from row one.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{

    public class HPLaserJetMFPM631 : HPStatistics
    {

        #region Read
        /// <summary>
        /// Stores the device in the inherited printerDevice field, which every override below reads
        /// and writes.
        /// </summary>
        public HPLaserJetMFPM631(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability getters assign constants for this model: copier, fax, duplex and scan are
        /// true, and color is false.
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
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            var count = 1;
            // GetNextResponse rewrites this OID through ref with the OID of the row it returned,
            // so each pass of the loop moves one row further.
            var oid = ".1.3.6.1.2.1.43.11.1.1.6.1";

            // The walk ends when the returned OID leaves the description subtree, when the SNMP
            // call throws, or when a row yields an empty description.
            while (true)
            {
                var supply = new Supply();
                try
                {
                    object response = SnmpHelper.GetNextResponse(ref oid, printerDevice).ToString();
                    // This is a containment check, not a prefix check. Once the walk steps past
                    // the last description row, the returned OID no longer contains this subtree
                    // and the row is dropped before use.
                    if (!oid.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) break;
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if (response as OctetString != null)
                        {
                            supply.Description = HexToString(response);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // An empty description counts as the end of the table, so a blank row in the
                // middle stops the walk and no later rows are added.
                if (supply.Description.Length == 0) break;

                Statistic.AddSupply(printerDevice, supply);
                count += 1;
            }

            var oidColorant = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            // List position i is paired with device row i + 1 for both the colorant index read and
            // ClientControlID; the third supply, for example, gets an ID ending in .3.
            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorant + Convert.ToString(i + 1), printerDevice);
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            var oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                // A colorant index of 0 gives no colorant row to read, so the color is guessed
                // from the description. The first match wins, in the order black, cyan, magenta,
                // yellow, and a few non-English words are accepted; no match gives NoApply. For
                // example, "Black Cartridge" becomes black.
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    try
                    {
                        // A nonzero index is used as the row of the colorant table. If the read
                        // throws, a warning is logged and ColorantValue keeps its previous value.
                        supply.ColorantValue = SnmpHelper.GetResponse(oidColorantValue + supply.ColorantIndex.ToString(), printerDevice).ToString();
                    }
                    catch { AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Supply Colorant Value"); }
                }
            }

            var oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidLevelCapacity = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];

                // These four reads must all finish before the next loop, because the unit
                // conversion there depends on Unit, Level and MaxCapacity together.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(i + 1), printerDevice);
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(i + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(oidLevelCapacity + Convert.ToString(i + 1), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(i + 1), printerDevice);
            }

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Unit 13 values are multiplied by 2.5 and rounded to int, so a MaxCapacity of 400
                // becomes 1000. Each field has its own catch that sets it to -2, so one field can
                // fail while the other converts.
                if (supply.Unit == 13)
                {
                    try
                    {
                        double dMaxCapacity = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(dMaxCapacity);
                    }
                    catch
                    {
                        supply.MaxCapacity = -2;
                    }

                    try
                    {
                        double lCapacity = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(lCapacity);
                    }
                    catch
                    {
                        supply.Level = -2;
                    }
                }
                else
                {
                    // Unit 15 is rescaled only when MaxCapacity is positive. The factor is 4 for
                    // black and 7 for cyan, yellow or magenta, and Level is then treated as a
                    // percentage of the new maximum using integer division. For example, black
                    // with MaxCapacity 100 and Level 50 gives 400 and 200. Descriptions with none
                    // of these words keep the device values.
                    if (supply.Unit == 15 && supply.MaxCapacity > 0)
                    {
                        if (supply.Description.ToLower().IndexOf("black") > -1)
                        {
                            supply.MaxCapacity = supply.MaxCapacity * 4;
                            supply.Level = (supply.Level * supply.MaxCapacity) / 100;
                        }
                        else if (supply.Description.ToLower().IndexOf("cyan") > -1)
                        {
                            supply.MaxCapacity = supply.MaxCapacity * 7;
                            supply.Level = (supply.Level * supply.MaxCapacity) / 100;
                        }
                        else if (supply.Description.ToLower().IndexOf("yellow") > -1)
                        {
                            supply.MaxCapacity = supply.MaxCapacity * 7;
                            supply.Level = (supply.Level * supply.MaxCapacity) / 100;
                        }
                        else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            supply.MaxCapacity = supply.MaxCapacity * 7;
                            supply.Level = (supply.Level * supply.MaxCapacity) / 100;
                        }
                    }
                    else if (supply.Unit == 18)
                    {
                        // Unit 18 values are divided by 2612.464 and rounded to the nearest int by
                        // Convert.ToInt32, so 26124640 becomes 10000.
                        var lCapacity = Convert.ToDouble(supply.MaxCapacity) / 2612.464;
                        supply.MaxCapacity = Convert.ToInt32(lCapacity);

                        lCapacity = Convert.ToDouble(supply.Level) / 2612.464;
                        supply.Level = Convert.ToInt32(lCapacity);
                    }
                    else if (supply.Unit == 19)
                    {
                        // For unit 19, Level is left as read and is copied into StatusRemain
                        // further down.
                        supply.MaxCapacity = -2;
                    }
                }

                try
                {
                    // The part number is the last space-separated word: Substring starts at the
                    // space itself and Trim removes it, so "Black Cartridge AB12C" gives "AB12C".
                    // With no space, LastIndexOf returns -1 and Substring throws. The catch then
                    // leaves PartNumber empty and the type remapping below is skipped, because it
                    // sits in the same try.
                    var x = supply.Description.LastIndexOf(" ");
                    var y = supply.Description.Length - x;
                    var PN = supply.Description.Substring(x, y).Trim();

                    // A last word containing 110, 220 or none is not taken as a part number.
                    if (PN.ToLower().Contains("110") || PN.ToLower().Contains("220") || PN.ToLower().Contains("none"))
                        supply.PartNumber = string.Empty;
                    else
                        supply.PartNumber = PN;

                    if (supply.Type == SupplyType.FuserKit)
                    {
                        supply.Type = SupplyType.Transfer;
                    }
                    if (supply.Type == SupplyType.Other)
                    {
                        supply.Type = SupplyType.ImageTransferKit;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }


                // Known part numbers, compared in lower case, replace MaxCapacity with a fixed
                // value. Because this runs after the unit scaling, the table value overrides any
                // scaled or -2 capacity, while Level keeps its scaled value.
                if (supply.PartNumber.Length > 0)
                {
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

                // For unit 19, Level goes straight into StatusRemain. Every other unit goes
                // through CalcStatusSupply, which therefore sees the rescaled Level and the final
                // MaxCapacity.
                if (supply.Unit == 19)
                {
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.CalcStatusSupply();
                }

            }

            // The loop stops at the first empty serial number, so every supply after that one
            // keeps whatever SerialNumber it already had.
            var index = 0;
            while (index < printerDevice.SuppliesList.Count)
            {
                printerDevice.SuppliesList[index].SerialNumber = GetSerialNumberFromSupply(index + 1);
                if (printerDevice.SuppliesList[index].SerialNumber.Length == 0) break;
                index += 1;
            }
        }

        /// <summary>
        /// Builds a vendor OID from supplyID and drops the first two characters of the response
        /// text. Any exception, including a response shorter than two characters, returns an empty
        /// string, which the caller treats as the end of the list.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
        }
        #endregion
    }
}
