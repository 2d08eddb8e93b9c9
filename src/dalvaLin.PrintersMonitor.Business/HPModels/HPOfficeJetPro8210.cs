/*
 * Reads page counters and ink supply data for one printer model from two XML status documents and
 * merges them into the counters and supplies that the base statistics class loads. The constructor
 * fetches both documents once, and each Load method then reads the copy it needs. LoadCountersList
 * adjusts the base counters and then adds impression counts for each printer subunit.
 * LoadSuppliesList keeps the base supply entries and copies serial number, part number and
 * remaining percentage from each matching consumable onto them. A lookup failure while matching
 * supplies is swallowed, but one while reading counters is not.
 */
using torrelio.SharedKernel.Exceptions;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    //H[P](P) OfficeJet Pro 8210
    public class HPOfficeJetPro8210 : HPStatistics
    {
        #region [ Constructors ]

        /// <summary>
        /// Product usage document, fetched once in the constructor and read only by
        /// LoadCountersList.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable configuration document, fetched once in the constructor and read only by
        /// LoadSuppliesList.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// Both documents are requested here, before any Load call, so counters and supplies come
        /// from the same snapshot taken when the object is built.
        /// </summary>
        public HPOfficeJetPro8210(PrinterDevice printerDevice)
        {
            this.Printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
            var helper = new HPXmlHelper(this.Printer);
            this._xmlDoc = helper.GetProductUsageDyn();
            this._xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

        #endregion

        #region [ Methods ]

        public override void LoadCountersList()
        {

            // The base counters must exist first, because the loop below changes the IBMTotal
            // entries it produced.
            base.LoadCountersList();

            foreach (var item in this.Printer.CountersList)
            {
                if (item.Type == CounterType.IBMTotal)
                {
                    // IBMTotal keeps only its Total, and its Mono and Color parts are reset to
                    // zero.
                    item.Mono = item.Color = 0;
                }
            }

            XmlNamespaceManager namespaceManagerDocProductUsageDyn = new XmlNamespaceManager(this._xmlDoc.NameTable);
            namespaceManagerDocProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            // Two managers share one name table, one for the element paths and one for the
            // dictionary children looked up under each subunit.
            XmlNamespaceManager namespaceManagerDD = new XmlNamespaceManager(this._xmlDoc.NameTable);
            namespaceManagerDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Each PrinterSubunit adds three counters. A missing child node makes InnerText throw,
            // and nothing in this method catches it.
            foreach (XmlNode item in this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", namespaceManagerDocProductUsageDyn))
            {
                Counter counter = new Counter(CounterType.Total);
                counter.Mono = Convert.ToInt32(item.SelectSingleNode("dd:MonochromeImpressions", namespaceManagerDD).InnerText);
                counter.Color = Convert.ToInt32(item.SelectSingleNode("dd:ColorImpressions", namespaceManagerDD).InnerText);
                // The total is summed here rather than read, so 700 mono plus 300 color gives
                // 1000.
                counter.Total = counter.Mono + counter.Color;

                Statistic.AddCounter(this.Printer, counter);

                counter = new Counter(CounterType.Total_eq_A4);
                // A4-equivalent values can be fractional, so they are parsed with the invariant
                // culture ('.' as decimal point) and then truncated: "1234.9" becomes 1234. Each
                // part is read on its own, so Total need not equal Mono plus Color.
                counter.Total = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", namespaceManagerDD).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", namespaceManagerDD).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", namespaceManagerDD).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(this.Printer, counter);

                counter = new Counter(CounterType.DuplexSheets);
                // Duplex sheets are stored only as a Total.
                counter.Total = Convert.ToInt32(item.SelectSingleNode("dd:DuplexSheets", namespaceManagerDD).InnerText);
                Statistic.AddCounter(this.Printer, counter);
            }

        }

        public override void LoadSuppliesList()
        {

            base.LoadSuppliesList();

            foreach (var supply in this.Printer.SuppliesList)
            {
                //HP can provide the value in percentage, so when we receive the percentage we have to make sure that MaxCapacity is -2
                //and we need to calculate the Remaining quantity base on the percentage. If we can't the we will use the percentage in the
                //Remaining quantity and discard it.
                if (supply.Type == SupplyType.Ink || supply.Type == SupplyType.Toner)
                {
                    // Only the ink and toner entries from the base get the -2 marker here. Any
                    // entry updated further down gets it as well.
                    supply.MaxCapacity = -2;
                }
            }

            // The empty catch stops matching at the first exception, such as a missing node or a
            // null colorant. Entries updated before that keep their new values, and the rest stay
            // as the base loaded them.
            try
            {

                XmlNamespaceManager namespaceManagerDocProductUsageDyn = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
                namespaceManagerDocProductUsageDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

                XmlNamespaceManager namespaceManagerDD = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
                namespaceManagerDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode item in this._xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", namespaceManagerDocProductUsageDyn))
                {
                    // This supply is only a carrier for values to copy onto listed entries. It is
                    // never added to the printer itself.
                    Supply supply = new Supply();
                    string typeDescription = item.SelectSingleNode("dd:ConsumableTypeEnum", namespaceManagerDD).InnerText;
                    supply.Description = typeDescription;
                    // The match is case-insensitive. Entries without "ink" keep the default Type,
                    // so they can only match listed supplies of that type.
                    if (typeDescription.ToLower().Contains("ink"))
                    {
                        supply.Type = SupplyType.Ink;
                    }

                    // Consumables whose type contains "print" skip the detail reads, so their
                    // serial, part number, level and colorant stay unset.
                    if (!typeDescription.ToLower().Contains("print"))
                    {
                        supply.SerialNumber = item.SelectSingleNode("dd:SerialNumber", namespaceManagerDD).InnerText;
                        supply.PartNumber = item.SelectSingleNode("dd:ProductNumber", namespaceManagerDD).InnerText;
                        supply.StatusRemain = Convert.ToInt32(item.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", namespaceManagerDD).InnerText);
                        string tipo = item.SelectSingleNode("dd:ConsumableIcon/dd:Label", namespaceManagerDD).InnerText.ToLower();
                        switch (tipo)
                        {
                            case "k":
                                supply.ColorantValue = "Black";
                                break;
                            case "c":
                                supply.ColorantValue = "Cyan";
                                break;
                            case "m":
                                supply.ColorantValue = "Magenta";
                                break;
                            case "y":
                                supply.ColorantValue = "Yellow";
                                break;
                            // A label other than k, c, m or y leaves ColorantValue unset.
                            default:
                                break;
                        }
                    }

                    foreach (var listedSupply in this.Printer.SuppliesList)
                    {
                        // Type and colorant are compared without regard to case. Every listed
                        // supply that matches is updated, not only the first one.
                        if (listedSupply.Type == supply.Type && listedSupply.ColorantValue.ToLower() == supply.ColorantValue.ToLower())
                        {
                            listedSupply.SerialNumber = supply.SerialNumber;
                            listedSupply.PartNumber = supply.PartNumber;
                            listedSupply.StatusRemain = supply.StatusRemain;
                            listedSupply.MaxCapacity = -2;
                        }
                    }
                }
            }
            catch
            {
            }

        }

        #endregion
    }
}
