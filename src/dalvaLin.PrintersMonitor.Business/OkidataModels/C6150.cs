/*
 * Reads one printer model's supplies and counters over SNMP, building the supply list itself
 * rather than through the base class. LoadSuppliesList first walks the description table by index
 * until a read throws or returns empty text, adding one Supply per row. Later passes fill colorant
 * index and name, then toner, double-sided cartridge and three fixed slots, all by position in
 * SuppliesList. Those passes index positions 0 to 10 directly, so the walk must have found at
 * least eleven supplies. LoadCountersList reads four counters and adds each through
 * Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Both Load methods are overridden without calling the base versions, so only what is read
    /// here ends up on the device.
    /// </summary>
    public class C6150 : OkidataStatistics
    {
        /// <summary>
        /// Stores the device that both Load methods read from and write into, and logs which device
        /// is being read.
        /// </summary>
        public C6150(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            //Para o C6150 algumas informações de suprimentos são diferentes. 
            int index = 1; 
            // The loop ends only through break: on an exception from the read or the clean-up, or
            // when the description comes back empty. Index starts at 1 to match the table row.
            while (true)
            {
                Supply supply = new Supply();
                

                //Get Decription Supplies
                try
                {
                    // The runtime type of the returned object decides how text is extracted. A
                    // value that is neither a string nor an OctetString leaves Description as the
                    // new Supply set it.
                    var aux = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), _printerDevice);
                    //Printer return as string
                    if (aux is string)
                    {
                        supply.Description = aux.ToString();
                        // Maps three characters to ç and ã; "?" is included, so a real question
                        // mark in a description also becomes ç.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");//special characters
                    }
                    //Printer return as OctetString
                    else if (aux is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if ((aux as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString) != null)
                        {
                            // HexToString converts the octet value into the description text.
                            supply.Description = HexToString(aux);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");//special characters
                    }
                }
                catch { break; }

                // An empty description marks the end of the table, so the walk stops without
                // adding that supply.
                if (supply.Description.Length == 0)
                    break;

                // Supplies are appended in table order, so list position count matches table row
                // count + 1 in every later pass.
                Statistic.AddSupply(_printerDevice, supply);
                index++;
            } 

            //Get ColorantIndex
            string colorantIndexOid = ".1.3.6.1.2.1.43.11.1.1.3.1."; 
            for (int count = 0; count < _printerDevice.SuppliesList.Count; count++)
            {
                var supply = _printerDevice.SuppliesList[count];
                try
                {
                    // If this read throws, ColorantIndex becomes 0 and ClientControlID stays
                    // unset, because the next line is skipped.
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(colorantIndexOid + Convert.ToString(count + 1), _printerDevice);
                    // ClientControlID records the description OID of the same row.
                    supply.ClientControlID = OidDescriptionInitial + Convert.ToString(count + 1); 
                }
                catch
                {
                    supply.ColorantIndex = 0;
                }
            }

            //Get ColorantValue
            string oidColor = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int count = 0; count < _printerDevice.SuppliesList.Count; count++)
            {
                var supply = _printerDevice.SuppliesList[count];
                try
                {
                    // ColorantIndex 0, whether read or set by a failed read, means there is no
                    // colorant row to look up, so "NoApply" is set without another SNMP call.
                    if (supply.ColorantIndex == 0)
                    {
                        supply.ColorantValue = "NoApply";
                    }
                    else
                    {
                        // The index picks the row in the colorant table, so two supplies that
                        // share an index get the same name.
                        supply.ColorantValue = SnmpHelper.GetResponse(oidColor + supply.ColorantIndex.ToString(), _printerDevice).ToString();
                    }
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }

            //Get Cartridge for Normal printing (4) 
            string oidMaxCapacity = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string oidLevel = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";
            // Positions 0 to 3 are treated as the four toners whatever their descriptions say;
            // Type and Unit are overwritten even when the reads fail.
            for (int count = 0; count < 4; count++)
            {
                Supply supply = _printerDevice.SuppliesList[count];
                try
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(count + 1), _printerDevice);
                }
                catch
                {
                    // -2 marks a capacity or level that could not be read.
                    supply.MaxCapacity = -2;
                }

                supply.Type = SupplyType.Toner;
                supply.Unit = (int)SupplyUnit.Percent;

                //Level
                try
                {
                    // A reading of -3 becomes -100 for an empty cartridge; any other value is
                    // kept, so a level of 40 gives StatusRemain 40.
                    supply.Level = SnmpHelper.GetResponseInt32(oidLevel + Convert.ToString(count + 1), _printerDevice);
                    //if the value is negative, back to "Cartridge is empty"
                    if (supply.Level == -3)
                        supply.Level = -100;
                }
                catch
                {
                    supply.Level = -2;
                }
                // Runs even when the level read failed, so StatusRemain is then -2.
                supply.StatusRemain = supply.Level;
            }

            //Get 4 Supplies of Cartridges for Double Sided printing (4+4, 5, 6, 7) 
            for (int count = 0; count < 4; count++)
            {
                // List positions 4 to 7 hold the double-sided cartridges, while the private OIDs
                // in this loop use rows 1 to 4.
                int countSuppl = count + 4;
                Supply supply = _printerDevice.SuppliesList[countSuppl];
                //Exclusive getter for MaxCapacity
                try
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4." + Convert.ToString(count + 1), _printerDevice);
                }
                catch
                {
                    supply.MaxCapacity = -2;
                }

                supply.Unit = (int)SupplyUnit.Impressions;
                supply.Type = (SupplyType)35;

                //Getter for Level
                try
                {
                    // The standard level row is countSuppl + 1, rows 5 to 8, while the private
                    // fallback below uses count + 1, rows 1 to 4.
                    int level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + ((countSuppl + 1).ToString()), _printerDevice);
                    // The standard MIB level is used only when it is positive and not above
                    // MaxCapacity. Otherwise a private reading is used and inverted as 100 -
                    // value, so 30 becomes 70; the empty code -3 is kept as -100.
                    if (level > 0 && level <= supply.MaxCapacity)
                    {
                        supply.Level = level;
                        // In this branch StatusRemain comes from the parameterless
                        // CalcStatusSupply rather than straight from Level.
                        supply.CalcStatusSupply();
                    }
                    else
                    {
                        supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.7." + Convert.ToString(count + 1), _printerDevice);
                        if (supply.Level == -3)
                            supply.Level = -100;
                        else
                            supply.Level = 100 - supply.Level; 
                        supply.StatusRemain = supply.Level; 
                    }
                        
                }
                catch
                {
                    // If either level read throws, Level is -2 and StatusRemain keeps its earlier
                    // value.
                    supply.Level = -2;
                }
            }

            
            string oidWaste = ".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.4.1";
            // For position 8, if the first capacity read gives 0 or less, the same OID with a
            // trailing ".1" is tried once.
            _printerDevice.SuppliesList[8].MaxCapacity = SnmpHelper.GetResponseInt32(oidWaste, _printerDevice);
            if (_printerDevice.SuppliesList[8].MaxCapacity <= 0)
                _printerDevice.SuppliesList[8].MaxCapacity = SnmpHelper.GetResponseInt32(oidWaste + ".1", _printerDevice);
            _printerDevice.SuppliesList[8].Unit = (int)SupplyUnit.Impressions;
            // Type comes straight from the device's type column for row 9, cast to SupplyType.
            _printerDevice.SuppliesList[8].Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.9", _printerDevice);
            // From here on the reads are not inside try/catch, so any exception they raise leaves
            // LoadSuppliesList.
            _printerDevice.SuppliesList[8].Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.3.1", _printerDevice);
            if (_printerDevice.SuppliesList[8].Level == -3)
                _printerDevice.SuppliesList[8].Level = -100;
            // Position 8's status is worked out from its own MaxCapacity and Level once both are
            // set, including the -100 empty code.
            _printerDevice.SuppliesList[8].CalcStatusSupply(_printerDevice.SuppliesList[8].MaxCapacity, _printerDevice.SuppliesList[8].Level, false);

            
            // Position 9 repeats the position 8 steps without the fallback capacity read.
            _printerDevice.SuppliesList[9].MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1", _printerDevice);
            _printerDevice.SuppliesList[9].Unit = (int)SupplyUnit.Impressions;
            _printerDevice.SuppliesList[9].Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.10", _printerDevice);
            _printerDevice.SuppliesList[9].Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1", _printerDevice);
            if (_printerDevice.SuppliesList[9].Level == -3)
                _printerDevice.SuppliesList[9].Level = -100;
            _printerDevice.SuppliesList[9].CalcStatusSupply(_printerDevice.SuppliesList[9].MaxCapacity, _printerDevice.SuppliesList[9].Level, false);

            // Get Photocondutor = 36
            _printerDevice.SuppliesList[10].MaxCapacity = -2;
            // Position 10 gets fixed values with no SNMP call, with capacity, level and status all
            // -2.
            _printerDevice.SuppliesList[10].Unit = (int)SupplyUnit.Remaining;
            _printerDevice.SuppliesList[10].Type = (SupplyType)36;
            _printerDevice.SuppliesList[10].Level = -2;
            _printerDevice.SuppliesList[10].StatusRemain = -2;
        }

        public override void LoadCountersList()
        {
            // Get Total serial
            Counter statistic = new Counter(CounterType.TotalImpressions);
            statistic.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, statistic);

            // pageTotalPrinted (1000)
            statistic = new Counter(CounterType.TotalPages);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", _printerDevice);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", _printerDevice);
            // Total is mono plus color, so 800 and 200 give 1000.
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // colorPrinted (111)
            statistic = new Counter(CounterType.TotalColorPrinted);
            // The color and mono printed counts each come from one read and are stored only in
            // Total.
            statistic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, statistic);

            // monoPrinted (112)
            statistic = new Counter(CounterType.TotalMonoPrinted);
            statistic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.2.1.1.7.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, statistic);
        }
    }
}
