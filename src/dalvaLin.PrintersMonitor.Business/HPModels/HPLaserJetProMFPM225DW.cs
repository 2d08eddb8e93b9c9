/*
 * Builds statistics for one HP mono multifunction device. The constructor loads the consumable XML
 * document once and stores it. LoadSuppliesList later reads that stored document, so each supplies
 * load uses the same snapshot taken when the object was created. The capability flags are set to
 * fixed values, the firmware version is read over SNMP, and counter loading is handed to a default
 * HP engine that works on the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Xml;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Mono MFP with duplex, copy, fax and scan; supplies are read from the consumable page with
    /// state-dependent levels.
    /// </summary>
    public class HPLaserJetProMFPM225DW : HPStatistics
    {
        XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// The device is assigned before logging because the log message reads its manufacturer,
        /// model and resolved address.
        /// </summary>
        public HPLaserJetProMFPM225DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            HPXmlHelper helper = new HPXmlHelper(printerDevice);
            _xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

        /// <summary>
        /// The capability methods ignore the device's responses and always write the same flags:
        /// copier, duplex, fax and scan true, color false.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The SNMP value is hex-decoded and its first two characters dropped; any failure
                // returns an empty string.
                return HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice)).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Counters come entirely from HPDefaultModel, built on the same device, and this class
        /// keeps no counter state of its own.
        /// </summary>
        public override void LoadCountersList()
        {
            Engines.HPDefaultModel engineDefault = new Engines.HPDefaultModel(_printerDevice);
            engineDefault.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // Both managers share the document's name table. The root and ConsumableInfo elements
            // are selected with the ccdyn prefix, while every field inside them is read with the
            // dd prefix.
            XmlNamespaceManager xmlNs = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNs.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager xmlNsDd = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNsDd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNodeList nodes = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNs);
            foreach (XmlNode node in nodes)
            {
                Supply supply = new Supply();
                var consumableTypeEnum = node.SelectSingleNode("dd:ConsumableTypeEnum", xmlNsDd).InnerText;
                supply.Description = consumableTypeEnum;

                // The description keeps the raw enum text. Only types containing "toner", in any
                // case, are marked as Toner, and other types keep Supply's default type.
                if (consumableTypeEnum.ToLower().Contains("toner"))
                {
                    supply.Type = SupplyType.Toner;
                }

                // The label code is matched case-insensitively, so "K" gives Black. Any code other
                // than k, c, m or y leaves ColorantValue unset.
                switch (node.SelectSingleNode("dd:ConsumableLabelCode", xmlNsDd).InnerText.ToLower())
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
                }
                // Starting from an empty string means a failed or missing state lookup falls
                // through to the default case below.
                var consumableState = string.Empty;

                try
                {
                    // Devices report state under either of two paths; the available-actions path
                    // is preferred, and if neither exists the state stays empty.
                    if (node.SelectSingleNode("dd:ConsumableStateAvailableActions/dd:ConsumableState", xmlNsDd) != null)
                    {
                        consumableState = node.SelectSingleNode("dd:ConsumableStateAvailableActions/dd:ConsumableState", xmlNsDd).InnerText;
                    }
                    else
                    {
                        consumableState = node.SelectSingleNode("dd:ConsumableLifeState/dd:ConsumableState", xmlNsDd).InnerText;
                    }
                }
                catch { }

                // Only new genuine cartridges report a real percentage; used or unknown states
                // give -2 in place of a level.
                switch (consumableState.ToLower())
                {
                    case "newgenuinehp":
                        // A value such as "45" becomes 45. Non-numeric text throws here, and the
                        // exception is not caught, so it ends the whole loop.
                        supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xmlNsDd).InnerText);
                        break;
                    case "used":
                        supply.StatusRemain = -2;
                        break;
                    default:
                        supply.StatusRemain = -2;
                        break;
                }

                supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", xmlNsDd).InnerText;

                // A leading '-' on the serial number is stripped once, so "-ABC" becomes "ABC".
                if (supply.SerialNumber.StartsWith("-"))
                {
                    supply.SerialNumber = supply.SerialNumber.Substring(1);
                }

                // Unlike the state lookup, missing serial, capacity or part number elements here
                // throw and abort the whole list.
                supply.MaxCapacity = Convert.ToInt32(node.SelectSingleNode("dd:ConsumableEstimatedPages/dd:ValueInt", xmlNsDd).InnerText);
                supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", xmlNsDd).InnerText;
                // Level mirrors StatusRemain, so the -2 used for used or unknown states also shows
                // up as the level.
                supply.Level = supply.StatusRemain;
                // Supplies are added one node at a time. If a later node throws, the supplies
                // added before it remain recorded.
                Statistic.AddSupply(_printerDevice, supply);
            }
        }
    }
}
