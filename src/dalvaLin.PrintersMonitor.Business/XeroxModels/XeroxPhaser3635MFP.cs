/*
 * Reads a fixed set of counters for one multifunction printer, each from a set unit and counter
 * index with no discovery of units, and cleans up the supply descriptions the base reader builds.
 * Single-value counters carry the same number in Mono and Total. LoadSuppliesList calls the base
 * first, since it only edits supplies already in printerDevice.SuppliesList.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser3635MFP : XeroxStatistics
    {
        public XeroxPhaser3635MFP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter CounterTotalImpressions = new Counter(CounterType.TotalImpressions);
            // Total impressions come from the inherited OidGeneral.
            CounterTotalImpressions.Mono = CounterTotalImpressions.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, CounterTotalImpressions);

            Counter CounterTotalBWimpressions = new Counter(CounterType.TotalBWimpressions);
            // Unit 1 counter 7; the Phaser 3300MFP reader takes black-and-white impressions from
            // the same place.
            CounterTotalBWimpressions.Mono = CounterTotalBWimpressions.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice);
            Statistic.AddCounter(printerDevice, CounterTotalBWimpressions);

            Counter CounterFaxesFullColor = new Counter(CounterType.FaxesFullColor);
            // Only the mono fax value, unit 4 counter 3, is read; Color is not set.
            CounterFaxesFullColor.Mono = CounterFaxesFullColor.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.4.20.3", printerDevice);
            Statistic.AddCounter(printerDevice, CounterFaxesFullColor);

            Counter CounterTotalImageErrors = new Counter(CounterType.TotalImageErrors);
            // Image errors come from unit 8 counter 23.
            CounterTotalImageErrors.Mono = CounterTotalImageErrors.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.8.20.23", printerDevice);
            Statistic.AddCounter(printerDevice, CounterTotalImageErrors);

            Counter CounterPagesScanned = new Counter(CounterType.PagesScanned);
            // Scanned pages come from unit 10 counter 13.
            CounterPagesScanned.Mono = CounterPagesScanned.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, CounterPagesScanned);

            Counter CounterTotalAllPages = new Counter(CounterType.TotalAllPages);
            // All pages come from unit 1 counter 39.
            CounterTotalAllPages.Mono = CounterTotalAllPages.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.39", printerDevice);
            Statistic.AddCounter(printerDevice, CounterTotalAllPages);

            Counter CounterTotalScannedImages = new Counter(CounterType.TotalScannedImages);
            // Scanned images add counters 14, 16 and 19 of unit 10 onto Mono, then copy Mono into
            // Total; reads of 40, 5 and 1 add 46.
            CounterTotalScannedImages.Mono += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.14", printerDevice);
            CounterTotalScannedImages.Mono += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.16", printerDevice);
            CounterTotalScannedImages.Mono += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.19", printerDevice);
            CounterTotalScannedImages.Total = CounterTotalScannedImages.Mono;
            Statistic.AddCounter(printerDevice, CounterTotalScannedImages);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply s in printerDevice.SuppliesList)
            {
                // Removes the part number from the description when it appears there, then drops
                // the empty parentheses left behind: Black Toner (ABC123) with part number ABC123
                // becomes Black Toner () and then Black Toner after the trim. Without a () pair
                // the remaining text is not trimmed.
                if (!string.IsNullOrEmpty(s.PartNumber) && s.Description.Contains(s.PartNumber))
                {
                    s.Description = s.Description.Replace(s.PartNumber, string.Empty);
                    if (s.Description.Contains("()"))
                    {
                        s.Description = s.Description.Replace("()", string.Empty).Trim();
                    }
                }
            }
        }
    }
}
