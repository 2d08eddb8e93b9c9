/*
 * Collects usage counters and ink levels for one printer by combining SNMP reads with a product
 * usage XML document that the constructor fetches once through HPXmlHelper and keeps in _xmlDoc.
 * LoadCountersList first reads paired mono and color SNMP values, then walks the XML subunits for
 * pony express, printer, media, scan and fax figures. LoadSuppliesList turns each ink consumable
 * in the same document into a Supply. Both methods read _xmlDoc, so the constructor's fetch must
 * have produced a document before either runs. Every result is handed to Statistic together with
 * printerDevice.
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

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficeJet8100 : HPStatistics
    {
        /// <summary>
        /// Product usage XML, fetched once in the constructor and queried by both load methods, so
        /// its values describe the device as it was at construction rather than at the time of the
        /// later calls.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPOfficeJet8100(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            var hpXmlHelper = new HPXmlHelper(this.printerDevice);
            // Only the XML document is taken here; the SNMP counters are read later, on every call
            // to LoadCountersList.
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // One variable is reused for every counter, but each block assigns a fresh Counter
            // before filling it, so no value from one block carries into the next.
            Counter counter;
            counter = new Counter(CounterType.Top_Top_Tot_Mono_Copies);//Total_Copies
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.26.0", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.1.26.0", printerDevice);
            // Total is derived, not read: Mono 1200 and Color 300 give Total 1500. The six SNMP
            // blocks share this shape and differ only in their OID pair and counter type.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Top_Top_Tot_Mono_Scans);//Scanned_Pages
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.27.0", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.1.27.0", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Top_Pane_4_Mono_Copies);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.26.0", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.26.0", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Top_Pane_9_Mono_Scans);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.27.0", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.27.0", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Impressions_Mono_Copies);
            // In this pair and the next, the mono and color OIDs differ in more than one arc,
            // unlike the four blocks above, so they cannot be produced from a single template by
            // swapping one number.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.10.26.0", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.6.26.0", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Impressions_Mono_Scans);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.10.27.0", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.6.27.0", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Both managers share the document's name table: nsmgr binds pudyn for the structural
            // path segments and nsmgr2 binds dd for the leaf values. Each query must use the
            // manager that defines its prefix, because an unregistered prefix makes the XPath call
            // throw.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            //PonyExpressSubunit
            counter = new Counter(CounterType.Pony_Scans);
            // Only Total is set for this counter. With several subunits the loop overwrites Total
            // each time, so the last one wins. With none, the counter is still added, carrying
            // whatever Total the Counter was constructed with.
            XmlNodeList lpPE = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PonyExpressSubunit", nsmgr);
            foreach (XmlNode nPE in lpPE)
            {
                // Convert.ToInt32 needs whole-number text. If the PECounter element is missing,
                // SelectSingleNode returns null and the InnerText access throws, which stops the
                // rest of LoadCountersList.
                counter.Total = Convert.ToInt32(nPE.SelectSingleNode("pudyn:PECounter", nsmgr).InnerText);
            }
            Statistic.AddCounter(printerDevice, counter);

            //PrinterSubunit
            XmlNodeList lpPS = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr);
            foreach (XmlNode nPS in lpPS)
            {
                counter = new Counter(CounterType.Top_Top_Pag_Total_Prints);
                // A4-equivalent values can be fractional, so they are parsed as double with the
                // invariant culture (a dot as decimal separator whatever the machine's locale) and
                // then truncated: 1234.9 becomes 1234. Here Total comes from the document rather
                // than being summed.
                counter.Total = (int)Convert.ToDouble(nPS.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(nPS.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(nPS.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Impressions_Prints);
                // Raw impression counts are parsed as integers, so text such as 12.5 raises a
                // FormatException. Total is then the sum: Mono 800 and Color 200 give 1000.
                counter.Mono = Convert.ToInt32(nPS.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                counter.Color = Convert.ToInt32(nPS.SelectSingleNode("dd:ColorImpressions", nsmgr2).InnerText);
                counter.Total = counter.Color + counter.Mono;
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.TwoSideSheets);
                // Only a total is recorded for duplex sheets; Mono and Color keep whatever values
                // the Counter was constructed with.
                counter.Total = Convert.ToInt32(nPS.SelectSingleNode("dd:DuplexSheets", nsmgr2).InnerText);
                Statistic.AddCounter(printerDevice, counter);
                // The path is absolute, so it gathers UsageByMedia nodes under every
                // PrinterSubunit, not only under nPS. With one PrinterSubunit the two sets are the
                // same; with more than one, each media counter is added once per PrinterSubunit.
                XmlNodeList lp2 = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsmgr);
                foreach (XmlNode nUM in lp2)
                {
                    // Media names are lowercased before matching, so case in the document does not
                    // matter, and a size not listed here is skipped without a counter. Each case
                    // derives Color as Total minus Mono: Total 500 and Mono 420 give Color 80.
                    switch (nUM.SelectSingleNode("dd:MediaSizeName", nsmgr2).InnerText.ToLower())
                    {
                        case "na_letter_8.5x11in":
                            counter = new Counter(CounterType.Top_Pane_8_1_Carta);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "na_legal_8.5x14in":
                            counter = new Counter(CounterType.Top_Pane_7_1_Oficio);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a4_210x297mm":
                            counter = new Counter(CounterType.Top_Pane_10_Mono_A4_Paper);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a3_297x420mm":
                            counter = new Counter(CounterType.Top_Pane_9_Color_A3_Paper);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a5_148x210mm":
                            counter = new Counter(CounterType.Top_Pane_9_Color_A5_Paper);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "na_executive_7.25x10.5in":
                            counter = new Counter(CounterType.Top_Pane_8_1_Executiva);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "jis_b5_182x257mm":
                            // This case and the next map to the same counter type, so a device
                            // that reports both sizes adds two counters of that type.
                            counter = new Counter(CounterType.Pages_5_HP_5_mono);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "jpn_hagaki_100x148mm":
                            counter = new Counter(CounterType.Pages_5_HP_5_mono);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a6_105x148mm":
                            counter = new Counter(CounterType.Pages_10_mono);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_c5_162x229mm":
                            counter = new Counter(CounterType.Pages_14_mono);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_c6_114x162mm":
                            counter = new Counter(CounterType.Pages_15_mono);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "custom":
                            counter = new Counter(CounterType.Pages_Colorblack);
                            counter.Total = Convert.ToInt32(nUM.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                            counter.Mono = Convert.ToInt32(nUM.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                    }
                }
            }
            //ScanApplicationSubunit
            XmlNodeList xmlScanApp = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScanApplicationSubunit", nsmgr);
            foreach (XmlNode nSA in xmlScanApp)
            {
                // The scan total sums three destinations: 10 images to email, 5 to folder and 20
                // to host give 35. All three elements must be present, since a missing one throws.
                counter = new Counter(CounterType.Scans_5);
                counter.Total = Convert.ToInt32(nSA.SelectSingleNode("dd:ImagesSentToEmail", nsmgr2).InnerText);
                counter.Total = counter.Total + Convert.ToInt32(nSA.SelectSingleNode("dd:ImagesSentToFolder", nsmgr2).InnerText);
                counter.Total = counter.Total + Convert.ToInt32(nSA.SelectSingleNode("dd:ScanToHostImages", nsmgr2).InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }
            //FaxApplicationSubunit
            XmlNodeList xmlFaxApp = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:FaxApplicationSubunit", nsmgr);
            foreach (XmlNode nFA in xmlFaxApp)
            {
                // Each fax subunit yields two total-only counters: printed fax impressions and
                // sent fax images.
                counter = new Counter(CounterType.TOP_Pane_No_2_Fax_Pages);
                counter.Total = Convert.ToInt32(nFA.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                Statistic.AddCounter(printerDevice, counter);
                counter = new Counter(CounterType.S_Fax_Faxes);
                counter.Total = Convert.ToInt32(nFA.SelectSingleNode("dd:TotalImagesSent", nsmgr2).InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }
        }

        /// <summary>
        /// Reads the same _xmlDoc fetched at construction. A consumable whose type text does not
        /// contain ink is skipped entirely.
        /// </summary>
        public override void LoadSuppliesList()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Declared outside the loop but reassigned before it is read, so a previous
            // consumable's value never reaches the next one.
            double niveltotal = 0;
            XmlNodeList lpPE = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", nsmgr);
            foreach (XmlNode nPE in lpPE)
            {
                Supply consumable = new Supply();
                if (nPE.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText.Contains("ink"))
                {
                    consumable.Description = nPE.SelectSingleNode("dd:MarkerColor", nsmgr2).InnerText + " " + nPE.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText;
                    // ColorantValue is the lowercased description with ink removed and no
                    // trimming. MarkerColor Cyan with type ink gives Description "Cyan ink" and
                    // ColorantValue "cyan" followed by a space.
                    consumable.ColorantValue = consumable.Description.ToLower().Replace("ink", "");
                    // The fill level sits in MaxCapacity only long enough to compute Level below;
                    // afterwards it is replaced with -2.
                    consumable.MaxCapacity = Convert.ToInt32(nPE.SelectSingleNode("dd:SupplyFillLevel", nsmgr2).InnerText);
                    consumable.StatusRemain = Convert.ToInt32(nPE.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nsmgr2).InnerText);
                    consumable.Type = SupplyType.Ink;
                    consumable.Unit = 15;
                    consumable.SerialNumber = nPE.SelectSingleNode("dd:SupplySerialNumber", nsmgr2).InnerText;

                    // Level is set only when some percentage remains and the fill level is
                    // non-zero. An empty or unreported cartridge keeps the Level the Supply was
                    // created with.
                    if (consumable.StatusRemain > 0 && consumable.MaxCapacity != 0)
                    {
                        // Level is the fill level scaled by the remaining percentage: fill level
                        // 80 at 50 percent gives 40.
                        niveltotal = (consumable.MaxCapacity * consumable.StatusRemain / 100);
                        if (niveltotal.GetType().IsValueType)
                        {
                            consumable.Level = (int)niveltotal;
                        }
                        else
                        {
                            consumable.Level = consumable.StatusRemain;
                        }
                    }

                    // Because the fill level is overwritten after use, the stored supply carries
                    // -2 rather than the device value.
                    consumable.MaxCapacity = -2;
                    Statistic.AddSupply(printerDevice, consumable);
                }
            }
        }
    }
}
