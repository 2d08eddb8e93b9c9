/*
 * Describes an HP DesignJet plotter. It sets fixed capability flags and joins two SNMP firmware
 * values with "¬". Supplies start from the base load; each then gets a part number parsed from its
 * description, a serial number looked up by colour in the consumable configuration XML, and a
 * level and percentage read over SNMP by position. Counters come from the default HP model:
 * black-and-white entries are dropped, and every Utility total is turned into square-feet and
 * square-metre counters. The constructor must fetch the XML document before LoadSuppliesList can
 * run.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignJetT730 : HPStatistics
    {
        /// <summary>
        /// Holds the consumable configuration XML, fetched once in the constructor and read only by
        /// GetSerialNumberXml.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        public HPDesignJetT730(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var helper = new HPXmlHelper(this.printerDevice);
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
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Builds a map from consumable label code to serial number, which
            // SetSerialNumberForSupply matches against each supply's colorant.
            var serialList = GetSerialNumberXml();

            // The counter is pre-incremented, so the first supply in the list reads SNMP index 1,
            // the second reads index 2, and so on. List position is the only link between a supply
            // and its SNMP values.
            int count = 0;
            string clientControlIDMax = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string clientControlIDLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";

            foreach (Supply item in printerDevice.SuppliesList)
            {
                item.PartNumber = GetPartNumber(item.Description);
                SetSerialNumberForSupply(serialList, item);

                item.Level = SnmpHelper.GetResponseInt32(clientControlIDLevel + ++count, printerDevice);
                // StatusRemain is the level as a whole-number percentage of the capacity read from
                // the max prefix at the same index.
                item.StatusRemain = CalcStatusSupply(SnmpHelper.GetResponseInt32(clientControlIDMax + count, printerDevice), item.Level);
                item.MaxCapacity = -2;
            }
        }

        public override void LoadCountersList()
        {
            // Utility totals are divided by 16 to get square feet, and then divided by 10.7639
            // to get the square-meter counter.
            long valueOfSquareInches = 16;
            decimal valueOfCm = (decimal)10.7639;

            new HPDefaultModel(printerDevice).LoadCountersList();

            // Enumerates a snapshot, so the SquareFeet and SquareMeters counters added inside the
            // loop are never revisited.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.BW)
                {
                    printerDevice.CountersList.Remove(counter);
                }

                if (counter.Type == CounterType.Utility)
                {
                    Counter newCounter = new Counter(CounterType.SquareFeet);

                    // Example: a Utility total of 1600 gives 100 square feet, and 100 ÷ 10.7639 ≈
                    // 9 for the square-meter counter.
                    var resultAux = decimal.Divide(counter.Total, valueOfSquareInches);
                    // Math.Round on a decimal rounds halves to even. For example, 1608 ÷ 16 =
                    // 100.5 gives 100, while 1624 ÷ 16 = 101.5 gives 102.
                    newCounter.Total = (int)Math.Round(resultAux);
                    Statistic.AddCounter(printerDevice, newCounter);

                    Counter squareMeters = new Counter(CounterType.SquareMeters);
                    var resultAux2 = (double)resultAux / (double)valueOfCm;
                    squareMeters.Total = (int)Math.Round(resultAux2);
                    Statistic.AddCounter(printerDevice, squareMeters);
                }
            }
        }

        /// <summary>
        /// Keeps the text from the first "hp" onward and drops its first three characters: "Cyan HP
        /// 728" becomes "HP 728" and then "728". A result containing "none" yields an empty string.
        /// A description with no "hp" also yields one, because IndexOf returns -1 and Substring
        /// then throws into the catch.
        /// </summary>
        private string GetPartNumber(string description)
        {
            try
            {
                var position = description.ToLower().IndexOf("hp");
                description = description.Substring(position, description.Length - position);

                if (description.ToLower().Contains("hp"))
                {
                    description = description.Substring(3);
                }

                if (description.ToLower().Contains("none"))
                {
                    return string.Empty;
                }
                else
                {
                    return description;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Integer division truncates. For example, level 45 with capacity 130 gives 4500 ÷ 130 =
        /// 34.
        /// </summary>
        private int CalcStatusSupply(int maxCapacity, int level)
        {
            return Convert.ToInt32(
                        (level * 100) / maxCapacity
                   );
        }

        /// <summary>
        /// Busca o serial number do supply
        /// </summary>
        /// <returns>Dictionary contendo a cor do suprimento como chave, e o serial como valor</returns>
        private Dictionary<string, string> GetSerialNumberXml()
        {
            XmlNamespaceManager nsConsumableConfigDyn = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsConsumableConfigDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager nsDD = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Dictionary<string, string> list = new Dictionary<string, string>();

            // A ConsumableInfo node missing either child throws inside the try and is skipped. A
            // repeated label code makes Dictionary.Add throw, so the first serial seen for a code
            // is kept.
            foreach (XmlNode xmlConsumableConfig in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsConsumableConfigDyn))
            {
                try
                {
                    list.Add(xmlConsumableConfig.SelectSingleNode("dd:ConsumableLabelCode", nsDD).InnerText, xmlConsumableConfig.SelectSingleNode("dd:SerialNumber", nsDD).InnerText);
                }
                catch
                {

                }
            }

            return list;
        }

        /// <summary>
        /// Pairs colorants with label codes, ignoring case: black with "mk", cyan with "c", magenta
        /// with "m" and yellow with "y". A supply with any other colorant keeps its serial number
        /// unchanged.
        /// </summary>
        private static void SetSerialNumberForSupply(Dictionary<string, string> serialList, Supply item)
        {
            foreach (var serial in serialList)
            {
                if (item.ColorantValue.ToLower().Equals("black") && serial.Key.ToLower().Equals("mk"))
                {
                    item.SerialNumber = serial.Value;
                }
                if (item.ColorantValue.ToLower().Equals("cyan") && serial.Key.ToLower().Equals("c"))
                {
                    item.SerialNumber = serial.Value;
                }
                if (item.ColorantValue.ToLower().Equals("magenta") && serial.Key.ToLower().Equals("m"))
                {
                    item.SerialNumber = serial.Value;
                }
                if (item.ColorantValue.ToLower().Equals("yellow") && serial.Key.ToLower().Equals("y"))
                {
                    item.SerialNumber = serial.Value;
                }
            }
        }
    }
}
