/*
 * Reads one device's supply table over SNMP, names each supply's colorant from words in its
 * description, and leaves counters to the base class. LoadSuppliesList first collects descriptions
 * by index from 1 until a read fails or is empty. It then reads capacity, type, level and unit for
 * each listed supply by position plus one, and sets the remaining status from the unit and the
 * capacity. Unlike the other readers here, it reads no colorant index, and it tries a second
 * capacity OID when the first one fails.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class OkidataES3640 : OkidataStatistics
    {
        /// <summary>
        /// Stores the device and logs it; no query happens until a Load method runs.
        /// </summary>
        public OkidataES3640(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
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
                        // "?" and "‡" become "ç" and "Æ" becomes "ã", so these rewritten letters
                        // are what the colorant matching below sees.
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

                    // The checks run in this order on the lowercased description, and the first
                    // match wins: "Cyan/Black Drum" becomes Cyan. Words are matched as substrings
                    // in English, Portuguese and Spanish.
                    if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().IndexOf("ciano") > -1)
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().IndexOf("amarelo") > -1 || supply.Description.ToLower().IndexOf("amarillo") > -1)
                    {
                        supply.ColorantValue = "Yellow";
                    }
                    else if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().IndexOf("preto") > -1 || supply.Description.ToLower().IndexOf("negro") > -1)
                    {
                        supply.ColorantValue = "Black";
                    }
                    else
                    {
                        // This uses the same "NoApply" marker set by the other models.
                        supply.ColorantValue = "NoApply";
                    }
                }
                catch
                {
                    break;
                }

                // The loop ends at the first failed read or empty description, so later indices
                // are never tried.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);
                index += 1;
            }

            //SNMP com informações do OID suprimento, utilizado para obter as informações dos suprimentos
            string OIDMAXCAPACITY = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string OIDREMAIN = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string OIDTYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string OIDUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                try
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(OIDMAXCAPACITY + Convert.ToString(i + 1), printerDevice);
                    if (supply.MaxCapacity == 0)
                    {
                        supply.MaxCapacity = -2;
                    }
                }
                catch
                {
                    try
                    {
                        // The fallback OID is written back into OIDMAXCAPACITY. Once one supply
                        // falls back, every later supply in the loop reads the fallback directly.
                        // -999 is stored only if both reads fail.
                        OIDMAXCAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(OIDMAXCAPACITY + Convert.ToString(i + 1), printerDevice);
                        if (supply.MaxCapacity == 0)
                        {
                            supply.MaxCapacity = -2;
                        }
                    }
                    catch
                    {
                        supply.MaxCapacity = -999;
                    }
                }

                try
                {
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OIDTYPE + Convert.ToString(i + 1), printerDevice);
                }
                catch
                {
                    // The type defaults to toner when it cannot be read.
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

                try
                {
                    supply.Unit = SnmpHelper.GetResponseInt32(OIDUnit + Convert.ToString(i + 1), printerDevice);
                }
                catch
                {
                    // A failed unit read is stored as 19, which then makes the level the status.
                    supply.Unit = 19;
                }

                // Status comes from the unit first: 7 calls CalcStatusSupply and 19 copies the
                // level. Any other unit leaves StatusRemain as it was, unless the capacity check
                // below applies.
                if (supply.Unit == 7)
                {
                    supply.CalcStatusSupply();
                }

                if (supply.Unit == 19)
                {
                    supply.StatusRemain = supply.Level;
                }

                // This check runs last, so capacity -2 with a level of 100 or less overrides the
                // unit result: level 60 gives 60 even for unit 7.
                if ((supply.MaxCapacity == -2) & (supply.Level <= 100))
                {
                    supply.StatusRemain = supply.Level;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Counters come entirely from the base implementation.
            base.LoadCountersList();
        }
    }
}
