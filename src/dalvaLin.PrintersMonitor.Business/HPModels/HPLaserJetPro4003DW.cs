/*
 * Reads a monochrome duplex printer partly over SNMP and partly from a product usage XML document.
 * The constructor fetches that document once through HPXmlHelper. Capability flags are fixed
 * values, the firmware is one raw SNMP string, and supplies fill in part and serial numbers for
 * the first black toner entry. LoadCountersList lets HPDefaultModel add its counters, then walks
 * the usage-by-media entries of the XML. It adds one counter per recognised paper size, with
 * Total, Mono and Color taken from the document. The XML is never fetched again, so counters
 * reflect the document as it was when the object was created.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetPro4003DW : HPStatistics
    {
        /// <summary>
        /// Usage document loaded in the constructor and read only by LoadCountersList.
        /// </summary>
        private XmlDocument _xmlDoc;

        #region Constructors

            /// <summary>
            /// Creating the object already costs a network fetch. The device is set and logged, and
            /// then HPXmlHelper uses it to get the usage document.
            /// </summary>
            public HPLaserJetPro4003DW(PrinterDevice printerDevice)
            {
                Device = printerDevice;
                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");

                var hpXmlHelper = new HPXmlHelper(Device);
                _xmlDoc = hpXmlHelper.GetProductUsageDyn();
            }

        #endregion

        #region Public Methods

            /// <summary>
            /// The capability flags are constants for this model; only duplex is true.
            /// </summary>
            public override void GetIsCopier()
            {
                Device.IsCopier = false;
            }

            public override void GetIsDuplex()
            {
                Device.IsDuplex = true;
            }

            public override void GetIsColor()
            {
                Device.IsColor = false;
            }

            public override void GetIsFax()
            {
                Device.IsFax = false;
            }

            public override void GetIsScan()
            {
                Device.IsScan = false;
            }

            /// <summary>
            /// Returns the raw string of one SNMP read; any exception gives an empty string.
            /// </summary>
            public override string GetFirmwareVersion()
            {
                try
                {
                    return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device).ToString();
                }
                catch { return string.Empty; }
            }

            public override void LoadSuppliesList()
            {
                base.LoadSuppliesList();

                // Because of the break, only the first TonerBlack entry is updated; later black
                // toner entries keep what the base loader set.
                foreach (var item in Device.SuppliesList)
                {
                    if (item.Type == SupplyType.TonerBlack)
                    {
                        var oid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Device).ToString();
                        // The part number is the text from the first 'w', matched
                        // case-insensitively: a reply of "Toner W1234" gives "W1234". If there is
                        // no 'w', the part number stays as the base loader left it.
                        var index = oid.ToLower().IndexOf("w");
                        if (index >= 0)
                        {
                            item.PartNumber = oid.Substring(index);
                        }
                        // The toner serial is read from its own OID and stored exactly as
                        // returned, without trimming.
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", Device).ToString();
                        break;
                    }
                }
            }

            public override void LoadCountersList()
            {
                // The default engine adds its counters before the XML-based paper-size counters
                // below.
                var engineCounters = new HPDefaultModel(Device);
                engineCounters.LoadCountersList();

                // Two managers share the document's name table. The pudyn prefix resolves the
                // usage document elements, and the dd prefix resolves the dictionary elements
                // inside each media entry. Each query below uses the manager that declares its
                // prefix.
                XmlNamespaceManager nsManager =
                    new XmlNamespaceManager(_xmlDoc.NameTable);

                nsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

                XmlNamespaceManager nsManager2 =
                    new XmlNamespaceManager(_xmlDoc.NameTable);

                nsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode subunitNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsManager))
                {
                    foreach (XmlNode media in subunitNode.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsManager))
                    {
                        // Each media entry must hold MediaSizeName, TotalImpressions and
                        // MonochromeImpressions in the dd namespace, with numeric impressions.
                        // Otherwise SelectSingleNode returns null or Convert.ToInt32 throws, and
                        // nothing here catches it.
                        var mediaSizeName = media.SelectSingleNode("dd:MediaSizeName", nsManager2).InnerText.ToLower();
                        // The size name is compared in lower case against six fixed names, and any
                        // other size is skipped without a counter. Each case maps to its own
                        // counter type, with the custom size going to PrintUStatement.
                        switch (mediaSizeName)
                        {
                            case "na_letter_8.5x11in":
                                var totalLetter = Convert.ToInt32(media.SelectSingleNode("dd:TotalImpressions", nsManager2).InnerText);
                                var monoLetter = Convert.ToInt32(media.SelectSingleNode("dd:MonochromeImpressions", nsManager2).InnerText);
                                // Color is the remainder: Total 150 with Monochrome 150 gives
                                // Color 0, and Total 150 with Monochrome 100 gives Color 50.
                                var colorLetter = totalLetter - monoLetter;
                                // A size with zero total impressions is not added, so unused paper
                                // sizes leave no counter behind.
                                if (totalLetter > 0)
                                {
                                    // A new Counter is passed to Statistic.AddCounter for each
                                    // matching media node, so every node processed adds its own
                                    // entry.
                                    var counter = new Counter(Monitor.Business.Counters.CounterType.PrintLetter);
                                    counter.Total = totalLetter;
                                    counter.Mono = monoLetter;
                                    counter.Color = colorLetter;
                                    Statistic.AddCounter(Device, counter);
                                }
                                break;
                            case "na_legal_8.5x14in":
                                var totalLegal = Convert.ToInt32(media.SelectSingleNode("dd:TotalImpressions", nsManager2).InnerText);
                                var monoLegal = Convert.ToInt32(media.SelectSingleNode("dd:MonochromeImpressions", nsManager2).InnerText);
                                var colorLegal = totalLegal - monoLegal;
                                if (totalLegal > 0)
                                {
                                    var counter = new Counter(Monitor.Business.Counters.CounterType.PrintLegal);
                                    counter.Total = totalLegal;
                                    counter.Mono = monoLegal;
                                    counter.Color = colorLegal;
                                    Statistic.AddCounter(Device, counter);
                                }
                                break;
                            case "iso_a4_210x297mm":
                                var totalA4 = Convert.ToInt32(media.SelectSingleNode("dd:TotalImpressions", nsManager2).InnerText);
                                var monoA4 = Convert.ToInt32(media.SelectSingleNode("dd:MonochromeImpressions", nsManager2).InnerText);
                                var colorA4 = totalA4 - monoA4;
                                if (totalA4 > 0)
                                {
                                    var counter = new Counter(Monitor.Business.Counters.CounterType.PrintA4);
                                    counter.Total = totalA4;
                                    counter.Mono = monoA4;
                                    counter.Color = colorA4;
                                    Statistic.AddCounter(Device, counter);
                                }
                                break;
                            case "iso_a5_148x210mm":
                                var totalA5 = Convert.ToInt32(media.SelectSingleNode("dd:TotalImpressions", nsManager2).InnerText);
                                var monoA5 = Convert.ToInt32(media.SelectSingleNode("dd:MonochromeImpressions", nsManager2).InnerText);
                                var colorA5 = totalA5 - monoA5;
                                if (totalA5 > 0)
                                {
                                    var counter = new Counter(Monitor.Business.Counters.CounterType.PrintA5);
                                    counter.Total = totalA5;
                                    counter.Mono = monoA5;
                                    counter.Color = colorA5;
                                    Statistic.AddCounter(Device, counter);
                                }
                                break;
                            case "iso_a6_105x148mm":
                                var totalA6 = Convert.ToInt32(media.SelectSingleNode("dd:TotalImpressions", nsManager2).InnerText);
                                var monoA6 = Convert.ToInt32(media.SelectSingleNode("dd:MonochromeImpressions", nsManager2).InnerText);
                                var colorA6 = totalA6 - monoA6;
                                if (totalA6 > 0)
                                {
                                    var counter = new Counter(Monitor.Business.Counters.CounterType.PrintA6);
                                    counter.Total = totalA6;
                                    counter.Mono = monoA6;
                                    counter.Color = colorA6;
                                    Statistic.AddCounter(Device, counter);
                                }
                                break;
                            // The lower-cased name "custom" is recorded as PrintUStatement, using
                            // the same Total, Mono and Color rule as the named sizes.
                            case "custom":
                                var totalUStatement = Convert.ToInt32(media.SelectSingleNode("dd:TotalImpressions", nsManager2).InnerText);
                                var monoUStatement = Convert.ToInt32(media.SelectSingleNode("dd:MonochromeImpressions", nsManager2).InnerText);
                                var colorUStatement = totalUStatement - monoUStatement;
                                if (totalUStatement > 0)
                                {
                                    var counter = new Counter(Monitor.Business.Counters.CounterType.PrintUStatement);
                                    counter.Total = totalUStatement;
                                    counter.Mono = monoUStatement;
                                    counter.Color = colorUStatement;
                                    Statistic.AddCounter(Device, counter);
                                }
                                break;
                        }
                    }
                }
            }
        #endregion
    }
}
