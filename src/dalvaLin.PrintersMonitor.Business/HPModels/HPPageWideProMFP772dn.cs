/*
 * Reads capabilities, firmware, counters and supplies for another printer model, and fetches only
 * the consumable configuration document at construction. The capability getters set their flags to
 * true without querying the device, firmware is the text of one SNMP value, and counters are
 * delegated to HPDefaultModel. Supplies start from the base class pass. Then each supply named
 * yellow, magenta, cyan or black gets its level from a fixed SNMP row, and its serial, part number
 * and remaining percentage from the document. Every supply ends with MaxCapacity set to -2.
 */
using System;
using System.Xml;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPPageWideProMFP772dn : HPStatistics
    {
        /// <summary>
        /// Consumable configuration document fetched once in the constructor and reused for every
        /// supply in LoadSuppliesList.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        public HPPageWideProMFP772dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            _xmlDocConsumableConfigDyn = new HPXmlHelper(this.printerDevice).GetConsumableConfigDyn();
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Returns the SNMP response's ToString as it is, with no trimming or parsing.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            var hpCounters = new HPDefaultModel(printerDevice);
            hpCounters.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The base pass must run first, because the loop below only adjusts the supplies and
            // colorant values already in SuppliesList after it.
            base.LoadSuppliesList();
            var nsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
            var nsmgr2 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Colorants are compared in lower case. Each colorant reads Level from its own
                // fixed row under the same prefix: yellow row 1, magenta 2, cyan 3, black 4.
                // CalcStatusSupply runs on that level, and a matching document entry then
                // overwrites StatusRemain with its remaining percentage.
                if (supply.ColorantValue.ToLower() == "yellow")
                {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                    supply.CalcStatusSupply();
                    // An entry matches when its type text lacks print and its icon label is y; if
                    // several match, the last one's values win. A missing child node throws
                    // NullReferenceException, which is not caught here and propagates out of
                    // LoadSuppliesList.
                    foreach (XmlNode item in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr))
                    {
                        if (!item.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText.ToLower().Contains("print") && item.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsmgr2).InnerText.ToLower() == "y")
                        {
                            supply.SerialNumber = item.SelectSingleNode("dd:SerialNumber", nsmgr2).InnerText;
                            supply.PartNumber = item.SelectSingleNode("dd:ProductNumber", nsmgr2).InnerText;
                            supply.StatusRemain = Convert.ToInt32(item.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgr2).InnerText);
                        }
                    }
                }
                if (supply.ColorantValue.ToLower() == "magenta")
                {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
                    supply.CalcStatusSupply();
                    foreach (XmlNode item2 in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr))
                    {
                        if (!item2.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText.ToLower().Contains("print") && item2.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsmgr2).InnerText.ToLower() == "m")
                        {
                            supply.SerialNumber = item2.SelectSingleNode("dd:SerialNumber", nsmgr2).InnerText;
                            supply.PartNumber = item2.SelectSingleNode("dd:ProductNumber", nsmgr2).InnerText;
                            supply.StatusRemain = Convert.ToInt32(item2.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgr2).InnerText);
                        }
                    }
                }
                if (supply.ColorantValue.ToLower() == "cyan")
                {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
                    supply.CalcStatusSupply();
                    foreach (XmlNode item3 in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr))
                    {
                        if (!item3.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText.ToLower().Contains("print") && item3.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsmgr2).InnerText.ToLower() == "c")
                        {
                            supply.SerialNumber = item3.SelectSingleNode("dd:SerialNumber", nsmgr2).InnerText;
                            supply.PartNumber = item3.SelectSingleNode("dd:ProductNumber", nsmgr2).InnerText;
                            supply.StatusRemain = Convert.ToInt32(item3.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgr2).InnerText);
                        }
                    }
                }
                if (supply.ColorantValue.ToLower() == "black")
                {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice);
                    supply.CalcStatusSupply();
                    foreach (XmlNode item4 in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr))
                    {
                        if (!item4.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText.ToLower().Contains("print") && item4.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsmgr2).InnerText.ToLower() == "k")
                        {
                            supply.SerialNumber = item4.SelectSingleNode("dd:SerialNumber", nsmgr2).InnerText;
                            supply.PartNumber = item4.SelectSingleNode("dd:ProductNumber", nsmgr2).InnerText;
                            supply.StatusRemain = Convert.ToInt32(item4.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgr2).InnerText);
                        }
                    }
                }
                // Set for every supply, including any whose colorant matched none of the four
                // names.
                supply.MaxCapacity = -2;
            }
        }
    }
}
