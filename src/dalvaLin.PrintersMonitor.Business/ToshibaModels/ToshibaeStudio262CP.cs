/*
 * Reads supplies and counters for one device over SNMP, filling printerDevice through the
 * Statistic helpers. First, supply descriptions are walked slot by slot until one fails or comes
 * back empty. Then several passes over the list fill colorant, capacity, type and level for each
 * supply. Each pass addresses a supply by its list position plus one, which ties it to the slot
 * number used in the walk. Capability flags are not overridden here, so they come from
 * ToshibaStatistics.
 */
using System;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio262CP: ToshibaStatistics
    {
        public ToshibaeStudio262CP(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            #region Descripcion y Nombre de Slots

            // Slots are numbered from 1. The loop has no fixed bound: it ends on the first
            // exception or the first empty description, so a device with three slots costs four
            // queries.
            int consec = 1;

            while (true)
            {
                var supply = new Supply();
                try
                {
                    object res = SnmpHelper.GetResponse(OidDescriptionInitial + consec, printerDevice);
                    if (res is string)
                    {
                        supply.Description = res.ToString();
                        // The same replacements are applied to both string and OctetString
                        // answers, so "?" and "‡" end up as "ç" and "Æ" as "ã" whichever form the
                        // device returns.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (res is OctetString)
                    {
                        if (res as OctetString != null)
                        {
                            supply.Description = HexToString(res);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // An empty description marks the end of the slot table, and nothing is added for
                // that slot.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);

                consec += 1;
            }

            // The second pass starts only after every supply is in the list. Entry i reads slot i
            // + 1, and its ClientControlID is set to the description OID it was found under.
            string colorantIndexOid = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply2 = printerDevice.SuppliesList[i];
                supply2.ColorantIndex = SnmpHelper.GetResponseInt32(colorantIndexOid + Convert.ToString(i + 1), printerDevice);
                supply2.ClientControlID = OidDescriptionInitial + Convert.ToString(i + 1);
            }

            string colorantValueOid = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                Supply supply3 = printerDevice.SuppliesList[j];
                // A colorant index of 0 means the supply has no colorant entry, so no query is
                // made. Otherwise the colorant table is read at that index, not at the slot
                // number: slot 2 with index 3 reads ".1.3.6.1.2.1.43.12.1.1.4.1.3".
                if (supply3.ColorantIndex == 0)
                {
                    supply3.ColorantValue = "NoApply";
                }
                else
                {
                    supply3.ColorantValue = SnmpHelper.GetResponse(colorantValueOid + supply3.ColorantIndex.ToString(), printerDevice).ToString();
                }
            }

            string maxCapacityOid = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string levelOid = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";
            string supplyTypeOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            for (int l = 0; l < printerDevice.SuppliesList.Count; l++)
            {
                Supply supply6 = printerDevice.SuppliesList[l];
                supply6.MaxCapacity = SnmpHelper.GetResponseInt32(maxCapacityOid + Convert.ToString(l + 1), printerDevice);
                supply6.Unit = 7;
                // The vendor capacity OID is tried first; a zero or negative answer falls back to
                // the standard supplies table entry for the same slot.
                if (supply6.MaxCapacity <= 0)
                {
                    supply6.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + Convert.ToString(l + 1), printerDevice);
                    supply6.Unit = 19;
                }

                supply6.Type = (SupplyType)SnmpHelper.GetResponseInt32(supplyTypeOid + Convert.ToString(l + 1), printerDevice);
                supply6.Level = SnmpHelper.GetResponseInt32(levelOid + Convert.ToString(l + 1), printerDevice);
                // Normalises the vendor level. Anything below -3 except -100 becomes -2, -3
                // becomes -100, and -100 and all other values stay as read. For example, -5
                // becomes -2.
                if (supply6.Level < -3 && supply6.Level != -100)
                {
                    supply6.Level = -2;
                }
                else if (supply6.Level == -3)
                {
                    supply6.Level = -100;
                }

                supply6.Unit = 19;
                // A usable vendor level keeps Unit 19. A zero or negative one, including the -2
                // and -100 just set, is replaced by the standard table level with only -3
                // remapped. That switches Unit to 7, so Unit records which source the level came
                // from.
                if (supply6.Level <= 0)
                {
                    supply6.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + Convert.ToString(l + 1), printerDevice);
                    if (supply6.Level == -3)
                    {
                        supply6.Level = -100;
                    }

                    supply6.Unit = 7;
                }

                // Only levels from the standard table go through CalcStatusSupply. Waste
                // cartridges and fuser oil are then flipped, so a result of 30 becomes 70. A
                // vendor level is copied into StatusRemain as it stands.
                if (supply6.Unit != 19)
                {
                    supply6.CalcStatusSupply();
                    if (supply6.Type == SupplyType.WasteCatridge || supply6.Type == SupplyType.FuserOil)
                    {
                        supply6.StatusRemain = 100 - supply6.StatusRemain;
                    }
                }
                else
                {
                    supply6.StatusRemain = supply6.Level;
                }

                // For this type of supply, the listed capacities force level, capacity and
                // remaining status to -2 with Unit 19. This overrides everything computed above
                // for that supply.
                if (supply6.Type == SupplyType.DevelopmentNonMonochrome && (supply6.MaxCapacity == 1577 || supply6.MaxCapacity == 6738 || supply6.MaxCapacity == 1277 || supply6.MaxCapacity == 577))
                {
                    supply6.Level = -2;
                    supply6.MaxCapacity = -2;
                    supply6.Level = -2;
                    supply6.StatusRemain = -2;
                    supply6.Unit = 19;
                }
            }
            #endregion
        }

        /// <summary>
        /// Adds three counters in a fixed order. Printed carries only a total, from OidGeneral.
        /// ScanPrinted and Copied each carry colour, mono and total read from separate vendor OIDs.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Printed);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            Counter counter2 = new Counter(CounterType.ScanPrinted);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", printerDevice);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", printerDevice);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter2);
            Counter counter3 = new Counter(CounterType.Copied);
            counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", printerDevice);
            counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", printerDevice);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.5.100", printerDevice);
            Statistic.AddCounter(printerDevice, counter3);
        }
    }
}
