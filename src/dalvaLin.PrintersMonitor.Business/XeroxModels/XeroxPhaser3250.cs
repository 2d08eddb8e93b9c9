/*
 * Reads a Xerox Phaser 3250 over SNMP and replaces the base supply logic with its own walk.
 * LoadSuppliesList adds a supply through Statistic.AddSupply for each description row until a read
 * fails or a description is empty. It then fills unit, type, level and colorant index for each
 * entry of printerDevice.SuppliesList by position. Last, it splits a trailing serial number out of
 * any description that carries one. LoadCountersList records the general total and a page counter
 * summed from mono and color reads.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser3250 : XeroxStatistics
    {
        public XeroxPhaser3250(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            string oidDescription = OidDescriptionInitial;
            int i = 1;
            while (true)
            {
                Supply newSupply = new();
                try
                {
                    // Any exception here ends the walk; together with an empty description, this
                    // is how discovery stops.
                    object result = SnmpHelper.GetResponse(oidDescription + i, printerDevice);

                    if (result is string)
                    {
                        newSupply.Description = result.ToString();
                        // The same character substitutions apply to both string and OctetString
                        // values.
                        newSupply.Description = newSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (result is OctetString)
                    {
                        if (result as OctetString != null)
                        {
                            newSupply.Description = HexToString(result);
                        }
                        newSupply.Description = newSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                if (newSupply.Description.Length == 0)
                {
                    break;
                }

                // Supplies are added as they are found, before the loop below fills in their other
                // fields.
                Statistic.AddSupply(printerDevice, newSupply);
                i++;
            }

            // This loop reads printerDevice.SuppliesList and uses position j plus one as the row
            // index. It relies on that list holding exactly the walked rows, in order, starting
            // from row 1.
            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                var supply = printerDevice.SuppliesList[j];
                supply.ClientControlID = oidDescription + Convert.ToString(j + 1);
                if (supply.Description.ToLower().IndexOf("toner") > -1)
                {
                    supply.ColorantValue = "black";
                    // A description containing "toner" in any case is typed as a black Toner, and
                    // it gets -2 just like the other supplies.
                    supply.MaxCapacity = -2;
                    supply.Unit = 19;
                    supply.Type = SupplyType.Toner;
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + Convert.ToString(j + 1), printerDevice);
                    supply.StatusRemain = supply.Level;
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + Convert.ToString(j + 1), printerDevice);
                }
                else
                {
                    supply.ColorantValue = "NoApply";
                    supply.MaxCapacity = -2;
                    supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + Convert.ToString(j + 1), printerDevice);
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + Convert.ToString(j + 1), printerDevice);
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + Convert.ToString(j + 1), printerDevice);
                    supply.StatusRemain = supply.Level;
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + Convert.ToString(j + 1), printerDevice);
                }
            }

            foreach (var item in printerDevice.SuppliesList)
            {
                try
                {
                    // The marker is searched in lowercase but cut from the original text. For
                    // "Toner S/N:CRUM-123", the marker starts at 6, the serial becomes the text
                    // from index 15, "123", and the description becomes "Toner ".
                    if (item.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int indexOfSN = item.Description.ToLower().IndexOf("s/n:crum");
                        item.SerialNumber = item.Description.Substring(indexOfSN + 9);
                        item.Description = item.Description.Substring(0, indexOfSN);
                    }
                }
                catch
                {
                    // Substring throws when the description ends exactly at the marker, because
                    // the cut starts one character past it. The serial is then empty and the
                    // description keeps its marker.
                    item.SerialNumber = string.Empty;
                }
            }
        }

        public override void LoadCountersList()
        {
            Counter countersGeneral = new(CounterType.TotalGeneral)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, countersGeneral);

            Counter countersPageMonitor = new(CounterType.PageMonitor) // Página total de impressão
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", printerDevice), // Página monochrome de impressão
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", printerDevice), // Página color de impressão
            };
            // Total is the sum of the two reads: for example, Mono 500 and Color 0 give 500.
            countersPageMonitor.Total = countersPageMonitor.Mono + countersPageMonitor.Color;
            Statistic.AddCounter(printerDevice, countersPageMonitor);
        }
    }
}
