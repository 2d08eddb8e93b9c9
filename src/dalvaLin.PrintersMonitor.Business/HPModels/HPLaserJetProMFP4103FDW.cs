/*
 * Handles a multifunction monochrome model. Copier, fax, scan and duplex are set to true and
 * colour to false. Firmware comes from one SNMP OID and counters come entirely from the default
 * engine. The constructor fetches the XML consumable-configuration document. LoadSuppliesList lets
 * the base class build the supply list and then copies part and serial numbers from that document
 * onto its toner entries.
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
    public class HPLaserJetProMFP4103FDW : HPStatistics
    {
        /// <summary>
        /// Consumable-configuration snapshot taken in the constructor; LoadSuppliesList is the only
        /// reader.
        /// </summary>
        XmlDocument _xmlDocConsumableConfigDyn;

        public HPLaserJetProMFP4103FDW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            HPXmlHelper helper = new HPXmlHelper(printerDevice);
            _xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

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

        /// <summary>
        /// If the SNMP query throws, or returns null, the catch returns an empty string instead.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// No model-specific counters are added; the default engine's output is used as is.
        /// </summary>
        public override void LoadCountersList()
        {
            Engines.HPDefaultModel engineDefault = new Engines.HPDefaultModel(_printerDevice);
            engineDefault.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The base class must populate SuppliesList first, because the loop below only updates
            // existing entries and never adds new ones.
            base.LoadSuppliesList();

            XmlNamespaceManager xmlNs = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNs.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager xmlNsDd = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNsDd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNodeList nodes = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNs);
            // For each ConsumableInfo node, in document order, that node's ProductNumber and
            // SerialNumber are written onto every supply of type Toner. A node missing either
            // child makes InnerText throw on null.
            foreach (XmlNode node in nodes)
            {
                foreach (Supply supply in _printerDevice.SuppliesList)
                {
                    if (supply.Type == SupplyType.Toner)
                    {
                        supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", xmlNsDd).InnerText;
                        supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", xmlNsDd).InnerText;
                    }
                }
            }
        }
    }
}
