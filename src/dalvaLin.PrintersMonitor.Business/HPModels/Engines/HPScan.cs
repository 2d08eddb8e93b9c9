/*
 * Replaces a device's scan-related counters with fresh SNMP reads plus two values derived from
 * them. The constructor stores the device and logs a debug line. LoadCountersList first removes
 * every counter of the nine types it is about to add. It then reads seven counters with one query
 * each and computes TotalScanjet and ScannedImpr from counters already read, so the derived ones
 * must come after their inputs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    public class HPScan : HPStatistics
    {
        public HPScan(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: HP 12 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            // Removal comes first so that counters of these types left from earlier loading are
            // gone before the new ones are added through Statistic.AddCounter.
            RemoveExistingscanCounters();

            Counter counterADF = new Counter(CounterType.AdfScanned);
            // Each of the first seven counters is read with a single query and added at once; only
            // the last two are computed.
            counterADF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.20.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterADF);

            Counter counterFlatbed = new Counter(CounterType.FlatbedScanned);
            counterFlatbed.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterFlatbed);

            Counter counterPost2Folder = new Counter(CounterType.Post2Folder);
            counterPost2Folder.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.59.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterPost2Folder);

            Counter counterPost2Email = new Counter(CounterType.Post2Email);
            counterPost2Email.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.60.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterPost2Email);

            Counter counterImageProcessedFax = new Counter(CounterType.ImageProcessedFax);
            counterImageProcessedFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.61.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterImageProcessedFax);

            Counter counterPost2Fax = new Counter(CounterType.Post2Fax);
            counterPost2Fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.89.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterPost2Fax);

            Counter counterImprPostedScannerMode = new Counter(CounterType.ImpressionPostedScannMode);
            counterImprPostedScannerMode.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.90.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterImprPostedScannerMode);

            Counter counterTotalScanjet = new Counter(CounterType.TotalScanjet);
            // Derived from the two reads above; for example, ADF 700 plus flatbed 300 gives 1000.
            counterTotalScanjet.Total = counterADF.Total + counterFlatbed.Total;
            Statistic.AddCounter(printerDevice, counterTotalScanjet);

            Counter counterScannedImpr = new Counter(CounterType.ScannedImpr);
            // Subtracts the two processed-image counts from the scan total, for example 1000 − 150
            // − 50 = 800. Nothing clamps the result, so it goes negative when those two exceed the
            // total.
            counterScannedImpr.Total = counterTotalScanjet.Total - counterImageProcessedFax.Total - counterImprPostedScannerMode.Total;
            Statistic.AddCounter(printerDevice, counterScannedImpr);
        }

        private void RemoveExistingscanCounters()
        {
            // A null list means there is nothing to remove. The loop walks a ToList copy so that
            // removing from CountersList does not change the collection being enumerated. The nine
            // types checked are exactly the ones LoadCountersList adds.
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
                        )
                        printerDevice.CountersList.Remove(counter);
        }
    }
}
