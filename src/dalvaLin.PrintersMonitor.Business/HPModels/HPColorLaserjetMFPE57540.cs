/*
 * Adapts the HP reading to another colour MFP: five capability overrides set true, and firmware is
 * two HP OID values joined by "¬". Counters come from the default model plus six HP counters, with
 * the duplex sheets counter replaced by the duplex engine's. After the base supply load, each
 * supply gets a part number from its description. Marker supplies become Toner with a per-colour
 * value appended to the description, Other becomes Rollers, and description words then remap the
 * type. All steps read and write the PrinterDevice given to the constructor.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserjetMFPE57540 : HPStatistics
    {
        public HPColorLaserjetMFPE57540(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override string GetFirmwareVersion()
        {
            // Each part is the converted response with its first two characters dropped. There is
            // no catch, so an exception from either read, or from Remove on text shorter than two
            // characters, reaches the caller.
            return this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.printerDevice).ToString()).Remove(0, 2) + "¬" + this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.printerDevice).ToString()).Remove(0, 2);
        }
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }
        public override void LoadCountersList()
        {
            // The default model load must come first, so that its DuplexSheets counter exists when
            // the loop below looks for it.
            new HPDefaultModel(this.printerDevice).LoadCountersList();

            // Tamanho Pequeno
            var small = new Counter(CounterType.Small)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", this.printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(this.printerDevice, small);

            // Edge to Edge
            var edgeToEdge = new Counter(CounterType.EdgeToEdge)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", this.printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(this.printerDevice, edgeToEdge);

            // ColorPageEquivalent
            var colorPageEquivalent = new Counter(CounterType.ColorPageEquivalent)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", this.printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(this.printerDevice, colorPageEquivalent);

            // JobsPrinted
            var jobsPrinted = new Counter(CounterType.JobsPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", this.printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(this.printerDevice, jobsPrinted);

            // MonoJobsPrinted
            var monoJobsPrinted = new Counter(CounterType.MonoJobsPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", this.printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(this.printerDevice, monoJobsPrinted);

            // PrivateBlackPageEquivalent
            var privateBlackPage = new Counter(CounterType.PrivateBlackPageEquivalent)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", this.printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(this.printerDevice, privateBlackPage);

            // DuplexSheets Rimove for avoiding doubling of tne values
            foreach (var cont in this.printerDevice.CountersList)
            {
                if (cont.Type.Equals(CounterType.DuplexSheets))
                {
                    this.printerDevice.CountersList.Remove(cont);
                    break;
                }
            }

            new HPDuplexEngine(this.printerDevice).LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // Part numbers are taken before the description gets the "¬" suffix below, so the
                // suffix never ends up in the part number. Fuser entries have theirs cleared
                // later.
                supply.PartNumber = this.GetPartNumber(supply);

                if (supply.Type == SupplyType.MarkerSupplies)
                {
                    supply.Type = SupplyType.Toner;

                    // The colour tests are an else-if chain on substrings, so the first match in
                    // black, cyan, magenta, yellow order wins. A colorant naming none of them
                    // leaves the description unchanged.
                    string colorantValue = supply.ColorantValue.ToLower();

                    if (colorantValue.Contains("black"))
                    {
                        // Trailing NUL characters are trimmed before the suffix is added, so the
                        // "¬" and the converted value follow the visible text directly. Each
                        // colour reads its own HP OID row, 1 to 4.
                        string colorantHexa = this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.1.0", this.printerDevice)).Remove(0, 2);
                        supply.Description = supply.Description.TrimEnd('\0') + "¬" + colorantHexa;
                    }
                    else if (colorantValue.Contains("cyan"))
                    {
                        string colorantHexa = this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.2.0", this.printerDevice)).Remove(0, 2);
                        supply.Description = supply.Description.TrimEnd('\0') + "¬" + colorantHexa;
                    }
                    else if (colorantValue.Contains("magenta"))
                    {
                        string colorantHexa = this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.3.0", this.printerDevice)).Remove(0, 2);
                        supply.Description = supply.Description.TrimEnd('\0') + "¬" + colorantHexa;
                    }
                    else if (colorantValue.Contains("yellow"))
                    {
                        string colorantHexa = this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.4.0", this.printerDevice)).Remove(0, 2);
                        supply.Description = supply.Description.TrimEnd('\0') + "¬" + colorantHexa;
                    }
                }
                else if (supply.Type == SupplyType.Other)
                {
                    supply.Type = SupplyType.Rollers;
                }

                // Lowercased after any toner suffix is appended, so words inside that suffix also
                // take part in the matching below.
                var description = supply.Description.ToLower();

                 // Supply Mapping
                if (description.Contains("fusor") || description.Contains("fuser")) // FUSER KIT
                {
                    supply.Type = SupplyType.FuserKit;
                    supply.PartNumber = string.Empty;
                }
                else if (description.Contains("coleta")) // COLLECTION UNIT
                {
                    supply.Type = SupplyType.CollectionUnit;
                }
                else if (description.Contains("kit alimen") || description.Contains("limpar cilindros")) // ROLLERS
                {
                    supply.Type = SupplyType.CleanerUnit;
                }
            }
        }
        /// <summary>
        /// The "HP" search is case-sensitive: "Cartucho ciano HP 212A" gives "HP 212A", then "212A"
        /// after three characters are dropped. A description with only a lowercase "hp", or none at
        /// all, makes Substring get -1, and the catch returns empty. A remainder containing "none"
        /// in any case also gives empty.
        /// </summary>
        private string GetPartNumber(Supply supply)
        {
            try
            {
                string description = supply.Description;

                int startIndex = description.IndexOf("HP");
                int length = description.Length - startIndex;

                description = description.Substring(startIndex, length);

                if (description.ToLower().Contains("hp"))
                {
                    description = description.Substring(3);
                }

                if (description.ToLower().Contains("none"))
                {
                    return string.Empty;
                }

                return description;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
