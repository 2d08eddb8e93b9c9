/*
 * Reads an OfficeJet Pro 7740 from two LEDM XML documents, product usage and product config, which
 * the constructor fetches once, and from Printer MIB rows over SNMP. Firmware is the Revision
 * taken from the config document. Supplies take level and capacity from the table row that matches
 * their list position, then a part number from the description row picked by colorant.
 * LoadCountersList builds on base.LoadCountersList with XML-derived main, media-size, duplex and
 * scanner counters. It also clears mono and colour on TotalImpressions and replaces the base scan
 * and fax counters with one combined scan count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPOfficeJetPro7740 : HPStatistics
{
    /// <summary>
    /// Product usage document; only LoadCountersList queries it.
    /// </summary>
    private XmlDocument _xmlDoc;
    /// <summary>
    /// Product config document; only GetFirmwareVersion reads it.
    /// </summary>
    private XmlDocument _xmlDocProductConfigDyn;

    public HPOfficeJetPro7740(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        // Both documents are fetched here, so every later read reflects the printer's state when
        // this object was built, not when a Load method runs.
        var xmlHelper = new HPXmlHelper(this.printerDevice);
        _xmlDoc = xmlHelper.GetProductUsageDyn();
        _xmlDocProductConfigDyn = xmlHelper.GetProductConfigDyn();
    }

    /// <summary>
    /// Only the colour flag is overridden in this model; the other capability checks stay with
    /// HPStatistics.
    /// </summary>
    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override string GetFirmwareVersion()
    {
        var firmwareVersion = string.Empty;

        var nsPrdDyn2 = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
        // The root element and ProductInformation use namespaces with different dates, so one
        // manager has to carry both prefixes plus dd for the XPath below.
        nsPrdDyn2.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
        nsPrdDyn2.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
        nsPrdDyn2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        var nsDD = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
        // A separate manager holding only dd is enough for the relative Revision lookup inside
        // each Version node.
        nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        // If several Version nodes match, the last Revision read wins; none leaves the empty
        // string.
        foreach (XmlNode Info in _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", nsPrdDyn2))
        {
            // A Version node with no Revision child makes SelectSingleNode return null, and
            // InnerText then throws out of this method.
            firmwareVersion = Info.SelectSingleNode("dd:Revision", nsDD).InnerText;
        }

        return firmwareVersion;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        var maxCapacityPattern = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        var levelPattern = ".1.3.6.1.2.1.43.11.1.1.9.1.";

        // Supply n reads row n+1 of the supply table; a zero max capacity throws.
        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            // Indexing by list position ties each supply to a table row, so the order of
            // SuppliesList from the base load decides which row it reads.
            var item = printerDevice.SuppliesList[i];

            item.MaxCapacity = SnmpHelper.GetResponseInt32(
                maxCapacityPattern + Convert.ToString(i + 1), printerDevice);
            item.Level = SnmpHelper.GetResponseInt32(
                levelPattern + Convert.ToString(i + 1), printerDevice);
            // Integer arithmetic truncates, e.g. level 45 of capacity 90 gives 4500 / 90 = 50, and
            // level 7 of 30 gives 23.
            item.StatusRemain = (item.Level * 100) / item.MaxCapacity;
        }

        // Part number is the last space-separated word of the supply description OID, e.g. "HP
        // 952XL" gives "952XL".
        foreach (var item in printerDevice.SuppliesList)
        {
            // MaxCapacity is overwritten only after the loop above has used the real value for
            // StatusRemain, so the raw capacity is not kept.
            item.MaxCapacity = -2;

            // This loop matches on ColorantValue, not list position, and each colour reads a fixed
            // description row: cyan 1, magenta 2, yellow 3, black 4.
            if (item.ColorantValue.ToLower().Contains("cyan"))
            {
                var cyanPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice)
                    .ToString().Split(' ');
                // Split drops no empty entries, so a description ending in a space yields an empty
                // part number; one with no space yields the whole text.
                item.PartNumber = cyanPartNumber[cyanPartNumber.Length - 1];
            }

            if (item.ColorantValue.ToLower().Contains("magenta"))
            {
                var magentaPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice)
                    .ToString().Split(' ');
                item.PartNumber = magentaPartNumber[magentaPartNumber.Length - 1];
            }

            if (item.ColorantValue.ToLower().Contains("yellow"))
            {
                var yellowPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice)
                    .ToString().Split(' ');
                item.PartNumber = yellowPartNumber[yellowPartNumber.Length - 1];
            }

            // Non-black supplies stop here; only black reaches the block below.
            if (!item.ColorantValue.ToLower().Contains("black")) continue;
            {
                var blackPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice)
                    .ToString().Split(' ');
                item.PartNumber = blackPartNumber[blackPartNumber.Length - 1];
            }
        }
    }

    public override void LoadCountersList()
    {
        // The base counters are loaded first because the TotalImpressions reset and the scan and
        // fax removal further down act on what it added.
        base.LoadCountersList();

        var nsPudn = new XmlNamespaceManager(_xmlDoc.NameTable);
        nsPudn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

        var nsDD = new XmlNamespaceManager(_xmlDoc.NameTable);
        nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");


        //TotalImpressions è pegando a counterType Mono e color
        foreach (XmlNode Info in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsPudn))
        {
            // MainCounter total is derived, e.g. mono 800 + colour 200 gives 1000; non-integer
            // text throws.
            var total = new Counter(CounterType.MainCounter)
            {
                Mono = Convert.ToInt32(
                    Info.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText),
                Color = Convert.ToInt32(
                    Info.SelectSingleNode("dd:ColorImpressions", nsDD).InnerText),
            };
            total.Total = total.Mono + total.Color;
            // One MainCounter is added for each PrinterSubunit node. A missing mono or colour node
            // throws and ends the whole load with only the earlier counters added.
            Statistic.AddCounter(printerDevice, total);
        }

        //Total A4/A3
        foreach (XmlNode Info in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsPudn))
        {
            // Media names are compared lower-cased; sizes other than letter, A4 and A3 are not
            // counted.
            switch (Info.SelectSingleNode("dd:MediaSizeName", nsDD).InnerText.ToLower())
            {
                // Letter-size impressions are recorded under TotalCarta. In every case, a missing
                // TotalImpressions node throws out of LoadCountersList.
                case "na_letter_8.5x11in":
                    var oficio = new Counter(CounterType.TotalCarta)
                    {
                        Total = Convert.ToInt32(
                            Info.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText),
                    };
                    Statistic.AddCounter(printerDevice, oficio);
                    break;
                case "iso_a4_210x297mm":
                    var a4 = new Counter(CounterType.TotalA4Impressions)
                    {
                        Total = Convert.ToInt32(
                            Info.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText),
                    };
                    Statistic.AddCounter(printerDevice, a4);
                    break;
                case "iso_a3_297x420mm":
                    var a3 = new Counter(CounterType.TotalA3Impressions)
                    {
                        Total = Convert.ToInt32(
                            Info.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText),
                    };
                    Statistic.AddCounter(printerDevice, a3);
                    break;
            }
        }

        //Duplex Counter
        foreach (XmlNode Info in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsPudn))
        {
            // One duplex counter is added for each PrinterSubunit node; a subunit without
            // DuplexSheets throws, like the other unguarded lookups.
            var duplex = new Counter(CounterType.DuplexSheetCount)
            {
                Total = Convert.ToInt32(
                    Info.SelectSingleNode("dd:DuplexSheets", nsDD).InnerText),
            };

            Statistic.AddCounter(printerDevice, duplex);
        }

        //Para colocar o TotalImpressions no ColorMono taem uma contagem na SNMP, mas foi alterada essa lógica para evitar erros por já estar capturando pelo LEDM

        foreach (var counter in printerDevice.CountersList)
            if (counter.Type == CounterType.TotalImpressions)
            {
                // Mono and colour are cleared so they are not reported alongside the XML-derived
                // MainCounter split.
                counter.Mono = 0;
                counter.Color = 0;
            }

        //Remove Adf scan, Fax and Flat scan counters
        foreach (var counter in new List<Counter>(printerDevice.CountersList))
        {
            // The loop walks a copy of the list, so removing from CountersList does not break
            // enumeration. The three checks are independent, and each counter matches at most one
            // type.
            if (counter.Type == CounterType.AdfScanCount)
                printerDevice.CountersList.Remove(counter);

            if (counter.Type == CounterType.FaxCount)
                printerDevice.CountersList.Remove(counter);

            if (counter.Type == CounterType.FlatScanCount)
                printerDevice.CountersList.Remove(counter);
        }

        //Scanner
        foreach (XmlNode Info in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsPudn))
        {
            // This runs after the removal above, so this XML-based FlatScanCount survives. It sums
            // ADF, flatbed and duplex images, e.g. 100 + 40 + 10 gives 150.
            var scanner = new Counter(CounterType.FlatScanCount)
            {
                Total = Convert.ToInt32(
                    Info.SelectSingleNode("dd:AdfImages", nsDD).InnerText),
            };
            scanner.Total += Convert.ToInt32(Info.SelectSingleNode("dd:FlatbedImages", nsDD).InnerText);
            scanner.Total += Convert.ToInt32(Info.SelectSingleNode("dd:DuplexSheets", nsDD).InnerText);
            // One combined scan counter is added for each ScannerEngineSubunit node; if any of the
            // three nodes is missing, it throws before anything is added.
            Statistic.AddCounter(printerDevice, scanner);
        }
    }
}
