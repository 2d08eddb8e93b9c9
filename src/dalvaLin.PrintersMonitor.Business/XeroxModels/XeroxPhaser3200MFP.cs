/*
 * Reads a Xerox Phaser 3200MFP over SNMP and replaces the base supply logic with its own walk of
 * the supplies table. LoadSuppliesList reads description rows 1, 2, 3 and onward until a read
 * fails or returns an empty description. It then reads unit, type, level and colorant index for
 * each row by its position, and finally adds only the toner and drum entries to the device through
 * Statistic.AddSupply. LoadCountersList reads four counters, and the page counter carries only
 * monochrome pages.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser3200MFP : XeroxStatistics
    {
        public XeroxPhaser3200MFP(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter countersGeneral = new(CounterType.TotalGeneral)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, countersGeneral);

            // Scan and fax each get only a Total, read from their own OIDs.
            Counter countersScanTotal = new(CounterType.ScanCount)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.14", printerDevice)
            };
            Statistic.AddCounter(printerDevice, countersScanTotal);

            Counter countersFaxCount = new(CounterType.FaxTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.13", printerDevice)
            };
            Statistic.AddCounter(printerDevice, countersFaxCount);

            Counter countersPageMonitor = new(CounterType.PageMonitor)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", printerDevice),
            };
            // Only Mono is read, so Total equals it.
            countersPageMonitor.Total = countersPageMonitor.Mono;
            Statistic.AddCounter(printerDevice, countersPageMonitor);
        }

        public override void LoadSuppliesList()
        {
            List<Supply> suppliesList = new();
            // Any supplies already on the device are discarded first; the device list is refilled
            // only through Statistic.AddSupply at the end.
            base.printerDevice.SuppliesList = new List<Supply>();
            // The row number is appended to this prefix, giving rows 1, 2, 3 and so on; the same
            // string later becomes each supply's ClientControlID.
            string oidDescription = OidDescriptionInitial;
            int i = 1;
            while (true)
            {
                Supply newSupply = new();
                try
                {
                    // An exception from this read ends the walk, which is how discovery stops once
                    // the row index passes the last supply.
                    object result = SnmpHelper.GetResponse(oidDescription + i, printerDevice);

                    if (result is string)
                    {
                        newSupply.Description = result.ToString();
                        // The same three character substitutions are applied whether the value
                        // arrives as a string or as an OctetString converted by HexToString.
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

                // An empty description also ends the walk, so a blank row stops discovery even if
                // later rows exist.
                if (newSupply.Description.Length == 0)
                {
                    break;
                }

                suppliesList.Add(newSupply);
                i++;
            }

            for (int j = 0; j < suppliesList.Count; j++)
            {
                var supply = suppliesList[j];
                // Position j plus one is used as the row index for every column read below, so the
                // list order must match the row order built by the walk.
                supply.ClientControlID = oidDescription + Convert.ToString(j + 1);
                // Any description containing "toner", in any case, is typed as a black Toner; its
                // type is not read from the device.
                if (supply.Description.ToLower().IndexOf("toner") > -1)
                {
                    supply.ColorantValue = "black";
                    // This 3000 does not last, because the final loop sets MaxCapacity to -2 for
                    // every toner and drum before adding it.
                    supply.MaxCapacity = 3000;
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
                    // Type is cast from the supply-type column, so the SupplyType value
                    // equals the type number reported by the device.
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + Convert.ToString(j + 1), printerDevice);
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + Convert.ToString(j + 1), printerDevice);
                    supply.StatusRemain = supply.Level;
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + Convert.ToString(j + 1), printerDevice);
                }
            }

            foreach (var item in suppliesList)
            {
                // Only toner and drum entries reach the device; other rows are read above but
                // dropped here.
                if (item.Type == SupplyType.Toner || item.Type == SupplyType.Drum)
                {
                    item.MaxCapacity = -2;
                    Statistic.AddSupply(printerDevice, item);
                }
            }
        }
    }
}
