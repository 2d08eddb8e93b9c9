/*
 * Reads statistics for a colour multifunction printer over SNMP, storing every result on the
 * PrinterDevice given to the constructor or passing it through Statistic. Firmware comes from two
 * vendor OIDs joined with "¬". Counters come from eight vendor OIDs, followed by four shared
 * counter engines. LoadSuppliesList lets the base class fill the supply list, then runs each entry
 * through one ordered chain. In that chain, transfer-roller phrases, whole yellow cartridge and
 * drum phrases, and fuser-kit phrases are tested before the general colour words. Five fuser
 * entries from the standard Printer MIB supplies table are added afterwards. The private
 * GetPartNumber parser is used by the loop and by the first of those fuser entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using JalvaTec.Core.Net.Protocols.SNMP;
using FensaTra.SDK.Setup;


using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Every member below works through the PrinterDevice set in the constructor, so that property
    /// must be set before anything else runs.
    /// </summary>
    public class HPColorLaserJetFlowE87750 : HPStatistics
    {        
        public HPColorLaserJetFlowE87750(PrinterDevice printerDevice)
        {
            // The device is stored before logging because the debug line reads its manufacturer,
            // model and resolved address.
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }


        /// <summary>
        /// None of the five capability flags is queried from the device; each override sets its
        /// flag to true.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        /// <summary>
        /// Both OIDs are read as raw response text, and each has its first two characters removed.
        /// Example: raw values "ab12" and "cd34" give "12¬34". If either read fails, or either text
        /// is shorter than two characters, the whole result is an empty string, never a partial
        /// value.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.PrinterDevice).ToString().Remove(0, 2);                
                var fw2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.PrinterDevice).ToString().Remove(0, 2);

                return fw1 + "¬" + fw2;
            }
            catch 
            {
                return string.Empty;
            }            
        }

        /// <summary>
        /// Eight counters are read from one vendor table, with the second-to-last OID arc set to 2,
        /// 3, 10, 25, 26, 27, 46 and 101. Each counter is stored right after its read. No try is
        /// used, so whatever GetResponseInt32 returns for an absent OID becomes Total.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType._79381logimpr);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            Counter counter1 = new Counter(CounterType._66119Pagesscanned);
            counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter1);

            Counter counter2 = new Counter(CounterType.SrvRegInvalidUserPinTxtCheckLogonFail);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter2);

            Counter counter3 = new Counter(CounterType.SNMP_Gestion2GuestAuthAccessDenied);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter3);

            Counter counter4 = new Counter(CounterType.SNMP_Gestion2GuestAuthSuccessful);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter4);

            Counter counter5 = new Counter(CounterType.SNMP_Gestion2UserAuthAccessDenied);
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter5);

            Counter counter6 = new Counter(CounterType.SrvRegKeyLog_oPinLoginTXT_CheckLogonSucces);
            counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.46.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter6);

            Counter counter7 = new Counter(CounterType.SrvRegKeyLog_oNoSSLRt);
            counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter7);

            // After the model-specific counters, four shared engines add their counters for the
            // same device in this fixed order.
            new HPFutureSmartDefault(this.PrinterDevice).LoadCountersList();
            new HPAccentCountersRule(this.PrinterDevice).LoadCountersList();
            new HPScan(this.PrinterDevice).LoadCountersList();
            new HPDuplexEngine(this.PrinterDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The base implementation runs first. The loop then edits the entries it left in
            // SuppliesList in place.
            base.LoadSuppliesList();

            foreach (var item in this.PrinterDevice.SuppliesList)
            {
                // NUL characters are removed before any text test, so the phrase matches and the
                // part-number parse work on visible text only.
                item.Description = item.Description.Replace("\0", "");

                //Check Types
                if (item.Type == SupplyType.ServiceKit)
                {
                    // This is a single else-if pass, so each entry's type changes at most once.
                    // For example, a Cartridge becomes Fuser and is not remapped again. Types not
                    // listed are kept.
                    item.Type = SupplyType.Toner;
                }
                else if (item.Type == SupplyType.Drum)
                {
                    item.Type = SupplyType.ImageUnitCyan;
                }
                else if (item.Type == SupplyType.StapleCartridgeWaste)
                {
                    item.Type = SupplyType.Stapler;
                }
                else if (item.Type == SupplyType.Cartridge)
                {
                    item.Type = SupplyType.Fuser;
                }

                // The part number is computed here, before the chain below, so that the fuser-kit
                // branch can still clear it.
                item.PartNumber = this.GetPartNumber(item.Description);
                
                //Check roller
                if (item.Description.ToLower().Contains("transferir roletes") ||
                    item.Description.ToLower().Contains("transfer roller") ||
                    item.Description.ToLower().Contains("rodillo de transferencia") ||
                    item.Description.ToLower().Contains("overdrachtrol") ||
                    item.Description.ToLower().Contains("wałek transferowy") ||
                    item.Description.ToLower().Contains("corró de transferència") ||
                    item.Description.ToLower().Contains("rullo di trasferimento") ||
                    item.Description.ToLower().Contains("rouleau de transfert") ||
                    item.Description.ToLower().Contains("sorcóir aistrithe") ||
                    item.Description.ToLower().Contains("transferrol"))
                {
                    // Roller, yellow-cartridge, yellow-drum, fuser-kit and colour tests form one
                    // else-if chain, so only the first group that matches acts. A transfer roller
                    // therefore gets no ColorantValue from this loop and keeps whatever value the
                    // entry already had.
                    item.Type = SupplyType.TransferRoller;
                }
                //Check color
                else if (item.Description.ToLower().Contains("gele cartridge") ||
                    item.Description.ToLower().Contains("yellow cartridge") ||
                    item.Description.ToLower().Contains("cartucho amarillo") ||
                    item.Description.ToLower().Contains("cartucho amarelo") ||
                    item.Description.ToLower().Contains("żółty wkład") ||
                    item.Description.ToLower().Contains("gul patron") ||
                    item.Description.ToLower().Contains("cartutx groc") ||
                    item.Description.ToLower().Contains("cartuccia gialla") ||
                    item.Description.ToLower().Contains("cartouche jaune")
                    )
                {
                    // Whole yellow-cartridge phrases are tested before the general colour words.
                    // This catches forms such as "gele", "żółty" or "gul", which the later yellow
                    // test does not list. It also lets such a phrase win over a "black" elsewhere
                    // in the text.
                    item.ColorantValue = "Yellow";
                }
                else if (item.Description.ToLower().Contains("gele drum") ||
                    item.Description.ToLower().Contains("yellow drum") ||
                    item.Description.ToLower().Contains("tambour jaune") ||
                    item.Description.ToLower().Contains("tambor amarelo") ||
                    item.Description.ToLower().Contains("tambor amarillo") ||
                    item.Description.ToLower().Contains("gele trommel") ||
                    item.Description.ToLower().Contains("żółty bęben") ||
                    item.Description.ToLower().Contains("tambor groc") ||
                    item.Description.ToLower().Contains("tamburo giallo") ||
                    item.Description.ToLower().Contains("druma buí")
                    )
                {
                    // Yellow-drum phrases in several languages get the same early Yellow result,
                    // covering words like "giallo", "trommel" and "buí" that the general test
                    // lacks.
                    item.ColorantValue = "Yellow";
                }
                else if (
                    item.Description.ToLower().Contains("kit do fusor") ||
                    item.Description.ToLower().Contains("fuser kit") ||
                    item.Description.ToLower().Contains("kid de fusor") ||
                    item.Description.ToLower().Contains("fuserkit") ||
                    item.Description.ToLower().Contains("zestaw utrwalacza") ||
                    item.Description.ToLower().Contains("kit de fusió") ||
                    item.Description.ToLower().Contains("kit fusore") ||
                    item.Description.ToLower().Contains("kit de fusion") ||
                    item.Description.ToLower().Contains("trealamh fuser")
                    )
                {
                    // A fuser kit loses the part number set above and keeps its colour untouched.
                    // Example: "Fuser kit black" matches here first, so it is never marked Black.
                    item.PartNumber = string.Empty;
                }
                else if (
                    item.Description.ToLower().Contains("black") ||
                    item.Description.ToLower().Contains("negro") ||
                    item.Description.ToLower().Contains("preto") ||
                    item.Description.ToLower().Contains("noir") ||
                    item.Description.ToLower().Contains("zwart")
                    )
                {
                    // Remaining entries fall to the general colour words, where the first match
                    // wins in the order black, cyan, magenta, yellow.
                    item.ColorantValue = "Black";
                }
                else if (item.Description.ToLower().Contains("cyan") ||
                    item.Description.ToLower().Contains("ciano") ||
                    item.Description.ToLower().Contains("cyaan") ||
                    item.Description.ToLower().Contains("cian")
                    )
                {
                    item.ColorantValue = "Cyan";
                }
                else if (item.Description.ToLower().Contains("magenta"))
                {
                    item.ColorantValue = "Magenta";
                }
                else if (item.Description.ToLower().Contains("yellow") ||
                    item.Description.ToLower().Contains("amarillo") ||
                    item.Description.ToLower().Contains("amarelo") ||
                    item.Description.ToLower().Contains("jaune") ||
                    item.Description.ToLower().Contains("geel"))
                {
                    item.ColorantValue = "Yellow";
                }
                else
                {
                    // Only entries that reached the general colour tests without a hit become
                    // NoApply. Rollers and fuser kits skip this branch.
                    item.ColorantValue = "NoApply";
                }
            }


            //Fuser update
            Supply supply1 = new Supply(SupplyType.Fuser);
            // Rows 23 to 27 of the Printer MIB supplies table are read, with column 6 giving the
            // description and column 9 the level. These entries are built after the loop, so none
            // of the type or colour rules above touch them here.
            supply1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.PrinterDevice).ToString();
            // The single level reading fills both Level and StatusRemain.
            supply1.Level = supply1.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", this.PrinterDevice);
            // Only this first fuser entry gets a parsed part number. The other four keep the
            // default that Supply gives them.
            supply1.PartNumber = this.GetPartNumber(supply1.Description);
            // A fixed capacity of -2 is stored for all five entries, not a value read from the
            // device.
            supply1.MaxCapacity = -2;
            supply1.ColorantValue = "NoApply";
            Statistic.AddSupply(this.PrinterDevice, supply1);

            Supply supply2 = new Supply(SupplyType.Fuser);
            supply2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.PrinterDevice).ToString();
            supply2.Level = supply2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", this.PrinterDevice);
            supply2.MaxCapacity = -2;
            supply2.ColorantValue = "NoApply";
            Statistic.AddSupply(this.PrinterDevice, supply2);

            Supply supply3 = new Supply(SupplyType.Fuser);
            supply3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.PrinterDevice).ToString();
            supply3.Level = supply3.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", this.PrinterDevice);
            supply3.MaxCapacity = -2;
            supply3.ColorantValue = "NoApply";
            Statistic.AddSupply(this.PrinterDevice, supply3);

            Supply supply4 = new Supply(SupplyType.Fuser);
            supply4.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", this.PrinterDevice).ToString();
            supply4.Level = supply4.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", this.PrinterDevice);
            supply4.MaxCapacity = -2;
            supply4.ColorantValue = "NoApply";
            Statistic.AddSupply(this.PrinterDevice, supply4);

            Supply supply5 = new Supply(SupplyType.Fuser);
            supply5.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", this.PrinterDevice).ToString();
            supply5.Level = supply5.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", this.PrinterDevice);
            supply5.MaxCapacity = -2;
            supply5.ColorantValue = "NoApply";
            Statistic.AddSupply(this.PrinterDevice, supply5);


        }

        /// <summary>
        /// A description containing either listed code gets an empty part number. Otherwise the
        /// text from the first "hp" onward is kept and its first three characters are dropped.
        /// Example: for "Drum hp XY9", the index is 5, the cut is "hp XY9", and the result is
        /// "XY9". A missing "hp" gives index -1, and Substring then throws. A remainder of exactly
        /// "hp" makes Substring(3) throw. Both cases are caught and return an empty string.
        /// </summary>
        private string GetPartNumber(string description)
        {
            if (description.ToLower().Contains("z7y76a") || description.ToLower().Contains("w9078mc"))
            {
                return string.Empty;
            }

            try
            {
                var index = description.ToLower().IndexOf("hp");

                description = description.Substring(index, description.Length - index);

                if (description.ToLower().Contains("hp"))
                {
                    description = description.Substring(3);
                }

                // A remainder that contains "none" in any letter case also yields an empty part
                // number.
                if (description.ToLower().Contains("none")){
                    return string.Empty;
                }

                return(
                    description
                );
            }
            catch
            {
                return string.Empty;
            }
        }

        
    }
}
