/*
 * Reads one device's supply table over SNMP into Supply entries and leaves page counters to the
 * base class. LoadSuppliesList runs four passes that share printerDevice.SuppliesList. The first
 * collects descriptions from index 1 onward; the later passes fill colorant index, colorant name,
 * and finally capacity, type, level and remaining status. Each later pass addresses a supply as
 * its list position plus one, so the passes line up only if the list holds exactly the supplies
 * added in the first pass, in that order.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class OkidataB930 : OkidataStatistics
    {
        /// <summary>
        /// Only stores the device and logs which device is being read; no SNMP query is made until
        /// a Load method runs.
        /// </summary>
        public OkidataB930(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // Description indices start at 1. The loop stops at the first index whose read throws
            // or yields an empty description, so a gap in the device's table ends the list there.
            int index = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    var result = SnmpHelper.GetResponse($"{OidDescriptionInitial}{index}", printerDevice);
                    if (result is string)
                    {
                        supply.Description = result.ToString();
                        // Every "?" and "‡" becomes "ç" and every "Æ" becomes "ã", so a
                        // description holding a real question mark also gets "ç" in its place.
                        supply.Description = supply.Description
                            .Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");
                    }
                    else if (result is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (result as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
                            // Octet-string responses go through HexToString and then get the same
                            // character rewrite as plain strings.
                            supply.Description = HexToString(result);
                        }
                        supply.Description = supply.Description
                            .Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");
                    }                    
                }
                catch
                {
                    break;
                }

                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);
                index += 1;
            }

            //ColorantIndex
            string OID = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // List position index2 maps to table index index2 + 1. A failed read leaves
            // ColorantIndex at 0, which the next pass treats as having no colorant.
            for (int index2 = 0; index2 < printerDevice.SuppliesList.Count; index2++)
            {
                Supply supply = printerDevice.SuppliesList[index2];
                try
                {
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(OID + Convert.ToString(index2 + 1), printerDevice);
                }
                catch
                {
                    supply.ColorantIndex = 0;
                }
            }                     

            //ColorantValue
            OID = ".1.3.6.1.2.1.43.12.1.1.4.1.";            
            for (int index2 = 0; index2 < printerDevice.SuppliesList.Count; index2++)
            {
                Supply supply = printerDevice.SuppliesList[index2];
                try
                {
                    // An index of 0 skips the lookup entirely. Both that case and a failed lookup
                    // store the same "NoApply" marker.
                    if (supply.ColorantIndex == 0)
                    {
                        supply.ColorantValue = "NoApply";
                    }
                    else
                    {
                        supply.ColorantValue = SnmpHelper.GetResponse(OID + supply.ColorantIndex.ToString(), printerDevice).ToString();
                    }
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }

            // SUPPLY MAX CAPACITY, TYPE AND STATUSREMAIN 
            string OIDMAXCAPACITY = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string OIDREMAIN = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string OIDTYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                try
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(OIDMAXCAPACITY + Convert.ToString(i + 1), printerDevice);
                    // A reported capacity of 0 is stored as -2, while a failed read stores -999;
                    // the status step below only takes the direct path for -2.
                    if (supply.MaxCapacity == 0)
                    {
                        supply.MaxCapacity = -2;
                    }
                }
                catch
                {
                    supply.MaxCapacity = -999;
                }

                try
                {
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OIDTYPE + Convert.ToString(i + 1), printerDevice);
                }
                catch
                {
                    // If the type cannot be read, the supply is treated as toner.
                    supply.Type = SupplyType.toner;
                }

                try
                {
                    supply.Level = SnmpHelper.GetResponseInt32(OIDREMAIN + Convert.ToString(i + 1), printerDevice);
                }
                catch
                {
                    supply.Level = -999;
                }

                // With capacity -2 and a level of 100 or less, the level itself becomes the
                // status: level 45 gives StatusRemain 45. A failed level read (-999) also passes
                // this test and is stored as -999. Every other case is left to CalcStatusSupply.
                if ((supply.MaxCapacity == -2) & (supply.Level <= 100))
                {
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.CalcStatusSupply();
                }                
            }
        }

        public override void LoadCountersList()
        {
            // All counters for this model come from the base implementation.
            base.LoadCountersList();
        }

    }
}
