/*
 * Builds the supply list of a Xerox WorkCentre 6400X entirely from SNMP, without calling the base
 * supply loader. It first walks description entries from index 1 upward until a read fails or
 * returns empty. It then makes several passes over that list, each filling properties: part number
 * parsed from the description text, colorant index, colorant name, and finally capacity, unit,
 * type and level with a status calculation. List entry n is read at row n of each printer-MIB
 * table, so the passes rely on the description rows being contiguous. The finished list replaces
 * the device's supplies at the end.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre6400X : XeroxStatistics
    {
        public XeroxWorkCentre6400X(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {

            List<Supply> tempSD = new List<Supply>();
            // Each index is appended to this prefix to address one description row.
            string oidSupDescription = OidDescriptionInitial;
            int pos = 1;

            // The walk ends on the first exception or empty description, so rows after a gap are
            // never read.
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    supply.Description = SnmpHelper.GetResponse(oidSupDescription + pos.ToString(), printerDevice).ToString();
                    // Some characters are mapped to Portuguese letters; any literal question mark
                    // also becomes "ç".
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                catch
                {
                    break;
                }
                if (supply.Description.Length == 0)
                {
                    break;
                }

                tempSD.Add(supply);


                pos++;
            }

            // --> Busca Part Number

            for (int cont = 0; cont < tempSD.Count; cont++)
            {
                Supply supply = tempSD[cont];

                try
                {

                    // A single "reorder number" yields the last space-separated word, e.g. "Toner
                    // Reorder Number 123" gives "123"; the plural check keeps list forms out of
                    // this branch.
                    if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // In this branch the part number is set only when a comma follows
                            // "reorder numbers". The substring uses LastIndexOf(","), so it is
                            // taken from the last space up to the last comma.
                            if (supply.Description.Substring(supply.Description.ToLower().LastIndexOf("reorder numbers")).Contains(","))

                                supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            // Here the part number is everything from the last comma, comma
                            // included, which is stripped afterwards, e.g. "Reorder Numbers 111,
                            // 222" gives ", 222" and then "222".
                            if (supply.Description.Substring(supply.Description.ToLower().LastIndexOf("reorder numbers")).Contains(","))
                                supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(","));
                        }
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }
                // Strips commas and the blank after them left over from the list form. Supplies that
                // matched no branch keep their existing PartNumber.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Trim();
            }



            // --> Busca Colorant Index
            string oid = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            for (int cont = 0; cont < tempSD.Count; cont++)
            {
                Supply supply = tempSD[cont];

                try
                {
                    // The index is read at the supply's row; a failed read or a non-numeric reply
                    // gives 0, which sends the next pass to guess the colour from the description.
                    supply.ColorantIndex = Convert.ToInt32(SnmpHelper.GetResponse(oid + Convert.ToString(cont + 1), printerDevice).ToString());
                }
                catch
                {
                    supply.ColorantIndex = 0;
                }
            }

            // --> Busca Cor

            oid = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int cont = 0; cont < tempSD.Count; cont++)
            {
                Supply supply = tempSD[cont];
                try
                {
                    // With no index, the first English colour word found, checked in black, cyan,
                    // magenta, yellow order, decides the name.
                    if (supply.ColorantIndex == 0)
                    {
                        if (supply.Description.ToLower().IndexOf("black") > -1)
                        {
                            supply.ColorantValue = "black";
                        }
                        else if (supply.Description.ToLower().IndexOf("cyan") > -1)
                        {
                            supply.ColorantValue = "cyan";
                        }
                        else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            supply.ColorantValue = "magenta";
                        }
                        else if (supply.Description.ToLower().IndexOf("yellow") > -1)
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
                        // Otherwise the colorant table is read at the colorant index, not at the
                        // supply's position.
                        supply.ColorantValue = SnmpHelper.GetResponse(oid + supply.ColorantIndex.ToString(), printerDevice).ToString();
                    }
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }



            // --> Busca maxCapacity

            string oidTargetMax = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidDescriptionSupplieType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int cont = 0; cont < tempSD.Count; cont++)
            {
                Supply supply = tempSD[cont];

                try
                {
                    // The catch sets MaxCapacity to -2 whichever of these two reads failed, so if
                    // only the unit read throws, Unit keeps its earlier value.
                    supply.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(oidTargetMax + Convert.ToString(cont + 1), printerDevice).ToString());
                    supply.Unit = Convert.ToInt32(SnmpHelper.GetResponse(oidUnit + Convert.ToString(cont + 1), printerDevice).ToString());


                }
                catch
                {
                    supply.MaxCapacity = -2;
                }
                // --> Busca Nivel
                try
                {
                    // The raw integer is cast without checking that it is a defined SupplyType
                    // member.
                    supply.Type = (SupplyType)Convert.ToInt32(SnmpHelper.GetResponse(oidDescriptionSupplieType + Convert.ToString(cont + 1), printerDevice).ToString());


                }
                catch
                {
                    supply.Type = SupplyType.Other;
                }

                try
                {
                    supply.Level = Convert.ToInt32(SnmpHelper.GetResponse(oidLevel + Convert.ToString(cont + 1), printerDevice).ToString());

                }
                catch
                {
                    // -3 marks a failed level read, distinct from the capacity's -2.
                    supply.Level = -3;
                }

                // For unit 19 the level is copied straight into StatusRemain. Other units go
                // through CalcStatusSupply, which runs before the capacity reset below and so sees
                // the capacity read above.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    supply.StatusRemain = supply.Level;
                }

                // Any unit other than 7 ends with MaxCapacity -2, the same value as a failed read,
                // so a read capacity survives only for that unit.
                if (supply.Unit != 7)

                    supply.MaxCapacity = -2;
            }

            // The whole list is replaced, discarding whatever supplies the device held before.
            base.printerDevice.SuppliesList = tempSD;
        }
    }
}
