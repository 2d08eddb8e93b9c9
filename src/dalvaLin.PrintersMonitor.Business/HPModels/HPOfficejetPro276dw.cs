/*
 * Reads counters from a product-usage XML document fetched from the printer, and reads supplies
 * over SNMP. The constructor fetches the document once through HPXmlHelper, and LoadCountersList
 * reuses it, so the XML counters reflect the device at construction time. LoadSuppliesList runs
 * the base supply load, then rereads capacity and level for each row before computing status.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Globalization;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPOfficejetPro276dw: HPStatistics
{
    private XmlDocument _xmlDoc;

    public HPOfficejetPro276dw(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        var hpXmlHelper = new HPXmlHelper(_printerDevice);
        _xmlDoc = hpXmlHelper.GetProductUsageDyn();
    }

    public override void LoadCountersList()
    {
        // The two namespace managers share the document's name table: one maps the prefix for the
        // subunit path, the other the prefix for the counter elements read inside each subunit.
        var xnsManager = new XmlNamespaceManager(this._xmlDoc.NameTable);
        xnsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

        var xnsManager2 = new XmlNamespaceManager(this._xmlDoc.NameTable);
        xnsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        var counter = new Counter(CounterType.Total);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        if (counter.Total > 0)
        {
            Statistic.AddCounter(_printerDevice, counter);
        }


        XmlNodeList xmlPrintSubunits = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xnsManager);
        foreach (XmlNode xmlNode in xmlPrintSubunits)
        {
            counter = new Counter(CounterType.Copy);
            // Each PrinterSubunit adds its own set of counters. A missing element makes
            // SelectSingleNode return null, and the InnerText access then throws out of the
            // method, because nothing here catches it.
            counter.Total = Convert.ToInt32(xmlNode.SelectSingleNode("dd:TotalImpressions", xnsManager2).InnerText);
            counter.Mono = Convert.ToInt32(xmlNode.SelectSingleNode("dd:MonochromeImpressions", xnsManager2).InnerText);
            counter.Color = Convert.ToInt32(xmlNode.SelectSingleNode("dd:ColorImpressions", xnsManager2).InnerText);
            if (counter.Total > 0)
            {
                Statistic.AddCounter(_printerDevice, counter);
            }

            counter = new Counter(CounterType.Copy_A4Equivalent);
            // A4-equivalent values are parsed as doubles with the invariant culture and truncated,
            // so "1234.7" becomes 1234 whatever decimal separator the machine uses.
            counter.Total = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", xnsManager2).InnerText, CultureInfo.InvariantCulture);
            counter.Mono = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", xnsManager2).InnerText, CultureInfo.InvariantCulture);
            counter.Color = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", xnsManager2).InnerText, CultureInfo.InvariantCulture);
            if (counter.Total > 0)
            {
                Statistic.AddCounter(_printerDevice, counter);
            }

            counter = new Counter(CounterType.Duplex);
            counter.Total = Convert.ToInt32(xmlNode.SelectSingleNode("dd:DuplexSheets", xnsManager2).InnerText);
            // Unlike the other counters, the duplex counter is added even when its total is zero.
            Statistic.AddCounter(_printerDevice, counter);
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        string oidSupplyMaxCapacity, oidSupplyLevel;

        oidSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        oidSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";

        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];
            // StatusRemain is reset before recalculating. Capacity and level come from row i + 1
            // for list position i, the calculation sees the capacity read from the device, and
            // MaxCapacity is set to -2 only afterwards.
            supplyItem.StatusRemain = 0;
            supplyItem.MaxCapacity = SnmpHelper.GetResponseInt32(oidSupplyMaxCapacity + Convert.ToString(i + 1), _printerDevice);
            supplyItem.Level = SnmpHelper.GetResponseInt32(oidSupplyLevel + Convert.ToString(i + 1), _printerDevice);
            supplyItem.CalcStatusSupply();
            supplyItem.MaxCapacity = -2;
        }
    }
}
