/*
 * Reads page counters for one device and adds them through Statistic.AddCounter: the overall total
 * comes over SNMP, and a copy counter and a duplex counter come from each printer subunit of the
 * usage XML fetched at construction.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System.Xml;
using System.Xml.XPath;
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

/// <summary>
/// Statistics reader for this model: counters come from SNMP and the product usage XML, and supply
/// handling is left to the base class.
/// </summary>
public class HPOfficejetPro6830: HPStatistics
{
    /// <summary>
    /// Snapshot of the usage XML taken in the constructor; repeated LoadCountersList calls on one
    /// instance read the same values without fetching again.
    /// </summary>
    private XmlDocument _xmlDoc;

    public HPOfficejetPro6830(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        var hpXmlHelper = new HPXmlHelper(_printerDevice);
        _xmlDoc = hpXmlHelper.GetProductUsageDyn();
    }

    public override void LoadCountersList()
    {
        // Two namespace managers share the document's name table: one resolves the pudyn prefix
        // for the subunit path, the other the dd prefix for the counter elements inside each
        // subunit.
        var xnsManager = new XmlNamespaceManager(this._xmlDoc.NameTable);
        xnsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

        var xnsManager2 = new XmlNamespaceManager(this._xmlDoc.NameTable);
        xnsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        var counter = new Counter(CounterType.Total);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        // A total of zero or less is not recorded.
        if (counter.Total > 0)
        {
            Statistic.AddCounter(_printerDevice, counter);
        }


        XmlNodeList xmlPrintSubunits = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xnsManager);
        foreach (XmlNode xmlNode in xmlPrintSubunits)
        {
            counter = new Counter(CounterType.Copy);
            // A missing element makes SelectSingleNode return null, so InnerText throws, and
            // non-numeric text makes Convert.ToInt32 throw; neither is caught here.
            counter.Mono = Convert.ToInt32(xmlNode.SelectSingleNode("dd:MonochromeImpressions", xnsManager2).InnerText);
            counter.Color = Convert.ToInt32(xmlNode.SelectSingleNode("dd:ColorImpressions", xnsManager2).InnerText);
            // The copy total is built from mono plus colour rather than read from the XML total.
            counter.Total = counter.Mono + counter.Color;
            if (counter.Total > 0)
            {
                Statistic.AddCounter(_printerDevice, counter);
            }

            // Duplex is added for every subunit, even when the count is zero.
            counter = new Counter(CounterType.Duplex);
            counter.Total = Convert.ToInt32(xmlNode.SelectSingleNode("dd:DuplexSheets", xnsManager2).InnerText);
            Statistic.AddCounter(_printerDevice, counter);
        }
    }
}
