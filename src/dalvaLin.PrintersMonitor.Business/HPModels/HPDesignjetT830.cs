/*
 * Describes an HP DesignJet plotter that also scans, reading most of its data from LEDM XML
 * documents fetched once in the constructor. Supplies are built directly from the consumable
 * configuration XML instead of the base class: printheads are skipped, and label codes are mapped
 * to colour names. Counters come from the default HP model and the scan XML, with the default load
 * run a second time. Each Utility total then gets square-feet and square-metre counters, converted
 * as in the T730.
 */
using System;
using System.Linq;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignjetT830 : HPStatistics
    {
        private XmlDocument _xmlDoc;

        private XmlDocument _xmlDocProductConfigDyn;

        private XmlDocument _xmlDocConsumableConfigDyn;

        private object _consumableTypeEnum;
        

        public HPDesignjetT830(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // All three documents are fetched here, before any list is loaded. LoadSuppliesList
            // depends on the consumable configuration one.
            var helper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = helper.GetProductUsageDyn();
            _xmlDocProductConfigDyn = helper.GetProductConfigDyn();
            _xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            XmlNamespaceManager nsConsumableConfigDyn = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsConsumableConfigDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager nsDD = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Each ConsumableInfo node becomes at most one supply, added through
            // Statistic.AddSupply.
            foreach (XmlNode xmlConsumableConfig in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsConsumableConfigDyn))
            {
                var item = new Supply();
                var auxType = xmlConsumableConfig.SelectSingleNode("dd:ConsumableTypeEnum", nsDD).InnerText;
                var colorLetter = xmlConsumableConfig.SelectSingleNode("dd:ConsumableLabelCode", nsDD).InnerText;

                item.Description = auxType;

                // Entries whose type text contains "ink" are marked as ink; Type is not set here
                // for any other entry.
                if (auxType.ToLower().Contains("ink"))
                {
                    item.Type = SupplyType.Ink;
                }

                // Printhead entries are skipped entirely, while every other entry becomes a supply
                // even if it is not ink.
                if (auxType.ToLower().Contains("printhead") == false)
                {
                    // Label codes other than mk, c, m and y leave ColorantValue unset.
                    switch (colorLetter.ToLower())
                    {
                        case "mk":
                            item.ColorantValue = "Black";
                            break;
                        case "c":
                            item.ColorantValue = "Cyan";
                            break;
                        case "m":
                            item.ColorantValue = "Magenta";
                            break;
                        case "y":
                            item.ColorantValue = "Yellow";
                            break;
                    }

                    item.MaxCapacity = -2;
                    item.SerialNumber = xmlConsumableConfig.SelectSingleNode("dd:SerialNumber", nsDD).InnerText;
                    item.PartNumber = xmlConsumableConfig.SelectSingleNode("dd:ProductNumber", nsDD).InnerText;
                    // Convert.ToInt32 accepts only integer text. A missing node or a non-integer
                    // percentage throws out of this method, and supplies already added stay added.
                    item.StatusRemain = Convert.ToInt32(xmlConsumableConfig.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsDD).InnerText);
                    Statistic.AddSupply(printerDevice, item);
                }
            }
        }
        public override void LoadCountersList()
        {
            var result1 = new HPDefaultModel(printerDevice);
            result1.LoadCountersList();

            var result2 = new HPScanXml(printerDevice);
            result2.LoadCountersList();

            long valueOfSquareInches = 16;
            decimal valueOfCm = (decimal)10.7639;

            // The default model's counters are loaded again after the scan counters, before the
            // Utility conversion runs.
            result1.LoadCountersList();

            // Enumerates a snapshot, so the area counters added below are not revisited. Unlike
            // the T730, BW counters are kept.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.Utility)
                {
                    Counter newCounter = new Counter(CounterType.SquareFeet);

                    // Same conversion as the T730: 1600 Utility → 100 sq ft → 9 for square
                    // meters (square feet divided by 10.7639).
                    var resultAux = decimal.Divide(counter.Total, valueOfSquareInches);
                    newCounter.Total = (int)Math.Round(resultAux);
                    Statistic.AddCounter(printerDevice, newCounter);

                    Counter squareMeters = new Counter(CounterType.SquareMeters);
                    var resultAux2 = (double)resultAux / (double)valueOfCm;
                    squareMeters.Total = (int)Math.Round(resultAux2);
                    Statistic.AddCounter(printerDevice, squareMeters);
                }
            }
        }
    }
}
