/*
 * Builds this model's statistics without an engine, reading counters and supplies straight from
 * SNMP. It adds three counters: a page total, a printed-document count split into mono and color,
 * and a duplex count worked out as documents minus jams. Supplies are found by walking vendor
 * description rows until a read fails or a description is empty. Later passes fill colorant,
 * capacity, unit, type and level by list position, so the list order must match the SNMP row
 * order. A last pass retypes maintenance cartridges as waste collectors.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using Newtonsoft.Json;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFR5690 : EpsonStatistics
{
    public EpsonWFR5690(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.2", printerDevice).ToString();
    }

    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.Page);
        // The page counter is a single read of OidGeneral, with no mono or color split.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        var counter2 = new Counter(CounterType.DocPrinted);
        counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1", printerDevice);
        counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.4.1.1", printerDevice);
        // The document Total is the sum of the mono and color reads, so 700 and 300 give 1000.
        counter2.Total = counter2.Mono + counter2.Color;
        Statistic.AddCounter(printerDevice, counter2);

        var counter3 = new Counter(CounterType.Duplex);
        var doc = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", printerDevice);
        doc += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice);
        var jam = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", printerDevice);
        jam += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8", printerDevice);
        // The duplex Total subtracts jams on rows .1.2 and .1.8 from documents on the same rows.
        // For example, 150 documents and 3 jams give 147, which is also stored as Mono.
        counter3.Total = doc - jam;
        counter3.Mono = counter3.Total;
        Statistic.AddCounter(printerDevice, counter3);
    }

    public override void LoadSuppliesList()
    {
        // The list is created only when it is null. Any supplies already present stay in front,
        // and the index-based passes below treat them as rows 1, 2 and so on.
        printerDevice.SuppliesList ??= new List<Supply>();

        var oidDescription = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";
        var j = 1;
        // Rows are read from 1 upward. The loop ends when a read throws or gives an empty
        // description, so if rows 1 to 4 answer and row 5 is empty, four supplies are added.
        while (true)
        {
            var supply = new Supply();
            try
            {
                var oidVal = SnmpHelper.GetResponse(oidDescription + j.ToString(), printerDevice);

                // Plain strings and OctetString values get the same character remapping. A reply
                // of any other type leaves Description at Supply's default.
                if (oidVal is string)
                {
                    supply.Description = oidVal.ToString();
                    supply.Description = supply.Description
                        .Replace("?", "ç")
                        .Replace("‡", "ç")
                        .Replace("Æ", "ã");
                }
                else if (oidVal is OctetString)
                {
                    if (oidVal as OctetString != null)
                        supply.Description = HexToString(oidVal);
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

            if (supply.Description.Length == 0) break;
            Statistic.AddSupply(printerDevice, supply);
            j = j + 1;
        }

        // Acquire the index of colors
        var sColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            var supply = printerDevice.SuppliesList[i];
            supply.ColorantIndex =
                SnmpHelper.GetResponseInt32(sColorantIndex + Convert.ToString(i + 1), printerDevice);
            supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
        }

        // Acquire the values of colors
        var sColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            var supply = printerDevice.SuppliesList[i];
            // When ColorantIndex is zero, the color is taken from keywords in the lowercased
            // description. The checks run in the order black, cyan, magenta, yellow, and "NoApply"
            // is used when none matches.
            if (supply.ColorantIndex == 0)
            {
                if (supply.Description.ToLower().IndexOf("black") > -1 ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("preto"))
                    supply.ColorantValue = "black";
                else if (supply.Description.ToLower().IndexOf("cyan") > -1 ||
                         supply.Description.ToLower().Contains("ciano"))
                    supply.ColorantValue = "cyan";
                else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    supply.ColorantValue = "magenta";
                else if (supply.Description.ToLower().IndexOf("yellow") > -1 ||
                         supply.Description.ToLower().Contains("amarillo") ||
                         supply.Description.ToLower().Contains("amarelo"))
                    supply.ColorantValue = "yellow";
                else
                    supply.ColorantValue = "NoApply";
            }
            else
            {
                // Otherwise the colorant name is read from the colorant table at the row given by
                // ColorantIndex, not by list position.
                supply.ColorantValue = SnmpHelper.GetResponse(sColorantValue + supply.ColorantIndex, printerDevice)
                    .ToString();
            }
        }

        //Acquire the Max Capacity
        var sMaxCap = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        var sSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        var sSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        var sSupplyLevel = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.";

        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            var supply = printerDevice.SuppliesList[i];
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(sMaxCap + Convert.ToString(i + 1), printerDevice);
            supply.Unit = SnmpHelper.GetResponseInt32(sSupplyUnit + Convert.ToString(i + 1), printerDevice);

            if (supply.Unit == 19) supply.MaxCapacity = -2;

            supply.Type =
                (SupplyType)SnmpHelper.GetResponseInt32(sSupplyType + Convert.ToString(i + 1), printerDevice);
            // Level comes from the vendor level table at the same row and is copied into
            // StatusRemain.
            supply.Level = SnmpHelper.GetResponseInt32(sSupplyLevel + Convert.ToString(i + 1), printerDevice);
            supply.StatusRemain = supply.Level;
            supply.MaxCapacity = -2;
        }

        foreach (var supply in printerDevice.SuppliesList)
        {
            // The match ignores case and overrides the type read from SNMP above.
            if (supply.Description.ToLower().Contains("maintenance cartridge"))
                supply.Type = SupplyType.WasteCollectorInkUnit;
        }
    }
}
