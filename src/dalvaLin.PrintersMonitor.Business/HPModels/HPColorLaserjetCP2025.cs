/*
 * Reads page counters and supply data for three HP colour printer models over SNMP and stores them
 * on a shared PrinterDevice. Each class keeps the device in the inherited printerDevice field, set
 * by its constructor, and every SnmpHelper read queries that device. The first class reads its
 * counters from fixed OIDs and leaves supplies to HPStatistics. The dn class walks the Printer MIB
 * supply table row by row, then fills the other fields of SuppliesList in several passes that must
 * run in order, and leaves counters to HPFutureSmartDefault. The n class fixes its capability
 * flags, takes supplies from HPPlotterEngine and rewrites their levels and descriptions, and adds
 * counters after the base ones.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using JalvaTec.Core.Net.Protocols.SNMP;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserjetCP2025 : HPStatistics
    {
        /// <summary>
        /// Keeps the device that all later reads target and logs which model, manufacturer and
        /// resolved address is being read.
        /// </summary>
        public HPColorLaserjetCP2025(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {

            var counterTotal = new Counter(CounterType.TotalGeneral);
            // Mono starts out equal to the total, so a device that reports no colour pages has all
            // of its pages counted as mono.
            counterTotal.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            counterTotal.Mono = counterTotal.Total;

            counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", this.printerDevice);

            // A separate mono count is read only when colour is positive. Total 1000 with colour 0
            // keeps mono at 1000, while colour 300 replaces mono with the value read from the .6.0
            // OID.
            if (counterTotal.Color > 0)
            {
                counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", this.printerDevice);
            }

            Statistic.AddCounter(this.printerDevice, counterTotal);

            var counterScan = new Counter(CounterType.TotalScan);
            // Only Total is set on the scan counter.
            counterScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterScan);
        }

        public override void LoadSuppliesList()
        {
            // The base class reading is used unchanged.
            base.LoadSuppliesList();
        }

    }

    public class HPColorLaserJetCP2025dn : HPStatistics
    {
        public HPColorLaserJetCP2025dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // Table rows start at 1, and each pass below maps list position i to row i + 1.
            int index = 1;
            // The walk stops only at a break, taken when a read throws or when a row gives an
            // empty description.
            while (true)
            {
                var supply = new Monitor.Business.Supplies.Supply();
                try
                {
                    object value = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), this.printerDevice);
                    // Both the text path and the octet path replace the same fixed characters with
                    // ç or ã in the description.
                    if (value is string)
                    {
                        supply.Description = value.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (value is OctetString)
                    {
                        // Octet string replies are turned into text with HexToString before the
                        // same character replacement.
                        if ((value as OctetString) != null)
                            supply.Description = this.HexToString(value);

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }

                }
                catch
                {
                    break;
                }

                // An empty description counts as the end of the table, so that row is not added.
                if (supply.Description.Length == 0)
                    break;

                Statistic.AddSupply(this.printerDevice, supply);

                index++;
            }

            // Second pass: reads each row's colorant index and stores the description OID of the
            // same row, without its leading dot, as ClientControlID.
            string OidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
            {
                Monitor.Business.Supplies.Supply supply = this.printerDevice.SuppliesList[i];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorantIndex + Convert.ToString(i + 1), this.printerDevice);
                supply.ClientControlID = ("1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1));
            }

            string OidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
            {
                Monitor.Business.Supplies.Supply supply = this.printerDevice.SuppliesList[i];
                // Index 0 means no colorant row is linked, so the colour is guessed from English,
                // Spanish or Portuguese words in the description. Black is tested first, so a text
                // naming both black and cyan becomes black, and any other text becomes NoApply.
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
                    // The colorant name is read from the colorant table at the linked index and
                    // reduced to the same four names. If the read throws, ColorantValue keeps the
                    // value it had before.
                    try
                    {
                        supply.ColorantValue = SnmpHelper.GetResponse(OidColorantValue + supply.ColorantIndex.ToString(), this.printerDevice).ToString().Trim();
                        if (supply.ColorantValue.ToLower().IndexOf("black") > -1 || supply.ColorantValue.ToLower().Contains("negro") || supply.ColorantValue.ToLower().Contains("preto"))
                        {
                            supply.ColorantValue = "black";
                        }
                        else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply.ColorantValue.ToLower().Contains("ciano"))
                        {
                            supply.ColorantValue = "cyan";
                        }
                        else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
                        {
                            supply.ColorantValue = "magenta";
                        }
                        else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply.ColorantValue.ToLower().Contains("amarillo") || supply.ColorantValue.ToLower().Contains("amarelo"))
                        {
                            supply.ColorantValue = "yellow";
                        }
                        else
                        {
                            supply.ColorantValue = "NoApply";
                        }
                    }
                    catch
                    { }
                }
            }

            // Third pass: reads capacity, type, level and unit for each row, so the unit-based
            // scaling below works on fresh raw values.
            string OidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string OidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string OidSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string OidSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
            {
                Monitor.Business.Supplies.Supply supply = this.printerDevice.SuppliesList[i];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OidMaxCapacity + Convert.ToString(i + 1), this.printerDevice);
                // The unit checks below compare against the value read from OidSupplyUnit.
                supply.Type = (Monitor.Business.Supplies.SupplyType)SnmpHelper.GetResponseInt32(OidSupplyType + Convert.ToString(i + 1), this.printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(OidLevel + Convert.ToString(i + 1), this.printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(OidSupplyUnit + Convert.ToString(i + 1), this.printerDevice);
            }

            // Fourth pass: rescales capacity and level by unit, sets the part number, then sets
            // the remaining status.
            foreach (Monitor.Business.Supplies.Supply supply in this.printerDevice.SuppliesList)
            {
                // Unit 13 multiplies both values by 2.5, so 400 becomes 1000. Convert.ToInt32
                // rounds halves to even, so 1 gives 2.5, which becomes 2. An overflow sets -2.
                if (supply.Unit == 13)
                {
                    try
                    {
                        double mc = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(mc);
                    }
                    catch
                    {
                        supply.MaxCapacity = -2;
                    }
                    try
                    {
                        double lv = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(lv);
                    }
                    catch
                    {
                        supply.Level = -2;
                    }
                }
                else if (supply.Unit == 15)
                {
                    // For unit 15 the colour is taken from the description, not from
                    // ColorantValue. Capacity is multiplied by 4 for black and by 7 for the other
                    // colours, and level is treated as a percentage of the new capacity: black
                    // with capacity 100 and level 50 becomes 400 and 200.
                    if (supply.MaxCapacity > 0)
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
                }
                else if (supply.Unit == 18)
                {
                    // Unit 18 divides both values by 2612.464 and rounds, so 2612464 becomes 1000.
                    Double mc = (Convert.ToDouble(supply.MaxCapacity) / 2612.464);
                    supply.MaxCapacity = Convert.ToInt32(mc);

                    mc = (Convert.ToDouble(supply.Level) / 2612.464);
                    supply.Level = Convert.ToInt32(mc);
                }
                else if (supply.Unit == 19)
                {
                    // For unit 19 capacity is set to -2, and the status step below copies the
                    // level straight into StatusRemain.
                    supply.MaxCapacity = -2;
                }

                try
                {
                    // The part number is the last space-separated word. For "Toner AB123C" the
                    // last space is at 5, Substring(5, 7) gives " AB123C", and trimming leaves
                    // "AB123C". With no space, LastIndexOf gives -1, Substring throws, and the
                    // catch leaves the part number empty.
                    int indexLastSpace = supply.Description.LastIndexOf(" ");
                    int totalSpace = supply.Description.Length - indexLastSpace;
                    string description = supply.Description.Substring(indexLastSpace, totalSpace).Trim();

                    Regex rgx = new Regex("\\S\\S\\d\\d\\d\\S");
                    // The pattern is two non-space characters, three digits, then one non-space
                    // character. Checking the length as well means the whole word is six
                    // characters, not a longer word that contains a match.
                    if (rgx.IsMatch(description) && description.Length == 6)
                    {
                        supply.PartNumber = description;
                    }
                    else
                    { 
                        supply.PartNumber = string.Empty;
                    }

                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                if (supply.Unit == 19)
                {
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    // Every other unit gets its status from CalcStatusSupply, which works on the
                    // rescaled capacity and level.
                    supply.CalcStatusSupply();
                }

            }

            for (var i = 0; i < this.printerDevice.SuppliesList.Count; i++)
            {
                // Serials are read by the same one-based row number the earlier passes used.
                this.printerDevice.SuppliesList[i].SerialNumber = this.GetSerialNumberFromSupply(i + 1);
            }
        }

        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                // The first two characters of the reply are dropped. Any failure, such as a null
                // reply or one shorter than two characters, returns an empty string.
                var resultCsv = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", this.printerDevice).ToString().Substring(2);                               

                return resultCsv;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // The counter reading is done entirely by the engine, built on the same device, so
            // this class adds no counters of its own.
            new HPModels.Engines.HPFutureSmartDefault(this.printerDevice).LoadCountersList();
        }

    }

    public class HPColorLaserJetCP2025n : HPStatistics
    {
        public HPColorLaserJetCP2025n(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This flag and the others below are fixed for the model and are not read from the device.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The firmware reply loses its first two characters. A failed read, or a reply
                // shorter than two characters, gives an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.printerDevice).ToString().Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                // The reply is returned as its plain text. A failed read returns an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The engine fills SuppliesList first, and the loop below then adjusts each entry it
            // added.
            new HPModels.Engines.HPPlotterEngine(this.printerDevice).LoadSuppliesList();

            foreach (var supply in this.printerDevice.SuppliesList)
            {
                // The level becomes a percentage of the capacity, using integer division. Level 30
                // with capacity 120 gives 25. A capacity of 0 or below leaves the level as read.
                supply.StatusRemain = supply.Level = GetSupplyLevelVia3Rule(supply);
                // The part number is taken from the engine's description before the colour
                // branches below may replace that description.
                supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);

                // Black, cyan, magenta and yellow are mapped to table rows 1 to 4 of the supply
                // description column. Any other colorant keeps the engine's description.
                var colorantValue = supply.ColorantValue.ToLower();

                if (colorantValue.Equals("black"))
                {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                }
                else if (colorantValue.Equals("cyan"))
                {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
                }
                else if (colorantValue.Equals("magenta"))
                {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.printerDevice).ToString();
                }
                else if (colorantValue.Equals("yellow"))
                {
                    supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // Base counters are loaded first. The colour and mono values on the first TotalGeneral
            // counter are then set to zero, so the split is reported only through the TotalAllBW
            // counter added below.
            base.LoadCountersList();

            foreach (var counter in this.printerDevice.CountersList)
            {
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.TotalGeneral))
                {
                    counter.Color = counter.Mono = 0;
                    break;
                }
            }
            
            var counterTotalAllBW = new Counter(CounterType.TotalAllBW);
            // Total, mono and colour are read from the neighbouring .5.0, .6.0 and .7.0 counter
            // OIDs.
            counterTotalAllBW.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", this.printerDevice);
            counterTotalAllBW.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", this.printerDevice);
            counterTotalAllBW.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterTotalAllBW);

            var counterScan = new Counter(CounterType.TotalScan);
            // The scan total comes from the same OID the first class uses.
            counterScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterScan);
        }
       
        static int GetSupplyLevelVia3Rule(Monitor.Business.Supplies.Supply supply)
        {
            // Returning early for a capacity of zero or below prevents a division by zero.
            if (supply.MaxCapacity <= 0)
                return supply.Level;
            return (supply.Level * 100) / supply.MaxCapacity;
        }
    }
}
