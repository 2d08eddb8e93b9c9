/*
 * Builds the printer's supply list over SNMP and fills each entry with colorant, capacity, level,
 * type and a remaining-status value. The constructor stores the device, and every SNMP query below
 * goes to that device. LoadSuppliesList first adds one supply per description found, then makes
 * three passes over SuppliesList, querying each position i with OID suffix i+1. The passes must
 * run in this order: the colorant pass uses the index set by the pass before it, and the status
 * step needs MaxCapacity, Level and Type. LoadCountersList leaves counters entirely to the base
 * class.
 */
using FensaTra.SDK.Setup;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class Es2032 : OkidataStatistics
    {
        /// <summary>
        /// Stores the device that the supply and counter readers query, and logs which device is
        /// being read.
        /// </summary>
        public Es2032(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Reading => " + this.printerDevice.Manufacturer + ", " + this.printerDevice.Model + ", " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadSuppliesList()
        {
            /*begins reading description of supplies: the id is the equals the numeric sequence  */
            int counter = 1;

            // Probes description OIDs with suffixes 1, 2, 3 and so on until an SNMP call throws or
            // a description comes back empty. Each non-empty description is added as a supply.
            while (true)
            {
                Supply supply = new Supply { };
                try
                {
                    object response = SnmpHelper.GetResponse(OidDescriptionInitial + counter.ToString(), printerDevice);
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        // The replacements turn "?" and "‡" into "ç" and "Æ" into "ã" in the
                        // reported text.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if (response as OctetString != null)
                        {
                            // An OctetString reply goes through the inherited HexToString instead
                            // of being used as text directly.
                            supply.Description = HexToString(response);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }
                // The counter only advances after a supply is added, so suffix n is the nth supply
                // found.
                if (supply.Description.Length == 0) { break; } else { Statistic.AddSupply(printerDevice, supply); counter++; }
            }

            ///Color
            string OidColor = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidColor + System.Convert.ToString(i + 1), printerDevice);
                supply.ColorantIndex = 0; //None color
                // Keeps the description OID of this entry as its control ID.
                supply.ClientControlID = OidDescriptionInitial + System.Convert.ToString(i + 1);
            }

            /// Color name color
            string OidColorName = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];
                // The previous pass set every ColorantIndex to 0, so this branch applies and the
                // colorant-name table is never read.
                if (supply.ColorantIndex == 0)
                {
                    supply.ColorantValue = "NoApply";
                }
                else
                {
                    supply.ColorantValue = SnmpHelper.GetResponse(OidColorName + supply.ColorantIndex.ToString(), printerDevice).ToString();
                }
            }

            ///MaxCapacity
            string OidMaxCapacity = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";

            ///CurrentLevel
            string OidCurrentCapacity = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";

            string OidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                // Reads the vendor-specific capacity first; a zero or negative value falls back to
                // the standard Printer MIB max capacity column.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OidMaxCapacity + System.Convert.ToString(i + 1), printerDevice);
                supply.Unit = 7;

                if (supply.MaxCapacity <= 0)
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + System.Convert.ToString(i + 1), printerDevice);
                    supply.Unit = 19;
                }

                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OidType + System.Convert.ToString(i + 1), printerDevice);

                supply.Level = SnmpHelper.GetResponseInt32(OidCurrentCapacity + System.Convert.ToString(i + 1), printerDevice);

                //Caso o caso apareça com alguma outra impressora desta mesma família poderá ser mudado este método dentro da classe de acordo com a impressora
                if (supply.Level == -3)
                {
                    // The Printer MIB value -3 ("some remaining") becomes -100 so the status step
                    // below passes it through.
                    supply.Level = -100;
                }

                // This resets the unit chosen at the capacity lookup, so Unit ends as 19 unless
                // the -999 fallback sets it to 7.
                supply.Unit = 19;
                if (supply.Level == -999)
                {
                    // A vendor level of -999 switches to the standard Printer MIB supply level
                    // column.
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + System.Convert.ToString(i + 1), printerDevice);
                    if (supply.Level == -3)
                    {
                        supply.Level = -100;
                    }
                    supply.Unit = 7;
                }

                // A level outside 0..MaxCapacity yields no ratio: -1, -2 and -100 are copied as
                // status codes, and anything else gives 0. For example, Level 5000 with Max 4000
                // gives 0, and Level -2 gives -2.
                if (supply.Level > supply.MaxCapacity || supply.Level < 0)
                {
                    if (supply.Level == -1 || supply.Level == -2 || supply.Level == -100)
                    {
                        supply.StatusRemain = supply.Level;
                    }
                    else
                    {
                        supply.StatusRemain = 0;
                    }
                }
                else if (supply.Type == SupplyType.TonerCartridge)
                {
                    supply.CalcStatusSupply();
                }
                else if (supply.Type == SupplyType.ResidualWasteContainer || supply.Type == SupplyType.InkCartridge)
                {
                    supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
                }
                else
                {
                    // Other supply types report the raw level as StatusRemain without scaling.
                    supply.StatusRemain = supply.Level;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
