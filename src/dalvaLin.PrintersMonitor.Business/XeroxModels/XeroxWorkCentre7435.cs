/*
 * Reads page and scan counters from a Xerox device over SNMP and passes supply loading to another
 * model class. LoadCountersList first calls GetSubUnit, which walks the host resources device
 * description table to find which table index belongs to the copy, fax, internet fax and scan
 * units. It then builds each Counter from OIDs that carry that unit number, adding a unit-specific
 * counter only when its unit was found; counters that are not tied to a unit read index 1. It
 * finishes by choosing a colour-level helper from the model name and appending that helper's
 * counters. Every read targets the printerDevice field set in the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre7435 : XeroxStatistics
    {
        /// <summary>
        /// Selects which colour-level helper GetColorLevelListCounters builds. Each lower-case name
        /// and its capitalised alias share one value from 1 to 4, so either spelling reaches the
        /// same switch case.
        /// </summary>
        public enum ColorLevelType
        {
            colorqube8900Type = 1,
            colorqube8570Type,
            phaser8860Type,
            phaserNormalType,
            ColorQube8900Type = colorqube8900Type,
            ColorQube8570Type = colorqube8570Type,
            Phaser8860Type = phaser8860Type,
            PhaserNormalType = phaserNormalType
        }

        /// <summary>
        /// Stores the device in the base-class field that every SNMP read below uses, then logs
        /// which device is being read.
        /// </summary>
        public XeroxWorkCentre7435(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            string[] unitSubIndex = new string[6];

            //unit general
            string unitGeneralIndex = "1";

            // These take the unit numbers from GetSubUnit in slot order: copy, fax, internet fax,
            // scan, then the slot read into unitTotalSubIndex.
            string unitCopySubIndex = string.Empty;
            string unitFaxSubIndex = string.Empty;
            string unitInternetFaxSubIndex = string.Empty;
            string unitEmailScanSubIndex = string.Empty;
            string unitTotalSubIndex = string.Empty;
            // This is the hrDeviceDescr column of the host resources MIB, written without a
            // leading dot; GetSubUnit walks its rows with get-next and adds the dot itself when it
            // reads a value.
            string hrDesc = "1.3.6.1.2.1.25.3.2.1.3";
            // Each slot is "0" unless a matching unit was found, so the sub-index strings below
            // are never empty and the presence checks that follow compare them against "0".
            unitSubIndex = GetSubUnit(hrDesc);
            if (unitSubIndex[0] != null && unitSubIndex[0].Length > 0) unitCopySubIndex = unitSubIndex[0];
            if (unitSubIndex[1] != null && unitSubIndex[1].Length > 0) unitFaxSubIndex = unitSubIndex[1];
            if (unitSubIndex[2] != null && unitSubIndex[2].Length > 0) unitInternetFaxSubIndex = unitSubIndex[2];
            if (unitSubIndex[3] != null && unitSubIndex[3].Length > 0) unitEmailScanSubIndex = unitSubIndex[3];
            if (unitSubIndex[4] != null && unitSubIndex[4].Length > 0) unitTotalSubIndex = unitSubIndex[4];

            //total page counter
            var totalImpressionsCounter = new Counter(CounterType.General);
            // Total comes from the base class's OidGeneral, while Mono and Color come from
            // separate unit-1 registers, so Total is not required to equal Mono plus Color.
            totalImpressionsCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            totalImpressionsCounter.Mono = totalImpressionsCounter.Total;
            totalImpressionsCounter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.34", printerDevice);
            totalImpressionsCounter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.33", printerDevice);
            AddCounter(printerDevice, totalImpressionsCounter);

            //total impressions
            var totalImpressionsKitCounter = new Counter(CounterType.Impressions);
            // Three mono and two colour unit-1 registers are summed, and Total is the sum of both
            // sides; for example, mono 100+20+5=125 and colour 40+10=50 give Total 175.
            totalImpressionsKitCounter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.7", printerDevice) +
                                                SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.73", printerDevice) +
                                                SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.74", printerDevice);
            totalImpressionsKitCounter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.29", printerDevice) +
                                                SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.72", printerDevice);
            totalImpressionsKitCounter.Total = totalImpressionsKitCounter.Mono + totalImpressionsKitCounter.Color;
            AddCounter(printerDevice, totalImpressionsKitCounter);

            //total copier impressions
            if (unitCopySubIndex != "0")
            {
                // This counter is built only when a copy unit was found, because its OIDs need
                // that unit's index.
                var copyImpressionsCounter = new Counter(CounterType.CopyImpressions);
                copyImpressionsCounter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitCopySubIndex}.20.3", printerDevice);
                copyImpressionsCounter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitCopySubIndex}.20.25", printerDevice);
                copyImpressionsCounter.Total = copyImpressionsCounter.Mono + copyImpressionsCounter.Color;
                AddCounter(printerDevice, copyImpressionsCounter);
            }

            //total PrintImages
            var totalPrintCounter = new Counter(CounterType.TotalPrinted);
            // Print images start from the copy unit's registers when a copy unit exists, and the
            // lines below add unit 1's registers with +=. Without a copy unit, Mono and Color hold
            // unit 1's values alone.
            if (unitCopySubIndex != "0")
            {
                totalPrintCounter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitCopySubIndex}.20.5", printerDevice);
                totalPrintCounter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitCopySubIndex}.20.27", printerDevice);
            }
            totalPrintCounter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.9", printerDevice);
            totalPrintCounter.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.31", printerDevice);

            // Total is read from its own register and is not Mono plus Color.
            totalPrintCounter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.39", printerDevice);
            AddCounter(printerDevice, totalPrintCounter);

            //total CopyJo
            var totalCopy = new Counter(CounterType.TotalCopy);
            // Copy totals are always read from unit 1, whether or not a copy unit was found.
            totalCopy.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.44", printerDevice);
            totalCopy.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.43", printerDevice);
            totalCopy.Total = totalCopy.Mono + totalCopy.Color;
            AddCounter(printerDevice, totalCopy);

            //total PrintedPerJobType
            if (unitCopySubIndex != "0")
            {
                var totalPrintedByCopy = new Counter(CounterType.PrintedByCopy);
                totalPrintedByCopy.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitCopySubIndex}.20.6", printerDevice);
                totalPrintedByCopy.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitCopySubIndex}.20.28", printerDevice);
                totalPrintedByCopy.Total = totalPrintedByCopy.Mono + totalPrintedByCopy.Color;
                AddCounter(printerDevice, totalPrintedByCopy);
            }

            //total
            var totalPrintedByFax = new Counter(CounterType.PrintedByFax);
            // Fax printing is read from unit 1 even when no fax unit was found.
            totalPrintedByFax.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.10", printerDevice);
            totalPrintedByFax.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitGeneralIndex}.20.32", printerDevice);
            totalPrintedByFax.Total = totalPrintedByFax.Mono + totalPrintedByFax.Color;
            AddCounter(printerDevice, totalPrintedByFax);

            //total PrintedPerJobTypePrint
            if (unitFaxSubIndex != "0" || unitInternetFaxSubIndex != "0" || unitTotalSubIndex != "0")
            {
                var totalPrintedPerJobTypePrint = new Counter(CounterType.PrintedPerJobTypePrint);
                // The guard needs only one of the three units to be present. A unit whose index is
                // still "0" is still read, with 0 in its unit position. The fixed unit 104
                // registers are always added.
                totalPrintedPerJobTypePrint.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitFaxSubIndex}.20.14", printerDevice) +
                                                    SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitInternetFaxSubIndex}.20.14", printerDevice) +
                                                    SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitTotalSubIndex}.20.14", printerDevice) +
                                                    SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitFaxSubIndex}.20.16", printerDevice) +
                                                    SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitFaxSubIndex}.20.17", printerDevice) +
                                                    SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitFaxSubIndex}.20.19", printerDevice) +
                                                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14", printerDevice) +
                                                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.15", printerDevice);
                AddCounter(printerDevice, totalPrintedPerJobTypePrint);
            }

            if (unitInternetFaxSubIndex != "0")
            {
                var totalPrintPerInternetFax = new Counter(CounterType.PrintedPerInternetFaxPrint);
                // This counter uses only the internet fax unit's .20.17 register.
                totalPrintPerInternetFax.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitInternetFaxSubIndex}.20.17", printerDevice);
                AddCounter(printerDevice, totalPrintPerInternetFax);
            }

            //total PrintedPerJobTypeCopy
            if (unitFaxSubIndex != "0" || unitInternetFaxSubIndex != "0")
            {
                var totalPrintedByJobTypeCopy = new Counter(CounterType.PrintedPerJobTypeCopy);
                // Adds the .20.13 register from the fax and internet fax units and from the fixed
                // units 138, 139 and 104.
                totalPrintedByJobTypeCopy.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitFaxSubIndex}.20.13", printerDevice) +
                                                  SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitInternetFaxSubIndex}.20.13", printerDevice) +
                                                  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13", printerDevice) +
                                                  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13", printerDevice) +
                                                  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);
                AddCounter(printerDevice, totalPrintedByJobTypeCopy);
            }

            //total Scanned counters
            if (unitEmailScanSubIndex != "0")
            {
                var totalScanned = new Counter(CounterType.Scanned);
                // The scan unit is the description that contained "scann". Scanned sums its .20.11
                // and .20.21 registers, and ScanToMailbox reads its .20.66 register.
                totalScanned.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitEmailScanSubIndex}.20.11", printerDevice) +
                                     SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitEmailScanSubIndex}.20.21", printerDevice);
                AddCounter(printerDevice, totalScanned);

                var totalScanToMailbox = new Counter(CounterType.ScanToMailbox);
                totalScanToMailbox.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{unitEmailScanSubIndex}.20.66", printerDevice);
                AddCounter(printerDevice, totalScanToMailbox);
            }

            // The model name is lower-cased and matched by substring, and at most one branch runs.
            // A branch adds the helper's counters only when the list is non-empty and its first
            // counter has a positive Total. If no model matches, or that first Total is 0, no
            // colour-level counters are added.
            var supportedColorLevelCounterList = new List<Counter>();

            if (printerDevice.Model.ToLower().Contains("colorqube 8900")
                || printerDevice.Model.ToLower().Contains("colorqube 9201")
                || printerDevice.Model.ToLower().Contains("colorqube 9203"))
            {
                supportedColorLevelCounterList = GetColorLevelListCounters(ColorLevelType.colorqube8900Type);
                if (supportedColorLevelCounterList.Count > 0 && supportedColorLevelCounterList[0].Total > 0)
                {
                    printerDevice.CountersList.AddRange(supportedColorLevelCounterList);
                    return;
                }
            }
            else if (printerDevice.Model.ToLower().Contains("colorqube 8570dn"))
            {
                supportedColorLevelCounterList = GetColorLevelListCounters(ColorLevelType.colorqube8570Type);
                if (supportedColorLevelCounterList.Count > 0 && supportedColorLevelCounterList[0].Total > 0)
                {
                    printerDevice.CountersList.AddRange(supportedColorLevelCounterList);
                    return;
                }
            }
            else if (printerDevice.Model.ToLower().Contains("phaser 8860"))
            {
                supportedColorLevelCounterList = GetColorLevelListCounters(ColorLevelType.phaser8860Type);
                if (supportedColorLevelCounterList.Count > 0 && supportedColorLevelCounterList[0].Total > 0)
                {
                    printerDevice.CountersList.AddRange(supportedColorLevelCounterList);
                    return;
                }
            }
            else if (printerDevice.Model.ToLower().Contains("phaser 8560"))
            {
                // Phaser 8560 maps to phaserNormalType, which GetColorLevelListCounters serves
                // through its default case.
                supportedColorLevelCounterList = GetColorLevelListCounters(ColorLevelType.phaserNormalType);
                if (supportedColorLevelCounterList.Count > 0 && supportedColorLevelCounterList[0].Total > 0)
                {
                    printerDevice.CountersList.AddRange(supportedColorLevelCounterList);
                }
            }
        }

        /// <summary>
        /// Supply loading is handed entirely to a Phaser 5550DN reader built over the same device.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var manager = new XeroxPhaser5550DN(printerDevice);
            manager.LoadSuppliesList();
        }

        /// <summary>
        /// Returns five unit numbers as strings, each keyed by the description found at that table
        /// index.
        /// </summary>
        private string[] GetSubUnit(string? hrDesc)
        {
            string hrDescrBase = hrDesc;
            string item = string.Empty;
            // Every slot starts as "0", and the caller treats "0" as meaning no such unit was
            // found.
            string[] unitSubIndex = new string[] { "0", "0", "0", "0", "0" };
            int index = 0;
            Dictionary<int, string> indexItem = new Dictionary<int, string>();
            // The loop ends when the walk leaves the table, when the index is not numeric, when
            // any exception comes from the walk, or when an index repeats.
            while (true)
            {
                try
                {
                    // GetNextResponse advances hrDesc in place to the next OID. The walk stops
                    // once that OID no longer contains the base up to its last dot,
                    // "1.3.6.1.2.1.25.3.2.1".
                    SnmpHelper.GetNextResponse(ref hrDesc, printerDevice);
                    if (!hrDesc.Contains(hrDescrBase.Substring(0, hrDescrBase.LastIndexOf("."))))
                    {
                        break;
                    }

                    // Takes the last arc as the index. For example, "1.3.6.1.2.1.25.3.2.1.3.5"
                    // loses "1.3.6.1.2.1.25.3.2.1.3", leaving ".5"; Remove drops the dot, giving
                    // 5.
                    index = Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
                }
                catch
                {
                    break;
                }

                try
                {
                    if (index != 0)
                    {
                        // A failed read sets hrDesc to null, so the next block stores nothing for
                        // that row.
                        item = SnmpHelper.GetResponse($".{hrDesc}", printerDevice).ToString();
                    }
                }
                catch
                {
                    hrDesc = null;
                }

                try
                {
                    if (hrDesc != null)
                    {
                        // Dictionary.Add throws on a repeated index, and the catch ends the walk
                        // instead of overwriting the entry.
                        indexItem.Add(index, item);
                    }
                }
                catch
                {
                    break;
                }
            }

            // The order of the checks decides the slot: "copy" is tested before "scann", and
            // "scann" before fax. Among fax descriptions, one containing "internet" goes to slot 2
            // and any other to slot 1. A later entry of the same kind replaces an earlier one.
            foreach (var keyValuePair in indexItem)
            {
                if (keyValuePair.Value.ToLower().Contains("copy"))
                {
                    unitSubIndex[0] = keyValuePair.Key.ToString();
                }
                else if (keyValuePair.Value.ToLower().Contains("scann"))
                {
                    unitSubIndex[3] = keyValuePair.Key.ToString();
                }
                else if (keyValuePair.Value.ToLower().Contains("fax") && !keyValuePair.Value.ToLower().Contains("internet"))
                {
                    unitSubIndex[1] = keyValuePair.Key.ToString();
                }
                else if (keyValuePair.Value.ToLower().Contains("fax") && keyValuePair.Value.ToLower().Contains("internet"))
                {
                    unitSubIndex[2] = keyValuePair.Key.ToString();
                }
                else if (keyValuePair.Value.ToLower().Contains("fax"))
                {
                    unitSubIndex[4] = keyValuePair.Key.ToString();
                }
            }

            return unitSubIndex;
        }

        /// <summary>
        /// Maps the enum to a model-specific helper; phaserNormalType and any other value fall to
        /// the default XeroxPhaser8560DN.
        /// </summary>
        private List<Counter> GetColorLevelListCounters(ColorLevelType type)
        {
            IColorLevelBehavior colorLevelInstance = null;
            switch (type)
            {
                case ColorLevelType.colorqube8570Type:
                    colorLevelInstance = new XeroxColorqube8570dn(printerDevice);
                    break;
                case ColorLevelType.colorqube8900Type:
                    colorLevelInstance = new XeroxColorQube8900S(printerDevice);
                    break;
                case ColorLevelType.phaser8860Type:
                    colorLevelInstance = new XeroxPhaser8860(printerDevice);
                    break;
                default:
                    colorLevelInstance = new XeroxPhaser8560DN(printerDevice);
                    break;
            }

            // The helper's list is returned unchanged, and the caller judges it by its first
            // counter's Total.
            return colorLevelInstance.GetColorLevelListCounters();
        }
    }
}
