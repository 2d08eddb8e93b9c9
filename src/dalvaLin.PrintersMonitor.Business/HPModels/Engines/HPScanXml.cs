/*
 * Builds a device's scan, copy and fax usage counters from a product-usage XML document that the
 * constructor fetches once through HPXmlHelper and keeps in _xmlDoc. LoadCountersList first clears
 * earlier counters of the scan-related types, then walks the scanner, copy, scan and fax sections
 * and adds a counter for each value it can parse. Each value is read in its own try block, so a
 * missing or non-numeric element only logs an error and skips that counter. Four counters live
 * outside the loops because their totals feed TotalScanjet and ScannedImpr, which are computed
 * last.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    public class HPScanXml : HPStatistics
    {
        /// <summary>
        /// Fetched once in the constructor; every call to LoadCountersList reads this same document
        /// instead of requesting a new one.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPScanXml(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: HP 13 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);

            HPXmlHelper _xmlHelper = new HPXmlHelper(this.printerDevice);
            // The request happens at construction time, so the counters reflect the document as it
            // was when this object was created.
            _xmlDoc = _xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Clearing first keeps the counters added below from being mixed with ones of the same
            // types from an earlier pass.
            RemoveExistingScanCounters();

            // Section elements are selected with the pudyn prefix and their value children with
            // dd. XPath only matches namespaced elements through a registered prefix, so both
            // managers share the document's name table and each is passed to its matching queries.
            XmlNamespaceManager namespaceMgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            namespaceMgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager namespaceMgrDictionary = new XmlNamespaceManager(_xmlDoc.NameTable);
            namespaceMgrDictionary.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // These four are created before the loops so their totals are still available for the
            // derived counters at the end. If a section is missing or its read fails, the counter
            // keeps the value it was constructed with.
            Counter counterADF = new Counter(CounterType.AdfScanned);
            Counter counterFlatbed = new Counter(CounterType.FlatbedScanned);
            Counter counterCopyScanned = new Counter(CounterType.ImageProcessedFax);
            Counter counterFaxFlatbedScanned = new Counter(CounterType.ImpressionPostedScannMode);
            
            XmlNodeList scannerNodesList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", namespaceMgr);
            // If several scanner sections exist, the same counterADF and counterFlatbed objects
            // are updated and added once per section, and the derived totals use the last
            // section's values.
            foreach (XmlNode node in scannerNodesList)
            {
                try
                {
                    // SelectSingleNode returns null for a missing element, so reading InnerText
                    // throws and the catch logs it. Text that is not an integer makes
                    // Convert.ToInt32 throw in the same way.
                    counterADF.Total = Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterADF);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to adf total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }

                try
                {
                    counterFlatbed.Total = Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterFlatbed);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to flatbed total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }

                try
                {
                    Counter counterJamEvents = new Counter(CounterType.JamEvents);
                    counterJamEvents.Total = Convert.ToInt32(node.SelectSingleNode("dd:JamEvents", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterJamEvents);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to jam total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }

                try
                {
                    Counter counterScanToCopy = new Counter(CounterType.CopyScanned);
                    // The CopyScanned counter is filled from the ScanToCardCount element.
                    counterScanToCopy.Total = Convert.ToInt32(node.SelectSingleNode("dd:ScanToCardCount", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterScanToCopy);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to copy total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }
            }

            XmlNodeList copyNodesList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:CopyApplicationSubunit", namespaceMgr);
            foreach (XmlNode node in copyNodesList)
            {
                try
                {
                    // Total and Mono share one try block: if Total parses but Mono fails, Total
                    // keeps the new value and Mono stays as it was.
                    counterCopyScanned.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", namespaceMgrDictionary).InnerText);
                    counterCopyScanned.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", namespaceMgrDictionary).InnerText);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to copy total/mono values for " + printerDevice.Identify(), $"Exception: {ex}");
                }

                try
                {
                    // A colour read failure is not fatal here; the colour count falls back to 0
                    // and the counter is still added.
                    counterCopyScanned.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", namespaceMgrDictionary).InnerText);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to copy color values for " + printerDevice.Identify() + ". Using default value of 0.", $"Exception: {ex}");
                    counterCopyScanned.Color = 0;
                }

                // This is added after both try blocks, so the counter is passed on even when every
                // read in this section failed.
                Statistic.AddCounter(printerDevice, counterCopyScanned);
            }

            XmlNodeList scanNodesList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScanApplicationSubunit", namespaceMgr);
            foreach (XmlNode node in scanNodesList)
            {
                try
                {
                    Counter counterScanToMail = new Counter(CounterType.ScanMail);
                    // Images sent to email are stored under the ScanMail type.
                    counterScanToMail.Total = Convert.ToInt32(node.SelectSingleNode("dd:ImagesSentToEmail", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterScanToMail);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to mail total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }

                try
                {
                    // This folder count is stored under the Post2Folder type.
                    Counter counterScanToFolder = new Counter(CounterType.Post2Folder);
                    counterScanToFolder.Total = Convert.ToInt32(node.SelectSingleNode("dd:ImagesSentToFolder", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterScanToFolder);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to folder total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }
            }

            XmlNodeList faxNodesList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:FaxApplicationSubunit", namespaceMgr);
            foreach (XmlNode node in faxNodesList)
            {
                try
                {
                    // The fax section's total goes on counterFaxFlatbedScanned, the
                    // ImpressionPostedScannMode counter, which is subtracted again in ScannedImpr.
                    counterFaxFlatbedScanned.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterFaxFlatbedScanned);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to fax total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }

                try
                {
                    Counter counterScanToFaxSent = new Counter(CounterType.ImageRetreivedFax);
                    // ImagesSentToPC is stored as ImageRetreivedFax, and ImagesReceivedFromPC
                    // below is stored as ImageRetreivedFromPc.
                    counterScanToFaxSent.Total = Convert.ToInt32(node.SelectSingleNode("dd:ImagesSentToPC", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterScanToFaxSent);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to fax sent total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }

                try
                {
                    Counter counterScanToFaxReceived = new Counter(CounterType.ImageRetreivedFromPc);
                    counterScanToFaxReceived.Total = Convert.ToInt32(node.SelectSingleNode("dd:ImagesReceivedFromPC", namespaceMgrDictionary).InnerText);
                    Statistic.AddCounter(printerDevice, counterScanToFaxReceived);
                }
                catch (Exception ex)
                {
                    Statistic.ShowErrorMessage("Failed to get scan to fax received total values for " + printerDevice.Identify(), $"Exception: {ex}");
                }
            }

            Counter counterTotalScanned = new Counter(CounterType.TotalScanjet);
            // For example, 400 ADF plus 600 flatbed images give a total of 1000.
            counterTotalScanned.Total = counterADF.Total + counterFlatbed.Total;
            Statistic.AddCounter(printerDevice, counterTotalScanned);

            Counter counterScanCalc = new Counter(CounterType.ScannedImpr);
            // The copy section total and the fax total are taken away from the scan total, for
            // example 1000 − 300 − 100 = 600. The result is not clamped at zero.
            counterScanCalc.Total = counterTotalScanned.Total - counterCopyScanned.Total - counterFaxFlatbedScanned.Total;
            Statistic.AddCounter(printerDevice, counterScanCalc);
        }

        private void RemoveExistingScanCounters()
        {
            // Works like HPScan's removal, walking a ToList copy so that removing entries does not
            // disturb the enumeration. It covers HPScan's nine types plus CopyScanned,
            // ImageRetreivedFromPc and ScanFax.
            if (printerDevice.CountersList != null)
                foreach (Counter counter in printerDevice.CountersList.ToList())
                    if (
                        counter.Type == CounterType.AdfScanned
                        || counter.Type == CounterType.FlatbedScanned
                        || counter.Type == CounterType.Post2Folder
                        || counter.Type == CounterType.Post2Email
                        || counter.Type == CounterType.ImageProcessedFax
                        || counter.Type == CounterType.Post2Fax
                        || counter.Type == CounterType.ImpressionPostedScannMode
                        || counter.Type == CounterType.TotalScanjet
                        || counter.Type == CounterType.ScannedImpr
                        || counter.Type == CounterType.CopyScanned
                        || counter.Type == CounterType.ImageRetreivedFromPc
                        || counter.Type == CounterType.ScanFax
                        )
                        printerDevice.CountersList.Remove(counter);
        }
    }
}
