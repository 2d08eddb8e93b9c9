/*
 * Reads a device's page counters and supply table over SNMP and records them through Statistic.
 * LoadCountersList issues a fixed sequence of reads and adds five counters in order. None of these
 * reads is wrapped in try, so a read that throws ends the method with only the earlier counters
 * added. LoadSuppliesList runs four passes over printerDevice.SuppliesList: descriptions from
 * index 1 until a failure or an empty value, then colorant index, then colorant name, then
 * capacity, type, level and status. Each pass addresses a supply as its list position plus one.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class OkidataC3530 : OkidataStatistics
    {
        /// <summary>
        /// Stores the device and logs it; SNMP queries wait for the Load methods.
        /// </summary>
        public OkidataC3530(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //total de páginas
            Counter counter = new(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", printerDevice);
            // Mono is derived rather than read: a total of 1000 with 300 color gives Mono 700.
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //total de páginas (impressões)            
            counter = new(CounterType.Print);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.1.11.0", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.1.12.0", printerDevice);
            // This counter reverses the first one: Mono and Color are read and Total is their sum,
            // so 120 mono plus 80 color gives 200.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //mono impressões
            counter = new(CounterType.Mono);
            // The mono and color counters carry only Total; their Mono and Color fields are left
            // unset.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.2.10.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //color impressões
            counter = new(CounterType.Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.2.20.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //total impressões
            counter = new(CounterType.Fax);
            // This value is added under CounterType.Fax, with only Total set.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // Description indices start at 1. The loop ends at the first index whose read throws
            // or returns an empty description, so nothing after a gap is collected.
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
                        // "?" and "‡" both become "ç" and "Æ" becomes "ã", applied to string and
                        // octet-string results alike. A literal question mark is rewritten too.
                        supply.Description = supply.Description
                            .Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");
                    }
                    else if (result is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (result as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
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
            for (int index2 = 0; index2 < printerDevice.SuppliesList.Count; index2++)
            {
                Supply supply = printerDevice.SuppliesList[index2];
                try
                {
                    // The table index is list position plus one. A failed read stores 0, which
                    // makes the next pass skip the colorant lookup.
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
                    // An index of 0 and a failed lookup both end with the "NoApply" marker.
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
                    // A capacity of 0 becomes -2, and a failed read becomes -999. Only -2 can take
                    // the direct status path below.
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
                    // An unreadable type falls back to toner.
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

                // A -2 capacity paired with a level of 100 or less copies the level into
                // StatusRemain: level 30 gives 30. A failed level read (-999) also satisfies this
                // and is copied. All other supplies are handed to CalcStatusSupply.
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
    }
}
