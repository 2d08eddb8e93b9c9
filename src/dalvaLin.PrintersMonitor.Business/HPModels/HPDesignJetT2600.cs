/*
 * Builds statistics for one plotter model from XML documents fetched through HPXmlHelper in the
 * constructor, plus an SNMP read for firmware. Capability flags are constants written onto the
 * shared PrinterDevice. Supplies come from the consumable document, keeping only entries that have
 * a label code and one of six known ink families. Counters start from HPDefaultModel's counters,
 * which are pruned and rescaled, and are then topped up with area counters from the product-usage
 * document. The documents are read only at construction, so later Load calls see the device as it
 * was then.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignJetT2600 : HPStatistics
    {
        private XmlDocument _xmlDocProductConfigDyn { get; set; }
        private XmlDocument _xmlDocConsumableConfigDyn { get; set; }
        private XmlDocument _xmlDoc { get; set; }

        public HPDesignJetT2600(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
            _xmlDocProductConfigDyn = xmlHelper.GetProductConfigDyn();
            _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            //firmware
            var retornoFirmware = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString();
            // Splits the response on commas, takes the fifth field and drops its first seven
            // characters. A response with fewer than five fields throws out of this method,
            // because nothing here catches it.
            return retornoFirmware.Split(',')[4].Remove(0, 7);
        }

        public override void LoadSuppliesList()
        {
            // ConsumableConfigDyn
            var xmlNamespaceManager = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNamespaceManager.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            // Both managers share the document's NameTable. Only the first knows the ccdyn prefix
            // and only the second knows dd, so element paths and child lookups must use the
            // matching manager.
            var xmlNamespaceManager2 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNamespaceManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            foreach (XmlNode selectNode in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNamespaceManager))
            {
                var supply = new Supply();
                // Read outside the try, so an entry with no ConsumableFamilyName node throws out
                // of the whole loop instead of being skipped.
                var ConsumableFamilyName = selectNode.SelectSingleNode("dd:ConsumableFamilyName", xmlNamespaceManager2).InnerText;

                try
                {
                    // Pure presence probe: entries that have no ConsumableLabelCode node are
                    // skipped.
                    _ = selectNode.SelectSingleNode("dd:ConsumableLabelCode", xmlNamespaceManager2).InnerText;
                }
                catch
                {
                    continue;
                }

                // Only these six family names produce a supply; any other name reaches default and
                // skips the entry without adding anything.
                switch (ConsumableFamilyName)
                {
                    case "photo-black":
                        supply.Description = "Photo Black Ink";
                        supply.ColorantValue = "PhotoBlack";
                        break;
                    case "gray":
                        supply.Description = "Gray Ink";
                        supply.ColorantValue = "Gray";
                        break;
                    case "matte-black":
                        supply.Description = "Matte Black Ink";
                        supply.ColorantValue = "MatteBlack";
                        break;
                    case "cyan":
                        supply.Description = "Cyan Ink";
                        supply.ColorantValue = "Cyan";
                        break;
                    case "magenta":
                        supply.Description = "Magenta Ink";
                        supply.ColorantValue = "Magenta";
                        break;
                    case "yellow":
                        supply.Description = "Yellow Ink";
                        supply.ColorantValue = "Yellow";
                        break;
                    default:
                        continue;
                }

                supply.Type = SupplyType.Ink;
                supply.MaxCapacity = -2;
                supply.SerialNumber = selectNode.SelectSingleNode("dd:SerialNumber", xmlNamespaceManager2).InnerText;
                supply.PartNumber = selectNode.SelectSingleNode("dd:ProductNumber", xmlNamespaceManager2).InnerText;
                // StatusRemain is the document's percentage taken as is. The text must be an
                // integer, since Convert.ToInt32 on "45.5" throws and nothing here catches it.
                supply.StatusRemain = Convert.ToInt32(selectNode.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xmlNamespaceManager2).InnerText);

                Statistic.AddSupply(printerDevice, supply);
            }
        }

        public override void LoadCountersList()
        {
            // HPDefaultModel fills printerDevice.CountersList first; the loop below edits that
            // same list.
            new HPDefaultModel(printerDevice).LoadCountersList();

            var multiplyFactor = 16;

            // Iterates a ToList snapshot, so removing entries and adding UsoLinear counters inside
            // the loop does not disturb the enumeration. Counters added here are not revisited.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                // AreaCounter and PlottedArea entries from the default model are dropped, so the
                // PlottedArea built from the XML below is the one that remains.
                if (counter.Type == CounterType.AreaCounter)
                    printerDevice.CountersList.Remove(counter);

                if (counter.Type == CounterType.PlottedArea)
                    printerDevice.CountersList.Remove(counter);

                if (counter.Type == CounterType.PlottingByLinear)
                {
                    // Each PlottingByLinear value is divided by 16 and rounded with Math.Round's
                    // default banker's rounding. For example, Total 1600 becomes 100, 40 (2.5)
                    // becomes 2 and 56 (3.5) becomes 4.
                    var countertemp = new Counter(CounterType.UsoLinear);
                    decimal result1 = decimal.Divide(counter.Total, multiplyFactor);
                    countertemp.Total = (int)Math.Round(result1);

                    decimal result2 = decimal.Divide(counter.Mono, multiplyFactor);
                    countertemp.Mono = (int)Math.Round(result2);

                    decimal result3 = decimal.Divide(counter.Color, multiplyFactor);
                    countertemp.Color = (int)Math.Round(result3);

                    Statistic.AddCounter(printerDevice, countertemp);
                }
            }

            var xmlNamespaceManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNamespaceManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var xmlNamespaceManager2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNamespaceManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // One PlottedArea and one UsoArea counter are added per PrinterSubunit.
            // TotalImpressions is parsed with the invariant culture and truncated by the cast, so
            // "1234.9" gives 1234.
            foreach (XmlNode selectNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlNamespaceManager))
            {
                // A missing TotalImpressions node or unparsable text skips that subunit silently.
                try
                {
                    var countertemp = new Counter(CounterType.PlottedArea);
                    countertemp.Total = (int)Convert.ToDouble(selectNode.SelectSingleNode("dd:TotalImpressions", xmlNamespaceManager2).InnerText, CultureInfo.InvariantCulture);
                    Statistic.AddCounter(printerDevice, countertemp);

                    var counterMl = new Counter(CounterType.UsoArea);
                    counterMl.Total = countertemp.Total;
                    Statistic.AddCounter(printerDevice, counterMl);
                }
                catch
                {
                    // Method intentionally left empty.
                }
            }
        }
    }
}
