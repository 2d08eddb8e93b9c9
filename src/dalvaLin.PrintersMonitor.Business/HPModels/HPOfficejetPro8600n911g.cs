/*
 * Reads counters and ink supplies for one printer model from a product-usage XML document and a
 * consumable-configuration XML document, both fetched once in the constructor. LoadCountersList
 * adds a Programmatic counter and then, for each PrinterSubunit, A4-equivalent, raw impression and
 * duplex counters through Statistic.AddCounter. LoadSuppliesList builds ink supplies with levels
 * in SuppliesList from the usage document, then copies part numbers onto them from the
 * configuration document before storing the list on the device.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Counter = dalvaLin.Monitor.Business.Counters.Counter;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
  public class HPOfficejetPro8600n911g : HPStatistics
  {
    /// <summary>
    /// Product-usage document: the source of every counter and of the ink levels.
    /// </summary>
    private XmlDocument _xmlDoc;
    /// <summary>
    /// Consumable-configuration document, read only by LoadSuppliesList to attach product numbers.
    /// </summary>
    private XmlDocument _xmlDocConsumableConfigDyn;

    /// <summary>
    /// Both documents are fetched once here, so the later load calls read the printer's state as it
    /// was at construction time.
    /// </summary>
    public HPOfficejetPro8600n911g(PrinterDevice printerDevice)
    {
      this.printerDevice = printerDevice;
      FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

      Helpers.HPXmlHelper hPXmlHelper = new Helpers.HPXmlHelper(this.printerDevice);
      _xmlDoc = hPXmlHelper.GetProductUsageDyn();
      _xmlDocConsumableConfigDyn = hPXmlHelper.GetConsumableConfigDyn();
    }

    public override void LoadCountersList()
    {
      var xmlNamespaceProductUsageDyn = new XmlNamespaceManager(_xmlDoc.NameTable);
      xmlNamespaceProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
      var xmlNamespacedd = new XmlNamespaceManager(_xmlDoc.NameTable);
      xmlNamespacedd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

      //PonyExpressSubunit/PEcounter
      XmlNodeList programmaticNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PonyExpressSubunit", xmlNamespaceProductUsageDyn);
      // A single counter receives the Total of each PonyExpressSubunit in turn, so only the last
      // one is kept. With no subunit, the counter is still added with its initial Total.
      Counter counter = new Counter(CounterType.Programmatic);
      foreach (XmlNode programmaticNode in programmaticNodeList)
      {
        counter.Total = Convert.ToInt32(programmaticNode.SelectSingleNode("pudyn:PECounter", xmlNamespaceProductUsageDyn).InnerText);
      }
      Statistic.AddCounter(printerDevice, counter);

      //PrinterSubunit/*
      XmlNodeList printerSubunit = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlNamespaceProductUsageDyn);

      // Each PrinterSubunit adds three counters: A4-equivalent impressions, raw impressions, and
      // duplex sheets. A missing element throws from InnerText on a null node.
      foreach (XmlNode itemPrinteSubunit in printerSubunit)
      {
        counter = new Counter(CounterType.PageTotalA4e);

        // Values are parsed as invariant-culture doubles and truncated by the int cast, so
        // "1234.9" becomes 1234.
        counter.Total = (int)Convert.ToDouble(itemPrinteSubunit.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", xmlNamespacedd).InnerText, System.Globalization.CultureInfo.InvariantCulture);
        counter.Mono = (int)Convert.ToDouble(itemPrinteSubunit.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", xmlNamespacedd).InnerText, System.Globalization.CultureInfo.InvariantCulture);
        counter.Color = (int)Convert.ToDouble(itemPrinteSubunit.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", xmlNamespacedd).InnerText, System.Globalization.CultureInfo.InvariantCulture);

        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PageTotalETotal);
        counter.Mono = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
        counter.Color = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:ColorImpressions", xmlNamespacedd).InnerText);
        counter.Total = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.SheetPrintBoth);
        counter.Total = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:DuplexSheets", xmlNamespacedd).InnerText);
        Statistic.AddCounter(printerDevice, counter);
      }
    }

    /// <summary>
    /// Supplies from SuppliesList are matched by type and colour against each ConsumableInfo entry,
    /// which contributes only its product number; the resulting list replaces the device's
    /// supplies.
    /// </summary>
    public override void LoadSuppliesList()
    {
      var xmlNamespaceConsumableConfigDyn = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
      xmlNamespaceConsumableConfigDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
      var xmlNamespacedd = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
      xmlNamespacedd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

      var tmpSuppliesList = SuppliesList();

      foreach (XmlNode consumableInfo in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNamespaceConsumableConfigDyn))
      {
        Supply supplyAux = new Supply();
        var typeStr = consumableInfo.SelectSingleNode("dd:ConsumableTypeEnum", xmlNamespacedd).InnerText;
        supplyAux.Description = typeStr;

        // Only type text containing "ink", in any case, sets the Ink type, which is the type every
        // supply from SuppliesList carries.
        if (typeStr.ToLower().Contains("ink"))
        {
          supplyAux.Type = SupplyType.Ink;
        }
        switch (consumableInfo.SelectSingleNode("dd:ConsumableLabelCode", xmlNamespacedd).InnerText.ToLower())
        {
          case "k":
            supplyAux.ColorantValue = "Black";
            break;
          case "c":
            supplyAux.ColorantValue = "Cyan";
            break;
          case "m":
            supplyAux.ColorantValue = "Magenta";
            break;
          case "y":
            supplyAux.ColorantValue = "Yellow";
            break;
          default:
            supplyAux.ColorantValue = "NoApply";
            break;
        }

        // Printhead entries are skipped so their product number is never copied onto the ink
        // supply with the same label colour.
        if (!typeStr.ToLower().Contains("printhead")) //HAY UN PRINTHEAD VACIO CON MISMO COLOR QUE INK
        {
          supplyAux.PartNumber = consumableInfo.SelectSingleNode("dd:ProductNumber", xmlNamespacedd).InnerText;
          foreach (var item in tmpSuppliesList)
          {
            // Colours are compared ignoring case and the loop stops at the first match. The
            // matched supply then takes the capitalised colour name, so "cyan" becomes "Cyan".
            if (supplyAux.Type == item.Type && supplyAux.ColorantValue.ToLower() == item.ColorantValue.ToLower())
            {
              item.PartNumber = supplyAux.PartNumber;
              item.ColorantValue = supplyAux.ColorantValue;
              break;
            }
          }
        }
      }
      printerDevice.SuppliesList = tmpSuppliesList;
    }

    private List<Supply> SuppliesList()
    {
      List<Supply> SupplyList = new List<Supply>();
      var xmlNamespaceProductUsageDyn = new XmlNamespaceManager(_xmlDoc.NameTable);
      xmlNamespaceProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
      var xmlNamespacedd = new XmlNamespaceManager(_xmlDoc.NameTable);
      xmlNamespacedd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

      //ConsumableSubunit/Consumable
      var percentRemainingD = 0.0;
      foreach (XmlNode consumableNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", xmlNamespaceProductUsageDyn))
      {
        Supply supplyAux = new Supply();


        // This test is case-sensitive: the type text must contain lower-case "ink" for the
        // consumable to be included.
        if (consumableNode.SelectSingleNode("dd:ConsumableTypeEnum", xmlNamespacedd).InnerText.Contains("ink"))
        {
          supplyAux.Description = consumableNode.SelectSingleNode("dd:MarkerColor", xmlNamespacedd).InnerText + " " + consumableNode.SelectSingleNode("dd:ConsumableTypeEnum", xmlNamespacedd).InnerText;
          // MarkerColor "Cyan" with type "ink" gives the description "Cyan ink" and the colour
          // "cyan". That lower-case colour is the key used for matching in LoadSuppliesList.
          supplyAux.ColorantValue = supplyAux.Description.ToLower().Replace("ink", "").Trim();
          supplyAux.MaxCapacity = Convert.ToInt32(consumableNode.SelectSingleNode("dd:SupplyFillLevel", xmlNamespacedd).InnerText);
          supplyAux.StatusRemain = Convert.ToInt32(consumableNode.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", xmlNamespacedd).InnerText);
          supplyAux.Type = SupplyType.Ink;
          supplyAux.Unit = 15;
          supplyAux.SerialNumber = consumableNode.SelectSingleNode("dd:SupplySerialNumber", xmlNamespacedd).InnerText;

          //calculate supply level with unit
          if (supplyAux.StatusRemain > 0 && supplyAux.MaxCapacity != 0)
          {
            // Level is set only when some ink remains and the fill level is non-zero. For example,
            // fill level 200 and 40 percent remaining give 80, with any fraction dropped by the
            // int cast.
            percentRemainingD = ((double)(supplyAux.MaxCapacity * supplyAux.StatusRemain)) / 100;
            if (percentRemainingD.GetType().IsValueType)
            {
              supplyAux.Level = (int)percentRemainingD;
            }
            else
            {
              supplyAux.Level = supplyAux.StatusRemain;
            }
          }
          // The fill level read from the XML is used only in the calculation above and is then
          // replaced with -2.
          supplyAux.MaxCapacity = -2;
          SupplyList.Add(supplyAux);
        }
      }

      return SupplyList;
    }
  }
}
