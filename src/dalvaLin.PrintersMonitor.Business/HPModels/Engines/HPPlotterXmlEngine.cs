/*
 * Reads plotter counters and supplies from two XML documents. HPXmlHelper fetches both once in the
 * constructor, and the two loaders then query them with XPath. The counter loader sums the
 * area-used values into a square-metre Printed counter and falls back to it for the life count.
 * The supply loader builds one Supply per consumable entry, mapping its label code to a colorant
 * name through CheckColorantValue. Each loader wraps its whole body in one try, so a missing
 * document or node is reported through ShowErrorMessage and not rethrown.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Xml;

public class HPPlotterXmlEngine : HPStatistics
{
    /// <summary>
    /// Filled only in the constructor. A null document makes the namespace manager setup throw
    /// inside a loader's try, so that loader reports an error and adds nothing.
    /// </summary>
    private XmlDocument? _xmlDocProductUsageDyn;
    private XmlDocument? _xmlDocConsumableConfigDyn;

    public HPPlotterXmlEngine(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        var hpXmlHelper = new HPXmlHelper(this.printerDevice);

        FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 11 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);

        // Fetched here, before either loader runs, so each loader works on the snapshot taken at
        // construction.
        _xmlDocProductUsageDyn = hpXmlHelper.GetProductUsageDyn();
        _xmlDocConsumableConfigDyn = hpXmlHelper.GetConsumableConfigDyn();
    }


    public override void LoadCountersList()
    {
        try
        {
            var value = 0;
            var xmlNmsProductUsageDyn = new XmlNamespaceManager(_xmlDocProductUsageDyn.NameTable);
            xmlNmsProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            // Both managers share the document's NameTable: the pudyn one selects the usage
            // elements and the dd one their ValueFloat children.
            var xmlNmsDictionaries = new XmlNamespaceManager(_xmlDocProductUsageDyn.NameTable);
            xmlNmsDictionaries.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            //query xml elements from response (CID square meters)
            foreach (XmlNode itemNode in _xmlDocProductUsageDyn.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMediaKey/pudyn:TotalAreaUsed", xmlNmsProductUsageDyn))
            {
                // Parsed with the invariant culture, so "1234.9" reads as 1234.9 on any locale,
                // then truncated to 1234 before being added to the sum.
                value += (int)Convert.ToDouble(itemNode.SelectSingleNode("dd:ValueFloat", xmlNmsDictionaries).InnerText, CultureInfo.InvariantCulture);
            }

            var counterAm2 = new Counter(CounterType.Printed);
            counterAm2.Total = this.ConvertToSquareMeters(value);


            Statistic.AddCounter(this.printerDevice, counterAm2);

            var counterLife = new Counter(CounterType.PrinterLifeCount);
            counterLife.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            // A life count of zero or less is replaced by the square-metre total, so a
            // PrinterLifeCount counter is added either way.
            if (counterLife.Total > 0)
            {
                Statistic.AddCounter(this.printerDevice, counterLife);
            }
            else
            {
                counterLife.Total = counterAm2.Total;
                Statistic.AddCounter(this.printerDevice, counterLife);
            }
        }
        catch (Exception ex)
        {
            Statistic.ShowErrorMessage("Failed to load counter values from xml", $"Exception: {ex}");
        }
    }

    public override void LoadSuppliesList()
    {
        try
        {
            //creating namespaces
            var xmlNmsConsumableConfigDyn = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNmsConsumableConfigDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            var xmlNmsDictionaries = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNmsDictionaries.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            //query xml elements from response
            foreach (XmlNode item in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNmsConsumableConfigDyn))
            {
                // A missing child node makes SelectSingleNode return null and the InnerText access
                // throw, which ends the loop; supplies added for earlier entries stay added.
                var supply = new Supply();

                //fill capacity
                supply.MaxCapacity = int.Parse(item.SelectSingleNode("dd:Capacity/dd:MaxCapacity", xmlNmsDictionaries).InnerText);

                //remaning level (%)
                var valueLevel = item.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xmlNmsDictionaries).InnerText;

                // Math.Round on a decimal rounds halves to even, so "62.5" gives 62 and "63.5"
                // gives 64; the same value goes to both Level and StatusRemain.
                supply.StatusRemain = supply.Level = (int)Math.Round(decimal.Parse(valueLevel, CultureInfo.InvariantCulture));

                //colorant value, like cyan, black, photo black
                var colorant = item.SelectSingleNode("dd:ConsumableLabelCode", xmlNmsDictionaries).InnerText;
                supply.ColorantValue = CheckColorantValue(colorant);

                //type
                if ((item.SelectSingleNode("dd:ConsumableTypeEnum", xmlNmsDictionaries).InnerText).ToLower().Contains("ink"))
                {
                    supply.Type = SupplyType.Ink;
                }

                //serial number
                supply.SerialNumber = item.SelectSingleNode("dd:SerialNumber", xmlNmsDictionaries).InnerText;

                //part number
                supply.PartNumber = item.SelectSingleNode("dd:ProductNumber", xmlNmsDictionaries).InnerText;

                //description
                supply.Description = item.SelectSingleNode("dd:ConsumableSelectibilityNumber", xmlNmsDictionaries).InnerText + " " + supply.ColorantValue;

                Statistic.AddSupply(this.printerDevice, supply);
            }
        }
        catch (Exception ex)
        {
            Statistic.ShowErrorMessage("Failed to load counter values from xml", $"Exception: {ex}");
        }
    }

    private int ConvertToSquareMeters(int value)
    {
        const decimal squareInchToSquareMeter = 0.00064516M;
        return (int)Decimal.Multiply(value, squareInchToSquareMeter);
    }

    private string CheckColorantValue(string consumableLabelCode)
    {
        // Matching is case-insensitive through ToLower; any code not listed, such as "lc", maps to
        // "NoApply".
        switch (consumableLabelCode.ToLower())
        {
            case "pk":
                return "PhotoBlack";
            case "g":
                return "Gray";
            case "mk":
                return "MatteBlack";
            case "k":
                return "Black";
            case "c":
                return "Cyan";
            case "m":
                return "Magenta";
            case "y":
                return "Yellow";
            default:
                return "NoApply";
        }
    }
}
