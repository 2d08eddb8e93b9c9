/*
 * Reads an ink printer's capabilities as fixed flags, and its supplies and counters through shared
 * engines. Ink levels come from the product usage XML document, which is fetched once in the
 * constructor. LoadSuppliesList first lets the default engine fill printerDevice.SuppliesList. It
 * then parses each ink Consumable node into a temporary supply and copies that supply's remaining
 * percentage onto the device supply of the same type and colour. Counters come from the default
 * engine and then pass through the accent counters rule, in that order.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Ink levels come from the product usage XML; capabilities are fixed values for this model.
    /// </summary>
    public class HPOfficeJetPro8730 : HPStatistics
    {
        /// <summary>
        /// Set once by the constructor and only read by LoadSuppliesList; if it is null, that
        /// method throws on the NameTable access.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPOfficeJetPro8730(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper XmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = XmlHelper.GetProductUsageDyn();
        }
        
        #region [ GET METHODS ]        

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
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
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void LoadSuppliesList()
        {            
            // The default engine decides which supplies exist; the XML pass below adds none to the
            // device list and only updates the supplies this engine built.
            new HPFutureSmartDefault(printerDevice).LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // The -2 is set before the XML pass, so the level calculation below always sees a
                // non-zero MaxCapacity.
                supply.MaxCapacity = -2;
            }

            // Parsed readings are held apart so every XML entry is read before any device supply
            // changes.
            List<Supply> tempSuppliesList = new List<Supply>();            

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsmgrSupplies = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgrSupplies.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            double calc = 0;
            // A Consumable node that lacks any of the dd elements read below throws a null
            // dereference, which aborts the whole load.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", nsmgr))
            {
                Supply supply = new Supply();

                // Only consumables whose type contains "ink" are kept.
                if (node.SelectSingleNode("dd:ConsumableTypeEnum", nsmgrSupplies).InnerText.Contains("ink"))
                {
                    supply.Description = node.SelectSingleNode("dd:MarkerColor", nsmgrSupplies).InnerText + " " + node.SelectSingleNode("dd:ConsumableTypeEnum", nsmgrSupplies).InnerText;
                    // The colorant is the description lowercased with "ink" stripped, e.g. "Cyan
                    // ink" becomes "cyan", so it can match the default list below.
                    supply.ColorantValue = supply.Description.ToLower().Replace("ink","").Trim();

                    // Convert.ToInt32 throws on non-integer text, so a decimal percentage aborts
                    // the load.
                    supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nsmgrSupplies).InnerText);
                    // Type is set to the marking-supply value so the matching pass below can pair
                    // this supply with marking supplies from the default list.
                    supply.Type = SupplyType.SupplyIsMarkingSupply;
                    supply.Unit = 15;
                    supply.SerialNumber = node.SelectSingleNode("dd:SupplySerialNumber", nsmgrSupplies).InnerText;

                    // A reading of 0 remaining leaves Level unset on the temporary supply.
                    if (supply.StatusRemain > 0 && supply.MaxCapacity != 0)
                    {
                        // Integer arithmetic: with MaxCapacity -2 and 50 remaining, -100 / 100
                        // gives -1.
                        calc = (supply.MaxCapacity * supply.StatusRemain) / 100;
                        supply.Level = calc.GetType().IsValueType ? (int)calc : supply.StatusRemain;
                    }

                    tempSuppliesList.Add(supply);
                }
            }

            // Only StatusRemain is copied back; the level and serial computed on the temporary
            // supplies are discarded.
            foreach (Supply supplyTemp in tempSuppliesList)
            {
                foreach (Supply supply in printerDevice.SuppliesList)
                {
                    // The device colorant is lowercased and compared exactly to the already
                    // lowercased XML colorant, so device "Cyan" matches "cyan". When two XML
                    // entries share a colour, the later one overwrites the earlier.
                    if ((supply.Type == supplyTemp.Type) && (supply.ColorantValue.ToLower().Equals(supplyTemp.ColorantValue)))
                    {
                        supply.StatusRemain = supplyTemp.StatusRemain;
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            // Default counters are loaded first so the accent rule runs over the list they
            // produce.
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
            new HPAccentCountersRule(printerDevice).LoadCountersList();
        }

        #endregion [ GET METHODS ]
    }
}
