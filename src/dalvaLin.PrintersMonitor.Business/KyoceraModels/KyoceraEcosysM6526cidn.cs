/*
 * Reads one printer model over SNMP, overriding only counter and supply loading on top of the base
 * statistics class. Each override calls its base method first, then edits the shared
 * printerDevice's lists.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM6526cidn : KyoceraStatistics
    {
        public KyoceraEcosysM6526cidn(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {base.printerDevice.Manufacturer}" +
                $", {base.printerDevice.Model}" +
                $", {base.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var c in printerDevice.CountersList)
            {
                if (c.Type == CounterType.ColourEquivalentFeedScanCount)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }

                if (c.Type == CounterType.TotalFaxMono)
                { c.Type = CounterType.FaxPrinted; }
            }

            //Conta Total F
            Counter total_fax = new Counter(CounterType.TotalFaxMono);
            // The relabelling loop runs first, so this new TotalFaxMono counter keeps its type;
            // adding it before the loop would turn it into FaxPrinted too.
            total_fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, total_fax);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                // Only supplies with no part number whose description contains "tk", in any case,
                // are filled. An empty description cannot contain "tk", so the last-character
                // access below never sees an empty string.
                if (s.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(s.PartNumber))
                {
                    // Example: "TK-123S" becomes "TK-123", while "TK-123" is copied unchanged;
                    // only one trailing s or S is removed.
                    if (s.Description[s.Description.Length - 1].ToString().ToLower() == "s")
                    {
                        s.PartNumber = s.Description.Remove(s.Description.Length - 1, 1);
                    }
                    else
                    {
                        s.PartNumber = s.Description;
                    }
                }
            }
        }
    }
}
