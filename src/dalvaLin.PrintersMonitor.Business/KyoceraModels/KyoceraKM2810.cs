/*
 * Reads supply data for a KM2810 over SNMP in four passes over printerDevice.SuppliesList, and
 * reuses the KM1820 counter reader. The first pass walks description rows from index 1 and adds
 * one Supply per row. Later passes address each supply by list position i at row i+1, relying on
 * that row order. Colorant index is read before colorant name because the name pass uses that
 * index to choose between an SNMP lookup and a description match.
 */
using System;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraKM2810 : KyoceraStatistics
{
    public KyoceraKM2810(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    
    public override void LoadCountersList()
    {
        // The KM1820 instance gets the same printerDevice, so the counters it adds land on this device.
        new KyoceraKM1820(printerDevice).LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        int index = 1;
        while (true)
        {
            Supply supply = new Supply();
            try
            {
                // String and OctetString replies are handled separately; a reply of any other type
                // leaves Description untouched by this step.
                var value = SnmpHelper.GetResponse(OidDescriptionInitial + index, printerDevice);
                var tempValue = value as string;
                if (tempValue != null)
                {
                    supply.Description = tempValue;
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (value is OctetString)
                {
                    var tempValue1 = value as OctetString;
                    if (tempValue1 != null)
                    {
                        supply.Description = HexToString(tempValue1);
                    }
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
            }
            catch
            {
                // Any exception while reading a description ends the walk, and the Supply built
                // for that index is not added.
                break;
            }

            // An empty description alone does not stop the walk: it stops only when the row at
            // index+1 of the .43.11.1.1.3.1 table is also empty; otherwise the blank supply is
            // still added.
            if (supply.Description.Length == 0)
            {
                if (SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.3.1." + Convert.ToString(index + 1), printerDevice).ToString() == "")
                {
                    break;
                }
            }

            Statistic.AddSupply(printerDevice, supply);
            index++;
        }

        string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            try
            {
                // Position i maps to row i+1 because the walk above started at index 1; a failed
                // read leaves ClientControlID unset and ColorantIndex at 0.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(i + 1), printerDevice);
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1."+ Convert.ToString(i + 1);
            }
            catch
            {
                supply.ColorantIndex = 0;
            }
        }

        string oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            try
            {
                // A ColorantIndex of 0, whether reported or set by the catch above, switches to
                // matching the description. The checks run in order, so "black" wins over the
                // other colours. A description with none of the four colours becomes "black"
                // unless it contains "waste", so "Waste Toner Box" gives "NoApply".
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
                    else if (supply.Description.ToLower().IndexOf("waste") == -1)
                    {
                        supply.ColorantValue = "black";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }
                    continue;
                }

                try
                {
                    // A failed lookup is swallowed by the empty catch, leaving ColorantValue as it
                    // was; an empty name at colorant index 1 becomes "black".
                    supply.ColorantValue = SnmpHelper.GetResponse(oidColorantValue + supply.ColorantIndex.ToString(), printerDevice).ToString();
                    if ((supply.ColorantValue == string.Empty) && (supply.ColorantIndex == 1))
                    {
                        supply.ColorantValue = "black";
                    }
                }
                catch
                {
                }
            }
            catch
            {
                // The outer catch marks the supply "NoApply" when anything else in this body
                // throws.
                supply.ColorantValue = "NoApply";
            }
            
        }

        string oidMaximumCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        string oidSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            try
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaximumCapacity + Convert.ToString(i + 1), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(i + 1), printerDevice);
                // A unit of 19 overrides the capacity with -2 and, further down, makes the raw
                // Level the remaining status instead of calling CalcStatusSupply.
                if (supply.Unit == 19)
                {
                    supply.MaxCapacity = -2;
                }
            }
            catch
            {
                // -999 marks a failed capacity or unit read; if the unit read threw, Unit keeps
                // whatever value it had before.
                supply.MaxCapacity = -999;
            }

            try
            {
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidSupplyType + Convert.ToString(i + 1), printerDevice);
            }
            catch
            {
                supply.Type = SupplyType.Unknown;
            }

            try
            {
                supply.Level = SnmpHelper.GetResponseInt32(oidLevel + Convert.ToString(i + 1), printerDevice);
            }
            catch
            {
                supply.Level = -999;
            }

            if (supply.Unit != 19)
            {
                supply.CalcStatusSupply();
            }
            else
            {
                supply.StatusRemain = supply.Level;
            }

            // A blank description on a black toner cartridge gets a readable default; this runs
            // after the colorant passes because it needs ColorantValue.
            if ((supply.Description.Trim() == string.Empty) && (supply.Type == SupplyType.TonerCartridge) &&
                (supply.ColorantValue == "black"))
            {
                supply.Description = "Toner Black";
            }
        }
    }
}
