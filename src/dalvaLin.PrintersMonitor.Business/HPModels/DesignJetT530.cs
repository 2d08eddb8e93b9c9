/*
 * Adapts the HP statistics to a model that takes part of its data from two XML documents fetched
 * when the object is constructed. The capability getters report fixed values. GetSerialNumber
 * falls back to the product-config XML when the base lookup throws, and GetFirmwareVersion reads
 * one HP SNMP value. LoadSuppliesList runs the base supply load, then overlays remaining
 * percentage, part number and serial from the consumable-config XML onto supplies matched by
 * colorant name. LoadCountersList lets HPDefaultModel load the counters, removes
 * BlackPrintsPrinter counters and derives two new counters from each MediaUsage counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class DesignJetT530 : HPStatistics
    {
        #region Fields
        /// <summary>
        /// Both documents are set once in the constructor. The product-config one is read by
        /// GetSerialNumber and the consumable-config one by LoadSuppliesList.
        /// </summary>
        private XmlDocument _xmlDocProductConfigDyn;
        private XmlDocument _xmlDocConsumableConfigDyn;
        #endregion

        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignJetT530"/> class.
        /// </summary>
        /// <param name="printerDevice">The printer device.</param>
        public DesignJetT530(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            // The constructor has no try block, so any exception from either fetch propagates out
            // of it and no instance is created.
            HPXmlHelper hpXmlHelper = new HPXmlHelper(printerDevice);
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
            _xmlDocProductConfigDyn = hpXmlHelper.GetProductConfigDyn();
            _xmlDocConsumableConfigDyn = hpXmlHelper.GetConsumableConfigDyn();
        }
        #endregion Class Constructors

        #region Public override instance string methods
        /// <summary>
        /// Each capability is hard-coded, and none of these getters queries the device.
        /// </summary>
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
        public override string GetSerialNumber()
        {
            // The base lookup is used whenever it returns normally, and the XML path is consulted
            // only when it throws.
            try
            {
                return base.GetSerialNumber();
            }
            catch
            {
                // The XPath mixes three prefixes: the prdcfgdyn2 root, the prdcfgdyn
                // ProductInformation element and the dd SerialNumber leaf. All three must be
                // registered for the query to resolve.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
                nsmgr.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
                nsmgr.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
                nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                XmlNode node = _xmlDocProductConfigDyn.SelectSingleNode("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:SerialNumber", nsmgr);
                // If the node is absent, control falls through to the empty-string return.
                if (node != null)
                {
                    return node.InnerText;
                }
            }
            return string.Empty;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Drops the first two characters of the reply. A failed read, or a reply shorter
                // than two characters, returns an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString().Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion


        #region Public overriding instance void loads
        public override void LoadSuppliesList()
        {
            // The overlay below only updates supplies already present in
            // printerDevice.SuppliesList, so it runs after the base load.
            base.LoadSuppliesList();
            // The ccdyn manager resolves the outer path, while the dd manager resolves the child
            // elements read from each ConsumableInfo.
            var nsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
            var nsmgrdd = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgrdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            foreach (XmlNode node in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr))
            {
                var consumableLabelCode = node.SelectSingleNode("dd:ConsumableLabelCode", nsmgrdd).InnerText;
                // The combined "cmyk" code is skipped regardless of case, so only the
                // single-colour codes are matched.
                if (!consumableLabelCode.ToLower().Equals("cmyk"))
                {
                    // A code outside k, c, m and y maps to "NoApply", which then matches only a
                    // supply whose ColorantValue is that same text.
                    string colorName = Getcolorfromxml(consumableLabelCode);
                    foreach (Supply supply in printerDevice.SuppliesList)
                    {
                        // Only the first supply with a matching colorant name is updated, because
                        // the break below ends the search.
                        if (supply.ColorantValue.ToLower().Equals(colorName.ToLower()))
                        {
                            try
                            {
                                // A value that fails to parse, or a missing element, is turned
                                // into 0.
                                supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgrdd).InnerText);

                            }
                            catch
                            {
                                supply.StatusRemain = 0;
                            }
                            // A parsed 0 and a failed parse are treated the same way. Either one
                            // triggers an SNMP level read at a fixed index chosen by a keyword in
                            // the description: black 1, yellow 2, cyan 3, magenta 4. The keywords
                            // are checked in that order, and StatusRemain stays 0 if none of them
                            // match.
                            if (supply.StatusRemain == 0)
                            {
                                if (supply.Description.ToLower().Contains("black"))
                                {
                                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                                }
                                else
                                {
                                    if (supply.Description.ToLower().Contains("yellow"))
                                    {
                                        supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
                                    }
                                    else
                                    {
                                        if (supply.Description.ToLower().Contains("cyan"))
                                        {
                                            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
                                        }
                                        else
                                        {
                                            if (supply.Description.ToLower().Contains("magenta"))
                                            {
                                                supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice);
                                            }
                                        }
                                    }
                                }
                            }

                            // These two element reads are not guarded, so a ConsumableInfo without
                            // ProductNumber or SerialNumber throws out of the method. MaxCapacity
                            // overwrites whatever value the base load set.
                            supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", nsmgrdd).InnerText.Trim();
                            supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nsmgrdd).InnerText;
                            supply.MaxCapacity = -2;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches the label code case-insensitively: "K" and "k" both give "Black". Any other code
        /// gives "NoApply".
        /// </summary>
        private string Getcolorfromxml(string consumableLabelCode)
        {
            switch (consumableLabelCode.ToLower())
            {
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

        public override void LoadCountersList()
        {
            // A separate HPDefaultModel fills the counters of the same device, and the loop below
            // then adjusts them.
            new HPDefaultModel(printerDevice).LoadCountersList();
            int pixelMil = 16;
            double miltoMM = 10.7639;
            // Loops over a copy, so removing items from CountersList does not break the
            // enumeration, and counters added during the loop are never visited.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.BlackPrintsPrinter)
                {
                    printerDevice.CountersList.Remove(counter);
                }
                if (counter.Type == CounterType.MediaUsage)
                {
                    // Example: a MediaUsage total of 1600 gives an areaValue of 100. The first
                    // derived counter is then 100, and the second is Math.Round(1076.39), which is
                    // 1076.
                    decimal areaValue = decimal.Divide(counter.Total, pixelMil);
                    Counter counter1 = new Counter(CounterType.DefineCounterMeterOrMilieter)
                    {
                        Total = (int)Math.Round(areaValue)
                    };

                    Statistic.AddCounter(printerDevice, counter1);

                    Counter counter2 = new Counter(CounterType.TotalPrints)
                    {
                        Total = (int)Math.Round((double)areaValue * miltoMM)
                    };
                    Statistic.AddCounter(printerDevice, counter2);
                }

            }
        }
        #endregion
    }
}
