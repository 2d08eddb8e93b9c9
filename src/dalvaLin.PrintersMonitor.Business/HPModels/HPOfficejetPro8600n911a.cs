/*
 * Reads usage counters and ink supply data for one printer model from two XML documents that are
 * fetched once, in the constructor: a product-usage document and a consumable-configuration
 * document. LoadCountersList walks the usage document and passes each counter it builds to
 * Statistic.AddCounter. LoadSuppliesList first builds ink supplies with levels from the usage
 * document through SuppliesList. It then copies part numbers onto those supplies from the
 * configuration document and stores the list on the device. Missing elements mostly surface as
 * exceptions, because InnerText is read from a null node; the scan section is the one exception.
 * GetSupply builds a single supply from SNMP reads instead of XML.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Counter = dalvaLin.Monitor.Business.Counters.Counter;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
  public class HPOfficejetPro8600n911a : HPStatistics
  {
    /// <summary>
    /// Product-usage document, fetched once in the constructor; it is the source of every counter
    /// and of the ink levels built in SuppliesList.
    /// </summary>
    private XmlDocument _xmlDoc;
    /// <summary>
    /// Consumable-configuration document, read only by LoadSuppliesList to attach product numbers
    /// to supplies.
    /// </summary>
    private XmlDocument _xmlDocConsumableConfigDyn;

    /// <summary>
    /// Both documents are fetched here, once per instance. Counters and supplies loaded later
    /// therefore reflect the printer's state when the object was built, not when the load method is
    /// called.
    /// </summary>
    public HPOfficejetPro8600n911a(PrinterDevice printerDevice)
    {
      this.printerDevice = printerDevice;
      FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
      Helpers.HPXmlHelper hPXmlHelper = new Helpers.HPXmlHelper(this.printerDevice);
      _xmlDoc = hPXmlHelper.GetProductUsageDyn();
      _xmlDocConsumableConfigDyn = hPXmlHelper.GetConsumableConfigDyn();
    }


    public override void LoadCountersList()
    {
      // Two managers share one name table, each declaring one prefix. Queries using pudyn must be
      // paired with the first manager and child lookups using dd with the second, or the prefix is
      // undeclared and the query throws.
      var xmlNamespaceProductUsageDyn = new XmlNamespaceManager(_xmlDoc.NameTable);
      xmlNamespaceProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
      var xmlNamespacedd = new XmlNamespaceManager(_xmlDoc.NameTable);
      xmlNamespacedd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

      //PonyExpressSubunit/PEcounter
      XmlNodeList programmaticNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PonyExpressSubunit", xmlNamespaceProductUsageDyn);
      // One Programmatic counter is created before the loop and each PonyExpressSubunit overwrites
      // its Total. With several subunits only the last value survives; with none, the counter is
      // still added holding whatever Total a new Counter starts with.
      Counter counter = new Counter(CounterType.Programmatic);
      foreach (XmlNode programmaticNode in programmaticNodeList)
      {
        counter.Total = Convert.ToInt32(programmaticNode.SelectSingleNode("pudyn:PECounter", xmlNamespaceProductUsageDyn).InnerText);
      }
      Statistic.AddCounter(printerDevice, counter);

      //PrinterSubunit/*
      XmlNodeList printerSubunit = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlNamespaceProductUsageDyn);


      // Each PrinterSubunit adds four counters: impressions by print method, A4-equivalent
      // impressions, the same raw impressions again under PageTotalETotal, and duplex sheets.
      // After those come the per-media counters.
      foreach (XmlNode itemPrinteSubunit in printerSubunit)
      {
        counter = new Counter(CounterType.PagePrintMethodTotal);
        counter.Mono = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
        counter.Color = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:ColorImpressions", xmlNamespacedd).InnerText);
        counter.Total = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
        Statistic.AddCounter(printerDevice, counter);


        counter = new Counter(CounterType.PageTotalA4e);

        // A4-equivalent values may be fractional, so they are parsed as doubles with the invariant
        // culture. A decimal point is then read the same way whatever the system locale, and the
        // int cast truncates toward zero, so "1234.9" becomes 1234.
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

        // This XPath starts at the document root, so it visits UsageByMedia under every
        // PrinterSubunit, not only the current one. With two PrinterSubunits, each media entry
        // would be added twice.
        foreach (XmlNode itemUsageByMedia in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", xmlNamespaceProductUsageDyn))
        {
          // Media names are lower-cased before matching, so every case label must stay lower-case.
          // A media name with no matching case adds no counter.
          switch (itemUsageByMedia.SelectSingleNode("dd:MediaSizeName", xmlNamespacedd).InnerText.ToLower())
          {
            case "na_letter_8.5x11in":
              counter = new Counter(CounterType.PageARTotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              // Color is derived rather than read from the XML: Total 500 and Mono 320 give Color
              // 180.
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "na_legal_8.5x14in":
              counter = new Counter(CounterType.PageLeTotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "iso_a4_210x297mm":
              counter = new Counter(CounterType.PageA4TotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "iso_a3_297x420mm":
              counter = new Counter(CounterType.PageA3TotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "iso_a5_148x210mm":
              counter = new Counter(CounterType.PageA5TotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "na_executive_7.25x10.5in":
              counter = new Counter(CounterType.PageExTotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "jis_b5_182x257mm":
              counter = new Counter(CounterType.PageB5TotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            // Hagaki entries are built with the same counter type as JIS B5, PageB5TotalCol.
            case "jpn_hagaki_100x148mm":
              counter = new Counter(CounterType.PageB5TotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            // A6 usage is recorded under the photo counter type.
            case "iso_a6_105x148mm":
              counter = new Counter(CounterType.PagePhotoTotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "iso_c5_162x229mm":
              counter = new Counter(CounterType.PageEnvC5TotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "iso_c6_114x162mm":
              counter = new Counter(CounterType.PageEnvC6TotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
            case "custom":
              counter = new Counter(CounterType.PageOtherTotalCol);
              counter.Total = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:TotalImpressions", xmlNamespacedd).InnerText);
              counter.Mono = Convert.ToInt32(itemUsageByMedia.SelectSingleNode("dd:MonochromeImpressions", xmlNamespacedd).InnerText);
              counter.Color = counter.Total - counter.Mono;
              Statistic.AddCounter(printerDevice, counter);
              break;
          }
        }

      }



      //ScanApplicationSubunit/*
      XmlNodeList scanApplicationSubunit = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScanApplicationSubunit", xmlNamespaceProductUsageDyn);
      // Each scan counter sums the email, folder and host image counts. Each read sits in its own
      // empty catch, so a missing or non-numeric element adds nothing while the others are still
      // counted. For example, email 10 with the folder element missing and host 5 gives Total 15.
      // If the email read fails, the later additions start from the counter's initial Total.
      foreach (XmlNode itemPrinteSubunit in scanApplicationSubunit)
      {
        counter = new Counter(CounterType.ScanJobTotalMono);
        try
        {
          counter.Total = Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:ImagesSentToEmail", xmlNamespacedd).InnerText);
        }
        catch { }
        try
        {
          counter.Total += Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:ImagesSentToFolder", xmlNamespacedd).InnerText);
        }
        catch { }
        try
        {
          counter.Total += Convert.ToInt32(itemPrinteSubunit.SelectSingleNode("dd:ScanToHostImages", xmlNamespacedd).InnerText);
        }
        catch { }
        Statistic.AddCounter(printerDevice, counter);
      }
    }


    /// <summary>
    /// Calls SuppliesList first to get the ink supplies with their levels. Each ConsumableInfo
    /// entry is then used only to copy its product number onto a matching supply. Entries that
    /// match nothing are discarded, and the device's supply list is replaced by the result at the
    /// end.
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

        // Only entries whose type text contains "ink", in any case, get the Ink type. Other
        // entries keep the Type a new Supply starts with, so they match a supply only if that
        // supply's Type is the same value.
        if (typeStr.ToLower().Contains("ink"))
        {
          supplyAux.Type = SupplyType.Ink;
        }
        // The label code is compared in lower case and mapped to a capitalised colour name; any
        // other code becomes NoApply.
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

        // Skipping these entries keeps a printhead's product number from being written onto the
        // ink supply that shares its label colour.
        if (!typeStr.ToLower().Contains("printhead")) //HAY UN PRINTHEAD VACIO CON MISMO COLOR QUE INK
        {
          supplyAux.PartNumber = consumableInfo.SelectSingleNode("dd:ProductNumber", xmlNamespacedd).InnerText;
          // A match needs an equal Type and a colour that is equal ignoring case, and the loop
          // stops at the first match. With duplicate colours, only the first ink in the list gets
          // the part number. The matched supply's ColorantValue is then replaced by the
          // capitalised name, so "black" becomes "Black".
          foreach (var item in tmpSuppliesList)
          {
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

    /// <summary>
    /// Builds one Supply for each consumable in the usage document whose type text contains "ink";
    /// all other consumables are skipped.
    /// </summary>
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

        // This test is case-sensitive: the type text must contain lower-case "ink". The checks in
        // LoadSuppliesList lower-case the text first.
        if (consumableNode.SelectSingleNode("dd:ConsumableTypeEnum", xmlNamespacedd).InnerText.Contains("ink"))
        {
          supplyAux.Description = consumableNode.SelectSingleNode("dd:MarkerColor", xmlNamespacedd).InnerText + " " + consumableNode.SelectSingleNode("dd:ConsumableTypeEnum", xmlNamespacedd).InnerText;
          // The colour comes from the description. MarkerColor "Black" with type "ink" gives
          // "Black ink", which becomes "black" once lower-cased, with "ink" removed and trimmed.
          // This lower-case value is what LoadSuppliesList compares against.
          supplyAux.ColorantValue = supplyAux.Description.ToLower().Replace("ink", "").Trim();
          supplyAux.MaxCapacity = Convert.ToInt32(consumableNode.SelectSingleNode("dd:SupplyFillLevel", xmlNamespacedd).InnerText);
          supplyAux.StatusRemain = Convert.ToInt32(consumableNode.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", xmlNamespacedd).InnerText);
          supplyAux.Type = SupplyType.Ink;
          supplyAux.Unit = 15;
          supplyAux.SerialNumber = consumableNode.SelectSingleNode("dd:SupplySerialNumber", xmlNamespacedd).InnerText;

          //calculate supply level with unit
          if (supplyAux.StatusRemain > 0 && supplyAux.MaxCapacity != 0)
          {
            // Level is set only when some ink remains and the fill level is non-zero; otherwise
            // Level keeps its default. Example: fill level 200 and 40 percent remaining give 200 *
            // 40 / 100 = 80, and the int cast drops any fraction.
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
          // MaxCapacity is overwritten with -2 after it has served in the level calculation, so
          // the fill level read from the XML is not kept on the supply.
          supplyAux.MaxCapacity = -2;
          SupplyList.Add(supplyAux);
        }
      }

      return SupplyList;
    }

    /// <summary>
    /// Builds one supply from SNMP reads by appending the supply index to each OID; it does not
    /// touch either XML document.
    /// </summary>
    private Supply GetSupply(int index)
    {
      Supply supply = new Supply();

      supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + index.ToString(), printerDevice);
      supply.ColorantValue = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + index.ToString(), printerDevice).ToString();
      supply.Description = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), printerDevice).ToString();
      supply.ClientControlID = OidDescriptionInitial + index.ToString();
      supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + index.ToString(), printerDevice);
      supply.MaxCapacity = -2;

      // CalcStatusSupply is called once Level and MaxCapacity are set, before Type and Unit are
      // assigned, so those two still hold their defaults at that point.
      supply.CalcStatusSupply();

      supply.PartNumber = string.Empty;
      supply.SerialNumber = string.Empty;

      supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + index.ToString(), printerDevice);
      supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + index.ToString(), printerDevice);

      // The part number is the last space-separated word of the description, kept only if it is
      // exactly six characters and fits the pattern of two non-space characters, three digits and
      // one non-space character. A description ending in "AB123C" would give AB123C. If the
      // description has no space, LastIndexOf returns -1 and Substring throws, and the catch
      // leaves PartNumber empty.
      try
      {
        int index_first_letter = supply.Description.LastIndexOf(" ");
        int length = supply.Description.Length - index_first_letter;
        string substr = supply.Description.Substring(index_first_letter, length).Trim();
        Regex rgx = new Regex("\\S\\S\\d\\d\\d\\S");
        if (rgx.IsMatch(substr) && substr.Length == 6) { supply.PartNumber = substr; } else { supply.PartNumber = string.Empty; }
      }
      catch { supply.PartNumber = string.Empty; }

      return supply;
    }



  }
}
