/*
 * Handles the HLL9470CDN, whose capability flags are fixed rather than queried. Supplies merge the
 * base loader's list with entries from ParseBrotherPrivateMibInformation. They are then pruned in
 * ClearUnusedSupplies, and their descriptions and types are normalized. Counters start from the
 * base loader and drop its scan, copy and fax counters. Flatbed and ADF counters are then added,
 * plus a duplex counter decoded from a private SNMP byte array.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using static FensaTra.SDK.Setup.AgentSDK;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLL9470CDN : BrotherStatistics
    {
        public HLL9470CDN(Monitor.Business.PrinterDevice printerDevice)
        {
            device = printerDevice;

            Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            device.IsCopier = false;
        }
        public override void GetIsFax()
        {
            device.IsFax = false;
        }
        public override void GetIsColor()
        {
            device.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            device.IsScan = false;
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // An empty parse result throws before anything is appended or pruned.
            var suppliesList = ParseBrotherPrivateMibInformation();

            if (!suppliesList.Any())
            {
                throw new Exception("Falha ao realizar o parser do BrotherPrivateMibInformation");
            }
                            
            device.SuppliesList.AddRange(suppliesList);

            ClearUnusedSupplies();

            // The else-if order settles ties: a description containing "pf" becomes
            // PaperFeedingKit even if it also mentions belt or drum. Colour names are checked in
            // the order cyan, magenta, yellow, black. supplyDescription holds the lowercase text
            // from before any renaming.
            foreach (var supply in device.SuppliesList)
            {
                var supplyDescription = supply.Description.ToLower();

                if (supplyDescription.Contains("pf"))
                {
                    supply.Type = SupplyType.PaperFeedingKit;
                }
                else if (supplyDescription.Contains("belt"))
                {
                    supply.Description = "Belt Unit";
                    supply.Type = SupplyType.TransferBeltKit;
                }
                else if (supplyDescription.Contains("drum"))
                {
                    // Drum entries are only renamed; their Type stays as it was.
                    supply.Description = "Drum Unit";
                }                               
                else if (supplyDescription.Contains("laser"))
                {
                    // Laser entries keep their description and get the Print_Roller type.
                    supply.Type = SupplyType.Print_Roller;                    
                }
                else if (supply.Type.Equals(SupplyType.TonerCartridge))
                {
                    if (supplyDescription.Contains("cyan"))
                    {
                        supply.Description = "Cyan Toner Cartridge";
                    }
                    else if (supplyDescription.Contains("magenta"))
                    {
                        supply.Description = "Magenta Toner Cartridge";
                    }
                    else if (supplyDescription.Contains("yellow"))
                    {
                        supply.Description = "Yellow Toner Cartridge";
                    }
                    else if (supplyDescription.Contains("black"))
                    {
                        supply.Description = "Black Toner Cartridge";
                    }                    
                }
            }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // ToList takes a snapshot so base counters can be removed mid-loop. The page counter
            // keeps only its Total, while scan, copy and fax counters are dropped. Flatbed and ADF
            // scan counters are rebuilt below from private table entries.
            foreach (Counter counter in device.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.TotalPagesCounter))
                {
                    // The chained assignment sets both Mono and Color to 0.
                    counter.Mono =
                    counter.Color = 0;                   
                }
                else if (counter.Type.Equals(CounterType.FlatbedScansCounter) ||
                        counter.Type.Equals(CounterType.TotalCopies) ||
                        counter.Type.Equals(CounterType.TotalFaxes))
                {
                    device.CountersList.Remove(counter);
                }
            }

            // Total de paginas impressas
            Counter pageCounters = new Counter(CounterType.FlatbedScansCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", device)
            };

            Statistic.AddCounter(device, pageCounters);

            // Total de copias/scanner
            Counter scanCounters = new Counter(CounterType.ADFScansCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", device)
            };

            Statistic.AddCounter(device, scanCounters);

            // A reply with no text means there is no usage data, so no duplex counter is added at
            // all.
            if (string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", device).ToString()))
            {
                return;
            }

            string queryResult = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", device) as byte[]).Trim();

            if (string.IsNullOrEmpty(queryResult))
            {
                return;
            }

            // Records seven pairs wide are tried with space separation first, then with dash
            // separation when that yields fewer than two.
            List<BrotherHexInfo> brotherHexInfoList = BrotherHexInfo.Split(queryResult, ' ', 7) ?? [];

            if (brotherHexInfoList.Count < 2)
            {
                brotherHexInfoList = BrotherHexInfo.Split(queryResult, '-', 7) ?? [];
            }

            Counter duplexCounter = new Counter(CounterType.Duplex);

            // Ids not listed here are ignored; the duplex counter is still added when no record
            // matches.
            foreach (BrotherHexInfo hexInfo in brotherHexInfoList)
            {
                if (hexInfo.Id.Equals(BrotherHexId.TotalDuplexPrint))
                {
                    duplexCounter.Total = hexInfo.Value;
                }
                else if (hexInfo.Id.Equals(BrotherHexId.TotalDuplexPrintColor))
                {
                    duplexCounter.Color = hexInfo.Value;
                }
                else if (hexInfo.Id.Equals(BrotherHexId.TotalDuplexPrintMono))
                {
                    duplexCounter.Mono = hexInfo.Value;
                }
            }

            Statistic.AddCounter(device, duplexCounter);
        }

        private void ClearUnusedSupplies()
        {
            // A snapshot is enumerated so removal is allowed. A supply is removed when any one
            // test hits: it is a TonerCartridge whose description contains "cartridge", or a
            // WasteContainer. It is also removed if its description contains "box" or exactly
            // equals "fuser unit", "laser unit", "drum" or "belt".
            foreach (var supply in device.SuppliesList.ToList())
            {
                var supplyDescription = supply.Description.ToLower();

                // Name tests mix containment and exact equality. "Black Toner Cartridge" typed
                // TonerCartridge is removed. "Drum Unit" survives because it is not exactly
                // "drum", and LoadSuppliesList then renames it.
                if ((!supply.Type.Equals(SupplyType.TonerCartridge) || !supplyDescription.Contains("cartridge")) &&
                    !supply.Type.Equals(SupplyType.WasteContainer) &&
                    !supplyDescription.Contains("box") &&
                    !supplyDescription.Equals("fuser unit") &&
                    !supplyDescription.Equals("laser unit") &&
                    !supplyDescription.Equals("drum") &&
                    !supplyDescription.Equals("belt"))
                {
                    continue;
                }

                device.SuppliesList.Remove(supply);
            }
        }
    }
}
