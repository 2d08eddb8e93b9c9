/*
 * Collects statistics for the HP Color LaserJet Pro M252dw from two XML documents and SNMP. The
 * product-usage XML supplies the counters and the consumable-config XML supplies the toner levels.
 * Both documents are downloaded once in the constructor and held in fields, so the counter and
 * supply methods reuse that snapshot instead of querying again. Counters start from the base list,
 * with the mono and color values of the first unknown counter cleared. Each toner supply's
 * localized colorant name is mapped to a one-letter label code that GetStatusRemain looks up.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
public class HPColorLaserJetProM252dw : HPStatistics
{
    /// <summary>
    /// Product-usage XML, read by LoadCountersList; the next field holds consumable-config XML,
    /// read by GetStatusRemain.
    /// </summary>
    private XmlDocument _xmlDoc;
    private XmlDocument _xmlDocConsumableConfigDyn;

    public HPColorLaserJetProM252dw(PrinterDevice printerDevice)
    {
        device = printerDevice;

        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");


        // Both XML documents are fetched here, before any Load method runs, and are never
        // refreshed for this instance.
        var xmlHelper = new HPXmlHelper(device);
        _xmlDoc = xmlHelper.GetProductUsageDyn();
        _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();

    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        device.IsColor = true;

    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Same pattern as other HP models: HexToString on the SNMP value, minus its first two
            // characters. Any exception returns an empty string.
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString()).Remove(0, 2);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Only the first counter of unknown type has its Mono and Color reset to 0; the break
        // stops after it.
        foreach (var device in device.CountersList)
        {
            if (device.Type == CounterType.unknown)
            {
                device.Mono = 0;
                device.Color = 0;
                break;
            }
        }

        // Both managers share the document's NameTable. "pudyn" selects the subunit elements and
        // "dd" selects their children.
        var ns = new XmlNamespaceManager(this._xmlDoc.NameTable);
        ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

        var ns2 = new XmlNamespaceManager(this._xmlDoc.NameTable);
        ns2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        //pegar result desse nome de nodo               
        foreach (XmlNode node in this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
        {
            Counter copyCounter = new Counter(CounterType.Printer);
            copyCounter.Mono = System.Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", ns2).InnerText);
            copyCounter.Color = System.Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", ns2).InnerText);
            // The printer total is the sum of the two parsed values, for example 1200 mono plus
            // 300 color gives 1500.
            copyCounter.Total = copyCounter.Mono + copyCounter.Color;

            Statistic.AddCounter(device, copyCounter);

            Counter copyCounter2 = new Counter(CounterType.PrinterImpressionsA4Equivalent);
            // A4-equivalent values can be decimal, so they are parsed with the invariant culture
            // and truncated by the cast, for example "1234.7" becomes 1234.
            copyCounter2.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", ns2).InnerText, CultureInfo.InvariantCulture);
            copyCounter2.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", ns2).InnerText, CultureInfo.InvariantCulture);
            copyCounter2.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", ns2).InnerText, CultureInfo.InvariantCulture);
            Statistic.AddCounter(device, copyCounter2);

            var counter = new Counter(CounterType.Duplex);
            // The duplex counter holds only the DuplexSheets total.
            counter.Total = System.Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", ns2).InnerText);
            Statistic.AddCounter(device, counter);
        }


    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Colorant names are matched as lowercase substrings in the order black, cyan, magenta,
        // yellow. "Noir", for instance, maps to "k". A supply matching none of these keeps the
        // StatusRemain set by the base load.
        foreach (var supply in device.SuppliesList)
        {
            if (supply.ColorantValue.ToLower().Contains("black") ||
                supply.ColorantValue.ToLower().Contains("noir") ||
                supply.ColorantValue.ToLower().Contains("negro") ||
                supply.ColorantValue.ToLower().Contains("sort") ||           //no translation given by HP 
                supply.ColorantValue.ToLower().Contains("svart") ||          //no translation given by HP 
                supply.ColorantValue.ToLower().Contains("negre") ||
                supply.ColorantValue.ToLower().Contains("zwart") ||          //no translation given by HP 
                supply.ColorantValue.ToLower().Contains("preto"))          //no translation given by HP 
            {
                supply.StatusRemain = GetStatusRemain("k");
            }

            else if (supply.ColorantValue.ToLower().Contains("cyan") ||
                    supply.ColorantValue.ToLower().Contains("cian") ||
                    supply.ColorantValue.ToLower().Contains("cyann") ||          //no translation given by HP 
                    supply.ColorantValue.ToLower().Contains("ciano"))          //no translation given by HP 
            {
                supply.StatusRemain = GetStatusRemain("c");
            }

            else if (supply.ColorantValue.ToLower().Contains("magenta"))
            {
                supply.StatusRemain = GetStatusRemain("m");
            }

            else if (supply.ColorantValue.ToLower().Contains("yellow") ||
                    supply.ColorantValue.ToLower().Contains("jaune") ||
                    supply.ColorantValue.ToLower().Contains("amarillo") ||
                    supply.ColorantValue.ToLower().Contains("gul") ||            //no translation given by HP 
                    supply.ColorantValue.ToLower().Contains("groc") ||
                    supply.ColorantValue.ToLower().Contains("geel") ||            //no translation given by HP 
                    supply.ColorantValue.ToLower().Contains("amarelo"))          //no translation given by HP
            {
                supply.StatusRemain = GetStatusRemain("y");
            }
        }

    }

    /// <summary>
    /// Scans every ConsumableInfo node and returns the level of the one whose lowercased label code
    /// equals the given code. If several match, the last one wins; if none match, the result is 0.
    /// </summary>
    private int GetStatusRemain(string colorantValue)
    {
        var nsCcdyn = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
        nsCcdyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

        var nsDD = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
        nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        var consumablePercentageLevelRemaining = 0;

        foreach (XmlNode node in this._xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsCcdyn))
        {
            // With a label of "K" and a level of "45", the lookup for "k" sets the result to 45. A
            // node without a label code throws here.
            if (node.SelectSingleNode("dd:ConsumableLabelCode", nsDD).InnerText.ToLower().Equals(colorantValue))
            {
                consumablePercentageLevelRemaining = System.Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsDD).InnerText);
            }
        }

        return consumablePercentageLevelRemaining;
    }
}
