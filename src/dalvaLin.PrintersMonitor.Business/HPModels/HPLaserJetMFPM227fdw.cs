/*
 * Gathers statistics for one mono multifunction model: fixed capability flags, a firmware string
 * read over SNMP, base-class supplies with the photoconductor entry rebuilt from a consumable XML
 * document, and counters from a shared engine. The constructor fetches that XML once through
 * HPXmlHelper and keeps it in a field. LoadSuppliesList then reads only that stored document.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPM227fdw : HPStatistics
    {
        /// <summary>
        /// Consumable configuration snapshot taken at construction; supplies reflect the printer's
        /// state at that moment, not at the time LoadSuppliesList runs.
        /// </summary>
        XmlDocument _xmlDocConsumableConfigDyn;
        public HPLaserJetMFPM227fdw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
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
            try
            {
                // The SNMP value is converted by HexToString and its first two characters are
                // dropped; any exception, including text shorter than two characters, returns an
                // empty string.
                return $"{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2)}";
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // The base list is loaded first so that its default photoconductor entry exists and
            // can be replaced below.
            base.LoadSuppliesList();

            var ns = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            ns.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            // Both managers share the document's name table; each query passes the manager that
            // declares the prefix it uses.
            var nsdd = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            var nodes = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", ns);
            // The imaging drum entry yields the photoconductor supply built from the XML.
            foreach (XmlNode node in nodes)
            {
                // The type test is case-insensitive, and an entry with no type element yields null
                // and is skipped.
                if (node.SelectSingleNode("dd:ConsumableTypeEnum", nsdd)?.InnerText.ToLower() != "imagedrum")
                    continue;
                //remove default description
                foreach (Supply supply in printerDevice.SuppliesList.ToList())
                {
                    // Only the first description containing "photoconductor" is removed. The loop
                    // walks a ToList copy, so removing from SuppliesList does not break the
                    // enumeration.
                    if (supply.Description.ToLower().Contains("photoconductor"))
                    {
                        printerDevice.SuppliesList.Remove(supply);
                        break;
                    }
                }

                var newSupply = new Supply(SupplyType.Photoconductor);

                newSupply.Description = "Photoconductor";
                newSupply.MaxCapacity = -2;
                newSupply.ColorantValue = "Black";


                // Percentage text is parsed as an integer, and Level mirrors it, so "73" gives 73
                // for both. A missing element or non-numeric text throws here, and nothing in this
                // method catches it.
                newSupply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsdd).InnerText);
                newSupply.Level = newSupply.StatusRemain;
                newSupply.PartNumber = node.SelectSingleNode("dd:ProductNumber", nsdd).InnerText;
                newSupply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nsdd).InnerText;

                // Each imagedrum entry in the XML adds its own supply.
                Statistic.AddSupply(printerDevice, newSupply);
            }
        }

        public override void LoadCountersList()
        {
            // Counters come wholly from HPDefaultModel for the same device.
            var engine = new HPDefaultModel(printerDevice);
            engine.LoadCountersList();
        }
    }
}
