/*
 * Reads supply levels and page counters from one printer model over SNMP and writes them onto the
 * PrinterDevice given to the constructor. LoadSuppliesList first discovers supplies by reading
 * description rows 1, 2, 3 and so on, and passes each one to Statistic.AddSupply. Its later passes
 * then read _printerDevice.SuppliesList by fixed position: 0–3 are toner, 4–7 are maintenance
 * kits, 8 is waste, 9 is the catch tray and 10 is the limit hatch. So those passes expect at least
 * eleven entries. LoadCountersList adds one total counter and four page counters, each built by
 * summing pairs of reads.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
public class C9650 : OkidataStatistics
    {
        /// <summary>
        /// Every later SNMP read goes to the device stored here.
        /// </summary>
        public C9650(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // A single read at a fixed OID, returned through ToString.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.51.1.3.3", _printerDevice).ToString();
        }
        public override void LoadSuppliesList()
        {
            // Rows start at 1. The index is appended as text to OidDescriptionInitial, so index 3
            // reads OidDescriptionInitial + "3".
            int supplyIndex = 1;
            string supplyDescription;
            while (true)
            {
                Supply newSupply = new Supply();

                try
                {
                    // Any exception from this read ends discovery through the catch below, and the
                    // current supply is not added.
                    Object result = SnmpHelper.GetResponse(OidDescriptionInitial + supplyIndex, _printerDevice);

                    // A plain string is kept as it is, while an OctetString is turned into text by
                    // HexToString. Both kinds then get the same character mapping.
                    if (result is string stringResult) 
                    {
                        newSupply.Description = stringResult.ToString();
                        // "?" and "‡" become "ç", and "Æ" becomes "ã". None of the replacements
                        // produces a character that a later one replaces, so their order does not
                        // matter.
                        newSupply.Description = newSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (result is OctetString octetResult)
                    {
                        if (octetResult != null)
                        {
                            newSupply.Description = HexToString(result);
                        }
                        newSupply.Description = newSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    //There is no SNMP OID => assumes that there are no printers above
                    break;
                }

                // An empty description also ends discovery, and that supply is not added.
                if (newSupply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(_printerDevice, newSupply);
                // The index only advances after a supply is added, so the rows read stay
                // contiguous.
                supplyIndex++;
            }

            //Test if any of the first 'supplyIndex-1' printers is black.
            //If it is black, go to supply that is used to store black colourants
            //If not, move on to the next
            supplyDescription = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Position n in the list reads row n+1 of this table, so SuppliesList[0] uses suffix
            // ".1". ClientControlID is set only when that read succeeds.
            for (int internalindex = 0; internalindex < _printerDevice.SuppliesList.Count; internalindex++)
            {
                Supply newSupply = _printerDevice.SuppliesList[internalindex];

                try
                {
                    newSupply.ColorantIndex = SnmpHelper.GetResponseInt32(supplyDescription + Convert.ToString(internalindex + 1), _printerDevice);

                    newSupply.ClientControlID = OidDescriptionInitial + Convert.ToString(internalindex + 1);
                }
                catch
                {
                    // Zero means "no colorant" and is checked in the next pass.
                    newSupply.ColorantIndex = 0;
                }
            }

            //This SNMP OID retrieves the Colourant which is being used in the supply
            supplyDescription = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            // This pass uses the ColorantIndex read above as the row suffix, so a ColorantIndex of
            // 3 reads ".1.3.6.1.2.1.43.12.1.1.4.1.3". A zero index or a failed read gives
            // "NoApply".
            for (int internalindex = 0; internalindex < _printerDevice.SuppliesList.Count; internalindex++)
            {
                Supply supply = _printerDevice.SuppliesList[internalindex];
                try
                {
                    if (supply.ColorantIndex == 0)
                    {
                        supply.ColorantValue = "NoApply";
                    }
                    else
                    {
                        supply.ColorantValue = SnmpHelper.GetResponse(supplyDescription + supply.ColorantIndex.ToString(), _printerDevice).ToString();
                    }
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }

            //Read RestantCapacity for Toner, ODP, Transf and Fusor
            supplyDescription = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string supplyDescription2 = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";
            //Toner, ODP and Transf
            for (int x = 0; x < 4; x++)
            {
                // Positions 0–3 are set to Toner whatever their description says. Private row x+1
                // gives MaxCapacity and Level. A failed read stores -2, and a reported -3 becomes
                // -100. StatusRemain copies Level, so both sentinels pass through to it. Any index
                // past the end of the list throws.
                Supply newSupply = _printerDevice.SuppliesList[x];
                try
                {
                    newSupply.MaxCapacity = SnmpHelper.GetResponseInt32((supplyDescription + Convert.ToString(x + 1)), _printerDevice);
                }
                catch
                {
                    // -2 marks a capacity that could not be read.
                    newSupply.MaxCapacity = -2;
                }
                newSupply.Type = SupplyType.Toner;
                newSupply.Unit = 19; //Count
                try
                {
                    newSupply.Level = SnmpHelper.GetResponseInt32((supplyDescription2 + Convert.ToString(x + 1)), _printerDevice);
                    //The SNMP data when it has -3 as the value => means printers unknow state : printer doenst knows
                    //the amount remaining on this supply
                    if (newSupply.Level == -3)
                    {
                        newSupply.Level = -100;
                    }
                }
                catch
                {
                    newSupply.Level = -2;
                }
                newSupply.StatusRemain = newSupply.Level;
            }

            //Read RestantCapacity for Maintanencekit, retrieves the level and the max capacity
            //Values returned must be relative to 100
            for (int x = 0; x < 4; x++)
            {
                // Loop steps 0–3 map to list positions 4–7. The standard-table row uses i+1 (5–8),
                // while the private OIDs use x+1 (1–4). For example, x=0 reads SuppliesList[4],
                // standard row ".5" and private row ".1".
                int i = x + 4;
                Supply newSupply;

                newSupply = _printerDevice.SuppliesList[i];
                try
                {
                    newSupply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4." + Convert.ToString(x + 1), _printerDevice);
                }
                catch
                {
                    newSupply.MaxCapacity = -2;
                }
                newSupply.Unit = 7;
                newSupply.Type = SupplyType.MaintanenceKit;
                try
                {
                    // Despite its name, this variable holds a level reading. It is used directly
                    // only when it lies between 1 and MaxCapacity. For example, with MaxCapacity
                    // 200 a reading of 150 becomes the Level, while 0 or 250 falls back to the
                    // private OID. If MaxCapacity was stored as -2, every positive reading falls
                    // back.
                    int maxCapacity = SnmpHelper.GetResponseInt32((".1.3.6.1.2.1.43.11.1.1.9.1." + (i + 1).ToString()), _printerDevice);

                    //It will assume that the newSupply.MaxCapacity must always be > 0 for this to be a valid value
                    if (maxCapacity > 0 && maxCapacity <= newSupply.MaxCapacity)
                    {
                        newSupply.Level = maxCapacity;
                        // On this branch CalcStatusSupply is called, and StatusRemain is not
                        // assigned here.
                        newSupply.CalcStatusSupply();
                    }
                    else
                    {
                        newSupply.Level = SnmpHelper.GetResponseInt32((".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.7." + Convert.ToString(x + 1)), _printerDevice);
                        //The SNMP data when it has -3 as the value => means printers unknow state : printer doenst knows
                        //the amount remaining on this supply
                        if (newSupply.Level == -3)
                        {
                            newSupply.Level = -100;
                        }

                        // The private OID reports usage, so the level is flipped into a remaining
                        // amount: a reading of 30 becomes 70. An unknown -3 is first mapped to
                        // -100 and is kept as that sentinel without being flipped.
                        if (newSupply.Level != -100)
                        {
                            newSupply.Level = 100 - newSupply.Level;
                        }
                        // StatusRemain is assigned only on the fallback branch.
                        newSupply.StatusRemain = newSupply.Level;
                    }
                }
                catch
                {
                    // A failure in either read sets Level to -2 and leaves StatusRemain as it was.
                    newSupply.Level = -2;
                }
            }

            //Read RestantCapacity for Waste
            //Printer has the life of 25% and does not report the current state
            {
                string supplyWasteDescription = ".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.4.1";
                // These waste reads have no try block, so a failure propagates out of
                // LoadSuppliesList and positions 9 and 10 are left unfilled. If the value read is
                // zero or negative, the same OID with ".1" appended is tried.
                _printerDevice.SuppliesList[8].MaxCapacity = SnmpHelper.GetResponseInt32(supplyWasteDescription, _printerDevice);
                if (_printerDevice.SuppliesList[8].MaxCapacity <= 0)
                {
                    _printerDevice.SuppliesList[8].MaxCapacity = SnmpHelper.GetResponseInt32(supplyWasteDescription + ".1", _printerDevice);
                }

                _printerDevice.SuppliesList[8].Unit = 7;
                // Unlike toner and kits, the type here comes from the device as an integer cast to
                // SupplyType.
                _printerDevice.SuppliesList[8].Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.9", _printerDevice);
                _printerDevice.SuppliesList[8].Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.3.1", _printerDevice);

                // Only -3 is remapped, so CalcStatusSupply may receive -100 as the level.
                if (_printerDevice.SuppliesList[8].Level == -3)
                {
                    _printerDevice.SuppliesList[8].Level = -100;
                }

                // This overload receives the capacity and level explicitly, together with false.
                _printerDevice.SuppliesList[8].CalcStatusSupply(_printerDevice.SuppliesList[8].MaxCapacity, _printerDevice.SuppliesList[8].Level, false);
            }

            //Read RestantCapacity for Catch Tray
            //Printer has the life of 25% and does not report the current state
            _printerDevice.SuppliesList[9].MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1", _printerDevice);
            // The catch tray at position 9 follows the waste steps, without the ".1" retry for
            // capacity.
            _printerDevice.SuppliesList[9].Unit = 7;
            _printerDevice.SuppliesList[9].Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.10", _printerDevice);
            _printerDevice.SuppliesList[9].Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1", _printerDevice);

            if (_printerDevice.SuppliesList[9].Level == -3)
            {
                _printerDevice.SuppliesList[9].Level = -100;
            }

            _printerDevice.SuppliesList[9].CalcStatusSupply(_printerDevice.SuppliesList[9].MaxCapacity, _printerDevice.SuppliesList[9].Level, false);

            // No Safe/Limit Hatch Status ON C9650
            _printerDevice.SuppliesList[10].MaxCapacity = -2;
            // Position 10 is filled with -2 for capacity, level and StatusRemain, without querying
            // the device.
            _printerDevice.SuppliesList[10].Unit = 18;	// 18 precent
            _printerDevice.SuppliesList[10].Type = SupplyType.LimitHatch;	// Supply type
            _printerDevice.SuppliesList[10].Level = -2;
            _printerDevice.SuppliesList[10].StatusRemain = -2;
        }

        /// <summary>
        /// None of these reads is caught, so a failure stops the method and no later counters are
        /// added.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);
            // This first counter only has Total set, from a single read.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
          
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PagesInLandscapeMaxSize);
            int firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.100", _printerDevice);
            int secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.100", _printerDevice);
            // Mono is the sum of two reads and Color the sum of two others. For example, 100+20
            // mono and 50+5 color give a Total of 175.
            counter.Mono = firstPart + secondPart;
            firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.100", _printerDevice);
            secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.100", _printerDevice);
            counter.Color = firstPart + secondPart;
            // Total is computed from the two sums, not read from the device.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PagesInPortraitMaxSize);
            firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.101", _printerDevice);
            // Portrait counters read both OIDs of each pair at suffix 101, as the landscape pairs
            // share 100.
            secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.101", _printerDevice);
            counter.Mono = firstPart + secondPart;
            firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.101", _printerDevice);
            secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.101", _printerDevice);
            counter.Color = firstPart + secondPart;
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PagesInPortraitMaxSizeA6);
            // The A6 counters use row suffix 3 here and 4 in the next block. Columns 110/109 feed
            // Mono and 108/107 feed Color.
            firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.110.3", _printerDevice);
            secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.109.3", _printerDevice);
            counter.Mono = firstPart + secondPart;
            firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.108.3", _printerDevice);
            secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.107.3", _printerDevice);
            counter.Color = firstPart + secondPart;
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PagesInLandscapeMaxSizeA6);
            firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.109.4", _printerDevice);
            secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.110.4", _printerDevice);
            counter.Mono = firstPart + secondPart;
            firstPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.108.4", _printerDevice);
            secondPart = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.107.4", _printerDevice);
            counter.Color = firstPart + secondPart;
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_printerDevice, counter);
        }
 

    }
}
