/*
 * Gathers counters and the imaging-drum supply for a device from SNMP reads and two XML documents
 * fetched once in the constructor, one on product usage and one on consumable configuration.
 * LoadCountersList lets the base class add its counters and clears the mono and colour split of
 * the firmware page count. It then adds black, total and duplex counters for each PrinterSubunit
 * node. LoadSuppliesList adds the base supplies and then one drum entry whose serial number comes
 * from the consumable XML.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM203dw : HPStatistics
    {
        #region Fields

        /// <summary>
        /// Product-usage snapshot read by LoadCountersList.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable-configuration snapshot that LoadSuppliesList searches for the drum serial
        /// number.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        #endregion Fields

        #region Constructor

        public HPLaserJetM203dw(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var hpXmlHelper = new HPXmlHelper(_printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = hpXmlHelper.GetConsumableConfigDyn();
        }
        #endregion Constructor

        #region Public Methods

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // No break here, so every TotalPagesFirmware counter already in the list keeps its
            // Total but has Mono and Color set to 0.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPagesFirmware)
                {
                    counter.Mono = counter.Color = 0;
                }
            }

            var ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var ns1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            foreach (XmlNode page in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
            {
                Counter counter = new Counter(CounterType.BlackPages);
                counter.Mono = Convert.ToInt32(page.SelectSingleNode("dd:MonochromeImpressions", ns1).InnerText);
                // Black pages carry the same monochrome value in both Mono and Total.
                counter.Total = counter.Mono;
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.Total);
                // Total and Mono come from the raw impression counts; Color is not set on this
                // counter.
                counter.Total = Convert.ToInt32(page.SelectSingleNode("dd:TotalImpressions", ns1).InnerText);
                counter.Mono = Convert.ToInt32(page.SelectSingleNode("dd:MonochromeImpressions", ns1).InnerText);
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.Duplex);
                counter.Total = Convert.ToInt32(page.SelectSingleNode("dd:DuplexSheets", ns1).InnerText);
                Statistic.AddCounter(_printerDevice, counter);
            }
        }

        public override void LoadSuppliesList()
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            ns.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager ns1 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The namespace managers are built before the base call, and only the XPath queries
            // after it use them.
            base.LoadSuppliesList();

            // BLACK *******************************************************************************
            Supply supplyBlack = new Supply();
            supplyBlack.Type = SupplyType.BlackImageDrum;
            supplyBlack.MaxCapacity = -2;
            supplyBlack.ColorantValue = "Black";
            supplyBlack.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
            supplyBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString();
            // The description is read a second time and split on spaces, and the part number is
            // its last word, so "Imaging Drum Z9" gives "Z9". A description with no space yields
            // the whole string.
            string[] descriptionSplit = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString().Split(' ');
            supplyBlack.PartNumber = descriptionSplit[descriptionSplit.Length - 1];

            foreach (XmlNode consumableDyn in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", ns))
            {
                // The match is case-insensitive through ToLower. If several ConsumableInfo nodes
                // match, the last one's serial number stays; with none, the serial number is left
                // unset.
                if ((consumableDyn.SelectSingleNode("dd:ConsumableTypeEnum", ns1).InnerText).ToLower() == "imagedrum")
                {
                    supplyBlack.SerialNumber = consumableDyn.SelectSingleNode("dd:SerialNumber", ns1).InnerText;
                }
            }

            Statistic.AddSupply(_printerDevice, supplyBlack);
        }

        #endregion Public Methods
    }
}
