/*
 * Reports fixed capability flags and builds page counters from two sources: an SNMP total and an
 * XML counter report fetched by CanonMaxifyWebHelper. LoadCountersList adds the SNMP PageCount
 * first and loads the report into the shared XmlDocument. It then maps each known section under
 * /response to one or more counters. The constructor creates the document and the helper, and
 * later calls reuse them.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Helpers;
using System.Xml;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines
{
    public class CanonMaxifyEngine : CanonStatistics
    {
        /// <summary>
        /// Reused across calls, with each LoadXml replacing its previous content.
        /// </summary>
        private XmlDocument _xmlDoc;
        private CanonMaxifyWebHelper _webHelper;

        public CanonMaxifyEngine(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Canon 6 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
            this._xmlDoc = new XmlDocument();
            this._webHelper = new CanonMaxifyWebHelper(this.printerDevice);
        }

        /// <summary>
        /// Flags are fixed: copier, fax, color, duplex and scan capable.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // The firmware string is the SNMP response text as returned, with no parsing.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // Added before the XML is fetched, so this counter is already recorded if loading the
            // report fails below. Mono and Color are 0 because SNMP gives only the total.
            Counter totalCounter = new Counter(CounterType.PageCount);
            totalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            totalCounter.Color = 0;
            totalCounter.Mono = 0;

            Statistic.AddCounter(printerDevice, totalCounter);

            string xmlResult = this._webHelper.GetMaxifyCountersXml();

            try
            {
                // Any parse failure is rethrown as LoadXmlException, with the original exception
                // as its inner exception.
                this._xmlDoc.LoadXml(xmlResult);
            }
            catch (Exception ex)
            {
                throw new LoadXmlException("Failed to load xml", ex);
            }

            // Each section is matched by absolute path, and every matching node adds its own
            // counter while a missing section adds nothing. A section lacking one of its child
            // elements makes InnerText on a null node throw. Non-numeric text makes
            // Convert.ToInt32 throw FormatException.
            foreach (XmlNode node in this._xmlDoc.SelectNodes("/response/OTHER_FUNC_PRINT_COUNT"))
            {
                Counter otherCounter = new Counter(CounterType.PageCountOther);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("OTHER_TOTAL").InnerText);
                otherCounter.Mono = Convert.ToInt32(node.SelectSingleNode("OTHER_MONO").InnerText);
                otherCounter.Color = Convert.ToInt32(node.SelectSingleNode("OTHER_COLOR").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);
            }
            foreach (XmlNode node in this._xmlDoc.SelectNodes("/response/COPY_PRINT_COUNT"))
            {
                Counter otherCounter = new Counter(CounterType.PageCountCopy);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("COPY_TOTAL").InnerText);
                otherCounter.Mono = Convert.ToInt32(node.SelectSingleNode("COPY_MONO").InnerText);
                otherCounter.Color = Convert.ToInt32(node.SelectSingleNode("COPY_COLOR").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);
            }
            foreach (XmlNode node in this._xmlDoc.SelectNodes("/response/FAX_PRINT_COUNT"))
            {
                Counter otherCounter = new Counter(CounterType.PageCountFax);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("FAX_PRINT_TOTAL").InnerText);
                otherCounter.Mono = Convert.ToInt32(node.SelectSingleNode("FAX_MONO").InnerText);
                otherCounter.Color = Convert.ToInt32(node.SelectSingleNode("FAX_COLOR").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);
            }
            // This section has no mono or color parts: PRODUCT_DUP becomes PageCount2SidedsCopy
            // and PRODUCT_SIMP becomes PageCountCopyBoth2SidedOne1Sided, both as totals only.
            foreach (XmlNode node in this._xmlDoc.SelectNodes("/response/PRODUCT_PRINT_COUNT"))
            {
                Counter otherCounter = new Counter(CounterType.PageCount2SidedsCopy);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("PRODUCT_DUP").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);

                otherCounter = new Counter(CounterType.PageCountCopyBoth2SidedOne1Sided);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("PRODUCT_SIMP").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);
            }
            foreach (XmlNode node in this._xmlDoc.SelectNodes("/response/FAX_TRANS_COUNT"))
            {
                Counter otherCounter = new Counter(CounterType.PageCountFaxSend);

                // Fax sending reads elements with the FAXTRANS_ prefix, not FAX_.
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("FAXTRANS_PRINT_TOTAL").InnerText);
                otherCounter.Mono = Convert.ToInt32(node.SelectSingleNode("FAXTRANS_MONO").InnerText);
                otherCounter.Color = Convert.ToInt32(node.SelectSingleNode("FAXTRANS_COLOR").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);
            }
            // Scan counts are totals only: flatbed becomes PageCountScan2SidedOne1Sided, ADF
            // simplex becomes PageCountScan1Sided and ADF duplex becomes PageCountScan2Sided.
            foreach (XmlNode node in this._xmlDoc.SelectNodes("/response/SCAN_COUNT"))
            {
                Counter otherCounter = new Counter(CounterType.PageCountScan2SidedOne1Sided);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("SCAN_FLATBED").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);

                otherCounter = new Counter(CounterType.PageCountScan1Sided);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("SCAN_ADF_SIMP").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);

                otherCounter = new Counter(CounterType.PageCountScan2Sided);
                otherCounter.Total = Convert.ToInt32(node.SelectSingleNode("SCAN_ADF_DUP").InnerText);

                Statistic.AddCounter(printerDevice, otherCounter);
            }
        }
    }
}
